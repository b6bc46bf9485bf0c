// Stand-in for the Unity engine's RemoteSettings: there is no remote service. A value is the one the
// setting CASINO_REMOTE_SETTINGS gives for its key ("Key=value,Key=value", as the service's
// dashboard would), else the default the code passes; Updated fires once after start (the frame
// after a handler is added).
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated
        {
            add { EngineLoop.NextFrame(() => value()); }
            remove { }
        }

        public static int GetInt(string p_key, int p_default) { return Get(p_key, p_default); }
        public static float GetFloat(string p_key, float p_default) { return Get(p_key, p_default); }
        public static bool GetBool(string p_key, bool p_default) { return Get(p_key, p_default); }
        public static string GetString(string p_key, string p_default) { return Get(p_key, p_default); }

        private static T Get<T>(string p_key, T p_default)
        {
            foreach (string pair in (System.Environment.GetEnvironmentVariable("CASINO_REMOTE_SETTINGS") ?? "").Split(','))
            {
                string[] parts = pair.Split('=');
                if (parts.Length == 2 && parts[0].Trim() == p_key)
                    return (T)System.Convert.ChangeType(parts[1].Trim(), typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            return p_default;
        }
    }

    public static class Social
    {
        /// <summary>Achievement progress reported so far, by id (kept in memory).</summary>
        public static readonly System.Collections.Generic.Dictionary<string, double> ReportedProgress = new System.Collections.Generic.Dictionary<string, double>();

        public static void ReportProgress(string p_achievementID, double p_progress, System.Action<bool> p_callback)
        {
            ReportedProgress[p_achievementID] = p_progress;
            p_callback?.Invoke(true);
        }
    }
}
