/*
 * Prints the squared distance to the target each time the editor draws gizmos.
 */
using UnityEngine;

public class Dist2Test : MonoBehaviour {

    public Transform target;

    void OnDrawGizmos()
    {
        print("Square Distance: " + (transform.position - target.position).sqrMagnitude);
    }
}
