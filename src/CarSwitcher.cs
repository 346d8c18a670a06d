/*
 * Turns a traffic car into a drivable one: its traffic driver stops and its car controller takes
 * over, optionally with full health.
 */
using UnityEngine;

public class CarSwitcher : MonoBehaviour
{
    public static CarSwitcher instance;

    void Awake()
    {
        instance = this;
    }

    public void GetUnityCar(CarStats car, bool resetHealth)
    {
        TrafficCar traffic = car.GetComponentInChildren<TrafficCar>();
        if (traffic != null)
        {
            traffic.usingUnityCar = true;
            traffic.enabled = false;
        }
        AxisCarController controller = car.GetComponentInChildren<AxisCarController>();
        if (controller != null)
        {
            controller.enabled = true;
        }
        if (resetHealth && car.GetComponent<CarHealth>() != null)
        {
            car.GetComponent<CarHealth>().parent.Reset();
        }
    }
}
