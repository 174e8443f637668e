using UnityEngine;

public class CameraController : MonoBehaviour 
{
	UITouchPad touchPad;
	
	// Use this for initialization
	void Start () 
	{
		touchPad = FindObjectOfType<UITouchPad>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Orbits the parent, using horizontal drag for yaw and vertical drag for pitch.
		this.transform.RotateAround(this.transform.parent.position, this.transform.parent.up, touchPad.GetHAxis());
		this.transform.RotateAround(this.transform.parent.position, this.transform.right, -touchPad.GetVAxis());
	}
}
