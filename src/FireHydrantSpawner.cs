/*
 * Spawns the particle prefab at this object's position the first time Spawn is called; later calls
 * do nothing.
 */
using UnityEngine;

public class FireHydrantSpawner : MonoBehaviour {

    bool hasSpawned;

    public GameObject Particles;   

    public void Spawn()
    {
        if (!hasSpawned)
        {
            GameObject inst = Instantiate(Particles);
            inst.transform.position = transform.position;
            hasSpawned = true;
        }
    }

}
