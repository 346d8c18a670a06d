/*
 * Runs while peeking or aiming from cover. It drops Look and UpLook once aiming stops and no
 * transition or gun turn is under way. Otherwise it turns the player toward the aim point and
 * zeroes the Angle, VelX and VelY parameters each frame.
 */
using UnityEngine;

public class CoverLookSMB : CustomSMB {
	private Transform playerT;
	private PlayerAtts plAtts;
	private Vector3 targetLookAt;

	private readonly int _look = Animator.StringToHash( "Look" );
	private readonly int _upLook = Animator.StringToHash( "UpLook" );
	private readonly int _angle = Animator.StringToHash( "Angle" ) ;
	private readonly int _velX = Animator.StringToHash( "VelX" );
	private readonly int _velY = Animator.StringToHash( "VelY" );	

	public override void Init( Animator anim ) {
		playerT = userInput.transform;
		plAtts = userInput.GetComponent<PlayerAtts>();
	}

	public override void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ) {		
		
		if( !userInput.Fire2Press && !plAtts.debugFire2Press && !animator.IsInTransition(0) && !plAtts.turningWithGun ) {
			animator.SetBool( _look, false );
			animator.SetBool( _upLook, false );			
			return;
		}
		 
		Vector3 _targetDirection = Vector3.zero;		
		float _inputAngle = 0f;		
		userInput.CalculateRefs ( ref _targetDirection, ref _inputAngle );		

		if( plAtts.isAiming && plAtts.target != null && !plAtts.turningWithGun && !animator.IsInTransition(0) ) {
			// The aim point lies along the camera's forward axis at the target's local Z distance,
			// levelled to the player's height before LookAt.
			Vector3 camTarget = userInput.mainCamera.TransformPoint( 0f, 0f, plAtts.target.localPosition.z );
			playerT.transform.LookAt( new Vector3( camTarget.x, userInput.transform.position.y, camTarget.z ) );
		}
		
		if( plAtts.isAiming && plAtts.target != null && plAtts.turningWithGun ) {
			targetLookAt = new Vector3( plAtts.target.position.x, userInput.transform.position.y, plAtts.target.position.z );
			// curLookAt eases toward the target by Time.deltaTime * 11 per frame, for example 22%
			// of the gap at 0.02 s; within 1.5 units turningWithGun is cleared and the snap-to-aim
			// branch above can take over.
			plAtts.curLookAt = Vector3.Lerp( plAtts.curLookAt, targetLookAt, Time.deltaTime * 11f );
			playerT.LookAt( plAtts.curLookAt );

			if( Vector3.Distance( plAtts.curLookAt, targetLookAt ) < 1.5f ) {
				plAtts.turningWithGun = false;
			}
		}		
	
		animator.SetFloat( _angle, 0f );							
		animator.SetFloat( _velX, 0f );							
		animator.SetFloat( _velY, 0f );							
	}			
}
