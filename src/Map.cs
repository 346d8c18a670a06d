/*
 * The map: its icons and the transform it centres on.
 */
using System.Collections.Generic;
using UnityEngine;

public class Map : MonoBehaviour
{
    public List<MapIcon> icons = new List<MapIcon>();
    public Transform target;

    public void SetNewTarget(Transform newTarget)
    {
        target = newTarget;
    }
}
