// Stands in for the car physics and car camera assets: they hold the input and camera values the
// scripts set; no wheels or physics run here.
using UnityEngine;

public class AxisCarController : MonoBehaviour
{
    public bool inputEnabled;
    public float throttle;
    public float steering;
    /// <summary>Speed the car reports; nothing drives it here, so a test or the example sets it.</summary>
    public float speed;

    public float GetSpeed() { return speed; }
}

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
}

public class RCCCarCameraConfig : MonoBehaviour
{
    public void SetCameraData() { }
}
