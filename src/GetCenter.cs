/*
 * Moves this object to the centre of the referenced renderer's world bounds at start.
 */
using UnityEngine;

public class GetCenter : MonoBehaviour {

    public GameObject referenceCenter;

	// Use this for initialization
	void Start ()
    {
        transform.position = referenceCenter.GetComponent<Renderer>().bounds.center;
    }
}
