/*
 * Stores a weapon's right-hand position and rotation corrections as serialized vectors.
 */
using UnityEngine;

public class AIWeapon : MonoBehaviour {

    // This attribute is for fixing Hold Weapon offset
    // Default values is zero
    public Vector3 rightHandHoldPosFix = Vector3.zero;
    public Vector3 rightHandHoldRotFix = Vector3.zero;
}
