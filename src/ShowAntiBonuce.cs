using UnityEngine;
using UnityEngine.UI;

public class ShowAntiBonuce : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update()  
	{
		GetComponent<Text>().text = "$" + EnemyCount.antBonuce;
	}
}
