/*
 * Loads the challenge table once, when the manager is built, turning each row's names into a game
 * mode, a numeric challenge id read against that mode's enum, a goal and a reward. LoadChallenges
 * then restores the day's list from PlayerPrefs, or draws a fresh one from the table and stores it
 * with today's date. TriggerChallenge moves matching challenges toward their goals, and
 * ClaimReward marks one as claimed; both write the whole list back. Rewards are not stored with
 * the challenges but are looked up in the table by mode and id when asked for.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The day's challenges: each day a few are drawn from the table in Resources/DailyChallenges
/// (game mode, challenge, goal and reward). The games report progress through TriggerChallenge;
/// progress and claims are kept in PlayerPrefs until the day changes.
/// </summary>
public class DailyChallengesManager : NonMonoManager<DailyChallengesManager>
{
    private const string TABLE_PATH = "DailyChallenges";
    private const string CHALLENGES_PER_DAY_TAG = "challenges_per_day";
    private const string TABLE_CHALLENGES_TAG = "challenges";
    private const string TABLE_MODE_TAG = "mode";
    private const string TABLE_CHALLENGE_TAG = "challenge";
    private const string TABLE_GOAL_TAG = "goal";
    private const string TABLE_REWARD_TYPE_TAG = "reward_type";
    private const string TABLE_REWARD_TAG = "reward";

    private const string SAVED_CHALLENGES_TAG = "dailyChallenges";
    private const string SAVED_DAY_TAG = "dailyChallengesDay";
    private const string DAY_FORMAT = "yyyy-MM-dd";

    private class ChallengeEntry
    {
        public ChallengeGameMode Mode;
        public int ChallengeId;
        public int Goal;
        public DailyRewardType RewardType;
        public long Reward;
    }

    private List<ChallengeEntry> m_table = new List<ChallengeEntry>();
    private int m_challengesPerDay;
    private List<ChallengeData> m_challenges = new List<ChallengeData>();

    public DailyChallengesManager()
    {
        LoadTable();
    }

    #region Table
    private void LoadTable()
    {
        // The table's top level holds the per-day count and the list of rows. Every row must carry
        // all five tags, or the indexers throw.
        Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(Resources.Load<TextAsset>(TABLE_PATH).text);
        m_challengesPerDay = Convert.ToInt32(data[CHALLENGES_PER_DAY_TAG]);

        foreach (object row in (List<object>)data[TABLE_CHALLENGES_TAG])
        {
            Dictionary<string, object> challenge = (Dictionary<string, object>)row;

            ChallengeEntry entry = new ChallengeEntry();
            entry.Mode = (ChallengeGameMode)Enum.Parse(typeof(ChallengeGameMode), challenge[TABLE_MODE_TAG].ToString());
            // The challenge name is parsed against the mode's own enum and kept as that enum's
            // number, so the same number can mean different challenges in different modes. Mode
            // and id together pick out a row.
            entry.ChallengeId = Convert.ToInt32(Enum.Parse(ChallengeEnum(entry.Mode), challenge[TABLE_CHALLENGE_TAG].ToString()));
            entry.Goal = Convert.ToInt32(challenge[TABLE_GOAL_TAG]);
            entry.RewardType = (DailyRewardType)Enum.Parse(typeof(DailyRewardType), challenge[TABLE_REWARD_TYPE_TAG].ToString());
            entry.Reward = Convert.ToInt64(challenge[TABLE_REWARD_TAG]);
            m_table.Add(entry);
        }
    }

    /// <summary>
    /// The enum a game mode's challenge ids are read against.
    /// </summary>
    private static Type ChallengeEnum(ChallengeGameMode p_mode)
    {
        switch (p_mode)
        {
            case ChallengeGameMode.Slots:
                return typeof(DailyChallenge_Slots);
            case ChallengeGameMode.Blackjack:
                return typeof(BlackJackChallenges);
            case ChallengeGameMode.Roulette:
                return typeof(RouletteChallenges);
            default:
                // Any mode other than Slots, Blackjack and Roulette is read as a video poker
                // challenge.
                return typeof(VideoPokerChallenges);
        }
    }

    private ChallengeEntry GetEntry(ChallengeData p_challenge)
    {
        // Returns the first row matching both mode and id, so with duplicate rows the earlier one
        // supplies the reward.
        return m_table.Find(p_entry => p_entry.Mode == p_challenge.Mode && p_entry.ChallengeId == p_challenge.ChallengeId);
    }
    #endregion

    #region Day's challenges
    /// <summary>
    /// Restores today's challenges, or draws new ones when the saved ones are from another day.
    /// </summary>
    public void LoadChallenges()
    {
        m_challenges.Clear();

        string today = DateTime.Today.ToString(DAY_FORMAT);
        // The saved list is reused only if it was written on today's local date, compared as
        // yyyy-MM-dd text, and the list key exists.
        if (PlayerPrefs.GetString(SAVED_DAY_TAG, string.Empty) == today && PlayerPrefs.HasKey(SAVED_CHALLENGES_TAG))
        {
            foreach (object saved in (List<object>)Json.Deserialize(PlayerPrefs.GetString(SAVED_CHALLENGES_TAG)))
            {
                // Each saved element is its own JSON text, so it is parsed a second time into the
                // fields ParseChallenge reads.
                m_challenges.Add(ParseChallenge((Dictionary<string, object>)Json.Deserialize(saved.ToString())));
            }
        }
        else
        {
            List<ChallengeEntry> pool = new List<ChallengeEntry>(m_table);
            for (int position = 0; position < m_challengesPerDay; position++)
            {
                // Drawn entries leave the copy, so one day never holds the same row twice; m_table
                // itself stays whole.
                ChallengeEntry entry = pool[UnityEngine.Random.Range(0, pool.Count)];
                pool.Remove(entry);
                m_challenges.Add(new ChallengeData(position, entry.Mode, entry.ChallengeId, entry.Goal));
            }
            // Both the day and the list are written here, and the PlayerPrefs.Save in
            // SaveChallenges flushes them together.
            PlayerPrefs.SetString(SAVED_DAY_TAG, today);
            SaveChallenges();
        }
    }

    private static ChallengeData ParseChallenge(Dictionary<string, object> p_saved)
    {
        ChallengeData challenge = new ChallengeData(
            int.Parse(p_saved[ChallengeData.POSITION_TAG].ToString()),
            (ChallengeGameMode)Enum.Parse(typeof(ChallengeGameMode), p_saved[ChallengeData.MODE_TAG].ToString()),
            int.Parse(p_saved[ChallengeData.ID_TAG].ToString()),
            int.Parse(p_saved[ChallengeData.GOAL_TAG].ToString()));
        // Progress and the claim flag come back with the challenge, so a restart on the same day
        // keeps them.
        challenge.CurrentValue = int.Parse(p_saved[ChallengeData.VALUE_TAG].ToString());
        challenge.HasCollected = bool.Parse(p_saved[ChallengeData.COLLECTED_TAG].ToString());
        return challenge;
    }

    private void SaveChallenges()
    {
        List<object> saved = new List<object>();
        foreach (ChallengeData challenge in m_challenges)
        {
            saved.Add(challenge.ToJson());
        }
        PlayerPrefs.SetString(SAVED_CHALLENGES_TAG, Json.Serialize(saved));
        PlayerPrefs.Save();
    }

    public ChallengeData GetChallengeData(int p_position)
    {
        return m_challenges[p_position];
    }

    public DailyRewardData GetReward(int p_position)
    {
        ChallengeEntry entry = GetEntry(m_challenges[p_position]);
        return new DailyRewardData(entry.RewardType, entry.Reward);
    }

    /// <summary>
    /// Marks the challenge's reward as claimed (the overlay pays it).
    /// </summary>
    public void ClaimReward(int p_position)
    {
        // Claiming only records the flag and saves it; calling it again changes nothing further.
        m_challenges[p_position].HasCollected = true;
        SaveChallenges();
    }
    #endregion

    #region Progress
    /// <summary>
    /// Progress on challenge p_challengeId of p_mode: with p_isAdditive the value adds up (spins,
    /// wins, coins won), otherwise the best single value counts (the biggest win, the most lines).
    /// Progress stops at the goal.
    /// </summary>
    public void TriggerChallenge(ChallengeGameMode p_mode, int p_challengeId, int p_value, bool p_isAdditive)
    {
        bool changed = false;
        foreach (ChallengeData challenge in m_challenges)
        {
            // Challenges that report IsDone are skipped, so reports after the goal leave them as
            // they are.
            if (challenge.Mode != p_mode || challenge.ChallengeId != p_challengeId || challenge.IsDone)
            {
                continue;
            }

            // Summing in long keeps a total past int's range from wrapping before the clamp. For
            // example, current 90, value 20 and goal 100 give 110, which is stored as 100. Without
            // p_isAdditive, current 40 and value 25 keep 40.
            long value = p_isAdditive ? (long)challenge.CurrentValue + p_value : Math.Max(challenge.CurrentValue, p_value);
            challenge.CurrentValue = (int)Math.Min(value, challenge.Goal);
            changed = true;
        }

        // Saves only when some challenge changed, so events with no matching challenge never write
        // PlayerPrefs.
        if (changed)
        {
            SaveChallenges();
        }
    }
    #endregion
}
