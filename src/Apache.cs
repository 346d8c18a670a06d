/*
 * The helicopter: holds its data and spins the rotor while it is flown.
 */
using UnityEngine;

public class Apache : MonoBehaviour
{
    public ApacheData apacheData = new ApacheData();
    public Transform mainRotor;

    public void UpdateSpecific()
    {
        if (mainRotor != null)
        {
            mainRotor.Rotate(0f, apacheData.rotorSpeed * Time.deltaTime, 0f);
        }
    }
}
