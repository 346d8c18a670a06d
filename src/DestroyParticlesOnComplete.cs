/*
 * Destroys its GameObject once its particle system, children included, has no live particles;
 * without a ParticleSystem it stays.
 */
using UnityEngine;

public class DestroyParticlesOnComplete : MonoBehaviour {

    ParticleSystem ps;
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (ps && !ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
