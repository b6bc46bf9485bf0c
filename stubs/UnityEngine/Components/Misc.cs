// Stand-in for the Unity engine's GUIStyle and Handheld (there is no device indicator to show).
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;

        public GUIStyle() { }
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}
