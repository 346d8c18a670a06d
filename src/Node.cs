/*
 * A waypoint of the traffic or pedestrian network, with the nodes it leads to and its position in
 * its spawner's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Node : MonoBehaviour
{
    public List<Node> NodeConnections = new List<Node>();
    public int myIndexInSpawnList;
}
