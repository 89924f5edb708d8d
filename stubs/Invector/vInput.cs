// Part of the stand-in for the Invector character-controller asset: the input device setting.
namespace Invector
{
    public enum InputDevice
    {
        MouseKeyboard,
        Joystick,
        Mobile
    }

    /// <summary>Holds which device the player uses; the stand-in reads the virtual (mobile) controls whatever it says.</summary>
    public class vInput
    {
        static vInput current;

        public static vInput instance
        {
            get { return current ?? (current = new vInput()); }
        }

        public InputDevice inputDevice = InputDevice.MouseKeyboard;
    }
}
