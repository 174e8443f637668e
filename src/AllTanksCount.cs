/*
 * Each second, shows the summed saved counts of the five tank types in this object's Text, first
 * resetting any negative count to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllTanksCount : MonoBehaviour 
{
	Text balanceTxt;
	
	void Start()
	{
		balanceTxt = GetComponent<Text>();
		InvokeRepeating("Work", 0, 1);
	}

	void Work()
	{
		int c = 0;
		for(int i = 0; i < 5; i++)
		{
			if(PlayerPrefs.GetInt("tank_" + i) < 0)
			{
				PlayerPrefs.SetInt("tank_" + i, 0);
			}
			c += PlayerPrefs.GetInt("tank_" + i);
		}
		// A save with no tanks gets one tank of type 0, then the sum is counted again.
		if( c <= 0) {
			PlayerPrefs.SetInt("tank_0", 1);
			c = 0;
			for(int i = 0; i < 5; i++)
			{
				c += PlayerPrefs.GetInt("tank_" + i);
			}
		}

		balanceTxt.text = "Tanks: " + c;
	}
}
