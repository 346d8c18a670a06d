/*
 * Fires the rocket waiting at spawnPos and loads the next one at once. FireTurret detaches the
 * waiting rocket, aims it at fireDirection, and turns on its physics, collider, sound and
 * afterburner. It then launches the rocket and instantiates a replacement from rocketPrefab,
 * parented to spawnPos. rocketSpawn must already hold a loaded rocket before the first shot.
 */
using UnityEngine;

public class TankWeapons : MonoBehaviour
{
    public Transform spawnPos;
    public GameObject rocketSpawn;
    public GameObject rocketPrefab;
    public Transform fireDirection;
    public AudioSource tankFire;
    GameObject curProjectile;
    float projectileFireForce = 150.0f;

    void Start()
    {
    }

    public void FireTurret()
    {
        rocketSpawn.transform.SetParent(null);
        rocketSpawn.transform.LookAt(fireDirection.position);
        rocketSpawn.GetComponent<Rigidbody>().isKinematic = false;
        rocketSpawn.GetComponent<Collider>().enabled = true;
        if (rocketSpawn.GetComponent<AudioSource>())
        {
            rocketSpawn.GetComponent<AudioSource>().Play();
        }
        if(rocketSpawn.GetComponent<Projectile>().afterBurner)
        {
            rocketSpawn.GetComponent<Projectile>().afterBurner.SetActive(true);
        }
        AddForceToProjectile(rocketSpawn);
        tankFire.Play();
        rocketSpawn = Instantiate(rocketPrefab, spawnPos.position, spawnPos.rotation) as GameObject;
        rocketSpawn.transform.SetParent(spawnPos);
    }

    /// <summary>
    /// Sets the velocity directly, at 150 units per second along the projectile's forward axis; an
    /// object without a Rigidbody is left unmoved.
    /// </summary>
    public void AddForceToProjectile(GameObject curProjectile)
    {
        if (curProjectile.GetComponent<Rigidbody>())
        {
            curProjectile.GetComponent<Rigidbody>().velocity = curProjectile.transform.TransformDirection(Vector3.forward * projectileFireForce);
        }
    }
}
