/*
 * Scrolls the track texture's vertical offset by the tank body's local forward speed times
 * scrollSpeed, so the tracks appear to roll; driving forward lowers the offset and reversing
 * raises it.
 */
using UnityEngine;

public class TankTrackMovementNewBehaviourScript : MonoBehaviour
{
    public float scrollSpeed = 1.0f;
    private Rigidbody rb;
    private Transform rbTransform;
    private MeshRenderer mr;
    private float xInit;
    private float yCurrent;

    void Start()
    {
        rb = GetComponentInParent<Rigidbody>();
        rbTransform = rb.transform;
        mr = GetComponent<MeshRenderer>();
        xInit = mr.material.mainTextureOffset.x;
    }
    void Update()
    {
        yCurrent += -rbTransform.InverseTransformDirection(rb.velocity).z * scrollSpeed * Time.deltaTime;
        mr.material.mainTextureOffset = new Vector2(xInit, yCurrent);
    }
}
