// Stands in for the engine's Input, KeyCode, Screen and SleepTimeout: nothing is pressed unless the host says so.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, A = 97, C = 99, P = 112 }

    public static class Input
    {
        // Host-facing: keys pressed down this frame, mouse buttons held.
        internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        internal static readonly bool[] s_mouseButtons = new bool[3];

        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return s_mouseButtons[button]; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool anyKeyDown { get { return s_keysDown.Count > 0; } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        // Host-facing: a landscape phone screen by default.
        internal static int s_width = 1920, s_height = 1080;

        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
