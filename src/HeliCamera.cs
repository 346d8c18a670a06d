/*
 * The helicopter's camera: switches to its own fog while flying and back afterwards.
 */
using UnityEngine;

public class HeliCamera : MonoBehaviour
{
    public bool customFog;

    public void SetCustomFog()
    {
        customFog = true;
    }

    public void RestoreFogSettings()
    {
        customFog = false;
    }
}
