// Stand-in for the DeltaDNA analytics SDK's entry point (DDNA, its Singleton<T> base and the Android
// notifications helper): nothing is sent; every recorded event is kept in memory (RecordedEvents),
// and Engage answers, on the next frame, with the campaign that engage.json (beside this assembly, or
// the file the setting CASINO_ENGAGE_FILE names) holds for the decision point, or with no campaign
// (an engagement with empty JSON).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DeltaDNA
{
    /// <summary>The shared instance of T, made on first use.</summary>
    public class Singleton<T> where T : class, new()
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null) s_instance = new T();
                return s_instance;
            }
        }
    }

    public class DDNA : Singleton<DDNA>
    {
        private readonly List<GameEvent> m_recordedEvents = new List<GameEvent>();
        private readonly AndroidNotifications m_androidNotifications = new AndroidNotifications();

        /// <summary>Every event passed to RecordEvent, in order (kept in memory, never sent).</summary>
        public IReadOnlyList<GameEvent> RecordedEvents { get { return m_recordedEvents; } }

        public string ClientVersion { get; set; }

        public AndroidNotifications AndroidNotifications { get { return m_androidNotifications; } }

        public void SetLoggingLevel(Logger.Level p_level) { }

        public void StartSDK(string p_environmentKey, string p_collectURL, string p_engageURL) { }

        public void StopSDK() { }

        public void RecordEvent(GameEvent p_event)
        {
            if (p_event == null) throw new ArgumentNullException(nameof(p_event));
            m_recordedEvents.Add(p_event);
        }

        /// <summary>There is no Engage service: on the next frame the engagement comes back through
        /// p_onCompleted with the response engage.json holds under its decision point (its
        /// "parameters" and "image"), or an empty JSON object (no campaign, no parameters). An image
        /// url without a scheme is one of the images the game's server (the setting
        /// CASINO_SERVER_URL) hosts, as no campaign service hosts any here.</summary>
        public void RequestEngagement(Engagement p_engagement, Action<Engagement> p_onCompleted, Action<Exception> p_onError)
        {
            if (p_engagement == null) throw new ArgumentNullException(nameof(p_engagement));
            EngineLoop.NextFrame(() =>
            {
                p_engagement.JSON = Campaign(p_engagement.DecisionPoint);
                if (p_onCompleted != null) p_onCompleted(p_engagement);
            });
        }

        private static Dictionary<string, object> Campaign(string p_decisionPoint)
        {
            string path = Environment.GetEnvironmentVariable("CASINO_ENGAGE_FILE")
                ?? Path.Combine(Path.GetDirectoryName(typeof(DDNA).Assembly.Location), "engage.json");
            var campaigns = File.Exists(path) ? MiniJSON.Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object> : null;
            object campaign;
            if (campaigns == null || !campaigns.TryGetValue(p_decisionPoint, out campaign)) return new Dictionary<string, object>();
            var response = (Dictionary<string, object>)campaign;
            object image;
            if (response.TryGetValue("image", out image) && image is Dictionary<string, object> imageEntry
                && imageEntry.TryGetValue("url", out object url) && !url.ToString().Contains("://"))
            {
                imageEntry["url"] = (Environment.GetEnvironmentVariable("CASINO_SERVER_URL") ?? string.Empty) + url;
            }
            return response;
        }
    }

    public class AndroidNotifications
    {
        public void RegisterForPushNotifications(bool p_secondary) { }
    }
}
