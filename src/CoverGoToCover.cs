/*
 * On entering the state, finds the spline point nearest the player, stores it as the cover
 * progress, and works out a flattened facing and a target position offset from the spline; each
 * frame it then eases the player toward both.
 */
using UnityEngine;

public class CoverGoToCover : CustomSMB {
	private PlayerAtts plAtts;
	private Transform playerT;

	private Vector3 posWDistance = Vector3.zero;
	private Vector3 targetFw = Vector3.zero;

	private readonly int _speed = Animator.StringToHash( "Speed" );		

	public override void Init( Animator anim ) {
		plAtts = userInput.GetComponent<PlayerAtts>();
		playerT = userInput.transform;
	}

	public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.SetFloat( _speed, 0f );

		float pos = 0f;	
		Vector3 p = Vector3.zero;
		
		plAtts.spline1.GetClosePointToPlayer(ref pos, ref p);
		
		targetFw = plAtts.spline1.GetDirection( pos );	
		targetFw = new Vector3( targetFw.x, 0f, targetFw.z );			
		// Rotating by -90 degrees about Y turns the flattened spline tangent sideways; for
		// example, a tangent along +X becomes a facing along +Z.
		targetFw = Quaternion.Euler( 0f, -90f, 0f ) * targetFw;		

		posWDistance = plAtts.spline1.GetPoint( pos ) + targetFw.normalized * plAtts.fixFromSpline1;
		
		plAtts.progress = pos;			
	}	 

	public override void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		posWDistance = new Vector3( posWDistance.x, playerT.position.y, posWDistance.z );
		playerT.position = Vector3.Lerp( playerT.position, posWDistance, Time.deltaTime * 5f);
		playerT.forward = Vector3.Lerp( playerT.forward, targetFw, Time.deltaTime * 15f );
	}			
}
