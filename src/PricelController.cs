/*
 * Moves this UI crosshair to the screen point where the gun's forward ray hits within 1000 units,
 * or 1000 units out if nothing is hit. It blinks every 0.2 seconds while the gun has no round
 * loaded.
 */
using UnityEngine;

public class PricelController : MonoBehaviour 
{
	public Transform tank;

	Transform gun;

	GunController gc;

	// Use this for initialization
	void Awake () 
	{
		// With no tank assigned, the first GunController found in the scene is used.
		if(tank == null)
		{
			gc = FindObjectOfType<GunController>();
		} else {
			gc = tank.GetComponentInChildren<GunController>();
		}
		gun = gc.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(gun != null)
		{
			RaycastHit hit;

			Vector3 p = gun.position + gun.forward * 1000;
			if(Physics.Raycast(gun.position, gun.forward, out hit, 1000))
			{
				p = hit.point;

			}
			Vector3 sp = Camera.main.WorldToScreenPoint(p);
			sp.z = 0;
			transform.position = sp;
		}

		if(gc != null)
		{

			if(gc.patron == null)
			{
				if(!IsInvoking("Miganie"))
				{
					InvokeRepeating("Miganie", 0, 0.2f);
				}
			} else {
				GetComponent<UnityEngine.UI.Image>().enabled = true;
				CancelInvoke("Miganie");
			}
		}
	}

	void Miganie()
	{
		GetComponent<UnityEngine.UI.Image>().enabled = !GetComponent<UnityEngine.UI.Image>().enabled;
	}
}
