/*
 * Spawns the TrafficNodeMaster and PedestriansRich prefabs from Resources when the scene starts.
 */
using UnityEngine;

public class InstantiateNodes : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        Instantiate(Resources.Load("TrafficNodeMaster"));
        Instantiate(Resources.Load("PedestriansRich"));        
	}
}
