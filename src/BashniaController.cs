/*
 * Yaws the turret about its local up axis toward a target point at a steady rate each physics
 * step, and passes the same target to the child GunController, which handles pitch.
 */
using UnityEngine;

public class BashniaController : MonoBehaviour 
{
	float speed = 10.0f;
	public float def_speed = 10.0f;

	float curAngle;
	float targetAngle;

	Vector3 target;
	float hAxis;

	GunController gc;

	// Use this for initialization
	void Awake () 
	{	
		gc = GetComponentInChildren<GunController>();
	}
	
	public void SetTarget(Vector3 v)
	{
		target = v;
		gc.SetTarget(v);
	}

	public void SetAxisH(float v)
	{
		hAxis = v;
	}

	void FixedUpdate()
	{
		Vector3 v = transform.InverseTransformPoint(target);
	
		// Within about 1.7 degrees of straight ahead the rate drops to a fifth, which limits the
		// swing past the target.
		if(Mathf.Abs(v.normalized.x) < 0.03f)
		{
			speed = def_speed / 5.0f;
		} else {
			speed = def_speed;
		}

		if(v.x > 0)
		{
			this.transform.rotation *= Quaternion.AngleAxis(speed * Time.fixedDeltaTime, Vector3.up);
		} else {
			this.transform.rotation *= Quaternion.AngleAxis(-speed * Time.fixedDeltaTime, Vector3.up);
		}
	}
}
