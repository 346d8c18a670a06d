/*
 * Ground check for the animator's Grounded flag: a short ray down from the character against the
 * ground layers, or, with no hit, a body that is not moving vertically.
 */
using UnityEngine;

public class GroundedManager
{
    private Transform character;
    private Rigidbody body;
    private int groundMask;
    public float rayLength = 0.3f;
    public bool IsGrounded;

    public void Init(Animator anim, int mask)
    {
        character = anim.transform;
        body = anim.GetComponent<Rigidbody>();
        groundMask = mask;
    }

    public void CheckGroundedWithVelocity()
    {
        RaycastHit hit;
        bool rayHit = Physics.Raycast(character.position + Vector3.up * 0.1f, Vector3.down, out hit, rayLength, groundMask);
        IsGrounded = rayHit || (body != null && Mathf.Abs(body.velocity.y) < 0.01f);
    }
}
