/*
 * Base of the traffic cars: drives toward endPos at curSpeed and on arrival moves on to a random
 * connection of the node reached. canMove and moveStart record when it last started or stopped.
 */
using UnityEngine;

public class NPC : MonoBehaviour
{
    public Node targetNode;
    public Vector3 endPos;
    public float MoveSpeed = 10f;
    public float curSpeed;
    public bool canMove = true;
    public float moveStart;
    public float accelerationRate;
    public AnimationCurve brakeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public LayerMask RayCastLayers;
    public bool destroyLater;
    public float arriveDistance = 1f;

    void Update()
    {
        if (targetNode != null && (new Vector3(endPos.x, transform.position.y, endPos.z) - transform.position).sqrMagnitude <= arriveDistance * arriveDistance)
        {
            if (targetNode.NodeConnections.Count > 0)
            {
                targetNode = targetNode.NodeConnections[Random.Range(0, targetNode.NodeConnections.Count)];
            }
            endPos = targetNode.transform.position;
        }
        Vector3 toEnd = new Vector3(endPos.x, transform.position.y, endPos.z) - transform.position;
        if (toEnd.sqrMagnitude > 0.0001f)
        {
            transform.rotation = Quaternion.LookRotation(toEnd);
            transform.position += toEnd.normalized * Mathf.Min(curSpeed * Time.deltaTime, toEnd.magnitude);
        }
    }

    public virtual void FixedUpdate()
    {
    }

    public void SwitchCanMove(bool move)
    {
        if (canMove != move)
        {
            canMove = move;
            moveStart = Time.time;
        }
    }
}
