/*
 * Stops the parent TrafficCar when a collider tagged Car enters this trigger, by clearing canMove
 * and zeroing curSpeed; a disabled car script is left alone.
 */
using UnityEngine;

public class StopCar : MonoBehaviour
{

    TrafficCar carScript;




    void Start()
    {
        // Resolved once in Start; the trigger handler assumes a parent car exists.
        carScript = GetComponentInParent<TrafficCar>();
    }

    void OnTriggerEnter(Collider car)
    {
        if(car.tag == "Car")
        {
            if (carScript.enabled)
            {
                carScript.canMove = false;
                carScript.curSpeed = 0.0f;
            }
        }
    }

    void OnTriggerExit(Collider car)
    {
        if (car.tag == "Car")
        {
            if (carScript.enabled)
            {
                carScript.canMove = true;
                carScript.curSpeed = carScript.MoveSpeed;
            }
        }
    }
}
