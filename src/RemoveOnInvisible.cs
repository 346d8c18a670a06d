/*
 * Destroys its object once its renderer has been invisible to every camera on two checks one
 * second apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RemoveOnInvisible : MonoBehaviour {

    private Renderer objRenderer;
	// Use this for initialization
	void Start () {
        objRenderer = GetComponent<Renderer>();
        // The coroutine restarts itself after any check that finds the renderer visible, so
        // polling continues every second until the object is destroyed.
        StartCoroutine(CheckInvisible());
	}

    IEnumerator CheckInvisible()
    {
        yield return new WaitForSeconds(1f);
        if (!objRenderer.isVisible)
        {
            yield return new WaitForSeconds(1f);
            if (!objRenderer.isVisible)
            {
                Destroy(gameObject);
            }
            else {
                StartCoroutine(CheckInvisible());
            }
        }
        else {
            StartCoroutine(CheckInvisible());
        }
    }
}
