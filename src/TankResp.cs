/*
 * Spawns one team's tanks in a row 20 units apart along world x. For team 0 it spawns as many of
 * each of the five types as PlayerPrefs holds, sets each one's Type, and refills the static tanks
 * list that NextTankSelect walks. For any other team it spawns EnemyCount.count tanks of random
 * types.
 */
using UnityEngine;
using System.Collections.Generic;

public class TankResp : MonoBehaviour 
{
	//0 - игрок, 1 - враг
	public int cmd;
	public Transform[] tank_prefs;

	public static List<Transform> tanks = new List<Transform>();

	int count = 0;

	void Start () 
	{
		if(cmd == 0)
		{
			tanks.Clear();
			int v = 0;
			for(int i = 0; i < 5; i++)
			{
				for(int c = 0; c < PlayerPrefs.GetInt("tank_" + i); c++)
				{
					Transform g = (Transform)Instantiate(tank_prefs[i], transform.position + Vector3.right * v * 20f, new Quaternion());
					g.GetComponent<TankController>().cmd = cmd;
					g.GetComponent<TankController>().Type = i;

					if(g.GetComponentInChildren<Camera>())
					{
						Destroy(g.GetComponentInChildren<Camera>().transform.gameObject);
					}

					v ++;
					tanks.Add(g);
				}
			}

		} else {
			for(int i = 0; i < EnemyCount.count; i++)
			{
				Transform g = (Transform)Instantiate(tank_prefs[Random.Range(0, tank_prefs.Length)], transform.position + Vector3.right * i * 20f, new Quaternion());
				g.GetComponent<TankController>().cmd = cmd;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
}
