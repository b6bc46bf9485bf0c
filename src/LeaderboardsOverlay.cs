using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FalconClient;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top players of the server, in one of three boards: coins held, player level and biggest
/// win (the user settings "coins", "playerLevel" and "biggestWin" every player saves). The rows
/// are ranked by value, highest first, and the player's own place and value are shown below them.
/// </summary>
public class LeaderboardsOverlay : BaseOverlay<LeaderboardsOverlay>
{
    #region Fields
    /// <summary>
    /// The user-setting key of each board, by board number.
    /// </summary>
    private static readonly string[] s_boardKeys = { "coins", "playerLevel", "biggestWin" };
    private static readonly string[] s_boardTitles = { "RICHEST PLAYERS", "TOP LEVELS", "BIGGEST WINS" };
    private const int LEVEL_BOARD = 1;

    [SerializeField] private Text m_titleText;
    [SerializeField] private Text m_rankColumn;
    [SerializeField] private Text m_nameColumn;
    [SerializeField] private Text m_valueColumn;
    [SerializeField] private Text m_playerRankText;
    [SerializeField] private Text m_playerValueText;
    [SerializeField] private GameObject m_loadingObject;

    private readonly FalconLeaderboards m_leaderboards = new FalconLeaderboards();
    private int m_board;
    #endregion

    #region Public methods
    /// <summary>
    /// Opens on the coins board (a closed overlay is destroyed, so each opening starts there).
    /// </summary>
    public override void Open()
    {
        base.Open();
        ShowBoard(m_board);
    }

    /// <summary>
    /// p_board: 0 coins, 1 level, 2 biggest win.
    /// </summary>
    public void OnClickBoard(int p_board)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        ShowBoard(p_board);
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }
    #endregion

    #region Private methods
    private void ShowBoard(int p_board)
    {
        m_board = p_board;
        m_titleText.text = s_boardTitles[p_board];
        m_rankColumn.text = string.Empty;
        m_nameColumn.text = string.Empty;
        m_valueColumn.text = string.Empty;
        m_playerRankText.text = "-";
        m_playerValueText.text = FormatValue(p_board, GetPlayerValue(p_board));
        m_loadingObject.SetActive(true);

        m_leaderboards.LoadByUserSetting(s_boardKeys[p_board], p_ret => LoadBoardCallback(p_board, p_ret));
    }

    /// <summary>
    /// A reply for a board that is no longer shown (the player switched boards meanwhile) is
    /// dropped.
    /// </summary>
    private void LoadBoardCallback(int p_board, FalconCallbackReturn p_ret)
    {
        if (this == null || p_board != m_board)
        {
            return;
        }
        m_loadingObject.SetActive(false);

        if (p_ret.GetCallbackType() != CallbackType.SUCCESS)
        {
            BaseCanvas<NoInternetOverlay>.Instance.Open();
            return;
        }

        List<KeyValuePair<FalconCallbackReturn, decimal>> rows = new List<KeyValuePair<FalconCallbackReturn, decimal>>();
        foreach (FalconCallbackReturn item in p_ret.GetItems())
        {
            decimal value;
            decimal.TryParse(item["value"].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            rows.Add(new KeyValuePair<FalconCallbackReturn, decimal>(item, value));
        }
        // OrderByDescending is stable: equal values keep the server's order.
        List<KeyValuePair<FalconCallbackReturn, decimal>> sorted = rows.OrderByDescending(r => r.Value).ToList();

        List<string> ranks = new List<string>();
        List<string> names = new List<string>();
        List<string> values = new List<string>();
        string userId = MonoManager<PlayerDataManager>.Instance.GetUserId;
        for (int i = 0; i < sorted.Count; i++)
        {
            int rank = i + 1;
            ranks.Add(rank.ToString());
            names.Add(sorted[i].Key["name"].ToString());
            values.Add(FormatValue(p_board, (ulong)sorted[i].Value));

            if (sorted[i].Key["user_id"].ToString() == userId)
            {
                m_playerRankText.text = "#" + rank;
            }
        }
        // One line per row in each column.
        m_rankColumn.text = string.Join("\n", ranks.ToArray());
        m_nameColumn.text = string.Join("\n", names.ToArray());
        m_valueColumn.text = string.Join("\n", values.ToArray());
    }

    private ulong GetPlayerValue(int p_board)
    {
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        switch (p_board)
        {
            case 0:
                return playerData.Coins;
            case LEVEL_BOARD:
                return (ulong)playerData.Level;
            default:
                return playerData.TotalBiggestWin;
        }
    }

    /// <summary>
    /// Levels as plain numbers, coin amounts shortened ("1.25M").
    /// </summary>
    private static string FormatValue(int p_board, ulong p_value)
    {
        return p_board == LEVEL_BOARD ? p_value.ToString() : Tools.ConvertChips(p_value);
    }
    #endregion
}
