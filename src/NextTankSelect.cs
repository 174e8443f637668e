/*
 * Moves user control among the player's spawned tanks in TankResp.tanks. A button click, or a
 * five-second check that finds the current tank dead or missing, gives the old tank back to its AI
 * and hands user control to the next living tank, trying at most 10 slots.
 */
using UnityEngine;
using UnityEngine.UI;


public class NextTankSelect : MonoBehaviour 
{
	TankUserController curT;
	int indexT = 0;

	void Start () 
	{
		GetComponent<Button>().onClick.AddListener(() => { 
			Next();
		});

		InvokeRepeating("Work", 1, 5);
	}

	void Work()
	{
		if(curT != null)
		{
			if(!curT.GetComponent<TankController>().enabled)
			{
				Next();	
			}
		}

		if(curT == null)
		{
			Next();	
		}
	}

	void Next()
	{
		if(curT != null)
		{
			curT.enabled = false;
			curT.GetComponent<TankAIController>().enabled = true;
			curT = null;
		}

		int a = 0;
		while(curT == null && a < 10)
		{
			if(TankResp.tanks[indexT].GetComponent<TankController>().enabled)
			{
				curT = TankResp.tanks[indexT].GetComponent<TankUserController>();
				curT.enabled = true;
				TankResp.tanks[indexT].GetComponent<TankAIController>().enabled = false;
			}

			a++;
			indexT ++;
			if(indexT >= TankResp.tanks.Count)
			{
				indexT = 0;
			}
		}
	}
}
