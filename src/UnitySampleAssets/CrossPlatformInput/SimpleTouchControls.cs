/*
 * At start, sets the Sprint button of the ButtonHandler on the same object to its pressed state,
 * so sprinting is on by default.
 */
using UnityEngine;


namespace UnitySampleAssets.CrossPlatformInput
{
    public class SimpleTouchControls : MonoBehaviour
    {
        private ButtonHandler buttonHandler;
        //Init defaults

        void Start()
        {
            buttonHandler = GetComponent<ButtonHandler>();
            InitControls();
        }

        void InitControls()
        {
            buttonHandler.SetDownState("Sprint");
        }
    }
}
