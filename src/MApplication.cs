using UnityEngine;

/// <summary>
/// Application state shared by all scenes. The first one made stays through scene loads and a later one removes
/// itself.
/// </summary>
public class MApplication : MonoBehaviour 
{
	public static MApplication instance;

	public bool pause;

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
