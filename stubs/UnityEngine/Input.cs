// Stand-in for the Unity engine's Input: no device; the host presses keys and the mouse button for
// the next frame through Input.Press and Input.Click (not Unity members).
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
        private static bool s_mouseUp, s_mouseUpNext;
        private static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int p_index) { throw new System.ArgumentException("Index out of bounds."); }
        public static bool GetKeyDown(KeyCode p_key) { return s_keysDown.Contains(p_key); }
        public static bool GetMouseButtonUp(int p_button) { return p_button == 0 && s_mouseUp; }
        public static float GetAxis(string p_axis) { return s_axes.TryGetValue(p_axis, out float value) ? value : 0f; }

        /// <summary>The key goes down during the next frame (host and tests).</summary>
        public static void Press(KeyCode p_key) { s_pressed.Add(p_key); }

        /// <summary>The left mouse button comes up at that screen point during the next frame.</summary>
        public static void Click(Vector3 p_position)
        {
            mousePosition = p_position;
            s_mouseUpNext = true;
        }

        internal static void BeginFrame()
        {
            s_keysDown.Clear();
            s_keysDown.UnionWith(s_pressed);
            s_pressed.Clear();
            s_mouseUp = s_mouseUpNext;
            s_mouseUpNext = false;
        }

        internal static void Reset()
        {
            s_keysDown.Clear();
            s_pressed.Clear();
            s_mouseUp = s_mouseUpNext = false;
            mousePosition = Vector3.zero;
        }
    }
}
