using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quest board, one tab each for the daily, weekly and mansion quests of CasinoQuestManager.
/// A slot shows a quest's title, description, progress and reward; a finished quest is claimed
/// here. A quest's reward is a briefcase (bronze, silver or gold, opened at once) or, for mansion
/// quests, the room material it names. Claiming every daily (weekly) quest unlocks that tab's
/// bonus, a silver (gold) briefcase, once per quest set. When every mansion quest has been
/// claimed, the next set is asked for.
/// </summary>
public class QuestOverlay : BaseBundledOverlay<QuestOverlay>
{
    #region Fields
    private static readonly string[] s_modeTitles = { "DAILY QUESTS", "WEEKLY QUESTS", "MANSION QUESTS" };

    // One entry per quest slot, as many as the board shows (the scene's).
    [SerializeField] private GameObject[] m_slotObjects = new GameObject[0];
    [SerializeField] private Text[] m_titleTexts = new Text[0];
    [SerializeField] private Text[] m_descTexts = new Text[0];
    [SerializeField] private Text[] m_progressTexts = new Text[0];
    [SerializeField] private Text[] m_rewardTexts = new Text[0];
    [SerializeField] private Button[] m_claimButtons = new Button[0];
    [SerializeField] private GameObject[] m_claimedMarks = new GameObject[0];

    [SerializeField] private Text m_modeTitleText;
    [SerializeField] private Button m_bonusButton;
    [SerializeField] private Text m_bonusText;

    private QuestMode m_mode = QuestMode.daily;
    private bool m_isMansionRequested;
    #endregion

    #region Public methods
    /// <summary>
    /// Opens on the daily tab (a closed overlay is destroyed, so each opening starts there).
    /// </summary>
    public override void Open()
    {
        base.Open();
        m_isMansionRequested = false;
        ShowMode(m_mode);
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }

    /// <summary>
    /// p_mode: a QuestMode number (0 daily, 1 weekly, 2 mansion).
    /// </summary>
    public void OnClickTab(int p_mode)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        ShowMode((QuestMode)p_mode);
    }

    /// <summary>
    /// Claims the finished quest in slot p_slot of the shown tab and gives its reward.
    /// </summary>
    public void OnClickClaim(int p_slot)
    {
        List<Quest> quests = MonoManager<CasinoQuestManager>.Instance.GetAllQuestMode(m_mode);
        Quest quest = quests[p_slot];
        if (!quest.isDone || quest.isClaimed)
        {
            return;
        }

        MonoManager<AudioManager>.Instance.PlaySound("claim_coins");
        MonoManager<CasinoQuestManager>.Instance.ClaimQuest(quest);
        MonoManager<DeltaDNAManager>.Instance.QuestTracking(quest.questId.ToString(), m_mode.ToString());
        GiveReward(quest.rewardValue);
        MonoManager<CasinoQuestManager>.Instance.QuestNotificationCheck();

        ShowMode(m_mode);
    }

    /// <summary>
    /// The daily or weekly bonus, once every quest of the tab is claimed: a silver briefcase for
    /// the daily set, a gold one for the weekly set.
    /// </summary>
    public void OnClickClaimBonus()
    {
        if (!IsBonusClaimable(m_mode))
        {
            return;
        }

        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        if (m_mode == QuestMode.daily)
        {
            playerData.DailyQuestBonusClaim = true;
            BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha(GatchaType.SILVER);
        }
        else
        {
            playerData.WeeklyQuestBonusClaim = true;
            BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha(GatchaType.GOLD);
        }
        MonoManager<DeltaDNAManager>.Instance.QuestBonusTracking(m_mode.ToString());

        ShowMode(m_mode);
    }
    #endregion

    #region Private methods
    private void ShowMode(QuestMode p_mode)
    {
        m_mode = p_mode;
        m_modeTitleText.text = s_modeTitles[(int)p_mode];

        List<Quest> quests = MonoManager<CasinoQuestManager>.Instance.GetAllQuestMode(p_mode);
        for (int i = 0; i < m_slotObjects.Length; i++)
        {
            m_slotObjects[i].SetActive(i < quests.Count);
            if (i < quests.Count)
            {
                ShowQuest(i, quests[i]);
            }
        }

        m_bonusButton.gameObject.SetActive(p_mode != QuestMode.mansion);
        if (p_mode != QuestMode.mansion)
        {
            bool isBonusClaimed = p_mode == QuestMode.daily
                ? MonoManager<PlayerDataManager>.Instance.DailyQuestBonusClaim
                : MonoManager<PlayerDataManager>.Instance.WeeklyQuestBonusClaim;
            m_bonusButton.interactable = IsBonusClaimable(p_mode);
            m_bonusText.text = isBonusClaimed ? "CLAIMED" : "BONUS";
        }

        // A mansion set with nothing left to claim is replaced by the next set, asked for once
        // per opening; the tab redraws when it arrives.
        if (p_mode == QuestMode.mansion && !m_isMansionRequested && !quests.Exists(q => !q.isClaimed))
        {
            m_isMansionRequested = true;
            MonoManager<CasinoQuestManager>.Instance.FillMansionQuest();
            StartCoroutine(ShowMansionQuestsWhenLoaded());
        }
    }

    /// <summary>
    /// Three states: claimed, finished and waiting for its claim, or in progress ("150/500").
    /// </summary>
    private void ShowQuest(int p_slot, Quest p_quest)
    {
        m_titleTexts[p_slot].text = p_quest.title;
        m_descTexts[p_slot].text = p_quest.desc;
        m_rewardTexts[p_slot].text = GetRewardName(p_quest.rewardValue);
        m_claimedMarks[p_slot].SetActive(p_quest.isClaimed);
        m_claimButtons[p_slot].interactable = p_quest.isDone && !p_quest.isClaimed;

        if (p_quest.isClaimed)
        {
            m_progressTexts[p_slot].text = "CLAIMED";
        }
        else if (p_quest.isDone)
        {
            m_progressTexts[p_slot].text = "CLAIM";
        }
        else
        {
            m_progressTexts[p_slot].text = p_quest.progress.ToString("N0") + "/" + p_quest.goal.ToString("N0");
        }
    }

    private bool IsBonusClaimable(QuestMode p_mode)
    {
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        bool isClaimed = p_mode == QuestMode.daily ? playerData.DailyQuestBonusClaim : playerData.WeeklyQuestBonusClaim;
        List<Quest> quests = MonoManager<CasinoQuestManager>.Instance.GetAllQuestMode(p_mode);
        return p_mode != QuestMode.mansion && !isClaimed && quests.Count > 0 && quests.TrueForAll(q => q.isClaimed);
    }

    /// <summary>
    /// Bronze, silver and gold open that briefcase; any other reward is the room material of the
    /// same name.
    /// </summary>
    private void GiveReward(QuestReward p_reward)
    {
        if (p_reward <= QuestReward.gold)
        {
            BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha((GatchaType)(int)p_reward);
            return;
        }

        MansionMaterials material = (MansionMaterials)Enum.Parse(typeof(MansionMaterials), p_reward.ToString());
        MonoManager<MansionManager>.Instance.AddMaterial(material, 1);
        BaseCanvas<PromptOverlay>.Instance.Open("QUEST COMPLETE!", "You got a " + GetRewardName(p_reward) + "!");
    }

    /// <summary>
    /// "BRONZE BRIEFCASE" for a briefcase, else the material with its words apart ("ORNAMENTAL
    /// PLANTS").
    /// </summary>
    private static string GetRewardName(QuestReward p_reward)
    {
        if (p_reward <= QuestReward.gold)
        {
            return p_reward.ToString().ToUpper() + " BRIEFCASE";
        }
        return Regex.Replace(p_reward.ToString(), "(?<=[a-z])([A-Z])", " $1").ToUpper();
    }

    /// <summary>
    /// Waits for the whole set: the server sends a row's three quests one at a time.
    /// </summary>
    private IEnumerator ShowMansionQuestsWhenLoaded()
    {
        while (MonoManager<CasinoQuestManager>.Instance.GetAllQuestMode(QuestMode.mansion).FindAll(q => !q.isClaimed).Count < 3)
        {
            yield return null;
        }
        if (m_mode == QuestMode.mansion)
        {
            ShowMode(m_mode);
        }
    }
    #endregion
}
