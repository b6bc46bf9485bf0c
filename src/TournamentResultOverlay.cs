using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when a joined tournament has ended: the player's final place and, for the top five, the
/// coins won (45% of the prize pool for first, 22% for second, 11% for third to fifth). Collecting
/// pays the coins, marks the tournament as rewarded so that it is dropped once expired, and takes
/// the player from the slot machine back to the tournament lobby.
/// </summary>
public class TournamentResultOverlay : BaseOverlay<TournamentResultOverlay>
{
    #region Fields
    /// <summary>
    /// The isRewarded number PlayerDataManager.CheckExpiredTournamentsJoined drops on.
    /// </summary>
    private const int REWARDED = 1;
    private const int LAST_REWARDED_RANK = 5;

    /// <summary>
    /// The reward slot texts: slot 0 is first place, 1 second, 2 third to fifth.
    /// </summary>
    private static readonly string[] s_placeTexts = { "1ST PLACE", "2ND PLACE", "TOP 5" };

    [SerializeField] private Text m_rankText;
    [SerializeField] private Text m_themeNameText;
    [SerializeField] private Text m_placeText;
    [SerializeField] private Text m_rewardText;
    [SerializeField] private GameObject m_rewardGroup;
    [SerializeField] private GameObject m_noRewardGroup;

    private int m_themeIndex = -1;
    private ulong m_reward;
    #endregion

    #region Static methods
    /// <summary>
    /// The coins a place earns from the pool: 45% for 1, 22% for 2, 11% for 3 to 5, none below.
    /// </summary>
    public static ulong GetReward(double p_prizePool, int p_rank)
    {
        switch (GetRewardSlot(p_rank))
        {
            case 0:
                return (ulong)(p_prizePool * 0.45);
            case 1:
                return (ulong)(p_prizePool * 0.22);
            case 2:
                return (ulong)(p_prizePool * 0.11);
            default:
                return 0;
        }
    }

    /// <summary>
    /// The reward slot of a place (0, 1 or 2), or -1 for a place that earns nothing.
    /// </summary>
    public static int GetRewardSlot(int p_rank)
    {
        if (p_rank < 1 || p_rank > LAST_REWARDED_RANK)
        {
            return -1;
        }
        return Mathf.Min(p_rank - 1, 2);
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Opens with no reward shown; DisplayReward adds it for a rewarded place.
    /// </summary>
    public override void Open()
    {
        base.Open();
        m_reward = 0;
        m_rewardGroup.SetActive(false);
        m_noRewardGroup.SetActive(true);
    }

    /// <summary>
    /// The final place and the tournament's theme; the theme also tells which joined tournament
    /// collecting settles.
    /// </summary>
    public void DisplayNameAndRank(int p_rank, int p_themeIndex)
    {
        m_themeIndex = p_themeIndex;
        m_rankText.text = "#" + p_rank;
        // Theme names end with a space, ready to be joined.
        m_themeNameText.text = NonMonoManager<SlotsDataManager>.Instance.GetThemeNameByIndex(p_themeIndex) + "TOURNAMENT";
    }

    /// <summary>
    /// The coins won and the reward slot (0 first place, 1 second, 2 third to fifth).
    /// </summary>
    public void DisplayReward(ulong p_coins, int p_slot)
    {
        m_reward = p_coins;
        m_rewardText.text = p_coins.ToString("N0");
        m_placeText.text = s_placeTexts[p_slot];
        m_rewardGroup.SetActive(true);
        m_noRewardGroup.SetActive(false);
        MonoManager<AudioManager>.Instance.PlaySound("gen_youwin");
    }

    /// <summary>
    /// Pays the reward, settles the joined tournament and closes. From a tournament slot machine
    /// the back step then returns to the tournament lobby.
    /// </summary>
    public void OnClickCollect()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;

        if (m_reward > 0)
        {
            MonoManager<AudioManager>.Instance.PlaySound("claim_coins");
            playerData.AddPlayerCoins(m_reward, "Tournament Reward");
            BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
            m_reward = 0;
        }

        for (int i = 0; i < playerData.PlayerTournamentJoined.Count; i++)
        {
            if (playerData.PlayerTournamentJoined[i].currentTourney.themeIndex == m_themeIndex)
            {
                playerData.PlayerTournamentJoined[i].isRewarded = REWARDED;
            }
        }
        playerData.CheckExpiredTournamentsJoined();
        playerData.SaveTournamentsJoined();

        Close();

        if (Profile.GetGameMode() == GameMode.Slots)
        {
            BaseCanvas<TopBarHUD>.Instance.OnClickBack();
        }
    }
    #endregion
}
