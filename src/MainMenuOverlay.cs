/*
 * Drives the casino's main lobby screen: it applies the remote theme at start, fits the layout to
 * the device, loads banner news from the server and routes each game button to its menu. Most game
 * entries follow one pattern: a tap plays a sound, logs an analytics event and starts a coroutine.
 * That coroutine shows the loading overlay, waits 0.1 seconds, hides the lobby, sets the game mode
 * and opens the target overlay. Banner news arrives through LoadWelcomeScreensCallback, which
 * fills the news list. NewsIMage then downloads each image before telling the banner to import
 * them. Facebook app links flow through FBApplink, FBApplinkCallback and AppCallback, and every
 * outcome that AppCallback handles ends on the welcome overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FalconClient;
using UnityEngine.Purchasing;

public class MainMenuOverlay : BaseBundledOverlay<MainMenuOverlay>
{

    /// <summary>
    /// Canvas scaler whose width/height match is set to 0.5 on iPhone X devices in Awake.
    /// </summary>
    public CanvasScaler ownCanvas;
    /// <summary>
    /// Buttons that the Redirect methods tap in code, after switching the new main menu to the tab
    /// that holds them.
    /// </summary>
    [SerializeField] public AssetBundledButton m_videoPokerButton;
    [SerializeField] public AssetBundledButton m_bingoButton;
    [SerializeField] public AssetBundledButton m_dozerButton;
    [SerializeField] public AssetBundledButton m_kenoButton;
    [SerializeField] public AssetBundledButton m_rouletteButton;
    [SerializeField] public AssetBundledButton m_crapsButton;
    [SerializeField] public AssetBundledButton m_blackjackButton;
    [SerializeField] public AssetBundledButton m_bacarratButton;
    [SerializeField] public AssetBundledButton m_mansionButton;
    [SerializeField] private Sprite m_defaultAvatarImage;
    [SerializeField] private GameObject m_iPadFix;
    [SerializeField] private GameObject m_iPhoneXFix;

    public SlotsScrollButton Banner;

    //player profile
    private int m_hours;
    private int m_minutes;
    private int m_seconds;
    private string m_strProfilePicURL;

    public int Hours
    { 
        get { return m_hours; }
    }

    public int Minutes
    { 
        get { return m_minutes; }
    }

    public int Seconds
    { 
        get { return m_seconds; }
    }

    /// <summary>
    /// Kept so AppCallback can pass this link's m_linkdata to the free coins overlay.
    /// </summary>
    private Applinking applink;

    /// <summary>
    /// Starts true, so a PlayerDataDirty before any Open takes the OpenChecksLogin path; Open sets
    /// it false and OpenChecksLogin sets it back to true.
    /// </summary>
    private bool m_bIsFromGameLoader = true;
    private bool m_bIsFromCheckLogin;

    [SerializeField] Image slotsIconButton;
    [SerializeField] Image designHomeButton;
    [SerializeField] Image[] tallButtonDesign;
    [SerializeField] Image[] shortButtonDesign;
    [SerializeField] Image glowHost;

    [SerializeField] Image[] ipadButtonDesign;
    /// <summary>
    /// Host objects, one per theme; Start turns on only the one whose name is the remote theme plus
    /// "_zoe".
    /// </summary>
    [SerializeField] GameObject[] zoe;

    /// <summary>
    /// Set from the Facebook app link result and reused in AppCallback for analytics and prompt
    /// parameters.
    /// </summary>
    public string ApplinkUrl;
    
    /// <summary>
    /// Filled by LoadWelcomeScreensCallback with one entry per server banner item, in server order;
    /// NewsIMage later sets each entry's image.
    /// </summary>
    public List<RedirectionNews> news = new List<RedirectionNews>();

    /// <summary>
    /// Theme sprites are applied only when the remote theme is neither "none" nor empty, so the
    /// default art stays otherwise.
    /// </summary>
    private void Start()
    {
        NonMonoManager<AvatarManager>.Instance.LoadAllAvatars();

        if ( !RemoteSettingsManager.GameTheme.Equals("none") && !RemoteSettingsManager.GameTheme.Equals(string.Empty))
        {
            Debug.Log("<color=green> [REMOTE SETTINGS] MAIN MENU </color>");
            
            slotsIconButton.sprite = MonoManager<GameThemeManager>.Instance.slotsIconButton;
            slotsIconButton.enabled = true;

            designHomeButton.sprite = MonoManager<GameThemeManager>.Instance.designHomeButton;
            
            for(int i = 0; i < tallButtonDesign.Length; i++)
            {
                tallButtonDesign[i].sprite = MonoManager<GameThemeManager>.Instance.tallButtonDesign;
                tallButtonDesign[i].gameObject.SetActive(true);
            }
            
            for(int i = 0; i < shortButtonDesign.Length; i++)
            {
                shortButtonDesign[i].sprite = MonoManager<GameThemeManager>.Instance.shortButtonDesign;
                shortButtonDesign[i].gameObject.SetActive(true);
            }

            for(int i = 0; i < ipadButtonDesign.Length; i++)
            {
                ipadButtonDesign[i].sprite = MonoManager<GameThemeManager>.Instance.ipadButton;
                ipadButtonDesign[i].gameObject.SetActive(true);
            }

            for(int i=0; i < zoe.Length; i++)
            {
                // Exact name match, so a theme with no matching host object leaves every host
                // hidden.
                if(zoe[i].name == RemoteSettingsManager.GameTheme + "_zoe")
                {
                    zoe[i].SetActive(true);
                }
                else
                {
                    zoe[i].SetActive(false);
                }
            }

            glowHost.sprite = MonoManager<GameThemeManager>.Instance.glowHost;
        }

        // A stored FreeSpinBet above zero offers a refund prompt whose callback is RefundFreeSpin;
        // Convert.ToUInt64 throws if the stored string is not a non-negative whole number.
        if(PlayerPrefs.HasKey("FreeSpinBet"))
        {
            if(Convert.ToUInt64(PlayerPrefs.GetString("FreeSpinBet")) > 0)
            {
                BaseCanvas<PromptOverlay>.Instance.Open("Disconnected", "You have been disconnected. \nHere's a refund for any Free Spins you've missed. You won: \n" + Convert.ToUInt64(PlayerPrefs.GetString("FreeSpinBet")).ToString("N0"), RefundFreeSpin);

            }
        }
    }

    /// <summary>
    /// base.Awake runs first so the base overlay is set up before the device fixes and the banner
    /// request.
    /// </summary>
    protected override void Awake()
	{
		base.Awake();
        
        if (GameLoader.Instance.isIpad)
        {
            m_iPadFix.SetActive(true);
        }

        if (GameLoader.Instance.isIphoneX)
        {
            m_iPhoneXFix.SetActive(true);
            // 0.5 makes the canvas scale from an even blend of screen width and height.
            ownCanvas.matchWidthOrHeight = .5f;
        }

        // Asynchronous; the news banner is filled later in LoadWelcomeScreensCallback.
        Falcon.SlotBanner.Load(LoadWelcomeScreensCallback);
	}

    void OnDisable()
    {
        Debug.LogError("DISABLED MAIN MENU");
    }

	/// <summary>
	/// Game mode goes to Standby even when the early return below skips the rest of the opening.
	/// </summary>
	public override void Open()
	{
        
        Profile.SetGameMode(GameMode.Standby);

        if (m_bIsFromCheckLogin)  return;

        Debug.Log("OPEEEEEEEN!!!!!");
        
        base.Open();
        BaseCanvas<BGOverlay>.Instance.Open();
        BaseCanvas<TopBarHUD>.Instance.UpdateMode();
        // Marks the lobby as opened normally, so a later PlayerDataDirty reopens it through Open
        // rather than OpenChecksLogin.
        m_bIsFromGameLoader = false;

        UpdateAvatar(MonoManager<PlayerDataManager>.Instance.Avatar, true);

        Debug.LogError("====MainMenuOverlay: " + Tools.CheckForInternet());

        UpdateUserUI();

        MonoManager<PlayerDataManager>.Instance.TutorialOpened = false;

	}

    /// <summary>
    /// Opening path used after login checks; it also shows the no-internet overlay when
    /// Tools.CheckForInternet fails and sets the welcomed flag on the player data.
    /// </summary>
    public void OpenChecksLogin()
    {

        base.Open();
        BaseCanvas<BGOverlay>.Instance.Open();
        Debug.LogError("OPEN CHECKS LOGIN");
        m_bIsFromCheckLogin = true;
        m_bIsFromCheckLogin = false;

        Profile.SetGameMode(GameMode.Standby);

        BaseCanvas<TopBarHUD>.Instance.UpdateMode();
        m_bIsFromGameLoader = true;

        UpdateAvatar(MonoManager<PlayerDataManager>.Instance.Avatar, true);
        UpdateUserUI();

        BaseCanvas<BGOverlay>.Instance.Open();

        Debug.LogError("====MainMenuOverlay: " + Tools.CheckForInternet());

        if(!Tools.CheckForInternet())
        {
            BaseCanvas<NoInternetOverlay>.Instance.Open();
        }

        Debug.LogError("Is Welcomed: " + MonoManager<PlayerDataManager>.Instance.bWelcomed);

        if(!MonoManager<PlayerDataManager>.Instance.bWelcomed)
        {
            MonoManager<PlayerDataManager>.Instance.bWelcomed = true;
        }
    }

	/// <summary>
	/// Resets player data, then reopens the lobby through whichever path last opened it, as tracked
	/// by m_bIsFromGameLoader.
	/// </summary>
	public void PlayerDataDirty()
	{
        MonoManager<PlayerDataManager>.Instance.ResetPlayerData();
        if(m_bIsFromGameLoader)
        {
            OpenChecksLogin();
        }
        else
        {
            Open();
        }
    }

	public void OnClickBlackJack()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		StartCoroutine(BlackjackCoroutine());

        Dictionary<string, string> purchase = new Dictionary<string, string>();
        purchase.Add("Going", "Blackjack");
        purchase.Add("From", "MainMenu");
        AppsFlyer.trackRichEvent("Location: Blackjack Menu", purchase);
	}

	public void OnClickVideoPoker()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		StartCoroutine(VideoPokerCoroutine());

        Dictionary<string, string> purchase = new Dictionary<string, string>();
        purchase.Add("Going", "VideoPoker");
        purchase.Add("From", "MainMenu");
        AppsFlyer.trackRichEvent("Location: VideoPoker Menu", purchase);
	}

	public void OnClickRoulette()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		StartCoroutine(RouletteCoroutine());

        Dictionary<string, string> purchase = new Dictionary<string, string>();
        purchase.Add("Going", "Roulette");
        purchase.Add("From", "MainMenu");
        AppsFlyer.trackRichEvent("Location: Roulette Menu", purchase);
	}

	/// <summary>
	/// The saved "scrollPos" key is deleted before the slots menu opens, and the tournament flag is
	/// cleared.
	/// </summary>
	public void OnClickSlots()
	{
        PlayerPrefs.DeleteKey("scrollPos");
        BaseCanvas<TopBarHUD>.Instance.SetActiveDrawer(true);

		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		StartCoroutine(SlotsCoroutine());
        
        Dictionary<string, string> purchase = new Dictionary<string, string>();
        purchase.Add("Going", "Slots");
        purchase.Add("From", "MainMenu");
        AppsFlyer.trackRichEvent("Location: Slots Menu", purchase);

        Profile.SetOnTournament(0);
	}

    /// <summary>
    /// Unlike the game buttons, this opens favorites at once with no loading overlay or delay, and
    /// creates the overlay under the same parent if none exists.
    /// </summary>
    public void OnClickFavorites()
	{		
        Close();

		Profile.SetGameMode(GameMode.Favorites);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);
		if (BaseCanvas<FavoriteOverlay>.Instance == null)
		{
			BaseCanvas<FavoriteOverlay>.Create(transform.parent);
		}
		BaseCanvas<FavoriteOverlay>.Instance.Open();
        Profile.SetOnTournament(0);
	}

    public void OnClickBingo()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		StartCoroutine(BingoCoroutine());
        
        Dictionary<string, string> purchase = new Dictionary<string, string>();
        purchase.Add("Going", "Bingo");
        purchase.Add("From", "MainMenu");
        AppsFlyer.trackRichEvent("Location: Bingo Menu", purchase);
	}

	public void OnClickKeno()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		StartCoroutine(KenoCoroutine());
	}

	public void OnClickDozer()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		StartCoroutine(DozerCoroutine());
	}

    public void OnClickCraps()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

        StartCoroutine(CrapsCoroutine());
    }

	public void OnClickBaccarat()
	{
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		StartCoroutine(BaccaratCoroutine());
        
        Dictionary<string, string> purchase = new Dictionary<string, string>();
        purchase.Add("Going", "Baccarat");
        purchase.Add("From", "MainMenu");
        AppsFlyer.trackRichEvent("Location:LoadingOverlay.Instance.Play Baccarat Menu", purchase);
	}

    /// <summary>
    /// Level 5 or lower is refused with a prompt, so level 6 is the first level that reaches the
    /// tournament lobby.
    /// </summary>
    public void OnClickTournament()
    {
        if (MonoManager<PlayerDataManager>.Instance.Level <= 5)
        {
			BaseCanvas<PromptOverlay>.Instance.Open("LEVEL REQUIREMENT", "You have to be level 6 to unlock this feature.");
			return;
        }

        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        StartCoroutine(TournamentHudCoroutine());
        Profile.SetOnTournament(1);
    }

    /// <summary>
    /// Opens the slots menu, then opens machine selection straight away with index 8 while the
    /// slots coroutine is still waiting.
    /// </summary>
    public void OnClickSushiNews()
    {
        BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
		BaseCanvas<MachineSelectionOverlay>.Instance.Open(8);
    }

    public void OnClickFairyNews()
    {
        BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
        BaseCanvas<MachineSelectionOverlay>.Instance.Open(10);
    }

	/// <summary>
	/// Close deactivates this GameObject, which stops coroutines running on it. Everything after
	/// Close therefore runs without another yield, in the same step, and any yield placed after
	/// Close would end the coroutine there.
	/// </summary>
	private IEnumerator BingoCoroutine()
	{
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.BingoMainMenu);

		yield return new WaitForSeconds(0.1f);

		Close();

		Profile.SetGameMode(GameMode.BingoMainMenu);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();
		// The cities overlay is created under this overlay's parent on first use, then opened with
		// 0.
		if (BaseBundledOverlay<CitiesOverlay>.Instance == null)
		{
			BaseBundledOverlay<CitiesOverlay>.Create(transform.parent);
		}
		BaseBundledOverlay<CitiesOverlay>.Instance.Open(0);
	}

	private IEnumerator CrapsCoroutine()
	{
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.CrapsMenu);
        yield return new WaitForSeconds(0.1f);
		Close();

		Profile.SetGameMode(GameMode.CrapsMenu);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();
		if (BaseBundledOverlay<CitiesOverlay>.Instance == null)
		{
            BaseBundledOverlay<CitiesOverlay>.Create(transform.parent);
		}
		BaseBundledOverlay<CitiesOverlay>.Instance.Open(0);
	}

	/// <summary>
	/// This coroutine does not create the cities overlay, so an instance must already exist when it
	/// reaches Open.
	/// </summary>
	private IEnumerator KenoCoroutine()
	{
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.KenoMenu);
        yield return new WaitForSeconds(0.1f);
        Close();

        Profile.SetGameMode(GameMode.KenoMenu);
        BaseCanvas<TopBarHUD>.Instance.UpdateMode();
        BaseBundledOverlay<CitiesOverlay>.Instance.Open(0);
	}

	private IEnumerator BaccaratCoroutine()
	{
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.BaccaratMenu);
		yield return new WaitForSeconds(0.1f);
		Close();

		Profile.SetGameMode(GameMode.BaccaratMenu);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();
		if (BaseBundledOverlay<CitiesOverlay>.Instance == null)
		{
			BaseBundledOverlay<CitiesOverlay>.Create(transform.parent);
		}
		BaseBundledOverlay<CitiesOverlay>.Instance.Open(0);
	}

	private IEnumerator BlackjackCoroutine()
	{
		BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.BlackJackMenu);
		yield return new WaitForSeconds(0.1f);
		Close();

		Profile.SetGameMode(GameMode.BlackJackMenu);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();
		if (BaseBundledOverlay<CitiesOverlay>.Instance == null)
		{
			BaseBundledOverlay<CitiesOverlay>.Create(transform.parent);
		}
		BaseBundledOverlay<CitiesOverlay>.Instance.Open(0);
	}

	private IEnumerator VideoPokerCoroutine()
	{
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.VideoPokerMenu);
        yield return new WaitForSeconds(0.1f);
		Close();

		Profile.SetGameMode(GameMode.VideoPokerMenu);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();

		// Opens the video poker menu overlay directly; that instance must already exist.
		BaseBundledOverlay<VideoPokerMenuOverlay>.Instance.Open();
	}

	private IEnumerator RouletteCoroutine()
	{
		BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.RouletteMenu);
		yield return new WaitForSeconds(0.1f);
		Close();

		Profile.SetGameMode(GameMode.RouletteMenu);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();
		if (BaseBundledOverlay<CitiesOverlay>.Instance == null)
		{
			BaseBundledOverlay<CitiesOverlay>.Create(transform.parent);
		}
		BaseBundledOverlay<CitiesOverlay>.Instance.Open(0);
	}

	private IEnumerator SlotsCoroutine()
	{
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.SlotsMenu);
		yield return new WaitForSeconds(0.1f);
        Close();

        Profile.SetGameMode(GameMode.SlotsMenu);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();
        
        // Creates the themes overlay on first use, then also tells the top bar to open slots.
        if(BaseCanvas<ThemesOverlay>.Instance == null)
        {
            BaseCanvas<ThemesOverlay>.Create(transform.parent);
        }
        BaseCanvas<ThemesOverlay>.Instance.Open();
        BaseCanvas<TopBarHUD>.Instance.OnClickOpenSlots();
	}

    /// <summary>
    /// Like the keno path, this relies on an existing cities overlay instance.
    /// </summary>
    private IEnumerator DozerCoroutine()
    {
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.DozerMenu);
        yield return new WaitForSeconds(0.1f);
        Close();

        Profile.SetGameMode(GameMode.DozerMenu);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();
        BaseBundledOverlay<CitiesOverlay>.Instance.Open(0);
    }

    private IEnumerator TournamentHudCoroutine()
    {
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.TournamentLobby);
        yield return new WaitForSeconds(0.1f);
        Close();

        Profile.SetGameMode(GameMode.TournamentLobby);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();

        // The tournament lobby is created under this overlay's parent if none exists yet.
        if (BaseCanvas<TournamentLobby>.Instance == null)
        {
            BaseCanvas<TournamentLobby>.Create(transform.parent);
        }

        BaseCanvas<TournamentLobby>.Instance.Open();
    }

    public void OnClickProfile()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

        BaseCanvas<ProfileOverlay>.Instance.Open();

        Dictionary<string, string> purchase = new Dictionary<string, string>();
        purchase.Add("Going", "Profile");
        purchase.Add("From", "MainMenu");
        AppsFlyer.trackRichEvent("Location: Profile", purchase);
    }

    public void CollectCoin()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
    }


    /// <summary>
    /// Calls GetTimer at once and then every second; each call to StartTimer adds another repeating
    /// schedule.
    /// </summary>
    public void StartTimer()
    {
        InvokeRepeating("GetTimer", 0, 1);
    }

    /// <summary>
    /// Splits timeLeft into whole hours, minutes and seconds; for example, 3725 seconds gives 1
    /// hour, 62 − 60 = 2 minutes and 5 seconds.
    /// </summary>
    private void GetTimer()
    {
        m_hours = (int)(MonoManager<PlayerDataManager>.Instance.timeLeft / 3600f);
        m_minutes = (int)(MonoManager<PlayerDataManager>.Instance.timeLeft / 60f) - (int)(MonoManager<PlayerDataManager>.Instance.timeLeft / 3600f) * 60;
        m_seconds = (int)(MonoManager<PlayerDataManager>.Instance.timeLeft % 60f);
    }

    public void UpdateUserUI()
    {
    }

    /// <summary>
    /// Avatar display is owned by the top bar, so this only forwards the URL and login flag.
    /// </summary>
    public void UpdateAvatar(string p_url, bool p_isLogin)
    {
        BaseCanvas<TopBarHUD>.Instance.UpdateAvatar(p_url, p_isLogin);
    }

    IEnumerator RealLoadImage(string p_url)
    {
        m_strProfilePicURL = p_url;
        
        WWW www = new WWW(p_url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) || www.texture.width > 10)
        {
            if(www.texture) 
            {
                var sprite = new Sprite();
                sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
            }
        }

        if(p_url == string.Empty)
        {
        }

        yield return null;
    }

    /// <summary>
    /// Only hides the GameObject and does not call the base Close, which also ends any coroutine
    /// running on this component.
    /// </summary>
    public override void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// For each server item, the parsed "now" time is compared with the last login. When the day of
    /// month or the month differs, it counts as a new login day: the first-login flag and the
    /// "2xOffer" pref are set, and the shop tier is resolved again.
    /// </summary>
    private void ServerTimeCallback(FalconCallbackReturn p_callback)
    {
        foreach (FalconCallbackReturn item in p_callback.GetItems())
        {
            DateTime parsedServerTime = DateTime.Parse(item.Get<string>("now"));
            if (parsedServerTime.Day != MonoManager<PlayerDataManager>.Instance.LastLoginDate.Day ||
                parsedServerTime.Month != MonoManager<PlayerDataManager>.Instance.LastLoginDate.Month)
            {
                MonoManager<PlayerDataManager>.Instance.FirstLogin = true;
                PlayerPrefs.SetInt("2xOffer", 1);
                NonMonoManager<SettingsManager>.Instance.ResolveShopTier();
                // Only a last login exactly one calendar day earlier continues the streak. For
                // example, day 4 followed by day 5 makes DailyLogin grow by one. Any larger gap
                // records the old count and the gap in days, then restarts at 1.
                if (MonoManager<PlayerDataManager>.Instance.LastLoginDate.Date == parsedServerTime.Date.AddDays(-1))
                {
                    MonoManager<PlayerDataManager>.Instance.DailyLogin++;
                }
                else
                {
                    MonoManager<DeltaDNAManager>.Instance.RecordDailySpinReset(MonoManager<PlayerDataManager>.Instance.DailyLogin, (parsedServerTime.Date - MonoManager<PlayerDataManager>.Instance.LastLoginDate.Date).Days);
                    MonoManager<PlayerDataManager>.Instance.DailyLogin = 1;
                }

                Dictionary<string, string> purchase = new Dictionary<string, string>();
                purchase.Add("Reward Counter ", MonoManager<PlayerDataManager>.Instance.DailyLogin.ToString());
                AppsFlyer.trackRichEvent("Daily Login Reward Counter ", purchase);
            }
            // When FreeSpinClaimed still holds the fixed default date, it is set to two hours
            // before the server time.
            if (MonoManager<PlayerDataManager>.Instance.FreeSpinClaimed == new DateTime(1970,1,1))
            {
                MonoManager<PlayerDataManager>.Instance.FreeSpinClaimed = parsedServerTime.AddHours(-2);
            }
            // Stored last, after the comparisons above have used the previous value.
            MonoManager<PlayerDataManager>.Instance.LastLoginDate = parsedServerTime;
        }
    }

    #region SliderButtons
    /// <summary>
    /// Runs once the banner request from Awake returns; non-success results add no news. Each
    /// item's "url" becomes the image address, and its "redirection" becomes the entry name used
    /// for redirection.
    /// </summary>
    private void LoadWelcomeScreensCallback(FalconCallbackReturn p_ret)
    {
        Debug.LogWarning("Eka");
        if(p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            Debug.LogWarning("Gab SUccess" + p_ret);
            foreach(FalconCallbackReturn ret in p_ret.GetItems())
            {
                Debug.LogWarning("Gab Start: ");
                string avatarUrl = ret.Get<string>("url");
                string link = ret.Get<string>("redirection");

                RedirectionNews rn = new RedirectionNews();
                rn.name = link;
                rn.imageURL = avatarUrl;
                news.Add(rn);
            }
            StartCoroutine(NewsIMage());
        }
    }

    /// <summary>
    /// Downloads run one after another, each waiting for the previous one. An entry gets a sprite
    /// when the request reports no error or returns a texture wider than 10 pixels, and the banner
    /// is told to import only after the whole list is processed.
    /// </summary>
    IEnumerator NewsIMage()
    {
        for(int i = 0; i < news.Count; i++)
        {
            WWW www = new WWW(news[i].imageURL);
            yield return www;
            Debug.LogError(" ");
            if (string.IsNullOrEmpty(www.error) || www.texture.width > 10)
            {
                news[i].image = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0,0));
            }
        }

        Banner.ImportImage();

    }
    #endregion

    public void FBApplink()
    {
        Debug.Log("GameMode:" + Profile.GetGameMode().ToString());
        FB.GetAppLink(FBApplinkCallback);
    }

    /// <summary>
    /// The result's Url is stored before an Applinking object is built with AppCallback, so
    /// AppCallback can read ApplinkUrl.
    /// </summary>
    void FBApplinkCallback(IAppLinkResult result) 
    {
        Debug.LogError("result url " + result.Url);
        Debug.LogError("result url target " + result.TargetUrl);
        Debug.LogError("result  raw result " + result.RawResult);
        Debug.LogError("result  ref " + result.Ref);
        Debug.LogError("result  extra " + result.Extras);
        ApplinkUrl = result.Url;
        applink = new Applinking(ApplinkUrl, AppCallback);
    }

    /// <summary>
    /// Each handled link type ends on the welcome overlay, either as the prompt's close callback or
    /// directly for FAIL; a type not listed here opens nothing.
    /// </summary>
    private void AppCallback(RewardData data)
    {
        if (data.GetApplinkType() == ApplinkType.REWARD)
        {
            // The reward value is read only to report it to analytics; the overlay receives the
            // full reward data.
            ulong coin = data.GetValue<ulong>();
            BaseBundledOverlay<FreeCoinsOverlay>.Instance.OpenReward(data, applink.m_linkdata, BaseCanvas<WelcomeOverlay>.Instance.Open);

            Dictionary<string, string> purchase = new Dictionary<string, string>();
            purchase.Add("URL", ApplinkUrl);
            purchase.Add("rewardValue", coin.ToString());
            AppsFlyer.trackRichEvent("Claim ApplinkReward", purchase);

        }
        else if (data.GetApplinkType() == ApplinkType.InstallReward)
        {
            BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams(ApplinkUrl, string.Empty);
            BaseCanvas<PromptOverlay>.Instance.Open("Applink", "install reward {[PARAM]}", BaseCanvas<WelcomeOverlay>.Instance.Open);
        }
        else if (data.GetApplinkType() == ApplinkType.Redirection)
        {
            BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams(ApplinkUrl, string.Empty);
            BaseCanvas<PromptOverlay>.Instance.Open("Applink", "redirection {[PARAM]}", BaseCanvas<WelcomeOverlay>.Instance.Open);
        }
        else if (data.GetApplinkType() == ApplinkType.RECEIVED)
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Sorry", "Sorry, you already claimed this reward", BaseCanvas<WelcomeOverlay>.Instance.Open);
        }
        else if (data.GetApplinkType() == ApplinkType.EXPIRED)
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Sorry", "Sorry, reward has already expired", BaseCanvas<WelcomeOverlay>.Instance.Open);
        }
        else if (data.GetApplinkType() == ApplinkType.FAIL)
        {
            Debug.LogError("no applinking continue to welcomeoverlay");
            BaseCanvas<WelcomeOverlay>.Instance.Open();
        }
    }

    /// <summary>
    /// Each Redirect method switches the new main menu to the tab holding the game, then simulates
    /// a tap on that game's button.
    /// </summary>
    public void RedirectVideoPoker()
    {
        NewMainMenu.instance.OtherGames();
        m_videoPokerButton.OnTapButton();
    }

    public void RedirectBingo()
    {
        NewMainMenu.instance.OtherGames();
        m_bingoButton.OnTapButton();
    }

    public void RedirectDozer()
    {
        NewMainMenu.instance.OtherGames();
        m_dozerButton.OnTapButton();
    }

    public void RedirectKeno()
    {
        NewMainMenu.instance.OtherGames();
        m_kenoButton.OnTapButton();
    }

    public void RedirectRoulette()
    {
        NewMainMenu.instance.TableGames();
        m_rouletteButton.OnTapButton();
    }

     public void RedirectCraps()
    {
        NewMainMenu.instance.TableGames();
        m_crapsButton.OnTapButton();
    }

    public void RedirectBlackjack()
    {
        NewMainMenu.instance.TableGames();
        m_blackjackButton.OnTapButton();
    }

    public void RedirectBacarrat()
    {
        NewMainMenu.instance.TableGames();
        m_bacarratButton.OnTapButton();
    }

    public void RedirectMansion()
    {
        BaseCanvas<TopBarHUD>.Instance.OnClickDesignHome();
    }

    /// <summary>
    /// p_link must be the name of a parameterless method on this component, such as
    /// "RedirectBingo"; Unity's Invoke calls it by name, so a banner's redirection text picks the
    /// handler.
    /// </summary>
    public void NewsRedirection(string p_link)
    {
        Invoke(p_link, 0);
    }

    /// <summary>
    /// The theme index is read from the themes overlay right away, before the slots coroutine opens
    /// it, so that overlay must already exist.
    /// </summary>
    public void SlotsThemeRedirect(string p_theme)
    {
        BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
        BaseCanvas<MachineSelectionOverlay>.Instance.Open(BaseCanvas<ThemesOverlay>.Instance.GetThemeIndex(p_theme));
    }

    public void RedirectTableGames()
    {
        NewMainMenu.instance.TableGames();
    }

     public void RedirectOtherGames()
    {
        NewMainMenu.instance.OtherGames();
    }
    public void RedirectSlots()
    {
        BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
    }

    public void RedirectClassicSlots()
    {
        BaseCanvas<TopBarHUD>.Instance.OnClickClassicSlots();
    }

    public void RedirectTournament()
    {
        OnClickTournament();
    }

    /// <summary>
    /// Pays out the stored free spin bet as coins, then stores "0" so the refund prompt in Start
    /// does not appear again.
    /// </summary>
    public void RefundFreeSpin()
    {
        ulong refund = Convert.ToUInt64(PlayerPrefs.GetString("FreeSpinBet"));

        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(refund, "Free Spin Refund");

        PlayerPrefs.SetString("FreeSpinBet", "0");
    }
}
