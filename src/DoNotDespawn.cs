/*
 * Marks cars inside this trigger as not despawnable through the CarStats on the collider's
 * parents, and clears the mark when they leave.
 */
using UnityEngine;

public class DoNotDespawn : MonoBehaviour {

    public void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Car")
        {
            other.GetComponentInParent<CarStats>().cantDespawn = true;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "Car")
        {
            other.GetComponentInParent<CarStats>().cantDespawn = false;
        }
    }
}
