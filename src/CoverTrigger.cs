/*
 * While cover is pressed and a spline is assigned, finds the player's nearest point on it and sets
 * the animator's Cover, IsLeft and Crouch flags so the state machine can enter cover. Init must
 * run first to fetch the player attributes.
 */
using UnityEngine;

public class CoverTrigger : CustomSMB
{
    private PlayerAtts plAtts;
    
    private readonly int _isLeftPar = Animator.StringToHash("IsLeft");
    private readonly int _coverPar = Animator.StringToHash("Cover");
    private readonly int _crouchPar = Animator.StringToHash("Crouch");
    public override void Init(Animator anim)
    {
        plAtts = userInput.GetComponent<PlayerAtts>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (userInput.CoverDown && plAtts.spline1 != null)
        {
            BezierSpline spl = plAtts.spline1;

            float progress = 0;
            Vector3 point = Vector3.zero;
        
            spl.GetClosePointToPlayer(ref progress, ref point);

            // Past the spline's midpoint means the left side: progress 0.7 sets IsLeft true, while
            // 0.5 sets it false.
            if (progress > 0.5f)
            {
                animator.SetBool(_isLeftPar, true);
            }
            else
            {
                animator.SetBool(_isLeftPar, false);
            }

            animator.SetBool(_coverPar, true);

            if (plAtts.autoCrouch)
            {
                animator.SetBool(_crouchPar, true);
            }
            else
            {
                animator.SetBool(_crouchPar, false);
            }
            
        }
    }
}
