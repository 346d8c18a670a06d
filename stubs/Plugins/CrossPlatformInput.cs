// Stands in for the sample assets' CrossPlatformInput: it keeps the state of its virtual buttons
// and axes, which the scripts and ButtonHandler set.
using System.Collections.Generic;
using UnityEngine;

namespace UnitySampleAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Reset()
        {
            buttons.Clear();
            axes.Clear();
        }

        public static VirtualButton Button(string name)
        {
            VirtualButton b;
            return buttons.TryGetValue(name, out b) ? b : new VirtualButton(name);
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0;
        }

        public static bool GetButton(string name) { return Button(name).pressed; }
        public static bool GetButtonDown(string name) { VirtualButton b = Button(name); return b.pressed && b.changeFrame == Engine.frame; }

        public class VirtualButton
        {
            public readonly string name;
            internal bool pressed;
            internal int changeFrame = -1;

            /// <summary>Registers itself under its name, replacing any button of that name.</summary>
            public VirtualButton(string name)
            {
                this.name = name;
                buttons[name] = this;
            }

            // A press made between frames counts as down in the next frame.
            public void Pressed()
            {
                pressed = true;
                changeFrame = Engine.NextUpdateFrame;
            }

            public void Released()
            {
                pressed = false;
                changeFrame = Engine.NextUpdateFrame;
            }
        }
    }

    public class ButtonHandler : MonoBehaviour
    {
        public void SetDownState(string name) { CrossPlatformInputManager.Button(name).Pressed(); }
        public void SetUpState(string name) { CrossPlatformInputManager.Button(name).Released(); }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
}
