using UnityEngine;
using UnityEngine.UI;

public class EnemyCount : MonoBehaviour 
{
	/// <summary>
	/// Enemy count is kept in 1..8 and read by TankResp when the battle spawns.
	/// </summary>
	public static int count = 1;
	public static int bonuce = 500;
	public static int antBonuce = 500;

	// Use this for initialization
	void Start () 
	{
		// The bonus is 500 per enemy, so 3 enemies give 1500.
		bonuce = count * 500;
	}
	
	// Update is called once per frame
	void Update () 
	{
		GetComponent<Text>().text = "" + count;
	}

	public void Up()
	{
		count++;
		if(count > 8)
		{
			count = 8;
		}
		// Start is called again so the bonus follows the new count.
		Start();
	}

	public void Down()
	{
		count--;
		if(count < 1)
		{
			count = 1;
		}
		Start();
	}
}
