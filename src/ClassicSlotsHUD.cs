/*
 * Drives the classic slots heads-up overlay. It keeps the selected bet index in step with Profile,
 * derives the total bet and the per-line bet from row 0 of SlotsConstants.SLOTS_BET_VALUES, and
 * enables the spin button only when the player has enough coins. Init must run first: it picks a
 * starting bet and starts loading the jackpot each second. The bet buttons then step or jump the
 * index, and every one of those paths ends in UpdateTotalBetLabel. Spin clicks check the player's
 * coins before handing off to ClassicSlotsGameController, while EnableInput, OnClickStop and the
 * message methods switch buttons, labels and the message box around a spin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ClassicSlotsHUD : BaseOverlay<ClassicSlotsHUD> {
    [SerializeField]
    private Button m_spinButton;
    [SerializeField]
    private Button m_stopButton;
    [SerializeField]
    private Text m_totalBetLabel;
    [SerializeField]
    private Text m_totalWinLabel;
    [SerializeField]
    private Text m_freeSpinLabel;
    [SerializeField]
    private Text m_autoSpinLabel;
    [SerializeField]
    private List<Button> m_buttonToDisable = new List<Button> ();
    [SerializeField]
    private GameObject m_autoSpin;
    [SerializeField]
    private GameObject m_bigWin;
    [SerializeField]
    private GameObject m_slotsMessageBox;
    [SerializeField]
    private Text m_slotsMessageText;
    [SerializeField]
    private Image[] m_slotsMessageIcons;
    [SerializeField]
    private ProgressiveJackpotIndicator m_jackpot;

    [SerializeField]
    private ClassicThemes m_currentTheme;

	public ClassicPaytable m_payTable;

	/// <summary>
	/// Exposes the pay table's GameObject rather than the ClassicPaytable component itself.
	/// </summary>
	public GameObject Paytable { get { return m_payTable.gameObject; } }

	public ulong m_multiplier = 1;

    /// <summary>
    /// Per-line bet, computed as the total bet divided by Profile.GetLineCount() with integer
    /// division: 1000 over 20 lines gives 50, and any remainder is dropped.
    /// </summary>
    private long m_betValue;
    public long BetValue {
        get {
            return m_betValue;
        }
    }

    private int m_lineValue;
    public int LineValue {
        get {
            return m_lineValue;
        }
        set {
            m_lineValue = value;
        }
    }

    [SerializeField]
    private int m_autoSpinCount;
    public int AutoSpinCount {
        get {
            return m_autoSpinCount;
        }
        set {
            m_autoSpinCount = value;
        }
    }

    [SerializeField]
    private ulong m_totalBetValue;
    public ulong TotalBet {
        get {
            return m_totalBetValue;
        }
    }

    /// <summary>
    /// Column of SLOTS_BET_VALUES row 0 holding the current bet; the bet methods below update it
    /// together with Profile's bet index and, in most paths, its last-bet index.
    /// </summary>
    private int m_betTableIndex;

    /// <summary>
    /// Set by OnHoldAutoSpin and cleared by OnClickSpin when coins run short; OnClickAutoSpin opens
    /// the gold overlay only while it is set.
    /// </summary>
    private bool m_bIsSpinOnHold = false;
    /// <summary>
    /// While set, the next OnClickSpin is swallowed: that click clears this flag and returns
    /// without spinning.
    /// </summary>
    private bool m_bIsSpinButtonBlocked = false;
    private float m_OnHoldTimer = 0.0f;

    private bool m_autoSfxPlaying = false;

    [Header("Advertisment")] private bool adDouble;
    public AdButton m_adBtn;
    private int m_recommendedIndex;
    /// <summary>
    /// Last amount passed to UpdateWinnings, including zero.
    /// </summary>
    private ulong m_bigWinAmount;

    public void UpdateJackpot ()
    {
        m_jackpot.UpdateJackpot ();
    }

    /// <summary>
    /// Invoked by name through InvokeRepeating in Init, so renaming it silently stops the jackpot
    /// from loading for the indicator's theme.
    /// </summary>
    private void LoadJackpot()
    {
        MonoManager<ProgressiveJackpotManager>.Instance.LoadClassicSlotsJackpot (m_jackpot.m_classicTheme);
    }

    /// <summary>
    /// Stores the theme and passes it to the jackpot indicator; LoadJackpot reads the theme back
    /// from that indicator.
    /// </summary>
    public void SetTheme (ClassicThemes p_themes)
    {
        m_currentTheme = p_themes;
        m_jackpot.SetClassicTheme (m_currentTheme);
    }

    /// <summary>
    /// Order matters: InitBetCountBtn first restores the saved last bet, and the code below then
    /// overrides it with the starting bet and raises that bet while the player can afford it.
    /// </summary>
    public void Init()
    {
        InitLineCountBtn();
        InitBetCountBtn();
        UpdateWinnings(0);
        InitPaytable ();

        m_bIsSpinOnHold = false;
        m_bIsSpinButtonBlocked = false;

        m_recommendedIndex = Profile.GetStartingBet ();
        UpdateTotalBetLabel (Profile.GetStartingBet ());
        Profile.SetBetIndex (Profile.GetStartingBet ());

        // Calls LoadJackpot right away and then once every second.
        InvokeRepeating ("LoadJackpot",0.0f,1.0f);
        // Raises the recommendation to the highest column whose bet the player holds at least 100
        // times over. Example: bets 100, 500 and 1000 from starting index 0 with 60000 coins end
        // on index 1, because 60000 is below 1000 × 100. Only the bet index is saved here, not the
        // last-bet index.
        for (int i = Profile.GetStartingBet (); i < SlotsConstants.SLOTS_BET_VALUES.GetLength (1); i++) {
            if (MonoManager<PlayerDataManager>.Instance.Coins < SlotsConstants.SLOTS_BET_VALUES[0, i] * 100) {
                break;
            }
            m_recommendedIndex = i;
            UpdateTotalBetLabel(i);
            Profile.SetBetIndex(i);
        }
    }

	private void OnDisable()
	{
	}

    /// <summary>
    /// Restores Profile's last bet index, clamped between the starting bet and the last column, and
    /// writes any clamped value back so later reads agree with it.
    /// </summary>
    private void InitBetCountBtn()
    {
		Debug.Log ("<color=green> [CLASSIC SLOTS] " + "@@@@@@@@@@@@@@@@@@@@" + " </color>"); 
        m_betTableIndex = Profile.GetLastBetIndex ();
        if (m_betTableIndex < Profile.GetStartingBet ()) {
            m_betTableIndex = Profile.GetStartingBet ();
            Profile.SetLastBetIndex(m_betTableIndex);
        }
        if (m_betTableIndex >= SlotsConstants.SLOTS_BET_VALUES.GetLength (1)) {
            m_betTableIndex = SlotsConstants.SLOTS_BET_VALUES.GetLength (1) - 1;
            Profile.SetLastBetIndex(m_betTableIndex);
        }
		Debug.LogErrorFormat ("Bet Category: {0}, Bet Index: {1}", 0, m_betTableIndex);
		m_betValue = ((long)SlotsConstants.SLOTS_BET_VALUES [0, m_betTableIndex] / Profile.GetLineCount());
        // Reads the stored last index back; once any clamp above has been saved, it equals
        // m_betTableIndex.
        UpdateTotalBetLabel(Profile.GetLastBetIndex());
        Profile.SetBetIndex(m_betTableIndex);
    }

    private void InitLineCountBtn()
    {
    }

    private void InitJackpot()
    {
    }

    public void InitPaytable()
    {
		m_payTable.Initialize (Profile.GetLineCount());
    }

    public void ShowBigWin(bool p_bool = true)
    {
        if (p_bool)
        {
        }
        else if (BaseCanvas<BigWinOverlay>.Exist())
        {
        }
    }

    public void ShowBonus(bool p_bool = true)
    {
    }

    public bool ShowingBonusOrBigWin ()
    {
        return false;
    }

    /// <summary>
    /// Every bet button ends here. It sets the total bet from row 0, refreshes the label, the index
    /// and the per-line value, and disables spin whenever the total bet exceeds the coins held.
    /// </summary>
    public void UpdateTotalBetLabel(int p_index)
    {
		Profile.SetBetIndex (p_index);

		m_totalBetValue = (SlotsConstants.SLOTS_BET_VALUES [0, p_index]);
        m_totalBetLabel.text = Tools.ConvertChips(m_totalBetValue);
        m_betTableIndex = p_index;
		m_betValue = ((long)SlotsConstants.SLOTS_BET_VALUES [0, m_betTableIndex] / Profile.GetLineCount());

        // A bet exactly equal to the coins held still leaves spin enabled.
        if (m_totalBetValue > MonoManager<PlayerDataManager>.Instance.Coins)
        {
            m_spinButton.interactable = false;
        }
        else
        {
            m_spinButton.interactable = true;
        }
    }

    /// <summary>
    /// When p_bool is true, disables entry 0 of m_buttonToDisable if m_betTableIndex equals
    /// SLOTS_BET_VALUES.Length - 1 and entry 1 if the index is 0, so the list must hold at least
    /// two buttons.
    /// </summary>
    public void UpdateMinMaxBtn(bool p_bool = true)
    {
        if (p_bool)
        {
            if (SlotsConstants.SLOTS_BET_VALUES.Length - 1 == m_betTableIndex)
            {
                m_buttonToDisable[0].interactable = false;
            }
            else
            {
                m_buttonToDisable[0].interactable = true;
            }

            if (m_betTableIndex == 0)
            {
                m_buttonToDisable[1].interactable = false;
            }
            else
            {
                m_buttonToDisable[1].interactable = true;
            }
        }
    }

    /// <summary>
    /// Jumps straight to the given column, saves it as the last bet and lets UpdateTotalBetLabel
    /// refresh the rest.
    /// </summary>
    public void SetBet(int p_betIndex)
    {
        MonoManager<AudioManager>.Instance.PlaySound("increment");

        m_betTableIndex = p_betIndex;
        if (m_betTableIndex >= SlotsConstants.SLOTS_BET_VALUES.Length)
        {
            m_betTableIndex = SlotsConstants.SLOTS_BET_VALUES.Length - 1;
        }

        Profile.SetLastBetIndex(m_betTableIndex);
		m_betValue = ((long)SlotsConstants.SLOTS_BET_VALUES [0, m_betTableIndex] / Profile.GetLineCount());
        UpdateTotalBetLabel(m_betTableIndex);
        Profile.SetBetIndex (m_betTableIndex);
    }

    /// <summary>
    /// Steps the bet up one column; past the last column it wraps to the starting bet rather than
    /// to column 0. With four columns and starting bet 1, index 3 goes to 1.
    /// </summary>
    public void OnClickAddBet()
    {
        MonoManager<AudioManager>.Instance.PlaySound("increment");

        m_betTableIndex++;
        if (m_betTableIndex >= SlotsConstants.SLOTS_BET_VALUES.GetLength(1))
        {
            m_betTableIndex = Profile.GetStartingBet ();
        }

		Profile.SetLastBetIndex(m_betTableIndex);
		m_betValue = ((long)SlotsConstants.SLOTS_BET_VALUES [0, m_betTableIndex] / Profile.GetLineCount());
        UpdateTotalBetLabel(m_betTableIndex);
        Profile.SetBetIndex (m_betTableIndex);
    }

    /// <summary>
    /// Stepping below the starting bet wraps to the last column, so with four columns and starting
    /// bet 1, index 1 goes to 3.
    /// </summary>
    public void OnClickLessBet()
    {
        MonoManager<AudioManager>.Instance.PlaySound("decrement");

        m_betTableIndex--;
        if (m_betTableIndex < Profile.GetStartingBet ())
        {
            m_betTableIndex = SlotsConstants.SLOTS_BET_VALUES.GetLength(1) - 1;
        }

        Profile.SetLastBetIndex (m_betTableIndex);

		m_betValue = ((long)SlotsConstants.SLOTS_BET_VALUES [0, m_betTableIndex] / Profile.GetLineCount());

        UpdateTotalBetLabel(m_betTableIndex);
        Profile.SetBetIndex (m_betTableIndex);
    }

    /// <summary>
    /// Starts one spin with the stop button showing. If the bet times m_autoSpinCount exceeds the
    /// coins held, the count and hold timer reset and the gold overlay is created under this
    /// object's parent when none exists yet.
    /// </summary>
    public void OnClickAutoSpin()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

		m_autoSpinCount = 1;

		if ((ulong)((long)m_totalBetValue * m_autoSpinCount) > MonoManager<PlayerDataManager>.Instance.Coins)
        {
            m_autoSpinCount = 0;
            m_OnHoldTimer = 0.0f;

            if (BaseBundledOverlay<GetGoldOverlay>.Instance == null)
            {
                BaseBundledOverlay<GetGoldOverlay>.Create(transform.parent);
            }

            if (m_bIsSpinOnHold)
            {
				BaseBundledOverlay<GetGoldOverlay>.Instance.Open(m_totalBetValue * (ulong)m_autoSpinCount);
            }

            return;
        }

        MonoManager<AudioManager>.Instance.PlaySound("popbt");
        MonoManager<AudioManager>.Instance.PlaySound("spinning",true);
        Debug.LogError ("ENABLE");
        // The stop button shown here is hidden again by OnClickStop or by EnableInput(true).
        m_stopButton.gameObject.SetActive (true);
		MonoManager<ClassicSlotsGameController>.Instance.Spin();

    }

    private void UpdateWinRateDelegate()
    {
        UpdateWinRate();
    }

    public void UpdateWinRate()
    {
    }

    /// <summary>
    /// Writes the remaining free-spin count. At zero or below, the message box reappears only if a
    /// message is pending; a positive count hides the box.
    /// </summary>
    public void UpdateFreeSpinLabel(int p_val)
    {
        if (p_val > 1)
        {
            m_freeSpinLabel.text = p_val.ToString();
        }
        else
        {
            m_freeSpinLabel.text = p_val.ToString();
        }

        if (p_val <= 0)
        {
			if (m_slotsMessageText.text != string.Empty) {
				m_slotsMessageBox.SetActive(true);
			}
        }
        else
        {
            m_slotsMessageBox.SetActive(false);
        }
    }

    public void UpdateAutoSpinLabel()
    {
        if (m_autoSpinCount <= 0)
        {
            m_autoSpin.SetActive(false);
        }
        else
        {
            m_autoSpin.SetActive(true);
        }
    }

    /// <summary>
    /// Any nonzero win also spawns 10 coins in the top bar, starting from the win label's position.
    /// </summary>
    public void UpdateWinnings(ulong p_val)
    {
        m_totalWinLabel.text = Tools.ConvertChips(p_val);
        m_bigWinAmount = p_val;

        if (p_val != 0)
        {
			BaseCanvas<TopBarHUD>.Instance.SpawnCoins(m_totalWinLabel.transform.position, 10);
        }
    }

    /// <summary>
    /// Acts only while the spin button is interactable, and a set block flag swallows exactly one
    /// click. With too few coins it cancels auto spin and the hold, then opens the gold overlay for
    /// the total bet. Otherwise it zeroes the auto-spin count so this is a single spin, then calls
    /// the game controller.
    /// </summary>
    public void OnClickSpin()
    {
        if (m_spinButton.IsInteractable())
        {
            if (m_bIsSpinButtonBlocked)
            {
                m_bIsSpinButtonBlocked = false;
                return;
            }
            MonoManager<AudioManager>.Instance.PlaySound("tapbt");

            if (m_totalBetValue > MonoManager<PlayerDataManager>.Instance.Coins)
            {
                m_autoSpinCount = 0;
                m_OnHoldTimer = 0.0f;

                m_bIsSpinOnHold = false;
                if (BaseBundledOverlay<GetGoldOverlay>.Instance == null)
                {
                    BaseBundledOverlay<GetGoldOverlay>.Create(transform.parent);
                }

                BaseBundledOverlay<GetGoldOverlay>.Instance.Open(m_totalBetValue);
                return;
            }

            m_autoSpinCount = 0;
            MonoManager<ClassicSlotsGameController>.Instance.Spin();
        }
    }

    /// <summary>
    /// Ends auto spin and shows the spin button disabled; it stays disabled until EnableInput(true)
    /// or UpdateTotalBetLabel makes it interactable again.
    /// </summary>
    public void OnClickStop()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_autoSpinCount = 0;

        m_stopButton.gameObject.SetActive (false);
		m_spinButton.gameObject.SetActive (true);
        m_spinButton.interactable = false;

    }

    public void OnHoldAutoSpin()
    {
        m_bIsSpinOnHold = true;
    }

    /// <summary>
    /// Picks the highest affordable column by scanning upward from the starting bet and stopping at
    /// the first bet the player cannot pay. Example: bets 100, 500, 1000 and 5000, starting index 0
    /// and 2000 coins stop at index 3 and settle on 2. If column 0 is unaffordable it stays 0; if
    /// every column is affordable the loop ends on the last one.
    /// </summary>
    public void OnClickMaxLines()
    {
        MonoManager<AudioManager>.Instance.PlaySound("maxbet");

        int l_result = 0;
		l_result = Profile.GetStartingBet ();
		for (int i = Profile.GetStartingBet (); i < SlotsConstants.SLOTS_BET_VALUES.GetLength (1); i++) {
			l_result = i;
			m_totalBetValue = (SlotsConstants.SLOTS_BET_VALUES [0, i]);
			if (MonoManager<PlayerDataManager>.Instance.Coins < m_totalBetValue) {
				if (i == 0) {
					m_totalBetValue = (SlotsConstants.SLOTS_BET_VALUES [0, 0]);
					l_result = 0;
				} else {
					m_totalBetValue = (SlotsConstants.SLOTS_BET_VALUES [0, i - 1]);
					l_result = i - 1;
				}
                break;
            }
        }
        l_result = Mathf.Min(SlotsConstants.SLOTS_BET_VALUES.GetLength(1) - 1, l_result);
        m_betTableIndex = l_result;
		m_betValue = ((long)SlotsConstants.SLOTS_BET_VALUES [0, m_betTableIndex] / Profile.GetLineCount());
		// Also records the current line count as the line value.
		m_lineValue = Profile.GetLineCount ();
		UpdateTotalBetLabel(l_result);
        Profile.SetBetIndex (l_result);
        Profile.SetLastBetIndex(l_result);
    }

    /// <summary>
    /// The pay table object is activated before Open is called on it.
    /// </summary>
    public void OnClickPaytable()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

		m_payTable.gameObject.SetActive (true);
        m_payTable.Open ();
    }

    /// <summary>
    /// Switches the bet buttons and the top bar together; list entries that are null or destroyed
    /// fail Unity's object truth test and are skipped. Enabling restores spin clicks and hides the
    /// stop button. Disabling only stops the spin button's CanvasGroup from receiving raycasts and
    /// leaves its interactable state as it was.
    /// </summary>
    public void EnableInput(bool p_bool = true)
    {
        //slots button interaction
        foreach (Button l_button in m_buttonToDisable) {
            if (l_button) {
                l_button.interactable = p_bool;
            }
        }

        BaseCanvas<TopBarHUD>.Instance.EnableButtons(p_bool);

        if (p_bool) {
            m_spinButton.interactable = true;
            m_spinButton.GetComponent<CanvasGroup>().blocksRaycasts = true;

            m_stopButton.gameObject.SetActive (false);
        } else {
            m_spinButton.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }

    /// <summary>
    /// Refreshes player statistics on every open, then re-enables all input.
    /// </summary>
    public override void Open ()
    {
        base.Open ();
        MonoManager<PlayerDataManager>.Instance.GetStatistics ();

        EnableInput (true);
    }

	/// <summary>
	/// Plain text message: the box shows only for non-empty text, the text is centred, and every
	/// icon is hidden.
	/// </summary>
	public void UpdateMessage (string p_message) 
    {
		if (p_message == string.Empty) {
			m_slotsMessageBox.SetActive (false);
		} else {
			m_slotsMessageBox.SetActive (true);
		}

        m_slotsMessageText.text = p_message;
        m_slotsMessageText.alignment = TextAnchor.MiddleCenter;

        for(int i = 0; i < m_slotsMessageIcons.Length; ++i)
        {
            m_slotsMessageIcons[i].gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Icon message: shows the first p_count icons, each with sprite p_symbol of the current theme
	/// from SpriteStorage, hides the rest, then left-aligns the text. With five icons and p_count
	/// 3, icons 0 to 2 show; a p_count above the icon count shows them all.
	/// </summary>
	public void UpdateMessageIcons (string p_message, int p_symbol, int p_count)
	{
		if (p_message == string.Empty) {
			m_slotsMessageBox.SetActive (false);
		} 
		else {
			m_slotsMessageBox.SetActive (true);
		}

        for(int i = 0; i < m_slotsMessageIcons.Length; ++i)
        {
            if (i < p_count) {
                m_slotsMessageIcons[i].sprite = MonoManager<SpriteStorage>.Instance.m_themeCell[(int)Profile.GetTheme()][p_symbol];
                m_slotsMessageIcons[i].gameObject.SetActive(true);
            } else {
                m_slotsMessageIcons[i].gameObject.SetActive(false);
            }
        }

		m_slotsMessageText.text = p_message;
        m_slotsMessageText.alignment = TextAnchor.MiddleLeft;
	}

    public void FirstFreeSpin()
    {
    }

	/// <summary>
	/// The button's world position is returned as a Vector2, which drops z.
	/// </summary>
	public Vector2 GetSpinPosition()
	{
		return m_spinButton.transform.position;
	}
}
