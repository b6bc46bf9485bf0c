using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Roulette table HUD: chip buttons, total bet and win, the last result and its history, the
/// clear / rebet button and the betting countdown that spins the wheel when it runs out. It opens
/// the game controller and settles each spin's coins, experience and round report.
/// </summary>
public class RouletteHUD : BaseBundledOverlay<RouletteHUD>
{
    #region Variables
    private const float BET_TIME = 20f;
    private const int HISTORY_COUNT = 10;

    [SerializeField] private CanvasGroup m_inputGroup;
    [SerializeField] private Text m_totalBetText;
    [SerializeField] private Text m_totalWinText;
    [SerializeField] private Text m_resultText;
    [SerializeField] private Text m_rebetText;
    [SerializeField] private Image m_timerFill;
    [SerializeField] private Text m_timerText;
    [SerializeField] private Text[] m_chipTexts = new Text[0];
    [SerializeField] private RouletteHistoryItem m_historyItemRef;
    [SerializeField] private Transform m_historyHolder;
    [SerializeField] private GameObject m_infoPanel;

    public ulong m_totalBet;
    /// <summary>
    /// The spin's bets as the controller logs them ("Split-8-9,Dozen,"), sent with the round report.
    /// </summary>
    public string betTypes = string.Empty;

    private long m_expToEarn;
    private bool m_isRebetMode;
    private bool m_isRebetRound;
    private float m_timeLeft;
    private bool m_isTimerPaused;
    private Coroutine m_timer;
    #endregion

    #region Properties
    public ulong TotalBet { get { return m_totalBet; } }

    public GameObject InfoPanel { get { return m_infoPanel; } }
    #endregion

    #region Overrides
    public override void Open()
    {
        base.Open();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        int location = (int)Profile.GetLocation();
        for (int i = 0; i < m_chipTexts.Length; i++)
        {
            m_chipTexts[i].text = Tools.ConvertChips(Constants.rouletteDen[location, i]);
        }

        ResetTotalbet();
        UpdateTotalWin(0);
        SetRebetMode(false);
        m_resultText.text = string.Empty;
        m_infoPanel.SetActive(false);

        BaseBundledOverlay<RouletteGameController>.Instance.init();
        AllowInput(true);
        StartTimer();
    }

    public override void Close()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        base.Close();
    }
    #endregion

    #region Bets
    public void AllowInput(bool p_allow)
    {
        m_inputGroup.interactable = p_allow;
    }

    public void IncrementTotalBet(ulong p_value)
    {
        m_totalBet += p_value;
        m_totalBetText.text = Tools.ConvertChips(m_totalBet);
        // Once chips are on the table the button clears them instead of repeating the last spin.
        SetRebetMode(false);
    }

    public void DecrementTotalBet(ulong p_value)
    {
        m_totalBet -= p_value;
        m_totalBetText.text = Tools.ConvertChips(m_totalBet);
    }

    public void ResetTotalbet()
    {
        m_totalBet = 0;
        m_expToEarn = 0;
        m_totalBetText.text = "0";
    }

    public void AddExpToEarn(long p_exp)
    {
        m_expToEarn += p_exp;
    }

    public void DeductExpToEarn(long p_exp)
    {
        m_expToEarn -= p_exp;
    }

    public void UpdateTotalWin(ulong p_win)
    {
        m_totalWinText.text = Tools.ConvertChips(p_win);
    }

    /// <summary>
    /// After a spin that had bets, the clear button becomes the rebet button.
    /// </summary>
    public void ChangeTextRebet()
    {
        SetRebetMode(true);
    }

    private void SetRebetMode(bool p_rebet)
    {
        m_isRebetMode = p_rebet;
        m_rebetText.text = p_rebet ? "REBET" : "CLEAR";
    }
    #endregion

    #region Buttons
    /// <summary>
    /// Chip button (index into the location's roulette chips): the chip follows the finger until
    /// it is dropped on a spot.
    /// </summary>
    public void OnClickChip(int p_valueIndex)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        BaseBundledOverlay<RouletteGameController>.Instance.HoldChip(p_valueIndex);
    }

    public void OnClickRebetClear()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        RouletteGameController controller = BaseBundledOverlay<RouletteGameController>.Instance;
        if (m_isRebetMode)
        {
            m_isRebetRound = true;
            controller.Rebet();
        }
        else
        {
            m_isRebetRound = false;
            controller.Reset();
        }
    }

    public void OnClickSpin()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        if (!BaseBundledOverlay<RouletteGameController>.Instance.BetPlaced())
        {
            BaseCanvas<PromptOverlay>.Instance.Open("OOPS", "Please place your bets");
            return;
        }
        Spin();
    }

    public void OnClickInfo()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_infoPanel.SetActive(true);
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(false);
    }

    public void OnCloseInfo()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_infoPanel.SetActive(false);
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);
    }

    /// <summary>
    /// The result is drawn before the wheel turns; the spin animation ends in StopSpin.
    /// </summary>
    private void Spin()
    {
        StopTimer();
        RouletteGameController controller = BaseBundledOverlay<RouletteGameController>.Instance;
        controller.RandomizeResult();
        controller.OnSpin();
    }
    #endregion

    #region Result
    /// <summary>
    /// Settles the spin: the stakes were only checked against the coins when placed, so the net
    /// of win minus total bet is credited or deducted here. The table is then reset for the next
    /// round.
    /// </summary>
    public void DisplayResult(int p_value, ulong p_winAmount)
    {
        m_resultText.text = p_value == 37 ? "00" : p_value.ToString();
        UpdateTotalWin(p_winAmount);

        PlayerDataManager player = MonoManager<PlayerDataManager>.Instance;
        if (p_winAmount > m_totalBet)
        {
            player.AddPlayerCoins(p_winAmount - m_totalBet, "Roulette Won");
        }
        else if (p_winAmount < m_totalBet)
        {
            player.DeductPlayerCoins(m_totalBet - p_winAmount, "Roulette Lose");
        }

        if (p_winAmount > 0)
        {
            MonoManager<AudioManager>.Instance.PlaySound("gen_youwin", false, 1f);
            ResultOverlay.Instance.Open("YOU WIN!", Tools.ConvertChips(p_winAmount));
        }
        else
        {
            ResultOverlay.Instance.Open("GOOD GAME!", string.Empty);
        }

        MonoManager<CasinoQuestManager>.Instance.AddProgress(QuestGames.tableGames, QuestGames.roulette, 1, p_winAmount, p_winAmount > 0);
        MonoManager<DeltaDNAManager>.Instance.RouletteRound(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), m_totalBet, p_winAmount, m_totalBet > p_winAmount ? m_totalBet - p_winAmount : 0, betTypes, m_isRebetRound);
        player.AddPlayerExp(m_expToEarn, "Roulette");

        betTypes = string.Empty;
        m_isRebetRound = false;
        // Clears the table and the totals and ends the spinning state for the next round.
        BaseBundledOverlay<RouletteGameController>.Instance.Reset();
    }

    /// <summary>
    /// Newest first; only the last HISTORY_COUNT results are kept.
    /// </summary>
    public void AddHistory(int p_value)
    {
        RouletteHistoryItem item = Instantiate(m_historyItemRef, m_historyHolder);
        item.gameObject.SetActive(true);
        item.Init(p_value);
        if (m_historyHolder.childCount > HISTORY_COUNT)
        {
            Destroy(m_historyHolder.GetChild(m_historyHolder.childCount - 1).gameObject);
        }
    }
    #endregion

    #region Timer
    /// <summary>
    /// Starts the betting countdown; when it runs out the wheel spins if bets are down, otherwise
    /// a new countdown starts.
    /// </summary>
    public void StartTimer()
    {
        StopTimer();
        m_timeLeft = BET_TIME;
        m_isTimerPaused = false;
        m_timer = StartCoroutine(TimerCoroutine());
    }

    /// <summary>
    /// Holds the countdown while another overlay (coin offer, popups) covers the table.
    /// </summary>
    public void PauseTween()
    {
        m_isTimerPaused = true;
    }

    public void ResumeTween()
    {
        m_isTimerPaused = false;
    }

    private void StopTimer()
    {
        if (m_timer != null)
        {
            StopCoroutine(m_timer);
            m_timer = null;
        }
    }

    private IEnumerator TimerCoroutine()
    {
        while (m_timeLeft > 0f)
        {
            if (!m_isTimerPaused)
            {
                m_timeLeft -= Time.unscaledDeltaTime;
                m_timerFill.fillAmount = m_timeLeft / BET_TIME;
                m_timerText.text = Mathf.CeilToInt(Mathf.Max(m_timeLeft, 0f)).ToString();
            }
            yield return null;
        }
        m_timer = null;

        if (BaseBundledOverlay<RouletteGameController>.Instance.BetPlaced())
        {
            Spin();
        }
        else
        {
            StartTimer();
        }
    }
    #endregion
}
