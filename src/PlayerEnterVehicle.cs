/*
 * Takes the player in and out of vehicles: the highway transition seats the player in a car, and
 * the exit button puts the player back on foot beside it. Holds the tank fire button and its
 * cooldown image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerEnterVehicle : MonoBehaviour
{
    public Image tankFireButton;
    public Image tankFireCooldown;
    public GameObject currentCar;

    public void HighWayCarTransition(GameObject car)
    {
        currentCar = car;
    }

    public void OnExitButton()
    {
        if (currentCar != null)
        {
            AxisCarController controller = currentCar.GetComponentInChildren<AxisCarController>();
            if (controller != null)
            {
                controller.inputEnabled = false;
            }
            transform.position = currentCar.transform.position + currentCar.transform.right * 2f;
            currentCar = null;
        }
        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null)
        {
            body.isKinematic = false;
        }
        PlayerManager.instance.ExitVehicle();
        if (RadioTransmitter.instance != null)
        {
            RadioTransmitter.instance.SetPlayerVolume();
        }
    }
}
