// Stand-in for the Unity engine's Input: no device; the host presses a key or puts a finger on the
// screen for the next frame through Input.Press / Input.PressTouch (not Unity members).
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

        private static readonly List<Touch> s_touches = new List<Touch>();
        private static readonly List<Touch> s_nextTouches = new List<Touch>();
        private static Vector3 s_pointer;

        /// <summary>As on a phone, where the first touch was last.</summary>
        public static Vector3 mousePosition { get { return s_pointer; } }
        public static int touchCount { get { return s_touches.Count; } }

        public static Touch GetTouch(int p_index)
        {
            if (p_index < 0 || p_index >= s_touches.Count) throw new System.ArgumentException("Index out of bounds.");
            return s_touches[p_index];
        }

        public static bool GetKeyDown(KeyCode p_key) { return s_keysDown.Contains(p_key); }

        /// <summary>The first touch lifted this frame counts as the left button going up, as on a phone.</summary>
        public static bool GetMouseButtonUp(int p_button)
        {
            return p_button == 0 && s_touches.Count > 0 && (s_touches[0].phase == TouchPhase.Ended || s_touches[0].phase == TouchPhase.Canceled);
        }
        public static float GetAxis(string p_axis) { return 0f; }

        /// <summary>The key goes down during the next frame (host and tests).</summary>
        public static void Press(KeyCode p_key) { s_pressed.Add(p_key); }

        /// <summary>A finger is at that screen point in that phase during the next frame (host and tests).</summary>
        public static void PressTouch(Vector2 p_position, TouchPhase p_phase) { s_nextTouches.Add(new Touch { position = p_position, phase = p_phase }); }

        internal static void BeginFrame()
        {
            s_keysDown.Clear();
            s_keysDown.UnionWith(s_pressed);
            s_pressed.Clear();
            s_touches.Clear();
            s_touches.AddRange(s_nextTouches);
            s_nextTouches.Clear();
            if (s_touches.Count > 0) s_pointer = s_touches[0].position;
        }

        internal static void Reset()
        {
            s_keysDown.Clear();
            s_pressed.Clear();
            s_touches.Clear();
            s_nextTouches.Clear();
        }
    }
}
