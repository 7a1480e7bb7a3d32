// Stand-in for UnityEngine.Input (Unity engine): key and mouse state set by the host (SetKey, SetMouseButton, SetMousePosition).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Always zero in this stub; Unity reports the wheel movement of the current frame.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { if (held.Add(key)) pressed.Add(key); }
            else if (held.Remove(key)) released.Add(key);
        }
        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        /// <summary>
        /// Always 0 here, and an unknown axis name is not rejected; Unity reads the axis from its
        /// input settings and throws for an undefined name.
        /// </summary>
        public static float GetAxis(string axis_name) => 0f;

        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(pressed); pressed.Clear();
            up = new HashSet<KeyCode>(released); released.Clear();
        }
        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); released.Clear(); down.Clear(); up.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
