/*
 * The pedestrian spawner: the spawn nodes in range and which of them hold a spawned pedestrian.
 */
using System.Collections.Generic;
using UnityEngine;

public class PedestrianSpawn : MonoBehaviour
{
    public List<GameObject> SpawnSpots = new List<GameObject>();
    public List<int> SpawnedNodes = new List<int>();
}
