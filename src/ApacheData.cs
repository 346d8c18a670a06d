/*
 * The helicopter's parts and tuning values.
 */
using UnityEngine;

/// <summary>
/// Serializable lets this class appear nested inside Apache's fields, so a path such as
/// "Heli.Apache.apacheData.rotorSpeed" reaches it.
/// </summary>
[System.Serializable]
public class ApacheData
{
    public Rigidbody rigidBody;
    public GameObject body;
    public GameObject gun;
    public AudioSource rotorSound;
    public HeliCamera heliCam;
    public float rotorSpeed;
    public float rotationSpeed = 60f;
    public float speedThreshold = 400f;
}
