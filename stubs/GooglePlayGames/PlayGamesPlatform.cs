// Stand-in for the Google Play Games plugin's PlayGamesPlatform: sign-in always succeeds, and
// achievements live in memory (an id not seen before is a standard, not incremental, achievement
// named after its id; steps passed to IncrementAchievement add up on it).
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform s_instance;

        private readonly Dictionary<string, Achievement> m_achievements = new Dictionary<string, Achievement>();
        private bool m_authenticated;

        private PlayGamesPlatform() { }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_instance == null) s_instance = new PlayGamesPlatform();
                return s_instance;
            }
        }

        /// <summary>The achievements looked up or incremented so far, by id.</summary>
        public IReadOnlyDictionary<string, Achievement> Achievements { get { return m_achievements; } }

        public static void InitializeInstance(PlayGamesClientConfiguration p_configuration) { }

        public static PlayGamesPlatform Activate() { return Instance; }

        public void Authenticate(Action<bool> p_callback)
        {
            m_authenticated = true;
            if (p_callback != null) p_callback(true);
        }

        public bool IsAuthenticated() { return m_authenticated; }

        public Achievement GetAchievement(string p_achievementID)
        {
            if (!m_achievements.TryGetValue(p_achievementID, out Achievement achievement))
            {
                achievement = new Achievement { Id = p_achievementID, Name = p_achievementID };
                m_achievements[p_achievementID] = achievement;
            }
            return achievement;
        }

        public void IncrementAchievement(string p_achievementID, int p_steps, Action<bool> p_callback)
        {
            GetAchievement(p_achievementID).CurrentSteps += p_steps;
            if (p_callback != null) p_callback(true);
        }
    }
}
