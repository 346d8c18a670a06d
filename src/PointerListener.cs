/*
 * Relays UI pointer presses and releases on this object to the ButtonHandler on the same
 * GameObject as down and up states of the button named buttonName.
 */
using UnityEngine.EventSystems;
using UnitySampleAssets.CrossPlatformInput;

public class PointerListener : UnityEngine.MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	private  ButtonHandler buttonHandler;

	public string buttonName;
	private bool _pressed;
	void Start()
	{
		buttonHandler = GetComponent<ButtonHandler>();
	}

	public void OnPointerDown(PointerEventData eventData) {
		_pressed = true;
		buttonHandler.SetDownState(buttonName);
	}

	public void OnPointerUp(PointerEventData eventData) {
		_pressed = false;
		buttonHandler.SetUpState(buttonName);
	}
}
