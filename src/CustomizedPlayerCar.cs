/*
 * Paints the player's own car with the paint material chosen for its type and colour.
 */
using UnityEngine;

public class CustomizedPlayerCar : MonoBehaviour
{
    public void SetPlayerVehicleCustomization()
    {
        CarStats stats = GetComponentInParent<CarStats>();
        GetComponent<Renderer>().material = CarCustomization.instance.vehicleMaterials[stats.carType].materialArray[stats.carColor];
    }
}
