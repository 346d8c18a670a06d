/*
 * Runs the Animator only while a camera can see the object, starting from disabled in Awake.
 */
using UnityEngine;

public class AnimActivation : MonoBehaviour
{
	private Animator animator;

	private void Awake()
	{
		animator = gameObject.GetComponent<Animator>();
		animator.enabled = false;
	}

	private void OnBecameVisible()
	{
		animator.enabled = true;
	}

	private void OnBecameInvisible()
	{
		animator.enabled = false;
	}
}
