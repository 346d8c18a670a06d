/*
 * A weapon's attributes.
 */
using UnityEngine;

public class GunAtt : MonoBehaviour
{
    public string weaponName;
}
