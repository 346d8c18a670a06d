/*
 * Anything that can be hurt: the player, armed pedestrians, cars and helicopters.
 */
using UnityEngine;

public interface IDamageable
{
    void Damage(float amount, Vector3 hitPos, bool useHit, Vector3 lookAt);
    bool IsAlive();
    float CrimeValue();
}
