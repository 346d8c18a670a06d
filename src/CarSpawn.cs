/*
 * The car spawner: the spawn nodes in range, which of them hold a spawned car, and the car prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarSpawn : MonoBehaviour
{
    public List<GameObject> SpawnSpots = new List<GameObject>();
    public List<int> SpawnedNodes = new List<int>();
    public GameObject[] ObjectPrefabs;
}
