/*
 * A car's health. Child colliders carry their own CarHealth whose parent is the car's main one,
 * which takes all damage. At zero the car explodes with a sound: the player is taken out if
 * driving it and a traffic car leaves play.
 */
using UnityEngine;

public class CarHealth : MonoBehaviour, IDamageable
{
    public CarHealth parent;
    public float maxHealth = 100;
    public float health = 100;
    public float crimeValue = 1;
    private bool alive = true;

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
            GameObject sound = new GameObject("CarExplosionSound");
            sound.transform.position = transform.position;
            SoundManager.instance.PlayCarExplosionSound(sound.AddComponent<AudioSource>());
            AxisCarController controller = GetComponentInChildren<AxisCarController>();
            if (controller != null && controller.inputEnabled)
            {
                PlayerManager.instance.ExitVehicleExplosion();
            }
            TrafficCar traffic = GetComponentInChildren<TrafficCar>();
            if (traffic != null)
            {
                traffic.CarExploded();
            }
        }
    }

    public void Reset()
    {
        health = maxHealth;
        alive = true;
    }

    public bool IsAlive()
    {
        return parent.alive;
    }

    public float CrimeValue()
    {
        return parent.crimeValue;
    }
}
