/*
 * Runs the garage screen. It loads the saved balance, shows one tank prefab at a time spinning on
 * this object, and lets the player buy copies of the type shown. Counts are kept in PlayerPrefs
 * keys "tank_0" to "tank_4" and the balance in "balanse". Because index and balance are static,
 * Balance and MyTankResp can read the funds and the last choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageScript : MonoBehaviour 
{
	public Transform[] tanks;
	Transform curent_tank;
	public static int index;
	public static int balance;

	Transform bayBtn;
	Transform LvlBtn;

	void Start () 
	{
		// Both buttons must be found before Choose(0) runs, because Choose activates them.
		bayBtn = GameObject.Find("BayTank").transform;
		LvlBtn = GameObject.Find("GarageOk").transform;

		balance = PlayerPrefs.GetInt("balanse");
		if(balance < 0)
		{
			balance = 0;
		}

		int c = 0;
		for(int i = 0; i < 5; i++)
		{
			c += PlayerPrefs.GetInt("tank_" + i);
		}
		if( c <= 0) {
			PlayerPrefs.SetInt("tank_0", 1);
		}

		Choose(0);
	}

	public void Bay()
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
		// No purchase is allowed once the player owns 8 tanks across all types.
		if(c >= 8)
		{
			return;
		}

		// The price rises by 100 per type index, so type 0 costs 100 and type 4 costs 500.
		if(balance >= (100 + index * 100))
		{
			balance -= 100 + index * 100;
			PlayerPrefs.SetInt("balanse", balance);
			PlayerPrefs.SetInt("tank_" + index, PlayerPrefs.GetInt("tank_" + index) + 1);

			Choose(index);
		}
	}

	public void Next () 
	{
		index ++;
		if(index >= tanks.Length)
		{
			index = 0;
		}

		Choose(index);
	}

	public void Before () 
	{
		index --;
		if(index < 0)
		{
			index = tanks.Length - 1;
		}

		Choose(index);
	}

	/// <summary>
	/// Replaces the shown model with tanks[i] and refreshes the count and price labels, resetting a
	/// negative saved count to 0 first.
	/// </summary>
	void Choose(int i)
	{
		if(PlayerPrefs.GetInt("tank_" + i) < 0)
		{
			PlayerPrefs.SetInt("tank_" + i, 0);
		}

		index = i;

		if(curent_tank != null)
		{
			Destroy(curent_tank.gameObject);
		}
		// Parenting the new model to this object makes it turn with the spin in Update.
		curent_tank = (Transform)Instantiate(tanks[index], this.transform.position, this.transform.rotation);
		curent_tank.SetParent(this.transform);

		GameObject.Find("TankCount").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("tank_" + (i));
		GameObject.Find("TankPrice").GetComponent<Text>().text = "$" + (100 + i * 100);

		bayBtn.gameObject.SetActive(true);
		LvlBtn.gameObject.SetActive(true);
	}

	void Update ()
	{
		// The turntable spins at 30 degrees per second.
		this.transform.rotation *= Quaternion.AngleAxis(Time.deltaTime * 30, Vector3.up);
	}
}
