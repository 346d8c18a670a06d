/*
 * The helicopter's health; parent is the main one on the helicopter. At zero the pilot is put out.
 */
using UnityEngine;

public class HelicopterHealth : MonoBehaviour, IDamageable
{
    public HelicopterHealth parent;
    public float health = 100;
    public float crimeValue = 1;
    private bool alive = true;

    /// <summary>
    /// Any part whose parent is not itself forwards the damage, so only the main HelicopterHealth
    /// loses health. Once it hits zero, health is clamped and alive is cleared. Later hits are then
    /// ignored, and the pilot is put out only if the controller reports driving.
    /// </summary>
    public void Damage(float amount, Vector3 hitPos, bool useHit, Vector3 lookAt)
    {
        if (parent != this)
        {
            parent.Damage(amount, hitPos, useHit, lookAt);
            return;
        }
        if (!alive)
        {
            return;
        }
        health -= amount;
        if (health <= 0)
        {
            health = 0;
            alive = false;
            ApacheUserController controller = GetComponent<ApacheUserController>();
            if (controller != null && controller.GetIsDriving())
            {
                controller.ExitHelicopter();
            }
        }
    }

    /// <summary>
    /// Both queries read the parent, so any part answers for the whole helicopter. The main one
    /// must have itself as parent.
    /// </summary>
    public bool IsAlive()
    {
        return parent.alive;
    }

    public float CrimeValue()
    {
        return parent.crimeValue;
    }
}
