// Stand-in for Unity Standard Assets' CrossPlatformInput: named virtual axes and buttons that the on-screen controls feed and the game reads.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Holds the virtual axes and buttons by name. A button press is seen by
    /// GetButtonDown during the one frame that follows the one it was made in: a
    /// press from a trigger check (frame N) and one made by the host between frames N and N+1
    /// are both seen once, in frame N+1's Update, as every reader sees it.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
        static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        public static bool AxisExists(string name)
        {
            return axes.ContainsKey(name);
        }

        /// <summary>A second axis under a name already taken is refused, and the first one stays.</summary>
        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name))
            {
                Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
                return;
            }
            axes.Add(axis.name, axis);
        }

        public static void UnRegisterVirtualAxis(string name)
        {
            axes.Remove(name);
        }

        /// <summary>An axis nobody registered reads 0.</summary>
        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out VirtualAxis axis) ? axis.GetValue : 0f;
        }

        public static bool GetButton(string name)
        {
            return buttons.TryGetValue(name, out VirtualButton button) && button.GetButton;
        }

        public static bool GetButtonDown(string name)
        {
            return buttons.TryGetValue(name, out VirtualButton button) && button.GetButtonDown;
        }

        /// <summary>Sets the axis of that name, registering it first if nobody has.</summary>
        public static void SetAxis(string name, float value)
        {
            if (!axes.TryGetValue(name, out VirtualAxis axis))
            {
                axis = new VirtualAxis(name);
                axes.Add(name, axis);
            }
            axis.Update(value);
        }

        /// <summary>Presses the button of that name, registering it first if nobody has.</summary>
        public static void SetButtonDown(string name)
        {
            Button(name).Pressed();
        }

        /// <summary>Releases the button of that name, registering it first if nobody has.</summary>
        public static void SetButtonUp(string name)
        {
            Button(name).Released();
        }

        static VirtualButton Button(string name)
        {
            if (!buttons.TryGetValue(name, out VirtualButton button))
            {
                button = new VirtualButton();
                buttons.Add(name, button);
            }
            return button;
        }

        static bool IsRegistered(VirtualAxis axis)
        {
            return axes.TryGetValue(axis.name, out VirtualAxis found) && found == axis;
        }

        public class VirtualAxis
        {
            float value;

            public string name { get; private set; }

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public float GetValue
            {
                get { return value; }
            }

            public void Update(float value)
            {
                this.value = value;
            }

            /// <summary>Unregisters this axis; an axis registered since under the same name stays.</summary>
            public void Remove()
            {
                if (IsRegistered(this))
                    UnRegisterVirtualAxis(name);
            }
        }

        public class VirtualButton
        {
            bool pressed;
            int pressedFrame = -5;

            public void Pressed()
            {
                if (pressed)
                    return;
                pressed = true;
                pressedFrame = Time.frameCount;
            }

            public void Released()
            {
                pressed = false;
            }

            public bool GetButton
            {
                get { return pressed; }
            }

            public bool GetButtonDown
            {
                get { return Time.frameCount == pressedFrame + 1; }
            }
        }
    }
}
