using UnityEngine;

public class DebugJoyStick : MonoBehaviour {

    UITouchPad jstick;

	void Start () {
        jstick = FindObjectOfType<UITouchPad>();
	}
	
	// Update is called once per frame
	void Update () {
        // Shows the axes of the UITouchPad found at Start, refreshed every frame.
        GetComponent<UnityEngine.UI.Text>().text = "V=" + jstick.GetVAxis() + "    H=" + jstick.GetHAxis();
	}
}
