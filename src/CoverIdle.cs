/*
 * Drives the player while idling or shuffling in cover. The cover button exits cover, and
 * horizontal input feeds Speed. Each frame the player is pinned to the spline at the stored
 * progress and faces sideways to its tangent, and is stopped at the spline ends. IsLeft is chosen
 * from movement or camera side, and aiming with a gun raises Look or UpLook.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CoverIdle : CustomSMB {
	private PlayerAtts plAtts;
	private Transform playerT;
	private Transform moveReference;

	private readonly int _speed = Animator.StringToHash("Speed");
	private readonly int _isLeft = Animator.StringToHash("IsLeft");
	private readonly int _look = Animator.StringToHash("Look");
	private readonly int _cover = Animator.StringToHash( "Cover" );
	private readonly int _upLook = Animator.StringToHash( "UpLook" );
	private readonly int _crouch = Animator.StringToHash( "Crouch" );
	private readonly int _lCrouchIdle = Animator.StringToHash( "LCrouchIdle" );
	private readonly int _rCrouchIdle = Animator.StringToHash( "RCrouchIdle" );

	public override void Init( Animator anim ) {
		plAtts = userInput.GetComponent<PlayerAtts>();
		playerT = userInput.transform;
		moveReference = userInput.mainCamera.GetComponent<TPSCamera>().moveReference;
	}

	public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ) {
		
		// Speed still holds the last movement value here, so its sign records which way the player
		// was moving before it is zeroed; inside ±0.05 IsLeft keeps its value.
		if( animator.GetFloat( _speed ) > 0.05f) {
			animator.SetBool( _isLeft, false );
		} else if( animator.GetFloat( _speed ) < -0.05f ) {
			animator.SetBool( _isLeft, true );
		}
		
		animator.SetFloat( _speed, 0f );
		animator.SetBool( _look, false );
	}

	public override void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ) {
		
		// Leaving cover clears Cover and Crouch and skips all positioning for this frame.
		if( userInput.CoverDown ) {
			animator.SetBool( _cover, false );
			animator.SetBool( _crouch, false );
			return;
		}
		
		if( !animator.GetBool( "Cover" ) ) {
			return;
		}
		
		if( !userInput.Fire2Press ) {
			// While aiming, Speed is not fed, so the player stops shuffling; the 0.1 damp time
			// smooths changes in Horizontal.
			animator.SetFloat( _speed, userInput.Horizontal, 0.1f, Time.deltaTime );
		}

		Vector3 targetFw = plAtts.spline1.GetDirection( plAtts.progress );	
		
		targetFw = new Vector3( targetFw.x, 0f, targetFw.z );			
		targetFw = Quaternion.Euler( 0f, -90f, 0f ) * targetFw;		
	
		playerT.forward = Vector3.Lerp( playerT.forward, targetFw, Time.deltaTime * 15f );	

		Vector3 posWDistance = plAtts.spline1.GetPoint( plAtts.progress ) + targetFw.normalized * plAtts.fixFromSpline1;

		posWDistance = new Vector3( posWDistance.x, playerT.position.y, posWDistance.z );

		// Each frame closes a share of the gap equal to Time.deltaTime * 5, for example 10% at
		// 0.02 s per frame.
		playerT.position = Vector3.Lerp( playerT.position, posWDistance, Time.deltaTime * 5f );	
	
		if( animator.GetFloat( "Speed") > 0.05f ) {
			animator.SetBool( "IsLeft", false );
		} else if( animator.GetFloat( "Speed") < -0.05f) {
			animator.SetBool( "IsLeft", true );
		}
		
		// In DefaultCover mode, pushing left at progress 0.95 or more, or right at 0.05 or less,
		// holds Speed at zero; only the right edge also needs autoCrouch before Look is set.
		if( userInput.Horizontal < 0f && plAtts.progress >= 0.95f && plAtts.splineMode == PlayerAtts.SplineMode.DefaultCover ) {			
			animator.SetFloat( _speed, 0f );
			if( userInput.Fire2Press && plAtts.cGun != null && userInput.Horizontal < 0f && stateInfo.shortNameHash == _lCrouchIdle && plAtts.canLookLeftEdge ){
				animator.SetBool( _look, true );
				return;
			}			
		} else if( userInput.Horizontal > 0f && plAtts.progress <= 0.05 && plAtts.splineMode == PlayerAtts.SplineMode.DefaultCover) {
			animator.SetFloat( _speed, 0f );			
			if( userInput.Fire2Press && plAtts.autoCrouch && plAtts.cGun != null && userInput.Horizontal > 0f && stateInfo.shortNameHash == _rCrouchIdle && plAtts.canLookRightEdge){
				animator.SetBool( _look, true );	
				return;
			}
		}

		Vector3 camDir = new Vector3( moveReference.position.x, playerT.position.y, moveReference.position.z ) - playerT.position;
		
		// After negation, camDir points from moveReference toward the player, flattened to the
		// player's height.
		camDir = -camDir.normalized;

		float angle = Vector3.Angle( targetFw, camDir );
		
		float sign = Vector3.Dot( Quaternion.Euler( 0f, -90f, 0f ) * targetFw, camDir ); 
		
		animator.SetFloat( "AngleCover", angle );
							
		// Readings between -0.25 and 0.25 leave IsLeft unchanged, so small camera moves do not
		// flip sides.
		if( sign > 0.25f || sign < -0.25f ) {	
			
			if( plAtts.autoCrouch ) {			
				if( sign > 0f ) {
					animator.SetBool( "IsLeft", false );
				} else if( sign < 0f ) {
					animator.SetBool( "IsLeft", true );
				}
			}
		}
		
		// With autoCrouch, aiming raises UpLook, and without it Look; UpLook is skipped while Look
		// is already set.
		if( userInput.Fire2Press || plAtts.debugFire2Press ) {
			if( !animator.GetBool( _look ) && plAtts.cGun != null && plAtts.autoCrouch ) {
				animator.SetBool( _upLook, true );
			}			
		}
		
		if( userInput.Fire2Press || plAtts.debugFire2Press ) {
			if( plAtts.cGun != null && !plAtts.autoCrouch ) {
				animator.SetBool( _look, true );
			}
		}

	}
}
