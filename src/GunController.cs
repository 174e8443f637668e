/*
 * Pitches the gun about its local right axis toward a target each physics step and fires one
 * projectile per loaded round. TankController puts a prefab into patron when reload ends. Shoot
 * spawns that prefab, tags it with the root tank's cmd and instance id, and clears patron so the
 * next reload can start.
 */
using UnityEngine;

public class GunController : MonoBehaviour 
{
	float speed = 10.0f;
	float def_speed = 10.0f;

	float max_limit = 30;
	float min_limit = -15;

	public Transform patron;

	Vector3 target;

	Vector3 def_ang;

	void Awake()
	{
		def_ang = transform.localEulerAngles;
	}
	public void SetTarget(Vector3 v)
	{
		target = v;
	}
	
	public void Shoot()
	{
		if(patron != null)
		{
			// The shell spawns 10 units ahead along the gun's forward axis.
			Transform b = (Transform)Instantiate(patron, this.transform.position + this.transform.forward * 10, transform.rotation);
			b.GetComponent<SnariadLife>().cmd = this.transform.root.GetComponent<TankController>().cmd;
			b.GetComponent<SnariadLife>().parentID = this.transform.root.GetInstanceID();
		}

		patron = null;
	}

	void FixedUpdate()
	{
		Vector3 v = transform.InverseTransformPoint(target);

		if(Mathf.Abs(v.normalized.y) < 0.03f)
		{
			speed = def_speed / 5.0f;
		} else {
			speed = def_speed;
		}

		if(v.y < 0)
		{
			this.transform.rotation *= Quaternion.AngleAxis(speed * Time.fixedDeltaTime, Vector3.right);
		} else {
			this.transform.rotation *= Quaternion.AngleAxis(-speed * Time.fixedDeltaTime, Vector3.right);
		}

		// When local yaw is more than 160 degrees from zero, only max_limit (30) is enforced.
		// Otherwise only min_limit (-15) is enforced. In each case x snaps back to def_ang.x minus
		// the limit.
		if(Mathf.Abs(Mathf.DeltaAngle(0, transform.localEulerAngles.y)) > 160)
		{
			if(Mathf.DeltaAngle(transform.localEulerAngles.x, def_ang.x) > max_limit)
			{
				transform.localEulerAngles = def_ang - Vector3.right * max_limit;
			}
		} else {
			if(Mathf.DeltaAngle(transform.localEulerAngles.x, def_ang.x) < min_limit)
			{
				transform.localEulerAngles = def_ang - Vector3.right * min_limit;
			}
		}
	}
}
