using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD of the five-reel slots: the bet (a column of SLOTS_BET_VALUES in the machine's bet category)
/// and its share per payline, the lines, the win, the free spins left, the message box, the bonus
/// banner and the spin, stop, auto-spin, bet and paytable buttons.
/// </summary>
public class SlotsHUD : BaseOverlay<SlotsHUD>
{
    #region Initialization
    [SerializeField]
    private Button m_spinButton;
    [SerializeField]
    private Button m_stopButton;
    [SerializeField]
    private Button m_autoSpinButton;
    [SerializeField]
    private Button m_addBetButton;
    [SerializeField]
    private Button m_lessBetButton;
    [SerializeField]
    private Button m_maxBetButton;
    [SerializeField]
    private Button m_paytableButton;
    [SerializeField]
    private Text m_totalBetLabel;
    [SerializeField]
    private Text m_linesLabel;
    [SerializeField]
    private Text m_totalWinLabel;
    [SerializeField]
    private GameObject m_freeSpinBox;
    [SerializeField]
    private Text m_freeSpinLabel;
    [SerializeField]
    private GameObject m_bonus;
    [SerializeField]
    private GameObject m_slotsMessageBox;
    [SerializeField]
    private Text m_slotsMessageText;
    [SerializeField]
    private Image[] m_slotsMessageIcons = new Image[0];
    [SerializeField]
    private SlotsPaytable m_payTable;
    #endregion

    #region Member Variables
    /// <summary>
    /// True while free spins are left; a tournament does not end in the middle of them.
    /// </summary>
    public bool freeSpinActive;

    /// <summary>
    /// True from the bonus banner until the minigame pays out; a tournament does not end in the
    /// middle of it.
    /// </summary>
    public bool minigameActive;

    private int m_betIndex;
    private ulong m_totalBet;
    private ulong m_betValue;
    private int m_autoSpinCount;
    #endregion

    #region Properties
    public GameObject Paytable
    {
        get { return m_payTable.gameObject; }
    }

    /// <summary>
    /// Above 0 the controller keeps spinning after each result until Stop sets it back to 0.
    /// </summary>
    public int AutoSpinCount
    {
        get { return m_autoSpinCount; }
        set { m_autoSpinCount = value; }
    }

    /// <summary>
    /// The whole stake of one spin.
    /// </summary>
    public ulong TotalBet
    {
        get { return m_totalBet; }
    }

    /// <summary>
    /// The stake on each payline: the total bet divided by the line count, any remainder dropped.
    /// Line payouts are in units of this.
    /// </summary>
    public ulong BetValue
    {
        get { return m_betValue; }
    }
    #endregion

    #region Open
    /// <summary>
    /// Starts from the last bet the player chose, kept within the machine's starting bet and the
    /// last column, with nothing won, no free spins and no bonus showing.
    /// </summary>
    public override void Open()
    {
        base.Open();

        int betIndex = Mathf.Clamp(Profile.GetLastBetIndex(), Profile.GetStartingBet(), SlotsConstants.SLOTS_BET_VALUES.GetLength(1) - 1);
        SetBet(betIndex);

        m_linesLabel.text = Profile.GetLineCount().ToString();
        m_totalWinLabel.text = Tools.ConvertChips(0);
        m_autoSpinCount = 0;
        minigameActive = false;
        UpdateFreeSpinLabel(0);
        m_bonus.SetActive(false);
        m_stopButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the paytable for the machine just loaded and keeps it closed until asked for. Must run
    /// after the controller has picked its payout tables.
    /// </summary>
    public void InitPaytable()
    {
        m_payTable.Init();
        m_payTable.SetWildPayOut();
        m_payTable.gameObject.SetActive(false);
    }
    #endregion

    #region Bet
    /// <summary>
    /// Every bet change goes through here: the bet index is saved in Profile, and spin is only
    /// allowed while the coins cover the total bet.
    /// </summary>
    private void SetBet(int p_index)
    {
        m_betIndex = p_index;
        m_totalBet = SlotsConstants.SLOTS_BET_VALUES[Profile.GetBetCategory(), m_betIndex];
        m_betValue = m_totalBet / (ulong)Profile.GetLineCount();

        Profile.SetBetIndex(m_betIndex);
        Profile.SetLastBetIndex(m_betIndex);

        m_totalBetLabel.text = Tools.ConvertChips(m_totalBet);
        m_spinButton.interactable = m_totalBet <= MonoManager<PlayerDataManager>.Instance.Coins;
    }

    /// <summary>
    /// Stops at the last column.
    /// </summary>
    public void OnClickAddBet()
    {
        MonoManager<AudioManager>.Instance.PlaySound("increment");
        SetBet(Mathf.Min(m_betIndex + 1, SlotsConstants.SLOTS_BET_VALUES.GetLength(1) - 1));
    }

    /// <summary>
    /// Stops at index 0, so lowering the bet until it is affordable always ends.
    /// </summary>
    public void OnClickLessBet()
    {
        MonoManager<AudioManager>.Instance.PlaySound("decrement");
        SetBet(Mathf.Max(m_betIndex - 1, 0));
    }

    /// <summary>
    /// The highest bet from the starting bet up that the coins cover, or the starting bet when none
    /// is covered.
    /// </summary>
    public void OnClickMaxBet()
    {
        MonoManager<AudioManager>.Instance.PlaySound("maxbet");

        int category = Profile.GetBetCategory();
        int betIndex = Profile.GetStartingBet();
        for (int i = Profile.GetStartingBet(); i < SlotsConstants.SLOTS_BET_VALUES.GetLength(1); i++)
        {
            if (SlotsConstants.SLOTS_BET_VALUES[category, i] > MonoManager<PlayerDataManager>.Instance.Coins)
            {
                break;
            }
            betIndex = i;
        }

        SetBet(betIndex);
    }
    #endregion

    #region Spin
    /// <summary>
    /// Spins once. Without the coins for the total bet the get-gold offer opens instead.
    /// </summary>
    public void OnClickSpin()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_autoSpinCount = 0;
        Spin();
    }

    /// <summary>
    /// Spins until Stop: the controller starts the next spin after each result while this count is
    /// above 0 and the coins last. The stop button takes the spin button's place.
    /// </summary>
    public void OnClickAutoSpin()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_autoSpinCount = 1;
        if (Spin())
        {
            m_spinButton.gameObject.SetActive(false);
            m_stopButton.gameObject.SetActive(true);
        }
        else
        {
            m_autoSpinCount = 0;
        }
    }

    private bool Spin()
    {
        if (m_totalBet > MonoManager<PlayerDataManager>.Instance.Coins)
        {
            BaseBundledOverlay<GetGoldOverlay>.Instance.Open(m_totalBet);
            return false;
        }

        EnableInput(false);
        MonoManager<SlotsGameController>.Instance.CoroutineSpinWheel();
        return true;
    }

    /// <summary>
    /// Ends auto spin. The spin under way still finishes; the spin button comes back but stays off
    /// until the controller gives input back.
    /// </summary>
    public void OnClickStop()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_autoSpinCount = 0;

        m_stopButton.gameObject.SetActive(false);
        m_spinButton.gameObject.SetActive(true);
        m_spinButton.interactable = false;
    }

    /// <summary>
    /// Turns the spin, bet, auto-spin and paytable buttons and the top bar's buttons on or off
    /// around a spin. Turning input on also hides the stop button, and spin comes back only when
    /// the coins cover the total bet.
    /// </summary>
    public void EnableInput(bool p_enable)
    {
        m_autoSpinButton.interactable = p_enable;
        m_addBetButton.interactable = p_enable;
        m_lessBetButton.interactable = p_enable;
        m_maxBetButton.interactable = p_enable;
        m_paytableButton.interactable = p_enable;

        BaseCanvas<TopBarHUD>.Instance.EnableButtons(p_enable);

        if (p_enable)
        {
            m_spinButton.gameObject.SetActive(true);
            m_spinButton.interactable = m_totalBet <= MonoManager<PlayerDataManager>.Instance.Coins;
            m_stopButton.gameObject.SetActive(false);
        }
        else
        {
            m_spinButton.interactable = false;
        }
    }

    /// <summary>
    /// The first visit's gift spins begin: they run on their own, like free spins.
    /// </summary>
    public void FirstFreeSpin()
    {
        freeSpinActive = true;
        m_freeSpinBox.SetActive(true);
        m_slotsMessageBox.SetActive(false);
    }

    public Vector2 GetSpinPosition()
    {
        return m_spinButton.transform.position;
    }
    #endregion

    #region Results
    /// <summary>
    /// Shows the win of the last spin; a win also sends coins flying from the label to the top
    /// bar.
    /// </summary>
    public void UpdateWinnings(ulong p_amount)
    {
        m_totalWinLabel.text = Tools.ConvertChips(p_amount);

        if (p_amount != 0)
        {
            BaseCanvas<TopBarHUD>.Instance.SpawnCoins(m_totalWinLabel.transform.position, 10);
        }
    }

    /// <summary>
    /// Shows the free spins left. While any are left the box shows in place of the message box.
    /// </summary>
    public void UpdateFreeSpinLabel(int p_freeSpins)
    {
        freeSpinActive = p_freeSpins > 0;
        m_freeSpinLabel.text = p_freeSpins.ToString();
        m_freeSpinBox.SetActive(freeSpinActive);

        if (freeSpinActive)
        {
            m_slotsMessageBox.SetActive(false);
        }
        else if (m_slotsMessageText.text != string.Empty)
        {
            m_slotsMessageBox.SetActive(true);
        }
    }

    /// <summary>
    /// The bonus banner announces the minigame, which is running from then until it pays out.
    /// </summary>
    public void ShowBonus(bool p_show)
    {
        m_bonus.SetActive(p_show);
        if (p_show)
        {
            minigameActive = true;
        }
    }

    /// <summary>
    /// A new spin waits while the bonus banner or the big win is on screen.
    /// </summary>
    public bool ShowingBonusOrBigWin()
    {
        return m_bonus.activeSelf || (BaseCanvas<BigWinOverlay>.Exist() && BaseCanvas<BigWinOverlay>.Instance.gameObject.activeInHierarchy);
    }
    #endregion

    #region Message box
    /// <summary>
    /// Centred text without symbol icons; an empty message hides the box.
    /// </summary>
    public void UpdateMessage(string p_message)
    {
        m_slotsMessageBox.SetActive(p_message != string.Empty && !freeSpinActive);
        m_slotsMessageText.text = p_message;
        m_slotsMessageText.alignment = TextAnchor.MiddleCenter;

        for (int i = 0; i < m_slotsMessageIcons.Length; ++i)
        {
            m_slotsMessageIcons[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A winning line's text beside p_count icons of its symbol (a SlotSymbol value) in the current
    /// theme; the text is left-aligned to sit beside them.
    /// </summary>
    public void UpdateMessageIcons(string p_message, int p_symbol, int p_count)
    {
        m_slotsMessageBox.SetActive(p_message != string.Empty && !freeSpinActive);

        for (int i = 0; i < m_slotsMessageIcons.Length; ++i)
        {
            if (i < p_count)
            {
                m_slotsMessageIcons[i].sprite = MonoManager<SpriteStorage>.Instance.m_themeCell[(int)Profile.GetTheme()][p_symbol];
                m_slotsMessageIcons[i].gameObject.SetActive(true);
            }
            else
            {
                m_slotsMessageIcons[i].gameObject.SetActive(false);
            }
        }

        m_slotsMessageText.text = p_message;
        m_slotsMessageText.alignment = TextAnchor.MiddleLeft;
    }
    #endregion

    #region Paytable
    public void OnClickPaytable()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_payTable.gameObject.SetActive(true);
    }
    #endregion

    #region Diamonds
    /// <summary>
    /// A diamond earned by the spin flies from the spin button to the top bar.
    /// </summary>
    public void AnimateDiamond()
    {
        BaseCanvas<TopBarHUD>.Instance.SpawnDiamond(GetSpinPosition(), 1);
    }
    #endregion
}
