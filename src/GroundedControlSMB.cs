/*
 * Copies a ground check into the animator's Grounded flag. The check runs in the IK pass, and the
 * next update reads its result.
 */
using UnityEngine;

public class GroundedControlSMB : CustomSMB {

	private LayerMask groundLayer;
	private GroundedManager m_GroundedManager = new GroundedManager();
	private readonly int _groundedPar = Animator.StringToHash("Grounded");
	public override void Init (Animator anim)
	{
		groundLayer = userInput.groundLayer;
		m_GroundedManager.Init(anim, groundLayer);
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

		animator.SetBool(_groundedPar, m_GroundedManager.IsGrounded);
	}

	public override void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_GroundedManager.CheckGroundedWithVelocity();
	}
}
