/*
 * A car's kind, colour and ownership, and whether it may be despawned.
 */
using UnityEngine;

public class CarStats : MonoBehaviour
{
    public int carType;
    public int carColor;
    public bool isTank;
    public bool isBike;
    public bool playerCar;
    public bool cantDespawn;
    public GameObject SpawnedCar;
}
