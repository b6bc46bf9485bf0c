using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tournament card in the tournament lobby: the theme, the time left, the prize pool and the
/// players in it. Tapping the card picks the tournament; the machine selection overlay then reads
/// the card's time text, pool and player count for its tier buttons.
/// </summary>
public class TournamentItem : MonoBehaviour
{
    #region Fields
    public Text m_timeText;
    public int m_activePlayers;
    public int m_prizePool;

    [SerializeField] private Text m_themeNameText;
    [SerializeField] private Text m_prizePoolText;
    [SerializeField] private Text m_activePlayersText;
    [SerializeField] private GameObject m_joinedMark;

    private Tournaments m_tournament;
    private DateTime m_expireDate;
    #endregion

    #region Properties
    public Tournaments Tournament { get { return m_tournament; } }
    #endregion

    #region Public methods
    /// <summary>
    /// Shows the tournament; p_isJoined marks one the player has already entered.
    /// </summary>
    public void Init(Tournaments p_tournament, bool p_isJoined)
    {
        m_tournament = p_tournament;
        m_expireDate = DateTime.Parse(p_tournament.expriteDate);
        m_activePlayers = p_tournament.activePlayers;
        m_prizePool = (int)p_tournament.prizePool;

        m_themeNameText.text = NonMonoManager<SlotsDataManager>.Instance.GetThemeNameByIndex(p_tournament.themeIndex).Trim();
        m_prizePoolText.text = m_prizePool.ToString("N0");
        m_activePlayersText.text = m_activePlayers.ToString();
        m_joinedMark.SetActive(p_isJoined);
        UpdateTime();
    }

    /// <summary>
    /// Writes the time left as minutes and seconds ("07:05") and tells whether the tournament is
    /// still running. Once it has ended the text stays at "00:00".
    /// </summary>
    public bool UpdateTime()
    {
        TimeSpan span = m_expireDate - DateTime.Now;
        if (span <= TimeSpan.Zero)
        {
            m_timeText.text = "00:00";
            return false;
        }

        m_timeText.text = ((int)span.TotalMinutes).ToString("D2") + ":" + span.Seconds.ToString("D2");
        return true;
    }

    public void OnClickItem()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        BaseCanvas<TournamentLobby>.Instance.SelectTournament(this);
    }
    #endregion
}
