/*
 * Connects a UI button to the cross-platform input layer. Start creates a virtual button named
 * buttonName. ButtonEvent(true) presses it, and ButtonEvent(false), the default, releases it.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

public class UIInputButton : MonoBehaviour
{
    public string buttonName;
    CrossPlatformInputManager.VirtualButton virtualButton;
   
    void Start()
    {
        CreateVirtualButton();
    }

    void CreateVirtualButton()
    {
        virtualButton = new CrossPlatformInputManager.VirtualButton(buttonName);
    }

    public void ButtonEvent(bool buttonDown = false)
    {
        if (buttonDown)
        {
            virtualButton.Pressed();
        }
        else
        {
            virtualButton.Released();
        }
    }
}
