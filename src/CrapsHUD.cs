using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Craps table HUD: chip buttons, total bet and win, the clear button, the info table and the
/// rewarded-ad button that doubles the next win. It opens the game controller, grants the
/// experience of the chips in play at each throw and leaves the table back to the city menu.
/// </summary>
public class CrapsHUD : BaseBundledOverlay<CrapsHUD>
{
    #region Variables
    [SerializeField] private CanvasGroup m_inputGroup;
    [SerializeField] private Button m_clearButton;
    [SerializeField] private Text m_totalBetText;
    [SerializeField] private Text m_totalWinText;
    [SerializeField] private Text[] m_chipTexts = new Text[0];

    public InfoTable m_infoTable;
    public AdButton m_adBtn;
    public ulong m_totalBet;

    private long m_expToEarn;
    private bool m_adDouble;
    private bool m_wasRolling;
    #endregion

    #region Properties
    public ulong TotalBet { get { return m_totalBet; } }

    /// <summary>
    /// The info table's object, for checks whether it is showing.
    /// </summary>
    public GameObject m_infotable { get { return m_infoTable.gameObject; } }
    #endregion

    #region Overrides
    public override void Open()
    {
        base.Open();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Craps chips take the roulette denominations (see Chip.initChipValue).
        int location = (int)Profile.GetLocation();
        for (int i = 0; i < m_chipTexts.Length; i++)
        {
            m_chipTexts[i].text = Tools.ConvertChips(Constants.rouletteDen[location, i]);
        }

        m_totalBet = 0;
        m_expToEarn = 0;
        m_totalBetText.text = "0";
        UpdateTotalWin(0);
        m_infoTable.gameObject.SetActive(false);

        m_adDouble = false;
        AdManager.OnRewardedAdSuccess += AdSuccess;
        AdManager.OnRewardedAdFail += AdFail;
        m_adBtn.CheckIfCanShowAd();

        BaseBundledOverlay<CrapsGameController>.Instance.Init();
        AllowInput(true);
        ButtonsEnable(false);
    }

    /// <summary>
    /// Leaves the table: the controller clears its bets, the round is reported and the city menu
    /// of craps opens again.
    /// </summary>
    public override void Close()
    {
        AdManager.OnRewardedAdSuccess -= AdSuccess;
        AdManager.OnRewardedAdFail -= AdFail;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        BaseBundledOverlay<CrapsGameController>.Instance.Close();

        PlayerDataManager player = MonoManager<PlayerDataManager>.Instance;
        MonoManager<DeltaDNAManager>.Instance.TableEnded(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), (int)player.Coins, (int)player.Coins - PlayerPrefs.GetInt("startBalance"), 0);
        BaseCanvas<TopBarHUD>.Instance.HideFooter(false);
        Profile.SetGameMode(GameMode.CrapsMenu);
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.Craps);
        BaseBundledOverlay<CitiesOverlay>.Instance.Open();

        base.Close();
    }
    #endregion

    /// <summary>
    /// The experience of the chips on the table is earned when the dice are thrown; chips staying
    /// on the table for later throws have earned theirs already.
    /// </summary>
    void Update()
    {
        // Exist, not Instance: while both fade out on leaving, the controller may already be gone.
        CrapsGameController controller = BaseBundledOverlay<CrapsGameController>.Exist();
        if (controller == null)
            return;
        bool rolling = controller.m_bIsRolling;
        if (rolling && !m_wasRolling && m_expToEarn > 0)
        {
            MonoManager<PlayerDataManager>.Instance.AddPlayerExp(m_expToEarn, "Craps");
            m_expToEarn = 0;
        }
        m_wasRolling = rolling;
    }

    #region Bets
    public void AllowInput(bool p_allow)
    {
        m_inputGroup.interactable = p_allow;
    }

    /// <summary>
    /// The clear button, which takes the removable bets back off the table.
    /// </summary>
    public void ButtonsEnable(bool p_enable)
    {
        m_clearButton.interactable = p_enable;
    }

    public void IncrementTotalBet(ulong p_value)
    {
        m_totalBet += p_value;
        m_totalBetText.text = Tools.ConvertChips(m_totalBet);
        ButtonsEnable(true);
    }

    public void DecrementTotalBet(ulong p_value)
    {
        m_totalBet -= p_value;
        m_totalBetText.text = Tools.ConvertChips(m_totalBet);
    }

    public void AddExpToEarn(long p_exp)
    {
        m_expToEarn += p_exp;
    }

    /// <summary>
    /// A chip taken back before any throw gives up its experience; once earned it stays earned.
    /// </summary>
    public void DeductExpToEarn(long p_exp)
    {
        m_expToEarn = System.Math.Max(0L, m_expToEarn - p_exp);
    }

    public void UpdateTotalWin(ulong p_win)
    {
        m_totalWinText.text = Tools.ConvertChips(p_win);
    }
    #endregion

    #region Buttons
    public void OnClickChip(int p_valueIndex)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        BaseBundledOverlay<CrapsGameController>.Instance.HoldChip(p_valueIndex);
    }

    public void OnClickClear()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        BaseBundledOverlay<CrapsGameController>.Instance.ClearChips();
    }

    public void OnClickInfo()
    {
        m_infoTable.Open();
    }
    #endregion

    #region Advertisement
    public bool GetAdDouble()
    {
        return m_adDouble;
    }

    public void SetAdDouble(bool p_double)
    {
        m_adDouble = p_double;
    }

    /// <summary>
    /// A watched rewarded ad doubles the next winning throw.
    /// </summary>
    private void AdSuccess()
    {
        m_adDouble = true;
        m_adBtn.AdSuccess();
    }

    private void AdFail()
    {
        m_adBtn.AdFail();
    }
    #endregion
}
