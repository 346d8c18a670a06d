/*
 * Reads the player's input each frame from the cross-platform input and hands itself to every
 * CustomSMB on the player's Animator at Start, then runs their Init.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

public class SetupAndUserInput : MonoBehaviour
{
    public Transform mainCamera;
    public LayerMask groundLayer;
    public bool CoverDown;
    public bool Fire2Press;
    public float Horizontal;
    public float Vertical;

    void Start()
    {
        Animator anim = GetComponent<Animator>();
        foreach (CustomSMB smb in anim.GetBehaviours<CustomSMB>())
        {
            smb.userInput = this;
            smb.Init(anim);
        }
    }

    void Update()
    {
        Horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
        Vertical = CrossPlatformInputManager.GetAxis("Vertical");
        CoverDown = CrossPlatformInputManager.GetButtonDown("Cover");
        Fire2Press = CrossPlatformInputManager.GetButton("Fire2");
    }

    /// <summary>
    /// The input direction relative to the camera, and its angle from the player's facing.
    /// </summary>
    public void CalculateRefs(ref Vector3 targetDirection, ref float inputAngle)
    {
        Vector3 forward = mainCamera.forward;
        forward = new Vector3(forward.x, 0f, forward.z).normalized;
        Vector3 right = new Vector3(forward.z, 0f, -forward.x);
        targetDirection = forward * Vertical + right * Horizontal;
        inputAngle = targetDirection.sqrMagnitude > 0f ? Vector3.Angle(transform.forward, targetDirection) * Mathf.Sign(Vector3.Dot(transform.right, targetDirection)) : 0f;
    }
}
