/*
 * Drives an armed pedestrian or police officer. It sets locomotion and weapon animator parameters,
 * shoots the player when Behavior Designer tactical tasks call Attack, and takes damage. Any
 * damage alerts it, and once health reaches zero it scatters cash drops, switches to a ragdoll and
 * removes its behavior tree. A coroutine then waits for the ragdoll to settle, hides the bones,
 * and destroys the object once it is dead and off screen.
 */
using UnityEngine;
using System.Collections;
using BehaviorDesigner.Runtime.Tactical;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using System;

public class AIController : MonoBehaviour, IAttackAgent, IActor, IDamageable {

    private Animator anim;
    private NavMeshAgent navAgent;
    private AudioSource AudioPlayer;
    public AudioClip[] NoticeSounds;
    public AudioClip[] HitSounds;
    private int forwardHash;
    private int weaponDrawnHash;
    private int weaponTypeHash;
    public bool IsAlerted { get; set; }
    private bool canSound = true;
    private bool weaponDrawn;
    private bool PlayedNotice;
    private int currentWeapon;
    public float speedThreshold = 0.05f;
    public int weaponTypes = 2;
    public bool police;
    public GameObject cashDropPrefab;
    public MapIcon icon;

    private float dropRange = 1.5f;

    private GameObject shootEffect;
    private bool readyToShoot = true;
    private float fireRate = 0.5f;

    public Rigidbody[] myRagdoll;
    public Rigidbody Pelvis;
    public CapsuleCollider myCollider;
    public Renderer rendererAI;

    public GameObject bloodFX;

    /// <summary>
    /// Squared speed of the first ragdoll bone below which it counts as settled, about 0.32 units
    /// per second.
    /// </summary>
    private float ragdollDisableThreshold = 0.1f;

    /// <summary>
    /// Three points of starting health, so a caller dealing 1 per hit kills it on the third hit.
    /// </summary>
    [SerializeField]
    protected float _Health = 3;
    public float Health { get { return _Health; } set { _Health = value; } }
    public float MaxHealth { get; set; }
    public float HealthRegen { get; set; }

    protected bool alive = true;

    // Use for crime value
    [SerializeField]
    protected float crimeValue;


    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        navAgent = GetComponent<NavMeshAgent>();
        AudioPlayer = GetComponent<AudioSource>();
        forwardHash = Animator.StringToHash("MoveForwardBackward");
        weaponDrawnHash = Animator.StringToHash("WeaponDrawn");
        weaponTypeHash = Animator.StringToHash("WeaponType");
    }
	
	// Update is called once per frame
	void Update () {
        if (IsAlerted && !weaponDrawn)
        {
            DrawWeapon();
        }
        // The agent's velocity in local space; z is the speed along the facing direction, so 0.03
        // falls inside the 0.05 threshold and plays idle.
        float forwardAmount = transform.InverseTransformDirection(navAgent.velocity).z;
        if (forwardAmount > speedThreshold)
        {
            anim.SetFloat(forwardHash, 1);
        }
        else if(forwardAmount < -speedThreshold)
        {
            anim.SetFloat(forwardHash, -1);
        }
        else
        {
            anim.SetFloat(forwardHash, 0);
        }
	}

    private void DrawWeapon()
    {
        // The notice sound is scheduled only once, after a random delay of up to two seconds.
        if (!PlayedNotice)
        {
            PlayedNotice = true;
            Invoke("PlayNoticeSounds", UnityEngine.Random.Range(0f, 2f));
        }
        if (police)
        {
            currentWeapon = 1;
        }
        else
        {
            // Integer Random.Range excludes the upper bound, so with weaponTypes 2 this picks 1 or
            // 2; police always use weapon 1.
            currentWeapon = UnityEngine.Random.Range(1, weaponTypes + 1);
        }
        
        anim.SetInteger(weaponTypeHash, currentWeapon);
        anim.SetBool(weaponDrawnHash, true);
        weaponDrawn = true;
    }

    private void PlayNoticeSounds()
    {
        AudioPlayer.PlayOneShot(NoticeSounds[UnityEngine.Random.Range(0, NoticeSounds.Length)]);
    }

    #region IAttackAgent implementation

    public float AttackDistance()
    {
        return 1000;
    }

    public bool CanAttack()
    {
        return readyToShoot;
    }

    public float AttackAngle()
    {
        return 120;
    }

    public void Attack(Vector3 targetPosition)
    {
        // The first call only locates the muzzle flash and fires nothing; if no child is named
        // MuzzleFlash, every call keeps searching without firing.
        if (shootEffect == null)
        {
            FindShootingEffect(transform);
        }
        else
        {
            shootEffect.GetComponent<ParticleSystem>().Play();

            // On foot, the player takes 10 damage one unit above their position with a hit effect;
            // while driving, the car's health takes the damage without one.
            if (PlayerManager.instance.GetComponent<IDamageable>().IsAlive() && !PlayerManager.instance.IsDriving())
            {
                Vector3 playerPos = PlayerManager.instance.transform.position;
                PlayerManager.instance.GetComponent<IDamageable>().Damage(10, new Vector3(playerPos.x, playerPos.y + 1, playerPos.z), true, transform.position);
            }
            else if (PlayerManager.instance.GetComponent<IDamageable>().IsAlive() && PlayerManager.instance.IsDriving())
            {
                Vector3 carPos = PlayerManager.instance.transform.position;
                PlayerManager.instance.GetCarHealth().Damage(10, new Vector3(carPos.x, carPos.y + 1, carPos.z), false, transform.position);
            }

            if (police)
            {
                // Police shots also refresh the wanted area.
                PlayerWantedLevel.instance.UpdateWantedArea();
            }
            readyToShoot = false;
            StartCoroutine(FireCooldown());
        }
    }

    private IEnumerator FireCooldown()
    {
        // The cooldown lasts 0.5 to 0.75 seconds: fireRate plus up to half of it again.
        yield return new WaitForSeconds(fireRate + UnityEngine.Random.Range(0f, fireRate / 2f));
        readyToShoot = true;
    }

    /// <summary>
    /// Depth-first search of the child hierarchy by name.
    /// </summary>
    private void FindShootingEffect(Transform obj)
    {
        foreach (Transform child in obj.transform)
        {
            if (child.name == "MuzzleFlash")
            {
                shootEffect = child.gameObject;
                break;
            }
            FindShootingEffect(child);
        }
    }

    public void EnableRagdoll()
    {
        foreach (Rigidbody rigid in myRagdoll)
        {
            rigid.isKinematic = false;
            
        }
        // The capsule becomes a trigger and the animator stops, so physics alone moves the bones.
        myCollider.isTrigger = true;
        anim.enabled = false;
        StartCoroutine(DisableRagdoll());
        
    }

    private IEnumerator DisableRagdoll()
    {
        
        yield return new WaitForSeconds(0.25f);
        // Polls until the first bone stays below the threshold across two checks a second apart;
        // any movement restarts the whole wait.
        if (myRagdoll[0].velocity.sqrMagnitude < ragdollDisableThreshold)
        {
            yield return new WaitForSeconds(1f);
            if (myRagdoll[0].velocity.sqrMagnitude < ragdollDisableThreshold)
            {
                foreach (Rigidbody rigid in myRagdoll)
                {
                    rigid.gameObject.SetActive(false);
                    
                    
                    
                    StartCoroutine(DeleteOnInvisible());
                }
            }
            else
            {
                StartCoroutine(DisableRagdoll());
            }
        }
        else
        {
            StartCoroutine(DisableRagdoll());
        }
    }

    /// <summary>
    /// Kills outright with no cash drops, blood or hit sound, unlike lethal Damage.
    /// </summary>
    public void Die()
    {
        Health = 0;
        alive = false;
        EnableRagdoll();
        DisableBehavior();
    }

    /// <summary>
    /// Active tasks get OnEnd before the BehaviorTree component is disabled and destroyed.
    /// </summary>
    private void DisableBehavior()
    {
        Debug.Log("Disabling");
        BehaviorTree behavior = GetComponent<BehaviorTree>();
        List<Task> tasks = behavior.GetActiveTasks();
        foreach (Task task in tasks)
        {
            task.OnEnd();
        }
        behavior.StopAllCoroutines();
        behavior.DisableBehavior();
        behavior.GetActiveTasks();
        behavior.enabled = false;
        Destroy(behavior);
    }

    public void Damage(float amount, Vector3 hitPos, bool useHit, Vector3 lookAt)
    {
        if (alive)
        {
            // Any hit alerts the actor, so the next Update draws a weapon.
            IsAlerted = true;
            
            Health -= amount;

            Invoke("PlayHitSound", 0.2f);

            if (Health <= 0)
            {
                // Range(1, 6) gives 1 to 5 cash drops, each scattered up to 1.5 units on x and z.
                int rnd = UnityEngine.Random.Range(1, 6);

                for (int i = 0; i < rnd; i++)
                {
                    Instantiate(cashDropPrefab, new Vector3(transform.position.x + UnityEngine.Random.Range(-dropRange, dropRange), transform.position.y, transform.position.z + UnityEngine.Random.Range(-dropRange, dropRange)), Quaternion.identity);
                }

                alive = false;
                Health = 0;
                EnableRagdoll();
                DisableBehavior();
                // The map icon's stopPolice flag takes this actor's police setting.
                if (icon != null)
                    icon.stopPolice = police;
            }
        }

        // Blood spawns for any hit with useHit set, even on a corpse, and faces lookAt.
        if (useHit)
        {
            GameObject blood = Instantiate(bloodFX, hitPos, Quaternion.identity) as GameObject;
            blood.transform.LookAt(lookAt, Vector3.up);
        }
    }

    void PlayHitSound()
    {
        // Hits that land while a hit sound plays stay silent; the gate reopens 0.3 seconds after
        // the clip ends.
        if (canSound)
        {
            canSound = false;

            int rnd = UnityEngine.Random.Range(0, HitSounds.Length);

            AudioPlayer.PlayOneShot(HitSounds[rnd], 1f);

            StartCoroutine(CheckCanSound(HitSounds[rnd]));
        }
    }

    IEnumerator CheckCanSound(AudioClip clip)
    {
        yield return new WaitForSeconds(clip.length + 0.3f);
        canSound = true;
    }

    public bool IsAlive()
    {
        return alive;
    }

    public float CrimeValue()
    {
        return crimeValue;
    }

    public void IsHandOnGun()
    {

    }

    public void IsHandAwayFromGun()
    {

    }
    #endregion

    /// <summary>
    /// Rechecks every second and destroys the object once it is dead and no camera renders it.
    /// </summary>
    private IEnumerator DeleteOnInvisible()
    {
        yield return new WaitForSeconds(1f);
        if (this.gameObject != null)
        {
            if (!rendererAI.isVisible && !alive)
            {
                Destroy(this.gameObject);
            }
            else
            {
                StartCoroutine(DeleteOnInvisible());
            }
        }
    }

    // Check for offscreen deletion
    void OnBecameInvisible()
    {
        // Leaving every camera's view while dead destroys the object at once.
        if (!alive)
        {
            Destroy(this.gameObject);
        }
    }
}
