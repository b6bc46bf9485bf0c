// Stand-in for the Unity engine's Application, Screen, SleepTimeout and SystemInfo. The data folder
// is the setting CASINO_DATA_DIR (default ./data under the working directory); reachability is the
// setting CASINO_OFFLINE (1 = no internet).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Fixes values Unity reads from the running player: platform is always Android, isPlaying is
    /// always true and version is always "1.0". Quit and LoadLevel only hand over to EngineLoop,
    /// and OpenURL only logs the link. Screen keeps 1920 by 1080 until SetResolution sets it.
    /// </summary>
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("CASINO_DATA_DIR");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
                Directory.CreateDirectory(path);
                return Path.GetFullPath(path);
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability
        {
            get { return Environment.GetEnvironmentVariable("CASINO_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string p_url) { Debug.Log("OpenURL: " + p_url); }

        public static void Quit() { EngineLoop.QuitRequested = true; }

        public static void LoadLevel(int p_index) { EngineLoop.LoadScene(p_index); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static void SetResolution(int p_width, int p_height, bool p_fullScreen)
        {
            width = p_width;
            height = p_height;
            fullScreen = p_fullScreen;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        /// <summary>This device's id: made once and kept in the data folder, so the same folder is the same device.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }
}
