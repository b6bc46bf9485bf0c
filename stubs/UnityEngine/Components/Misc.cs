// Stand-in for the Unity engine's GUIStyle and Handheld (the activity indicator and vibration are kept as state).
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;

        public GUIStyle() { }
    }

    public class Handheld
    {
        private static AndroidActivityIndicatorStyle s_style = AndroidActivityIndicatorStyle.DontShow;

        /// <summary>Whether StartActivityIndicator was called and not yet stopped (not a Unity member).</summary>
        public static bool activityIndicatorShown { get; private set; }
        /// <summary>How many times Vibrate was called (not a Unity member).</summary>
        public static int vibrateCount { get; private set; }

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { s_style = style; }
        public static int GetActivityIndicatorStyle() { return (int)s_style; }
        public static void StartActivityIndicator() { activityIndicatorShown = true; }
        public static void StopActivityIndicator() { activityIndicatorShown = false; }
        public static void Vibrate() { vibrateCount++; }
    }
}
