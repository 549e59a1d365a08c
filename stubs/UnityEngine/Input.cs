// Engine stand-in (Unity): Input and KeyCode; the host sets keys, buttons, axes and joystick names.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttons = new HashSet<string>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static string[] joystickNames = new string[0];

        // An unknown axis reads 0 and an unknown button false.
        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out var value) ? value : 0;
        }

        public static bool GetButton(string buttonName)
        {
            return buttons.Contains(buttonName);
        }

        public static string[] GetJoystickNames()
        {
            return (string[])joystickNames.Clone();
        }

        // True only during the frame after the host pressed the key.
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public enum KeyCode
    {
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }
}
