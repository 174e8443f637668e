/*
 * Puts a screen marker on every tank of one team. Two seconds after start, TankMark clones its own
 * UI image once for each matching TankController and hides the template. Each MarkTankClass then
 * tracks its tank's screen position every frame and blinks every 0.2 seconds while that tank's
 * TankUserController is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MarkTankClass
{
	RectTransform mark;
	Image markImg;
	Transform tank;

	float t1;
	float intr = 0.2f;

	public TankUserController tuc;

	public MarkTankClass(RectTransform m, Transform t)
	{
		tank = t;
		mark = m;
		markImg = mark.GetComponent<Image>();
		tuc = tank.GetComponent<TankUserController>();
	}

	public void Update(float deltaTime)
	{
		if(tuc.enabled)
		{
			t1 += deltaTime;
			if(t1 > intr)
			{
				t1 = 0;
				markImg.enabled = !markImg.enabled;
			}
		} else {
			markImg.enabled = true;
		}

		mark.position = Camera.main.WorldToScreenPoint(tank.position);
	}
}

public class TankMark : MonoBehaviour 
{
	List<MarkTankClass> marks = new List<MarkTankClass>();

	//0 - игрок, 1 - враг
	public int cmd;
	void Start () 
	{
		Invoke("Work", 2);
	}

	void Work()
	{
		TankController[] tanks = (TankController[])FindObjectsOfType(typeof(TankController));
		foreach(var v in tanks)
		{
			if(v.cmd == cmd)
			{
				RectTransform g = ((Transform)Instantiate(transform)).GetComponent<RectTransform>();
				g.transform.SetParent(transform.parent);
				// Removing TankMark from the clone stops the clone from running Work and cloning
				// again.
				Destroy(g.transform.GetComponent<TankMark>());

				marks.Add(new MarkTankClass(g, v.transform));
			}
		}

		GetComponent<Image>().enabled = false;
	}

	void Update () 
	{
		foreach(MarkTankClass v in marks)
		{
			v.Update(Time.deltaTime);
		}
	}
}
