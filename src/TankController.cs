/*
 * Moves one tank and handles its death. Each physics step it advances the reload, snaps the hull
 * onto the Terrain layer, eases its up vector toward the ground normal, and applies yaw from the
 * stored axis. It drives forward only when the ground one step ahead is shallow enough. Other
 * controllers write the axis and target values. Damage of any amount disables the tank, shows its
 * fire effect, and ends the game once either team has no enabled tanks.
 */
using UnityEngine;

public class TankController : MonoBehaviour
{
	public float speed = 5;
	public float speedRot = 10;
	public float speedRotBash = 10;
	float angleTank;

	public Transform patron;

	BashniaController bc;
	GunController gc;

	float reload_time = 10;
	float reload_time_cur = 0;

	//0 - игрок, 1 - враг
	public int cmd;

	Rigidbody rgbdy;

	Transform fire_final;

	int type;

	float raysLen = 0.4f;
	float raysOffs = 0.1f;

	public int Type
	{
		get {
			return type;
		}
		set {
			type = value;
		}
	}

	void Awake()
	{
		rgbdy = GetComponent<Rigidbody>();

		// A random start point within the 10-second reload staggers the first shots.
		reload_time_cur = Random.value * reload_time;
		bc = GetComponentInChildren<BashniaController>();

		gc = GetComponentInChildren<GunController>();

		bc.def_speed = speedRotBash;

		fire_final = GetComponentInChildren<UnityStandardAssets.Effects.ParticleSystemMultiplier>().transform;
		fire_final.gameObject.SetActive(false);

		// Tanks of team 1 get a reddish tint on every child mesh.
		if(cmd == 1)
		{
			foreach(MeshRenderer v in GetComponentsInChildren<MeshRenderer>())
			{
				v.material.color = new Color(1, 0.5f, 0.5f, 1);
			}
		}
	}

	public void Shoot()
	{
		gc.Shoot();
	}

	float hAxis;
	float vAxis;

	public void SetAxisH(float v)
	{
		hAxis = v;
	}
	public void SetAxisV(float v)
	{
		vAxis = v;
	}

	public float GetAxisH()
	{
		return hAxis;
	}

	public float GetAxisV()
	{
		return vAxis;
	}

	public void SetTarget(Vector3 v)
	{
		bc.SetTarget(v);
	}
	
	void FixedUpdate () 
	{
		if(gc.patron == null)
		{
			reload_time_cur += Time.fixedDeltaTime;
			if(reload_time_cur > reload_time)
			{
				reload_time_cur = 0;
				gc.patron = patron;
			}
		}

		RaycastHit hit;
		if(Physics.Raycast(this.transform.position + this.transform.up, -this.transform.up, out hit, 10, LayerMask.GetMask("Terrain")))
		{
			this.transform.position = hit.point;
			// The up vector moves 3 × fixedDeltaTime of the way to the ground normal each step, so
			// slopes tilt the hull gradually.
			this.transform.up = this.transform.up  + (hit.normal - this.transform.up) * Time.fixedDeltaTime * 3;

			// Assigning transform.up rebuilds rotation from the up vector alone and drops yaw.
			// angleTank therefore holds the total heading and is applied again each step.
			angleTank += speedRot * hAxis * Time.fixedDeltaTime;

			this.transform.rotation *= Quaternion.AngleAxis(angleTank, Vector3.up);


			// This probes the ground one step ahead. Driving is allowed only where the normal's y
			// exceeds 0.5, which is a slope under 60 degrees.
			if(Physics.Raycast(this.transform.position + this.transform.forward * speed * vAxis * Time.fixedDeltaTime + this.transform.up, -this.transform.up, out hit, 10, LayerMask.GetMask("Terrain")))
			{
				if(hit.normal.y > 0.5f)
				{
					rgbdy.velocity = this.transform.forward * speed * vAxis;
				} else {
					rgbdy.velocity = Vector3.zero;
				}
			} else {
				rgbdy.velocity = Vector3.zero;
			}
		} else {
			rgbdy.velocity = Vector3.zero;
		}

		// A tank turned upside down takes lethal damage.
		if(this.transform.up.y < 0)
		{
			Damage(1000);
		}
	}

	public void Damage(float vol)
	{
		// A dead tank takes no more damage.
		if(!this.enabled)
		{
			return;
		}

		if(cmd == 0)
		{
			// A player tank's death removes one saved tank of its Type.
			PlayerPrefs.SetInt("tank_" + Type, PlayerPrefs.GetInt("tank_" + Type) - 1);
		}

		this.GetComponent<TankController>().enabled = false;

		bc.enabled = false;
		gc.enabled = false;

		GetComponent<Rigidbody>().useGravity = true;

		this.gameObject.layer = 0;

		fire_final.gameObject.SetActive(true);


		int c = 0;
		// Enemies are counted first, so if both teams are empty the win branch is taken.
		foreach(TankController v in FindObjectsOfType<TankController>())
		{
			if(v.enabled && v.cmd == 1)
			{
				c ++;
			}
		}

		if(c == 0)
		{
			GameMenu.Instance.OnEnd(true);
			//win
			return;
		}


		c = 0;
		foreach(TankController v in FindObjectsOfType<TankController>())
		{
			if(v.enabled && v.cmd == 0)
			{
				c ++;
			}
		}

		if(c == 0)
		{
			GameMenu.Instance.OnEnd(false);
			//lose
			return;
		}
	}
}
