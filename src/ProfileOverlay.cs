/*
 * Fills the profile screen when it opens. Open first writes the player's details and tournament
 * history straight from PlayerDataManager. It then makes sure PlayerRankingManager is loading its
 * ranking table and starts a coroutine. That coroutine waits for the table, then fills in the
 * ranking title and badge, which stay blank until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's profile: name, picture, level with its ranking title and badge, VIP level,
/// coins and diamonds, the lifetime statistics, and the last tournaments finished in the top five
/// (newest first).
/// </summary>
public class ProfileOverlay : BaseOverlay<ProfileOverlay>
{
    #region Fields
    [SerializeField] private Text m_nameText;
    [SerializeField] private Image m_avatarImage;
    [SerializeField] private Text m_levelText;
    [SerializeField] private Text m_rankingTitleText;
    [SerializeField] private Image m_rankingImage;
    [SerializeField] private Text m_vipLevelText;
    [SerializeField] private Text m_coinsText;
    [SerializeField] private Text m_diamondsText;
    [SerializeField] private Text m_totalGamesText;
    [SerializeField] private Text m_totalWinsText;
    [SerializeField] private Text m_amountWonText;
    [SerializeField] private Text m_biggestWinText;
    [SerializeField] private Text m_biggestCoinsText;

    /// <summary>
    /// The three history columns run in parallel: line n of each column belongs to the same
    /// tournament.
    /// </summary>
    [SerializeField] private Text m_historyNameColumn;
    [SerializeField] private Text m_historyRankColumn;
    [SerializeField] private Text m_historyCoinsColumn;
    [SerializeField] private GameObject m_noHistoryObject;
    #endregion

    #region Public methods
    public override void Open()
    {
        base.Open();
        ShowPlayer();
        ShowTournamentHistory();

        // The ranking table is loaded from the server the first time it is needed.
        if (!NonMonoManager<PlayerRankingManager>.Instance.DoneLoading)
        {
            NonMonoManager<PlayerRankingManager>.Instance.LoadRankingTable();
        }
        // The coroutine is started even when the table is already loaded. A coroutine runs up to
        // its first yield inside StartCoroutine, so in that case the title and badge are set at
        // once.
        StartCoroutine(ShowRankingWhenLoaded());
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }
    #endregion

    #region Private methods
    private void ShowPlayer()
    {
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;

        m_nameText.text = playerData.PlayerName;
        // Reuses the sprite already shown on the top bar instead of loading the avatar again.
        m_avatarImage.sprite = BaseCanvas<TopBarHUD>.Instance.m_avatarImage.sprite;
        m_levelText.text = playerData.Level.ToString();
        m_vipLevelText.text = playerData.VipLevel.ToString();
        m_coinsText.text = Tools.ConvertChips(playerData.Coins);
        m_diamondsText.text = playerData.Diamonds.ToString("N0");
        m_totalGamesText.text = playerData.TotalGamesPlayed.ToString("N0");
        m_totalWinsText.text = playerData.TotalWins.ToString("N0");
        m_amountWonText.text = Tools.ConvertChips(playerData.TotalAmountWon);
        m_biggestWinText.text = Tools.ConvertChips(playerData.TotalBiggestWin);
        m_biggestCoinsText.text = Tools.ConvertChips(playerData.BiggestCoins);
        // Stays blank until ShowRankingWhenLoaded finds the ranking table loaded.
        m_rankingTitleText.text = string.Empty;
    }

    /// <summary>
    /// One line per tournament in each column, newest first: "WITCH FOREST", "#1", "45,000".
    /// </summary>
    private void ShowTournamentHistory()
    {
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        playerData.LoadTournamentsHistory();

        List<string> names = new List<string>();
        List<string> ranks = new List<string>();
        List<string> coins = new List<string>();
        // Walking from the last stored entry to the first reverses the list's order. With entries
        // A, B and C, the columns read C, B, A.
        for (int i = playerData.PlayerTournamentHistory.Count - 1; i >= 0; i--)
        {
            TourneyHistory history = playerData.PlayerTournamentHistory[i];
            // Trimmed so stray spaces around a name don't shift it in its column.
            names.Add(history.name.Trim());
            ranks.Add("#" + history.rank);
            coins.Add(history.coins.ToString("N0"));
        }

        // Three entries give three newline-separated lines per column. An empty history gives
        // empty columns, and the next line then shows the no-history object.
        m_historyNameColumn.text = string.Join("\n", names.ToArray());
        m_historyRankColumn.text = string.Join("\n", ranks.ToArray());
        m_historyCoinsColumn.text = string.Join("\n", coins.ToArray());
        m_noHistoryObject.SetActive(names.Count == 0);
    }

    /// <summary>
    /// The title and badge of the player's level, once the ranking table is there.
    /// </summary>
    private IEnumerator ShowRankingWhenLoaded()
    {
        // Checks once per frame.
        while (!NonMonoManager<PlayerRankingManager>.Instance.DoneLoading)
        {
            yield return null;
        }
        m_rankingTitleText.text = NonMonoManager<PlayerRankingManager>.Instance.GetRankingTitle();
        m_rankingImage.sprite = NonMonoManager<PlayerRankingManager>.Instance.GetRankingSprite();
    }
    #endregion
}
