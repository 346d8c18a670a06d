/*
 * Shows the rider and drives its Animator while the bike controller accepts input, and hides both
 * otherwise. Each frame it passes steering, speed and a constant grounded flag to the Animator. It
 * also turns the target transform's z angle toward the steering lean. IK pins both hands to the
 * handlebar transforms.
 */
using UnityEngine;
using UnityEngine.UI;

public class BikeAnimations : MonoBehaviour {

	public AxisCarController controller;
	public float maxSteeringAngle = 30f;
	private float steering;
	public Transform targetTransform;
	public Transform leftHandPos;
	public Transform rightHandPos;
	private float rotateSpeed = 60.0f;
	private Animator playerAnim;
	private Vector3 initAngle;
	public SkinnedMeshRenderer playerMesh;
	private int speedHash;
	private int rightHash;
	private int groundedHash;
	public float speedThreshold = 20;

	void Start()
	{
		initAngle = Vector3.zero;
		playerAnim = GetComponent<Animator>();
		speedHash = Animator.StringToHash("speed");
		rightHash = Animator.StringToHash("right");
		groundedHash = Animator.StringToHash("grounded");
		playerMesh.enabled = false;
		playerAnim.enabled = false;
	}

	void Update()
	{
		// Toggling only on a change avoids setting the renderer and Animator every frame.
		if (!controller.inputEnabled)
		{
			if (playerMesh.enabled)
			{
				playerMesh.enabled = false;
				playerAnim.enabled = false;
			}
		}
		else
		{
			if (!playerMesh.enabled)
			{
				playerMesh.enabled = true;
				playerAnim.enabled = true;
			}
			steering = 0f;
			float speed = controller.GetSpeed();
			// Steering is passed on only above speedThreshold, so a slow or stopped bike neither
			// leans nor shows a steering pose.
			if (speed > 0 && speed > speedThreshold)
				steering = controller.steering;
			playerAnim.SetFloat(rightHash, steering);
			playerAnim.SetBool(groundedHash, true);
			playerAnim.SetFloat(speedHash, controller.GetSpeed());
			// MoveTowardsAngle turns at most 60° per second toward -30° × steering. Full right
			// steering of 1 leans to -30°, reached in about half a second.
			float target = Mathf.MoveTowardsAngle(targetTransform.localEulerAngles.z, -maxSteeringAngle * steering, rotateSpeed * Time.deltaTime);

			//TILT BIKE
			targetTransform.localEulerAngles = new Vector3(initAngle.x, initAngle.y, target);
		}
	}

	/// <summary>
	/// Full weights make both hands follow the handlebar targets exactly, whatever the animation
	/// does.
	/// </summary>
	void OnAnimatorIK(int layerIndex)
	{
		playerAnim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
		playerAnim.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);

		playerAnim.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
		playerAnim.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);

		playerAnim.SetIKPosition(AvatarIKGoal.LeftHand, leftHandPos.position);
		playerAnim.SetIKRotation(AvatarIKGoal.LeftHand, leftHandPos.rotation);

		playerAnim.SetIKPosition(AvatarIKGoal.RightHand, rightHandPos.position);
		playerAnim.SetIKRotation(AvatarIKGoal.RightHand, rightHandPos.rotation);
	}
}
