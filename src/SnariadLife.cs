/*
 * Drives a fired shell: a launch effect kept for 1 second, a forward speed of 200, and removal
 * after 5 seconds. On the first solid or trigger contact, it leaves a 10-second blast effect and
 * removes itself. If it hit a TankController on another team whose root differs from the
 * shooter's, that tank takes 10 damage.
 */
using UnityEngine;

public class SnariadLife : MonoBehaviour 
{
	public Transform exploStart;
	public Transform exploFinal;

	//0 - игрок, 1 - враг
	public int cmd;

	public int parentID;
	void Start () 
	{
		Destroy(((Transform)Instantiate(exploStart, transform.position, transform.rotation)).gameObject, 1);
		GetComponent<Rigidbody>().velocity = transform.forward * 200;

		Destroy(this.gameObject, 5);
	}

	void OnCollisionEnter(Collision c)
	{
		Destroy(((Transform)Instantiate(exploFinal, transform.position, transform.rotation)).gameObject, 10);
		Destroy(this.gameObject);

		if(c.collider.GetComponent<TankController>())
		if(c.collider.GetComponent<TankController>().cmd != cmd && c.collider.transform.root.GetInstanceID() != parentID)
		{
			c.collider.GetComponent<TankController>().Damage(10);
		}
	}

	void OnTriggerEnter(Collider c)
	{
		Destroy(((Transform)Instantiate(exploFinal, transform.position, transform.rotation)).gameObject, 10);
		Destroy(this.gameObject);

		if(c.GetComponent<TankController>())
		if(c.GetComponent<TankController>().cmd != cmd && c.transform.root.GetInstanceID() != parentID)
		{
			c.GetComponent<TankController>().Damage(10);
		}
	}
}
