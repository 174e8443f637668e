using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Redraws the shared garage balance every frame, so it reflects purchases made elsewhere.
/// </summary>
public class Balance : MonoBehaviour 
{
	Text balanceTxt;

	// Use this for initialization
	void Start () 
	{
		balanceTxt = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		balanceTxt.text = "$" + GarageScript.balance;
	}
}
