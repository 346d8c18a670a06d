/*
 * Holds every pedestrian node in the level.
 */
using System.Collections.Generic;
using UnityEngine;

public class PedestrianManager : MonoBehaviour
{
    public static PedestrianManager instance;
    public List<GameObject> AllPedestrianNodes = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }
}
