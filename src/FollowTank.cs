/*
 * Each frame moves this object over the player's tank in X and Z while keeping the height it
 * started with.
 */
using UnityEngine;

public class FollowTank : MonoBehaviour
{

    private Vector3 pos;

    private float initY;

    // Use this for initialization
    void Start()
    {
        initY = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        pos = PlayerManager.instance.tank.transform.position;
        pos = new Vector3(pos.x, initY, pos.z);
        transform.position = pos;
    }
}
