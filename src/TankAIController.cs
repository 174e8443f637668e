/*
 * Runs a TankController as an AI every 2 seconds. It picks the nearest enabled tank of another
 * team, aims the turret at it, steers, and then either drives or stops to fire. Enabling runs
 * Start again to restart the timer, and disabling cancels it, so NextTankSelect can switch between
 * this and user control. A tank whose cmd is negative treats every other tank as a target.
 */
using UnityEngine;

public class TankAIController : MonoBehaviour 
{
	Transform targetAtk;

	TankController tc;

	GunController gc;

	// Use this for initialization
	void Start () 
	{
		tc = GetComponent<TankController>();

		gc = GetComponentInChildren<GunController>();

		targetAtk = null;

		// A random first delay up to 3 s staggers the tanks, then it repeats every 2 s. OnEnable runs
		// Start before Unity does, so a timer already set is dropped first.
		CancelInvoke("Work");
		InvokeRepeating("Work", Random.value * 3, 2);

		if(GetComponentInChildren<Camera>())
		{
			Destroy(GetComponentInChildren<Camera>().transform.gameObject);
		}
	}

	void OnEnable()
	{
		Start();
	}

	void OnDisable()
	{
		CancelInvoke("Work");
	}

	void Work()
	{
		if(!tc.enabled)
		{
			return;
		}

		if(targetAtk == null)
		{
			TankController[] tanks = FindObjectsOfType<TankController>();

			foreach(TankController v in tanks)
			{
				if(transform.GetInstanceID() != v.transform.GetInstanceID() && v.enabled)
				{
					if(tc.cmd != v.cmd || tc.cmd < 0)
					{
						if(targetAtk == null || Vector3.Distance(targetAtk.position, transform.position) > Vector3.Distance(v.transform.position, transform.position))
						{
							targetAtk = v.transform;
						}
					}
				}
			}

		} else {

			if(!targetAtk.GetComponent<TankController>().enabled)
			{
				targetAtk = null;
				return;
			}

			Vector3 targetVect = targetAtk.position;
			tc.SetTarget(targetVect);


			// The turn direction comes from a point 10 units to this tank's right of the target:
			// positive local x steers right, anything else steers left.
			Vector3 steerPoint = transform.InverseTransformPoint(targetAtk.position + transform.right * 10);
			
			if(steerPoint.x > 0)
			{
				tc.SetAxisH(1.0f);
			} else {
				tc.SetAxisH(-1.0f);
			}


			if(gc.patron != null)
			{
				float dist = Vector3.Distance(gc.transform.position, targetVect);
				// Beyond 20 units, anything struck by the barrel ray short of the last 20 units
				// counts as blocking the shot, so the tank keeps driving. Otherwise it halts and
				// checks its aim.
				if(dist > 20 && Physics.Raycast(gc.transform.position, gc.transform.forward, dist - 20))
				{
					tc.SetAxisV(1);
				} else {

					tc.SetAxisV(0);

					Vector3 v = gc.transform.InverseTransformPoint(targetVect);
					// The shot fires only if the target lies within a cone around the barrel. The
					// threshold is distance/300 capped at 0.9. For example, at 150 units the
					// normalized forward part must exceed 0.5, which is within 60 degrees of the
					// axis.
					if(v.normalized.z > Mathf.Clamp(v.magnitude / 300, 0, 0.9f))
					{
						tc.Shoot();
					}
				}
			} else {
				tc.SetAxisV(1);
			}
		}
	}
}
