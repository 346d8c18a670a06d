/*
 * Crushes any non-tank vehicle that touches the tank's trigger, reporting a crime worth twice its
 * crime value and dealing lethal damage.
 */
using UnityEngine;

public class TankCollision : MonoBehaviour
{
    public void OnTriggerEnter(Collider collision)
    {
       CarStats carStats = collision.transform.GetComponentInParent<CarStats>();
        if(carStats != null && !carStats.isTank)
        {
            // Unlike CarStats, this is looked up on the hit transform itself, so a child collider
            // that lacks it is skipped.
            IDamageable actor = collision.transform.GetComponent<IDamageable>();
            if (actor != null)
            {
                PlayerWantedLevel.instance.ReportCrime(2.0f * actor.CrimeValue());
                actor.Damage(1000000, Vector3.zero, false, Vector3.zero);
            }
        }
    }

}
