/*
 * Scene holder for the two panels shown when a tank mission becomes available.
 */
using UnityEngine;

public class TankData : MonoBehaviour
{
    public GameObject MissionPanel;
    public GameObject TankFrenzyPanel;
}
