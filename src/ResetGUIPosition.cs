/*
 * Sets the attached Scrollbar to its maximum value, 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetGUIPosition : MonoBehaviour {

	public void ResetPosition()
	{
		this.GetComponent<Scrollbar>().value = 1f;
	}
}
