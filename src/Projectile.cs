/*
 * A fired rocket; afterBurner is its flame, shown once it leaves the launcher.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public GameObject afterBurner;
}
