using UnityEngine;

public class MyTankResp : MonoBehaviour 
{
    public Transform[] prefs;

    void Awake()
    {
        // Spawns the prefab matching the type last shown in the garage. prefs must be ordered like
        // GarageScript.tanks.
        Instantiate(prefs[GarageScript.index]);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
