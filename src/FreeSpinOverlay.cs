/*
 * Daily free spin sequence. Open resets the panels and starts the wheel, and SpinButton rolls one
 * of twelve prizes and animates it. DoneSpinning, after seven seconds or earlier, opens the
 * collect panel, which multiplies the prize by the login streak. Collecting credits the coins,
 * then shows either the paid respin offer or, when HasRespin is set, a bonus panel that rolls and
 * credits a weighted respin prize. m_totalSpin and m_totalRespin carry the amounts between these
 * steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FreeSpinOverlay : BaseBundledOverlay<FreeSpinOverlay>
{
    #region SPIN PANEL
    [Header("Roulette")]
    [SerializeField]
    private GameObject m_spinPanel;

    [SerializeField]
    private GameObject m_spinWheel;

    [SerializeField]
    private GameObject m_roulette;

    [SerializeField]
    private Transform m_rouletteTargetPosition;

    [SerializeField]
    private Transform m_rouletteStartPosition;
    #endregion

    #region AMOUNT PANEL
    [Header("AmountContainer")]
    [SerializeField]
    private GameObject m_amountContainer;

    [SerializeField]
    private Text m_amountText;

    [SerializeField]
    private Image m_vipImage;

    #endregion

    #region COLLECT PANEL
    [Header("Collect")]
    [SerializeField]
    private GameObject m_collectPanel;

    [SerializeField]
    private Text m_spinText;

    [SerializeField]
    private Text m_vipText;

    [SerializeField]
    private Text m_dailyText;

    [SerializeField]
    private Text m_accountText;

    [SerializeField]
    private Text m_totalText;

    [SerializeField]
    private Image[] m_dailyOrbs;
    #endregion

    #region RESPIN COLLECT
    [Header("Respin")]
    [SerializeField]
    private GameObject m_respinPanel;

    [SerializeField]
    private Text m_priceText;

    [SerializeField]
    public Button m_respinButton;
    
    public const string RESPIN_PRODUCT_ID = "com.meldazo.glamourcasinohd.respin";
    #endregion

    #region BONUS PANEL
    [Header("Bonus")]
    [SerializeField]
    private GameObject m_bonusPanel;

	[SerializeField]
	private Text m_bonusSpinText;

    [SerializeField]
    private Text m_bonusRespinText;

    [SerializeField]
    private Text m_bonusTotalText;
    #endregion

    [SerializeField]
    private Image m_header;

    [SerializeField]
    private Sprite m_header1;

    [SerializeField]
    private Sprite m_header2;

	[SerializeField]
	private Button m_speedUpBtn;

    [SerializeField]
    private Text[] loginDays;

    [SerializeField]
    private Text loginCount;

    /// <summary>
    /// Set from outside through HasRespin. Open picks the header from it, and when it is true
    /// CollectButton opens the bonus panel instead of the respin offer. Close clears it.
    /// </summary>
    bool m_hasRespin = false;
    public bool HasRespin
    {
        get { return m_hasRespin; }
        set { m_hasRespin = value; }
    }

	/// <summary>
	/// When this is true, Close clears it and runs the main menu's app-link handling.
	/// </summary>
	public bool m_openWelcome;

    bool m_hasSpin = false;

    /// <summary>
    /// Twelve prizes, one for each index of the Random.Range(0,12) roll in SpinButton.
    /// </summary>
    long[] m_prizePool = { 250000, 270000, 300000, 10000, 30000, 50000, 80000, 100000, 120000, 150000, 180000, 220000 };

    long m_totalSpin;
    /// <summary>
    /// The prize before multiplying, kept so RefreshStreak can apply the streak multiplier again
    /// from scratch.
    /// </summary>
    long m_baseSpin;
    /// <summary>
    /// Account multipliers indexed by IAPManager.GetTier() - 1, so the tier must be 1 to 3.
    /// </summary>
    long[] m_multiplier = { 1, 25, 100 };

    /// <summary>
    /// Thirty-one weights that sum to 100 (10×5 + 10×3 + 10×1.5 + 5). OpenBonus turns the chosen
    /// index i into a prize factor of 2 + 0.1·i.
    /// </summary>
    float[] m_respinMultiplier = { 5f, 5f, 5f, 5f, 5f, 5f, 5f, 5f, 5f, 5f, 3f, 3f, 3f, 3f, 3f, 3f, 3f, 3f, 3f, 3f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 5f };
    double[] m_respinPrize = { 500000, 5000000, 50000000 };

    long m_totalRespin;

    public int previousLoginStreak = 0;

    public override void Open()
    {
        base.Open();
        if (HasRespin)
        {
            m_header.sprite = m_header2;
        }
        else
        {
            m_header.sprite = m_header1;
        }

        // Reset runs after base.Open, so every open starts from the rest position with both totals
        // at zero.
        Reset();

        m_speedUpBtn.gameObject.SetActive(true);
        StartCoroutine("Spin");
    }

    protected override void FadeIn()
    {
         GetComponent<CanvasGroup>().alpha = 1f;
    }

    public IEnumerator Spin()
    {
        yield return new WaitForSeconds(0);
        SpinButton();
    }

    public void SpinButton()
    {
        if (!m_hasSpin)
        {
			MonoManager<AudioManager>.Instance.PlaySound("spinwheeltap",false);
            m_hasSpin = true;

            // Integer Range excludes the maximum, so the index is 0 to 11, matching the twelve
            // prizes.
            int prizeIndex = UnityEngine.Random.Range(0,12);

            m_totalSpin = m_prizePool[prizeIndex];
            m_baseSpin = m_totalSpin;

            iTween.RotateAdd(m_spinWheel, iTween.Hash("z", 30, "time", 1, "easetype", iTween.EaseType.easeOutCubic));
            // Each index shifts the final turn by 30°, so the twelve indices span one full turn.
            // Index 0 adds -1890° and index 3 adds -1800°, on top of the first +30° nudge.
            iTween.RotateAdd(m_spinWheel, iTween.Hash("delay",.8f,"z", -1890+(prizeIndex*30), "time", 6f, "easetype", iTween.EaseType.easeOutExpo));

			// The tweens end at 6.8 s (0.8 s delay + 6 s), so DoneSpinning fires shortly after the
			// wheel stops.
			Invoke("DoneSpinning",7);

        }
    }

	private void ShowWinningAnimation()
	{
	}

    public void DoneSpinning()
    {
        // Cancels the pending DoneSpinning timer, so an early call does not run the collect step
        // twice.
        CancelInvoke();
        iTween.MoveTo(m_roulette,m_rouletteTargetPosition.position,2f);
        OpenCollect();
    }

    void StopTween()
    {
        iTween.Stop();
    }

    void OpenCollect()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1f, "time", 1f, "onupdate", "FadeCollect"));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1f, "time", 1f, "onupdate", "FadeAmountContainer"));

        // Alphas start at 0 so the ValueTo tweens above fade both panels in over one second
        // through FadeCollect and FadeAmountContainer.
        m_collectPanel.GetComponent<CanvasGroup>().alpha = 0;
        m_amountContainer.GetComponent<CanvasGroup>().alpha = 0;
        m_collectPanel.SetActive(true);
        m_collectPanel.GetComponent<CanvasGroup>().interactable = true;
        m_spinText.text = m_totalSpin.ConvertToSymbol();

        // Streak multiplier: a DailyLogin of 5 or more gives 10, and lower values are used as they
        // are. So 3 gives 3x and 0 gives a zero prize.
        long daily = (MonoManager<PlayerDataManager>.Instance.DailyLogin >= 5) ? 10 : MonoManager<PlayerDataManager>.Instance.DailyLogin;
        m_dailyText.text = daily + "x";

        long account = m_multiplier[IAPManager.GetTier()-1];
        m_accountText.text = account + "x";

        // The total is multiplied in place, so RefreshStreak restores the base prize before calling
        // this again.
        m_totalSpin *= daily;

        m_totalText.text = ((ulong)m_totalSpin).ConvertChips();
        m_amountText.text = ((ulong)m_totalSpin).ConvertChips();

        UpdateDaily();
    }

    void UpdateDaily()
    {
        for(int i = 0;i < 4;i++)
        {
            // Orb i lights once DailyLogin reaches i + 2, so a streak of 3 lights the first two of
            // the four orbs. m_dailyOrbs needs at least four entries.
            if((i+2) <= MonoManager<PlayerDataManager>.Instance.DailyLogin)
            {
                m_dailyOrbs[i].color = new Color(1,1,1);
            }
            else
            {
                m_dailyOrbs[i].color = new Color(.3f,.3f,.3f);
            }
        }
    }

    void FadeCollect(float p_value)
    {
        m_collectPanel.GetComponent<CanvasGroup>().alpha = p_value;
    }

    public void CollectButton()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0f, "time", 1f, "onupdate", "FadeCollect"));
        m_collectPanel.GetComponent<CanvasGroup>().interactable = false;

        // The spin prize is credited here. Any respin prize is credited separately in OpenBonus.
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)m_totalSpin,"Free Spin");

        if (!m_hasRespin)
        {
            OpenRespin();
        }
        else
        {
            OpenBonus();
        }
    }

    void OpenRespin()
    {
        m_respinPanel.SetActive(true);
        m_respinPanel.GetComponent<CanvasGroup>().alpha = 0;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1f, "time", 1f, "onupdate", "FadeRespin"));
        m_respinPanel.GetComponent<CanvasGroup>().interactable = true;
    }

    void FadeRespin(float p_value)
    {
        m_respinPanel.GetComponent<CanvasGroup>().alpha = p_value;
    }

    public void RespinButton()
    {
		// Disabled so a second tap cannot start another purchase. Reset enables it again on the
		// next open.
		m_respinButton.interactable = false;
        MonoManager<IAPManager>.Instance.Purchase(RESPIN_PRODUCT_ID);
    }

    public void NotNowButton()
    {
        Close();
    }

    void OpenBonus()
    {
        m_speedUpBtn.gameObject.SetActive(false);

        m_bonusPanel.SetActive(true);
        m_bonusPanel.GetComponent<CanvasGroup>().alpha = 0;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1f, "time", 1f, "onupdate", "FadeBonus"));
        m_bonusPanel.GetComponent<CanvasGroup>().interactable = true;

        // Weighted pick: the first index whose running weight reaches the roll wins. A roll of 52
        // passes the ten 5s (50) and stops at index 10 (53), giving 2 + 1.0 = 3.0. The weights
        // total exactly 100, so the loop always breaks and the factor stays between 2.0 and 5.0.
        float selection = UnityEngine.Random.Range(0f,100f);
        float cumulativeWeight = 0f;

        double value = 2d;

        for (int i = 0; i < m_respinMultiplier.Length; i++)
        {
            cumulativeWeight += m_respinMultiplier[i];
            if (selection <= cumulativeWeight)
            {
                value += .1 * i;
                break;
            }
        }

        // Tier 1 with a factor of 3.0 gives 500,000 × 3.0 = 1,500,000 coins, credited at once.
        m_totalRespin = (long)(m_respinPrize[IAPManager.GetTier()-1] * value) ;
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)m_totalRespin, "Respin Prize");

		m_bonusSpinText.text = m_totalSpin.ToString("N0");
        m_bonusRespinText.text = m_totalRespin.ToString("N0");
		m_bonusTotalText.text = (m_totalSpin+m_totalRespin).ToString("N0");
    }

    public void GreatButton()
    {
        Close();
    }

    void FadeBonus(float p_value)
    {
        m_bonusPanel.GetComponent<CanvasGroup>().alpha = p_value;
    }

    void FadeAmountContainer(float p_value)
    {
        m_amountContainer.GetComponent<CanvasGroup>().alpha = p_value;
    }

    public override void Close()
    {
        base.Close();
        m_hasRespin = false;
		// m_totalRespin is 0 unless the bonus panel ran, so this is the spin prize alone or the
		// spin prize plus the respin prize.
		long updatedValue = (m_totalRespin + m_totalSpin);

        BaseCanvas<TopBarHUD>.Instance.UpdateForSpinCoin(updatedValue);
        BaseCanvas<TopBarHUD>.Instance.SpawnCoins(BaseCanvas<TopBarHUD>.Instance.m_freeSpinButton.transform.position, 10);

        if (m_openWelcome)
        {
            m_openWelcome = false;

            BaseBundledOverlay<MainMenuOverlay>.Instance.FBApplink();
        }
        
    }

    public void Reset()
    {
        // Restores the wheel, roulette and respin button and hides every panel. m_baseSpin is left
        // unchanged.
        m_spinWheel.transform.rotation = Quaternion.identity;
		m_roulette.transform.position = m_rouletteStartPosition.position;
		m_respinButton.interactable = true;
        m_hasSpin = false;
        m_bonusPanel.GetComponent<CanvasGroup>().alpha = 0;
        m_respinPanel.GetComponent<CanvasGroup>().alpha = 0;
        m_collectPanel.GetComponent<CanvasGroup>().alpha = 0;
        m_amountContainer.GetComponent<CanvasGroup>().alpha = 0;
        m_bonusPanel.SetActive(false);
        m_respinPanel.SetActive(false);
        m_collectPanel.SetActive(false);
        m_totalSpin = 0;
        m_totalRespin = 0;
    }

    public void RefreshStreak() {
        // Restores the streak saved in previousLoginStreak, then clears that field, so a second
        // refresh writes 0.
        MonoManager<PlayerDataManager>.Instance.DailyLogin = this.previousLoginStreak;
        loginCount.text = "LOGIN COUNT: " + MonoManager<PlayerDataManager>.Instance.DailyLogin;
        
        this.previousLoginStreak = 0;
        // Going back to the base prize lets OpenCollect apply the restored streak once. For
        // example, a base of 30,000 with a streak of 4 becomes 120,000.
        m_totalSpin = m_baseSpin;
        OpenCollect();
    }

    public void TryRefreshStreak() {
        // Handlers are removed before being added, so repeated calls keep a single subscription
        // for each.
        AdManager.OnRewardedAdSuccess -= AdVideoSuccess;
        AdManager.OnRewardedAdFail -= AdVideoFail;
        AdManager.OnRewardedAdSuccess += AdVideoSuccess;
        AdManager.OnRewardedAdFail += AdVideoFail;
        MonoManager<AdManager>.Instance.RequestRewardedAd ();
    }

    public void AdVideoSuccess() {
        this.RefreshStreak();
        AdManager.OnRewardedAdSuccess -= AdVideoSuccess;
        AdManager.OnRewardedAdFail -= AdVideoFail;
    }

    public void AdVideoFail(){
        AdManager.OnRewardedAdSuccess -= AdVideoSuccess;
        AdManager.OnRewardedAdFail -= AdVideoFail;
    }

}
