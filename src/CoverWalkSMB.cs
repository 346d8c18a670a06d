/*
 * Walks the player along the cover spline while a cover-walk state plays. Each update turns
 * horizontal input into Speed, moves along the spline tangent for the state's left or right
 * variant, and stops at the ends of open splines. OnStateMove then eases the facing toward the
 * target that the update stores in a shared field.
 */
using UnityEngine;

public class CoverWalkSMB : CustomSMB
{
    private PlayerAtts plAtts;
    private Transform playerT;
    private readonly int _speedPar = Animator.StringToHash("Speed");
    private readonly int _crouchPar = Animator.StringToHash("Crouch");
    private readonly int _isLeftPar = Animator.StringToHash("IsLeft");
    
    private readonly int _coverUpWalkRight = Animator.StringToHash("CoverUpWalkRight");
    private readonly int _coverCrouchWalkRight = Animator.StringToHash("CoverCrouchWalkRight");
    
    private readonly int _coverUpWalkLeft = Animator.StringToHash("CoverUpWalkLeft");
    private readonly int _coverCrouchWalkLeft = Animator.StringToHash("CoverCrouchWalkLeft");

    
    private readonly int _upLook = Animator.StringToHash("UpLook");
    private readonly int _look = Animator.StringToHash("Look");
    Vector3 targetFw = Vector3.zero;
    
    
    public override void Init(Animator anim)
    {
        plAtts = userInput.GetComponent<PlayerAtts>();
        playerT = userInput.transform;
        
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Speed above 0.05 clears IsLeft and below -0.05 sets it; anything in between keeps the
        // previous side.
        if (animator.GetFloat(_speedPar) > 0.05)
        {
            animator.SetBool(_isLeftPar, false);
        }
        else if (animator.GetFloat(_speedPar) < -0.05)
        {
            animator.SetBool(_isLeftPar, true);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        if (userInput.CoverDown)
        {
            animator.SetBool("Cover", false);
            return;
        }

        if (!animator.GetBool("Cover"))
            return;
        
        // Damped over 0.05 s, so Speed follows the input across several frames.
        animator.SetFloat(_speedPar, userInput.Horizontal, 0.05f, Time.deltaTime);
        
        animator.SetBool(_upLook, false);
        animator.SetBool(_look, false);
        
        
        targetFw = plAtts.spline1.GetDirection(plAtts.progress);
        targetFw = new Vector3(targetFw.x, 0, targetFw.z);
       
        // The tangent is flattened onto the ground plane and turned -90 degrees about Y, so the
        // player faces sideways to the path.
        targetFw = Quaternion.Euler(0, -90, 0) * targetFw;

        Vector3 direction = Vector3.zero;
        
        // Right-walk states move along the tangent and left-walk states against it; any other
        // state leaves direction at zero, so no translation happens.
        if (stateInfo.shortNameHash == _coverUpWalkRight || stateInfo.shortNameHash == _coverCrouchWalkRight)
        {
            direction = Quaternion.Euler(0, 0, 0) * plAtts.spline1.GetDirection(plAtts.progress);
        }
        else if (stateInfo.shortNameHash == _coverUpWalkLeft || stateInfo.shortNameHash == _coverCrouchWalkLeft)
        {
            direction = Quaternion.Euler(0, 180, 0) * plAtts.spline1.GetDirection(plAtts.progress);
        }

        float progress = 0;
        Vector3 point = Vector3.zero;
        
        
        plAtts.spline1.GetClosePointToPlayer(ref progress, ref point);
        
        
        // Free-mode splines have open ends: input pushing past progress 0.05 or 0.95 zeroes Speed
        // instead of moving the player.
        if (userInput.Horizontal > 0 && plAtts.progress <= 0.05f && plAtts.splineMode == BezierSpline.BezierControlPointMode.Free)
        {
            animator.SetFloat(_speedPar, 0);

        }else if (userInput.Horizontal < 0 && plAtts.progress >= 0.95 &&
                  plAtts.splineMode == BezierSpline.BezierControlPointMode.Free)
        {
            animator.SetFloat(_speedPar, 0);

        }
        else
        {
            // Crouch picks the speed, scaled by frame time.
            playerT.transform.Translate(direction * (animator.GetBool(_crouchPar) ? plAtts.coverWalkSpeedCrouch : plAtts.coverWalkSpeed) * Time.deltaTime, Space.World);

        }

        // Stored after the end check, so that check always sees the previous update's progress.
        plAtts.progress = progress;
        
        if (userInput.Fire2Press)
        {
            animator.SetFloat(_speedPar, 0);
        }
        
    }

    public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // At 60 fps the rate 15 per second closes about a quarter of the gap each frame (15/60 =
        // 0.25).
        playerT.forward = Vector3.Lerp(playerT.forward, targetFw, Time.deltaTime * 15);
    }
}
