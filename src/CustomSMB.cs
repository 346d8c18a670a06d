/*
 * Base behaviour holding the input component; subclasses override Init for setup.
 */
using UnityEngine;

public class CustomSMB : StateMachineBehaviour {

    [HideInInspector] public SetupAndUserInput userInput;

	public virtual void Init (Animator anim) {
		
	}
}
