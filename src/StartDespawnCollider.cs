/*
 * Destroys its game object despawnSeconds after finding its collider enabled, checking once a
 * second until then. The collider is fetched once in Start, so it must already exist at that
 * point.
 */
using UnityEngine;
using System.Collections;

public class StartDespawnCollider : MonoBehaviour
{
    public float despawnSeconds = 5f;
    private Collider col;

  
    void Start()
    {
        col = GetComponent<Collider>();
        StartCoroutine(CheckDespawn());
    }

    IEnumerator CheckDespawn()
    {
        if (!col.enabled)
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(CheckDespawn());
        }
        else
        {
            yield return new WaitForSeconds(despawnSeconds);
            Destroy(gameObject);
        }
    }
}
