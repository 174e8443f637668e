/*
 * Keeps this UI element at the screen centre every frame, so it follows resolution changes.
 */
using UnityEngine;

public class ImgeOnCenter : MonoBehaviour
{
	RectTransform rt;

	void Start()
	{
		rt = GetComponent<RectTransform>();
	}

	void Update()
	{
		rt.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
	}
}
