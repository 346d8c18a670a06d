/*
 * When a pedestrian or car spawn node leaves this trigger, removes it from the matching spawner's
 * SpawnSpots and keeps each remaining node's stored index equal to its list position. SpawnedNodes
 * holds positions in SpawnSpots, so the removed node's entry is dropped and entries for later
 * nodes shift down along with them. Both branches do the same steps on different spawners.
 */
using UnityEngine;

public class DeSpawnObjects : MonoBehaviour
{

    private SphereCollider SphereCollider;

    public PedestrianSpawn PedestrianSpawn;

    public CarSpawn carSpawn;

    // Use this for initialization
    void Start()
    {
        SphereCollider = GetComponent<SphereCollider>();
    }

    private void OnTriggerExit(Collider other)
    {
        // The node's myIndexInSpawnList is used directly as its position in SpawnSpots, so the two
        // must match when this runs.
        if (other.tag == "PedestrianSpawn" && PedestrianSpawn.SpawnSpots.Count != 0)
        {
            int myIndex = other.GetComponent<Node>().myIndexInSpawnList;

            if (PedestrianSpawn.SpawnedNodes.Contains(myIndex))
            {
                PedestrianSpawn.SpawnedNodes.RemoveAt(PedestrianSpawn.SpawnedNodes.IndexOf(myIndex));
            }

            // The leaving node's stored index is reset to 0 before it is removed.
            PedestrianSpawn.SpawnSpots[myIndex].GetComponent<Node>().myIndexInSpawnList = 0;

            PedestrianSpawn.SpawnSpots.RemoveAt(myIndex);

            // Each later node moves down one place. For example, after removing position 2, the
            // node stored as 3 now sits at 2, so a SpawnedNodes entry of 3 becomes 2. The old
            // index is looked up before it is overwritten, which is what finds that entry.
            for (int i = myIndex; i < PedestrianSpawn.SpawnSpots.Count; i++)
            {
                if (PedestrianSpawn.SpawnedNodes.Contains(PedestrianSpawn.SpawnSpots[i].GetComponent<Node>().myIndexInSpawnList))
                {
                    int index = PedestrianSpawn.SpawnedNodes.IndexOf(PedestrianSpawn.SpawnSpots[i].GetComponent<Node>().myIndexInSpawnList);
                    PedestrianSpawn.SpawnedNodes[index] = i;
                }
                PedestrianSpawn.SpawnSpots[i].GetComponent<Node>().myIndexInSpawnList = i;
            }
        }

        // Same steps for car spawn nodes and the car spawner.
        if (other.tag == "CarSpawn" && carSpawn.SpawnSpots.Count != 0)
        {
            int myIndex = other.GetComponent<Node>().myIndexInSpawnList;

            if (carSpawn.SpawnedNodes.Contains(myIndex))
            {
                carSpawn.SpawnedNodes.RemoveAt(carSpawn.SpawnedNodes.IndexOf(myIndex));
            }

            carSpawn.SpawnSpots[myIndex].GetComponent<Node>().myIndexInSpawnList = 0;

            carSpawn.SpawnSpots.RemoveAt(myIndex);

            for (int i = myIndex; i < carSpawn.SpawnSpots.Count; i++)
            {
                if (carSpawn.SpawnedNodes.Contains(carSpawn.SpawnSpots[i].GetComponent<Node>().myIndexInSpawnList))
                {
                    int index = carSpawn.SpawnedNodes.IndexOf(carSpawn.SpawnSpots[i].GetComponent<Node>().myIndexInSpawnList);
                    carSpawn.SpawnedNodes[index] = i;
                }
                carSpawn.SpawnSpots[i].GetComponent<Node>().myIndexInSpawnList = i;
            }
        }
    }

}
