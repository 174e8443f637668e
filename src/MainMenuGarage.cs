/*
 * Switches the menu between the garage and level panels, with each handler showing one panel and
 * hiding the other.
 */
using UnityEngine;

public class MainMenuGarage : MonoBehaviour 
{
	public Transform garage_gui;
	public Transform level_gui;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	public void OnGarage()
	{
		garage_gui.gameObject.SetActive(true);
		level_gui.gameObject.SetActive(false);
	}

	public void OnLevel()
	{
		garage_gui.gameObject.SetActive(false);
		level_gui.gameObject.SetActive(true);
	}
}
