/*
 * A map icon that follows its target; a police icon is removed once stopPolice is set.
 */
using UnityEngine;

public class MapIcon : MonoBehaviour
{
    public Transform target;
    public bool stopPolice;

    void Update()
    {
        if (stopPolice || target == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.localPosition = new Vector3(target.position.x, target.position.z, 0f);
    }
}
