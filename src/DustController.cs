/*
 * Emits dust from this particle system only while the parent TankController is enabled and has a
 * nonzero steering or drive axis.
 */
using UnityEngine;

public class DustController : MonoBehaviour 
{
	TankController tc;
	ParticleSystem ps;

	void Awake()
	{
		tc = this.transform.parent.GetComponent<TankController>();
		ps = GetComponent<ParticleSystem>();
	}

	void Update ()
	{
		if(tc.enabled)
		{
			if(tc.GetAxisH() != 0 || tc.GetAxisV() != 0)
			{
				ps.enableEmission = true;
			} else {
				ps.enableEmission = false;
			}
		} else {
			ps.enableEmission = false;
		}
	}
}
