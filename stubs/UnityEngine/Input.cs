// Stand-in for the Unity engine's Input: no device; the host presses a key for the next frame
// through Input.Press (not a Unity member).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, R = 114, S = 115 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int p_index) { throw new System.ArgumentException("Index out of bounds."); }
        public static bool GetKeyDown(KeyCode p_key) { return s_keysDown.Contains(p_key); }
        public static bool GetMouseButtonUp(int p_button) { return false; }
        public static float GetAxis(string p_axis) { return 0f; }

        /// <summary>The key goes down during the next frame (host and tests).</summary>
        public static void Press(KeyCode p_key) { s_pressed.Add(p_key); }

        internal static void BeginFrame()
        {
            s_keysDown.Clear();
            s_keysDown.UnionWith(s_pressed);
            s_pressed.Clear();
        }

        internal static void Reset()
        {
            s_keysDown.Clear();
            s_pressed.Clear();
        }
    }
}
