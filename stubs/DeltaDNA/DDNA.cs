// Stand-in for the DeltaDNA analytics SDK's entry point (DDNA, its Singleton<T> base and the Android
// notifications helper): nothing is sent; every recorded event is kept in memory (RecordedEvents),
// and Engage answers, on the next frame, that there is no campaign (an engagement with empty JSON).
using System;
using System.Collections.Generic;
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

        /// <summary>There is no Engage service: on the next frame the engagement comes back with an
        /// empty JSON object (no campaign, no parameters) through p_onCompleted.</summary>
        public void RequestEngagement(Engagement p_engagement, Action<Engagement> p_onCompleted, Action<Exception> p_onError)
        {
            if (p_engagement == null) throw new ArgumentNullException(nameof(p_engagement));
            EngineLoop.NextFrame(() =>
            {
                p_engagement.JSON = new Dictionary<string, object>();
                if (p_onCompleted != null) p_onCompleted(p_engagement);
            });
        }
    }

    public class AndroidNotifications
    {
        public void RegisterForPushNotifications(bool p_secondary) { }
    }
}
