using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The progressive jackpot board of the machine being played: the Mega, Major and Minor prizes of
/// its theme at the current bet tier, and who won each last.
/// </summary>
public class ProgressiveOverlay : BaseBundledOverlay<ProgressiveOverlay>
{
    [SerializeField]
    private Text m_megaPrizeText;
    [SerializeField]
    private Text m_majorPrizeText;
    [SerializeField]
    private Text m_minorPrizeText;
    [SerializeField]
    private Text m_megaWinnerText;
    [SerializeField]
    private Text m_majorWinnerText;
    [SerializeField]
    private Text m_minorWinnerText;

    /// <summary>
    /// Shows the latest prizes the jackpot manager holds.
    /// </summary>
    public void UpdateDisplay()
    {
        m_megaPrizeText.text = GetPrize(PrizeType.Mega).CurrentPrize.ToString("N0");
        m_majorPrizeText.text = GetPrize(PrizeType.Major).CurrentPrize.ToString("N0");
        m_minorPrizeText.text = GetPrize(PrizeType.Minor).CurrentPrize.ToString("N0");
    }

    /// <summary>
    /// Another player won p_prize: shows the new winner's name.
    /// </summary>
    public void UpdateWinner(PrizeType p_prize)
    {
        GetWinnerText(p_prize).text = GetPrize(p_prize).WinnerName;
    }

    /// <summary>
    /// This player won p_prize: shows the player's name (Guest when unnamed, as reported to the
    /// server) and the prize won.
    /// </summary>
    public void UpdateTextDisplays(PrizeType p_prize)
    {
        string name = MonoManager<PlayerDataManager>.Instance.PlayerName;
        if (string.IsNullOrEmpty(name))
        {
            name = "Guest";
        }

        GetWinnerText(p_prize).text = name;
        GetPrizeText(p_prize).text = GetPrize(p_prize).CurrentPrize.ToString("N0");
    }

    private JackpotSlotsData GetPrize(PrizeType p_prize)
    {
        return MonoManager<ProgressiveJackpotManager>.Instance.GetJackpotSlotsDataPrize(Profile.GetTheme(), (BettingTier)Profile.GetBetCategory(), p_prize);
    }

    private Text GetPrizeText(PrizeType p_prize)
    {
        switch (p_prize)
        {
            case PrizeType.Mega:
                return m_megaPrizeText;
            case PrizeType.Major:
                return m_majorPrizeText;
            default:
                return m_minorPrizeText;
        }
    }

    private Text GetWinnerText(PrizeType p_prize)
    {
        switch (p_prize)
        {
            case PrizeType.Mega:
                return m_megaWinnerText;
            case PrizeType.Major:
                return m_majorWinnerText;
            default:
                return m_minorWinnerText;
        }
    }
}
