/*
 * Triggers a player respawn when the player, or a vehicle the player is controlling, enters this
 * volume.
 */
using UnityEngine;

public class RespawnTrigger : MonoBehaviour {
    private void OnTriggerEnter(Collider col)
    {
        print("collide respawn trigger");
        if (col.tag == "Player")
        {
            PlayerManager.instance.ClickRespawn();
        }
        else if (col.tag == "Car")
        {
            // A car counts only when its controller accepts input, and a helicopter only while it
            // is being driven, so other vehicles pass through without a respawn.
            if (col.GetComponent<CarHealth>().parent.GetComponent<AxisCarController>().inputEnabled)
            {
                PlayerManager.instance.ClickRespawn();
            }
        }
        else if (col.tag == "Helicopter")
        {
            if (col.GetComponent<HelicopterHealth>().parent.GetComponent<ApacheUserController>().GetIsDriving())
            {
                PlayerManager.instance.ClickRespawn();
            }
        }
    }
}
