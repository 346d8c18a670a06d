/*
 * Each frame keeps the player pinned to the cover spline at the stored progress and facing
 * sideways to its tangent. It uses the same offset, rotation and easing rates as the cover idle
 * state, with no input handling.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CoverLookToInSMB : CustomSMB {
	private PlayerAtts plAtts;
	private Transform playerT;

	public override void Init( Animator anim ) {	
		plAtts = userInput.GetComponent<PlayerAtts>();
		playerT = userInput.transform;
	}

	public override void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ) {
		
		Vector3 targetFw = plAtts.spline1.GetDirection( plAtts.progress );	
		
		targetFw = new Vector3( targetFw.x, 0f, targetFw.z );			
		targetFw = Quaternion.Euler( 0f, -90f, 0f ) * targetFw;		
	
		playerT.forward = Vector3.Lerp( playerT.forward, targetFw, Time.deltaTime * 15f );	

		Vector3 posWDistance = plAtts.spline1.GetPoint( plAtts.progress ) + targetFw.normalized * plAtts.fixFromSpline1;

		posWDistance = new Vector3( posWDistance.x, playerT.position.y, posWDistance.z );

		// Height stays the player's own, so only the horizontal position is pulled toward the
		// spline.
		playerT.position = Vector3.Lerp( playerT.position, posWDistance, Time.deltaTime * 5f );	
	}
	
}
