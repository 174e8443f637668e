using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonTurnBashnia : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Shared turret input: it holds volueTarget while this button is pressed and drops back to 0
	/// on release.
	/// </summary>
	public static float volue = 0;

	public float volueTarget = 1.0f;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void OnPointerDown(PointerEventData data)
	{
		volue = volueTarget;
	}
	
	public void OnPointerUp(PointerEventData data)
	{
		volue = 0;
	}
}
