/*
 * Animator state behaviour whose initialisation and per-frame update both do nothing.
 */
using UnityEngine;

public class CapsuleColliderChangeSMB : CustomSMB {
	public override void Init( Animator anim ) {
	}

	public override void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ) {
	}
}
