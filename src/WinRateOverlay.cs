/*
 * Shows the player's games played, amounts won and bet, and win rate. These are read from
 * PlayerDataManager each time Open runs, so the labels are filled before the base class shows the
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinRateOverlay : BaseOverlay<WinRateOverlay>
{
    [SerializeField] private Text m_gamesPlayed;
    [SerializeField] private Text m_amountWon;
    [SerializeField] private Text m_amountBet;
    [SerializeField] private Text m_amountReturnRate;

    private void Initialize()
    {
        m_gamesPlayed.text = MonoManager<PlayerDataManager>.Instance.GamesPlayed.ToString();
        m_amountWon.text = Tools.ConvertChips(MonoManager<PlayerDataManager>.Instance.AmountWon);
        m_amountBet.text = Tools.ConvertChips((ulong)MonoManager<PlayerDataManager>.Instance.AmountBet);
        m_amountReturnRate.text = MonoManager<PlayerDataManager>.Instance.WinRate.ToString() + "%";
    }

    public override void Open()
    {
        Initialize();
        base.Open();
    }

    /// <summary>
    /// Writes zeros into the labels directly instead of re-reading them, then clears the stored
    /// statistics, so the view and the data agree without a refresh.
    /// </summary>
    public void OnClickReset()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_gamesPlayed.text = "0";
        m_amountWon.text = "0";
        m_amountBet.text = "0";
        m_amountReturnRate.text = "0%";

        MonoManager<PlayerDataManager>.Instance.ResetStatistics();
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }
}
