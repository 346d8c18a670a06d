/*
 * Copies the target's position at start and in LateUpdate, which runs after all Update calls, so
 * it uses where the target ended up that frame.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {

    public Transform target;

    void Start()
    {
        transform.position = target.position;
    }

    void LateUpdate()
    {
        transform.position = target.position;
    }
}
