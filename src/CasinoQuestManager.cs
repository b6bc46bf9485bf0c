/*
 * Keeps the player's daily, weekly and mansion quests in one list, loads them from the Falcon
 * quest service and advances them from game results. Loading runs as callback chains. First the
 * daily ids are fetched, then each daily quest. Once a coroutine sees three daily answers, the
 * weekly ids are fetched and then each weekly quest, one at a time. Mansion quests are requested
 * one at a time by coroutines that share an in-flight flag and a response counter. Each loader
 * first strips quests of its own mode from the list and then appends new ones, and waiting
 * coroutines copy the list back to PlayerDataManager once their loaded flag turns true.
 */
using FalconClient;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CasinoQuestManager : MonoManager<CasinoQuestManager>
{
    /// <summary>
    /// Mansion set index stored by the first branch of CheckMansionQuest after its three requests
    /// are answered; the repeating branch leaves it unchanged.
    /// </summary>
    public int currentMansionProgress;
    private const int QUEST_COUNT = 3;
    private bool isQuestLoaded;
    /// <summary>
    /// Seven sets of three quest ids. CheckMansionQuest uses sets 0 to 5 for a room whose level is
    /// below 1 and the last set for every repeat round; StartingMansionQuestLoad always uses set 1.
    /// </summary>
    private int[][] mansionQuestID;
    /// <summary>
    /// Count of mansion quest answers in the current load; each mansion callback raises it, and a
    /// value above 2 ends the load.
    /// </summary>
    private int falconLoopCounter;
    private List<string> dailyTitles;
    private List<string> dailyDesc;
    private List<string> weeklyTitles;
    private List<string> weeklyDesc;
    private List<string> mansionTitle;
    private List<string> mansionDesc;
    private List<int> weeklyQuestIds;
    /// <summary>
    /// True while one mansion quest request is in flight, so the coroutines send the next id only
    /// after a callback clears it.
    /// </summary>
    private bool isQued;
    /// <summary>
    /// While true, FillDailyQuest returns at once; FillQuest sets it and FillMansionQuest clears
    /// it.
    /// </summary>
    private bool isFillAllQuests;
    private bool isDailyQuestLoaded;
    private bool isWeeklyQuestLoaded;
    private int dailyquestCallbackCounter;
    private int weeklyquestCallbackCounter;
    private int currentActiveUpdgrade;
    /// <summary>
    /// Room index for repeating mansion quests: the active upgrade's enum value plus one, wrapped
    /// to 0 at 6; it scales their goals and rewards.
    /// </summary>
    private int indexAfterHighLevel;
    private List<Quest> playerQuest = new List<Quest>();
    /// <summary>
    /// Goal multipliers by player level band, chosen in LoadDailyQuestsIdsCallback.
    /// </summary>
    private ulong[] levelMultiplier = new ulong[] { 1, 2, 3, 4, 5, 6 };
    /// <summary>
    /// Applied to daily and weekly goals; it keeps the value picked by the most recent daily ids
    /// callback.
    /// </summary>
    private ulong goalMultiplier = 1;
    /// <summary>
    /// Reward step per room: repeating mansion quests get rewards numbered from 3 × (room index +
    /// 1).
    /// </summary>
    private int mansionRewardIndex = 3;

    /// <summary>
    /// Builds the id table and empty lists so callbacks can append before Init runs; playerQuest
    /// starts empty here and is taken from saved data only in Init.
    /// </summary>
    private void Start()
    {
        mansionQuestID = new int[7][];
        mansionQuestID[0] = new int[] { 38, 39, 40 };
        mansionQuestID[1] = new int[] { 41, 42, 43 };
        mansionQuestID[2] = new int[] { 44, 45, 46 };
        mansionQuestID[3] = new int[] { 47, 48, 49 };
        mansionQuestID[4] = new int[] { 50, 51, 52 };
        mansionQuestID[5] = new int[] { 53, 54, 55 };
        mansionQuestID[6] = new int[] { 56, 57, 58 };
        dailyTitles = new List<string>();
        dailyDesc = new List<string>();
        weeklyTitles = new List<string>();
        weeklyDesc = new List<string>();
        weeklyQuestIds = new List<int>();
        mansionTitle = new List<string>();
        mansionDesc = new List<string>();
        playerQuest = new List<Quest>();
        isFillAllQuests = false;
    }

    /// <summary>
    /// Rebuilds the same table and lists, which clears any collected titles and descriptions, and
    /// takes the quest list from PlayerDataManager.
    /// </summary>
    public void Init()
    {
        mansionQuestID = new int[7][];
        mansionQuestID[0] = new int[] { 38, 39, 40 };
        mansionQuestID[1] = new int[] { 41, 42, 43 };
        mansionQuestID[2] = new int[] { 44, 45, 46 };
        mansionQuestID[3] = new int[] { 47, 48, 49 };
        mansionQuestID[4] = new int[] { 50, 51, 52 };
        mansionQuestID[5] = new int[] { 53, 54, 55 };
        mansionQuestID[6] = new int[] { 56, 57, 58 };
        dailyTitles = new List<string>();
        dailyDesc = new List<string>();
        weeklyTitles = new List<string>();
        weeklyDesc = new List<string>();
        weeklyQuestIds = new List<int>();
        mansionTitle = new List<string>();
        mansionDesc = new List<string>();
        playerQuest = MonoManager<PlayerDataManager>.Instance.PlayerQuest;
        Debug.LogError("QUEST MANAGER INIT");
    }

    /// <summary>
    /// Matches each quest whose game is the exact game, its broader gameType or all. spin and play
    /// add play, winCoins adds coinsWon, and the other three types add 1 only when their flag is
    /// set. Example: goal 100, progress 90, play 25 gives 115, which is clamped to 100 and marks
    /// the quest done.
    /// </summary>
    public void AddProgress(QuestGames gameType, QuestGames game, ulong play, ulong coinsWon, bool isRoundWin = false, bool isBonus = false, bool isFreespin = false)
    {
        List<int> indexToAdd = new List<int>();
        for (int i = 0; i < playerQuest.Count; i++)
        {
            if (playerQuest[i].game == game ||
                playerQuest[i].game == gameType ||
                playerQuest[i].game == QuestGames.all)
            {
                indexToAdd.Add(i);
            }
        }

        for (int i = 0; i < indexToAdd.Count; i++)
        {
            Debug.LogError("QUEST PROGRESSION");
            switch (playerQuest[indexToAdd[i]].type)
            {
                case QuestType.spin:
                    playerQuest[indexToAdd[i]].progress += play;
                    break;
                case QuestType.play:
                    playerQuest[indexToAdd[i]].progress += play;
                    break;
                case QuestType.winCoins:
                    playerQuest[indexToAdd[i]].progress += coinsWon;
                    break;
                case QuestType.winRounds:
                    if (isRoundWin)
                        playerQuest[indexToAdd[i]].progress += 1;
                    break;
                case QuestType.bonus:
                    if (isBonus)
                        playerQuest[indexToAdd[i]].progress += 1;
                    break;
                case QuestType.freespin:
                    if (isFreespin)
                        playerQuest[indexToAdd[i]].progress += 1;
                    break;
            }

            // The clamp keeps progress at the goal, so a finished quest that matches again stays
            // at its goal and stays done.
            if (playerQuest[indexToAdd[i]].progress >= playerQuest[indexToAdd[i]].goal)
            {
                playerQuest[indexToAdd[i]].progress = playerQuest[indexToAdd[i]].goal;
                playerQuest[indexToAdd[i]].isDone = true;
            }
            CheckCompletion(playerQuest[indexToAdd[i]]);
        }

        // Saving happens only when some quest matched; the notification icon is refreshed either
        // way.
        if (indexToAdd.Count > 0)
        {
            MonoManager<PlayerDataManager>.Instance.PlayerQuest = playerQuest;
            MonoManager<PlayerDataManager>.Instance.SaveQuestProgress();
        }
        MonoManager<CasinoQuestManager>.Instance.QuestNotificationCheck();
    }

    private void CheckCompletion(Quest quest)
    {
    }

    /// <summary>
    /// Starts the full chain: the daily ids request, then FillDailyWait, which goes on to the
    /// weekly quests. Setting isFillAllQuests makes FillDailyQuest return at once until
    /// FillMansionQuest clears it.
    /// </summary>
    public void FillQuest()
    {
        isFillAllQuests = true;
        falconLoopCounter = 0;
        Falcon.Quests.GetDailyQuests(LoadDailyQuestsIdsCallback);
        StartCoroutine(FillDailyWait());
    }

    /// <summary>
    /// Refreshes only the daily quests. It returns early during a full fill or when the saved list
    /// is empty. Otherwise it drops the daily quests, resets the daily bonus claim and the answer
    /// counter, and runs the same daily-then-weekly chain.
    /// </summary>
    public void FillDailyQuest()
    {
        playerQuest = MonoManager<PlayerDataManager>.Instance.PlayerQuest;
        if (isFillAllQuests || MonoManager<PlayerDataManager>.Instance.PlayerQuest.Count < 1)
            return;

        for (int i = 0; i < playerQuest.Count; i++)
        {
            if (playerQuest[i].mode == QuestMode.daily)
            {
                playerQuest.Remove(playerQuest[i]);
                // Setting i to -1 restarts the scan at index 0 after each removal, so the element
                // that shifts into the removed slot is not skipped.
                i = -1;
            }
        }
        MonoManager<PlayerDataManager>.Instance.DailyQuestBonusClaim = false;
        MonoManager<PlayerDataManager>.Instance.PlayerQuest = playerQuest;
        isFillAllQuests = false;
        dailyquestCallbackCounter = 0;
        isDailyQuestLoaded = false;
        Falcon.Quests.GetDailyQuests(LoadDailyQuestsIdsCallback);
        StartCoroutine(FillDailyWait());
    }

    private IEnumerator FillDailyWait()
    {
        // isDailyQuestLoaded turns true only after three daily quest responses, successful or
        // not.
        while (!isDailyQuestLoaded)
        {
            yield return null;
        }
        // Weekly ids are requested only after the daily answers are in, so daily quests sit in the
        // list before the new weekly ones.
        Falcon.Quests.GetWeeklyQuests(LoadWeeklyQuestsIdCallback);
        StartCoroutine(FillWeeklyWait());
    }

    /// <summary>
    /// Requests only the first parsed id; LoadWeeklyQuestsCallback requests each next one, so
    /// weekly quests arrive one at a time in id order. ids must hold at least one entry, because
    /// the first is read by index 0.
    /// </summary>
    public void FillWeeklyQuest(string[] ids)
    {
        weeklyQuestIds.Clear();
        for (int i = 0; i < ids.Length; i++)
        {
            weeklyQuestIds.Add(int.Parse(ids[i]));
        }
        weeklyquestCallbackCounter = 0;
        Falcon.Quests.GetQuestbyId(weeklyQuestIds[weeklyquestCallbackCounter], LoadWeeklyQuestsCallback);
        isWeeklyQuestLoaded = false;
    }

    /// <summary>
    /// Polls each frame until the weekly chain sets isWeeklyQuestLoaded, then writes the list back
    /// to PlayerDataManager.
    /// </summary>
    private IEnumerator FillWeeklyWait()
    {
        while (!isWeeklyQuestLoaded)
        {
            yield return null;
        }
        MonoManager<PlayerDataManager>.Instance.PlayerQuest = playerQuest;
    }

    /// <summary>
    /// Runs CheckMansionQuest and WaitForQuests side by side; the second writes the list back once
    /// isQuestLoaded turns true.
    /// </summary>
    public void FillMansionQuest()
    {
        isFillAllQuests = false;
        StartCoroutine(CheckMansionQuest());
        StartCoroutine(WaitForQuests());
    }

    /// <summary>
    /// After the mansion tutorial, replaces the mansion quests with set 1 (ids 41 to 43) and writes
    /// the list back when loaded.
    /// </summary>
    public void MansionEndTutorial()
    {
        StartCoroutine(WaitForQuests());
        StartCoroutine(StartingMansionQuestLoad());
    }

    public IEnumerator StartingMansionQuestLoad()
    {
        int i = 0;
        // Removes mansion quests one at a time, yielding a frame after each removal and restarting
        // the scan at 0.
        while (i < playerQuest.Count)
        {
            if (playerQuest[i].mode == QuestMode.mansion)
            {
                playerQuest.Remove(playerQuest[i]);
                i = -1;
                yield return null;
            }
            i++;
        }

        // One id at a time: while isQued is set the coroutine yields each frame, and
        // LoadMansionQuestsCallback clears it and advances falconLoopCounter so the next id is
        // sent.
        while (falconLoopCounter < mansionQuestID[1].Length)
        {
            if (isQued)
            {
                yield return null;
            }
            else
            {
                isQued = true;
                Falcon.Quests.GetQuestbyId(mansionQuestID[1][falconLoopCounter], LoadMansionQuestsCallback);
            }
        }
    }

    /// <summary>
    /// Polls each frame until isQuestLoaded is true, then writes the list back.
    /// </summary>
    private IEnumerator WaitForQuests()
    {
        while (!isQuestLoaded)
        {
            yield return null;
        }
        MonoManager<PlayerDataManager>.Instance.PlayerQuest = playerQuest;
    }

    /// <summary>
    /// Picks goalMultiplier from the player level, drops all daily quests and, on success, requests
    /// each listed id. Example: level 45 falls in 41 to 60 and gets levelMultiplier[2] = 3, so a
    /// daily goal of 500 becomes 1500. Level 100 matches the 81 to 100 band, so 6 applies from 101
    /// up, and levels below 1 get 1.
    /// </summary>
    private void LoadDailyQuestsIdsCallback(FalconCallbackReturn p_ret)
    {
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        if (playerData.Level >= 1 && playerData.Level <= 20)
            goalMultiplier = levelMultiplier[0];
        else if (playerData.Level >= 21 && playerData.Level <= 40)
            goalMultiplier = levelMultiplier[1];
        else if (playerData.Level >= 41 && playerData.Level <= 60)
            goalMultiplier = levelMultiplier[2];
        else if (playerData.Level >= 61 && playerData.Level <= 80)
            goalMultiplier = levelMultiplier[3];
        else if (playerData.Level >= 81 && playerData.Level <= 100)
            goalMultiplier = levelMultiplier[4];
        else if (playerData.Level >= 100)
            goalMultiplier = levelMultiplier[5];
        else
            goalMultiplier = 1;

        // Daily quests are removed before the success check, so a failed response leaves no daily
        // quests.
        playerQuest = playerData.PlayerQuest;
        for (int i = 0; i < playerQuest.Count; i++)
        {
            if (playerQuest[i].mode == QuestMode.daily)
            {
                playerQuest.Remove(playerQuest[i]);
                i = -1;
            }
        }
        playerData.PlayerQuest = playerQuest;

        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            string[] ids = new string[3];
            // Each item overwrites ids, so only the last item's comma-separated value is used.
            foreach (FalconCallbackReturn item in p_ret.GetItems())
            {
                string value = item.Get<string>("value");
                ids = value.Split(',');
            }
            // All ids are requested at once; LoadDailyQuestsCallback counts the answers.
            for (int i = 0; i < ids.Length; i++)
            {
                Falcon.Quests.GetQuestbyId(int.Parse(ids[i]), LoadDailyQuestsCallback);
            }
        }
    }

    /// <summary>
    /// Appends a Quest for each returned item, with its goal multiplied by goalMultiplier and
    /// progress at 0. Every answer, successful or not, raises the counter, and the third (counter 3
    /// &gt; 2) marks the daily load done, however many ids were requested.
    /// </summary>
    private void LoadDailyQuestsCallback(FalconCallbackReturn p_ret)
    {
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            foreach (FalconCallbackReturn item in p_ret.GetItems())
            {
                Quest quest = new Quest();
                quest.questId = item.Get<int>("id");
                // Enum.Parse throws when a mode, type, game or reward string names no enum member,
                // which ends this callback before the counter is raised.
                quest.mode = (QuestMode)Enum.Parse(typeof(QuestMode), item.Get<string>("quest_mode"));
                quest.type = (QuestType)Enum.Parse(typeof(QuestType), item.Get<string>("quest_type"));
                quest.game = (QuestGames)Enum.Parse(typeof(QuestGames), item.Get<string>("quest_game"));
                quest.goal = item.Get<ulong>("goal") * goalMultiplier;
                quest.title = item.Get<string>("quest_name");
                dailyTitles.Add(quest.title);
                quest.desc = item.Get<string>("description");
                dailyDesc.Add(quest.desc);
                quest.reward = item.Get<string>("reward_type");
                quest.rewardValue = (QuestReward)Enum.Parse(typeof(QuestReward), item.Get<string>("reward_value"));
                quest.isDone = false;
                quest.isClaimed = false;
                quest.progress = 0;
                playerQuest.Add(quest);
            }
        }
        dailyquestCallbackCounter++;
        if (dailyquestCallbackCounter > 2)
            isDailyQuestLoaded = true;
    }

    /// <summary>
    /// Reads the weekly ids and updated_at from the last item. A time later than the saved
    /// WeeklyQuestDate replaces the weekly quests: old ones are removed, the weekly bonus claim is
    /// reset, the date is stored and the new ids are fetched. Otherwise the current weekly quests
    /// stay, and the load is marked done and saved.
    /// </summary>
    private void LoadWeeklyQuestsIdCallback(FalconCallbackReturn p_ret)
    {
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            string[] ids = new string[3];
            // new DateTime() is DateTime.MinValue, so with no items the comparison is not greater
            // and the current weekly quests are kept.
            DateTime updatedAt = new DateTime();
            foreach (FalconCallbackReturn item in p_ret.GetItems())
            {
                string value = item.Get<string>("value");
                updatedAt = DateTime.Parse(item.Get<string>("updated_at"));
                ids = value.Split(',');
            }

            if (updatedAt.CompareTo(MonoManager<PlayerDataManager>.Instance.WeeklyQuestDate) > 0)
            {
                playerQuest = MonoManager<PlayerDataManager>.Instance.PlayerQuest;
                for (int i = 0; i < playerQuest.Count; i++)
                {
                    if (playerQuest[i].mode == QuestMode.weekly)
                    {
                        playerQuest.Remove(playerQuest[i]);
                        i = -1;
                    }
                }
                MonoManager<PlayerDataManager>.Instance.PlayerQuest = playerQuest;
                MonoManager<PlayerDataManager>.Instance.WeeklyQuestBonusClaim = false;
                MonoManager<PlayerDataManager>.Instance.WeeklyQuestDate = updatedAt;
                isWeeklyQuestLoaded = false;
                FillWeeklyQuest(ids);
            }
            else
            {
                isWeeklyQuestLoaded = true;
                MonoManager<PlayerDataManager>.Instance.SaveQuestProgress();
            }
        }
    }

    /// <summary>
    /// Appends weekly quests with goals scaled by the same goalMultiplier as the daily ones.
    /// </summary>
    private void LoadWeeklyQuestsCallback(FalconCallbackReturn p_ret)
    {
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            foreach (FalconCallbackReturn item in p_ret.GetItems())
            {
                Quest quest = new Quest();
                quest.questId = item.Get<int>("id");
                quest.mode = (QuestMode)Enum.Parse(typeof(QuestMode), item.Get<string>("quest_mode"));
                quest.type = (QuestType)Enum.Parse(typeof(QuestType), item.Get<string>("quest_type"));
                quest.game = (QuestGames)Enum.Parse(typeof(QuestGames), item.Get<string>("quest_game"));
                quest.goal = item.Get<ulong>("goal") * goalMultiplier;
                quest.title = item.Get<string>("quest_name");
                weeklyTitles.Add(quest.title);
                quest.desc = item.Get<string>("description");
                weeklyDesc.Add(quest.desc);
                quest.reward = item.Get<string>("reward_type");
                quest.rewardValue = (QuestReward)Enum.Parse(typeof(QuestReward), item.Get<string>("reward_value"));
                quest.isDone = false;
                quest.isClaimed = false;
                quest.progress = 0;
                playerQuest.Add(quest);
            }
        }
        weeklyquestCallbackCounter++;
        // All weekly ids answered, successfully or not: mark loaded and persist; otherwise chain
        // the next request.
        if (weeklyquestCallbackCounter >= weeklyQuestIds.Count)
        {
            isWeeklyQuestLoaded = true;
            MonoManager<PlayerDataManager>.Instance.SaveQuestProgress();
        }
        else
        {
            Falcon.Quests.GetQuestbyId(weeklyQuestIds[weeklyquestCallbackCounter], LoadWeeklyQuestsCallback);
        }
    }

    /// <summary>
    /// Reloads mansion quests for the active upgrade room. If that room's level is below 1 and the
    /// next set index is below 6, that set is fetched at base goals; otherwise the last set is
    /// fetched as repeating quests. Example: enum value 1 at level 0 gives set 2 (ids 44 to 46); at
    /// level 2 it gives indexAfterHighLevel 2 and the last set.
    /// </summary>
    private IEnumerator CheckMansionQuest()
    {
        falconLoopCounter = 0;
        isQued = false;
        MansionRooms currentMansion = MonoManager<MansionManager>.Instance.GetCurrentActiveUpgrade();
        int mansionAsInt = (int)currentMansion + 1;
        // GetAllQuestMode also reloads playerQuest from PlayerDataManager.
        List<Quest> mansionQuests = GetAllQuestMode(QuestMode.mansion);

        if (MonoManager<MansionManager>.Instance.GetRoomLevel(currentMansion) < 1 && mansionAsInt < mansionQuestID.Length - 1)
        {
            playerQuest = MonoManager<PlayerDataManager>.Instance.PlayerQuest;
            int i = 0;
            while (i < playerQuest.Count)
            {
                if (playerQuest[i].mode == QuestMode.mansion)
                {
                    playerQuest.Remove(playerQuest[i]);
                    i = -1;
                    yield return null;
                }
                i++;
            }

            while (falconLoopCounter < mansionQuestID[mansionAsInt].Length)
            {
                if (isQued)
                {
                    yield return null;
                }
                else
                {
                    isQued = true;
                    Falcon.Quests.GetQuestbyId(mansionQuestID[mansionAsInt][falconLoopCounter], LoadMansionQuestsCallback);
                }
            }
            currentMansionProgress = mansionAsInt;
        }
        else
        {
            // Values 6 and above wrap to 0.
            indexAfterHighLevel = mansionAsInt;
            if (indexAfterHighLevel >= 6)
                indexAfterHighLevel = 0;

            playerQuest = MonoManager<PlayerDataManager>.Instance.PlayerQuest;
            int i = 0;
            while (i < playerQuest.Count)
            {
                if (playerQuest[i].mode == QuestMode.mansion)
                {
                    playerQuest.Remove(playerQuest[i]);
                    i = -1;
                    yield return null;
                }
                i++;
            }

            // The last set is always used here; its goals and rewards vary with
            // indexAfterHighLevel instead.
            while (falconLoopCounter < mansionQuestID[mansionQuestID.Length - 1].Length)
            {
                if (isQued)
                {
                    yield return null;
                }
                else
                {
                    Debug.LogError("Give new quests");
                    isQued = true;
                    Falcon.Quests.GetQuestbyId(mansionQuestID[mansionQuestID.Length - 1][falconLoopCounter], LoadRepeatedMansionQuestsCallback);
                }
            }
        }
    }

    /// <summary>
    /// Appends a mansion quest at its base goal, with the reward from the response, then frees the
    /// request slot and counts the answer; the third answer sets isQuestLoaded.
    /// </summary>
    private void LoadMansionQuestsCallback(FalconCallbackReturn p_ret)
    {
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            foreach (FalconCallbackReturn item in p_ret.GetItems())
            {
                Quest quest = new Quest();
                quest.questId = item.Get<int>("id");
                quest.mode = (QuestMode)Enum.Parse(typeof(QuestMode), item.Get<string>("quest_mode"));
                quest.type = (QuestType)Enum.Parse(typeof(QuestType), item.Get<string>("quest_type"));
                quest.game = (QuestGames)Enum.Parse(typeof(QuestGames), item.Get<string>("quest_game"));
                quest.goal = item.Get<ulong>("goal");
                quest.title = item.Get<string>("quest_name");
                mansionTitle.Add(quest.title);
                quest.desc = item.Get<string>("description");
                mansionDesc.Add(quest.desc);
                quest.reward = item.Get<string>("reward_type");
                quest.rewardValue = (QuestReward)Enum.Parse(typeof(QuestReward), item.Get<string>("reward_value"));
                quest.isDone = false;
                quest.isClaimed = false;
                quest.progress = 0;
                playerQuest.Add(quest);
            }
        }
        isQued = false;
        falconLoopCounter++;
        if (falconLoopCounter > 2)
            isQuestLoaded = true;
    }

    /// <summary>
    /// Builds repeating mansion quests whose goal is multiplied by the level of room
    /// indexAfterHighLevel plus one; for example, base 200 at level 3 becomes 800. Reward values
    /// come from UpdateMansionReward, which runs after the third answer.
    /// </summary>
    private void LoadRepeatedMansionQuestsCallback(FalconCallbackReturn p_ret)
    {
        // Counted before parsing, so the counter advances even if the item list is empty or the
        // lookup failed.
        falconLoopCounter++;
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            foreach (FalconCallbackReturn item in p_ret.GetItems())
            {
                Quest quest = new Quest();
                quest.questId = item.Get<int>("id");
                quest.mode = (QuestMode)Enum.Parse(typeof(QuestMode), item.Get<string>("quest_mode"));
                quest.type = (QuestType)Enum.Parse(typeof(QuestType), item.Get<string>("quest_type"));
                quest.game = (QuestGames)Enum.Parse(typeof(QuestGames), item.Get<string>("quest_game"));
                quest.goal = item.Get<ulong>("goal") * ((ulong)MonoManager<MansionManager>.Instance.GetRoomLevel((MansionRooms)indexAfterHighLevel) + 1);
                quest.title = item.Get<string>("quest_name");
                mansionTitle.Add(quest.title);
                quest.desc = item.Get<string>("description");
                mansionDesc.Add(quest.desc);
                quest.reward = item.Get<string>("reward_type");
                quest.isDone = false;
                quest.isClaimed = false;
                quest.progress = 0;
                playerQuest.Add(quest);
            }
        }
        isQued = false;
        if (falconLoopCounter > 2)
            UpdateMansionReward();
    }

    /// <summary>
    /// Numbers the reward of each mansion quest in list order, starting at 3 × (indexAfterHighLevel
    /// + 1); index 2 gives 9, 10 and 11. It then marks the mansion load done for WaitForQuests.
    /// </summary>
    private void UpdateMansionReward()
    {
        int rewardIndex = mansionRewardIndex * (indexAfterHighLevel + 1);
        for (int i = 0; i < playerQuest.Count; i++)
        {
            if (playerQuest[i].mode == QuestMode.mansion)
            {
                playerQuest[i].rewardValue = (QuestReward)rewardIndex;
                rewardIndex++;
            }
        }
        isQuestLoaded = true;
    }

    /// <summary>
    /// index counts from 1 within the given mode: 1 returns the first quest of that mode, while 0,
    /// a negative value or one past the count returns null. Reads the cached list without reloading
    /// it.
    /// </summary>
    public Quest GetQuest(QuestMode mode, int index)
    {
        int count = 0;
        for (int i = 0; i < playerQuest.Count; i++)
        {
            if (playerQuest[i].mode == mode)
            {
                count++;
                if (count == index)
                    return playerQuest[i];
            }
        }
        return null;
    }

    public List<Quest> GetAllQuestMode(QuestMode mode)
    {
        // Replaces the cached playerQuest with PlayerDataManager's list, so calling this also
        // refreshes the cache.
        playerQuest = MonoManager<PlayerDataManager>.Instance.PlayerQuest;
        List<Quest> result = new List<Quest>();
        for (int i = 0; i < playerQuest.Count; i++)
        {
            if (playerQuest[i].mode == mode)
                result.Add(playerQuest[i]);
        }
        return result;
    }

    /// <summary>
    /// Finds which of sets 0 to 5 the current mansion quests come from, comparing each quest's id
    /// to the id at the same position in a set. Example: quests 44, 45, 46 match set 2, so 2 is
    /// returned while the active room's level is below 1. Otherwise indexAfterHighLevel is
    /// returned, as it is when no set matches, such as for the repeating set.
    /// </summary>
    public int GetMansionQuestProgress()
    {
        List<Quest> mansionQuests = GetAllQuestMode(QuestMode.mansion);
        for (int i = 0; i < mansionQuestID.Length - 1; i++)
        {
            for (int j = 0; j < mansionQuests.Count; j++)
            {
                if (mansionQuestID[i][j] == mansionQuests[j].questId)
                {
                    Debug.LogError("==== GetMansionQuestProgress : " + mansionQuests[j].questId);
                    if (MonoManager<MansionManager>.Instance.GetRoomLevel(MonoManager<MansionManager>.Instance.GetCurrentActiveUpgrade()) < 1)
                        return i;
                    return indexAfterHighLevel;
                }
            }
        }
        return indexAfterHighLevel;
    }

    /// <summary>
    /// Hides the quest notification, then shows it again if any quest is done but not claimed,
    /// stopping at the first one found.
    /// </summary>
    public void QuestNotificationCheck()
    {
        BaseCanvas<TopBarHUD>.Instance.ActivateQuestNotif(false);
        for (int i = 0; i < playerQuest.Count; i++)
        {
            if (playerQuest[i].isDone && !playerQuest[i].isClaimed)
            {
                BaseCanvas<TopBarHUD>.Instance.ActivateQuestNotif(true);
                break;
            }
        }
    }

    /// <summary>
    /// Marks every entry with the claimed quest's id as claimed, matching by id rather than by
    /// reference, then saves; no reward is granted here.
    /// </summary>
    public void ClaimQuest(Quest questToClaim)
    {
        playerQuest = MonoManager<PlayerDataManager>.Instance.PlayerQuest;
        for (int i = 0; i < playerQuest.Count; i++)
        {
            if (playerQuest[i].questId == questToClaim.questId)
                playerQuest[i].isClaimed = true;
        }
        MonoManager<PlayerDataManager>.Instance.PlayerQuest = playerQuest;
        MonoManager<PlayerDataManager>.Instance.SaveQuestProgress();
    }
}
