/*
 * Boots the game from the first scene. Awake registers this component as the shared instance,
 * checks the screen shape and creates every manager singleton in a fixed order, then starts the
 * LoadData coroutine. LoadData moves the progress overlay from 0 to 1 while it waits on remote
 * settings, the first theme's base bundle, Facebook initialization and the age check. It then
 * signs in through Facebook or as a guest, and Init builds the lobby overlays. Start adds a
 * one-second timer tick and Google Play Games sign-in, and the focus and quit callbacks reload
 * after long absences, set the sleep policy and record play time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using Facebook.Unity;
public class GameLoader : MonoBehaviour {

	[SerializeField]
	private GameObject m_loadingBG;
	public MediaPlayerCtrl scrMedia;
	/// <summary>
	/// Set in Awake, so Instance returns null until this component has awakened.
	/// </summary>
	private static GameLoader _instance;
	/// <summary>
	/// Time the app last lost focus while online; OnApplicationFocus adds five minutes to it to
	/// decide whether to reload.
	/// </summary>
	private DateTime m_outOfFocusTime = DateTime.Now;
	public bool isIpad;
	public bool isIphoneX;
	public static int numShare;
    public bool isAutoClose;
    public int delayClose;
    /// <summary>
    /// Set in Awake and subtracted from the current time on quit to get the session length.
    /// </summary>
    private DateTime startTime;


    public static GameLoader Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
        startTime = DateTime.Now;
        Debug.unityLogger.logEnabled = true;
        _instance = this;
        m_outOfFocusTime = DateTime.Now;
		
		Utilities.SetPreferredQuality ();

		// An aspect ratio from 1.33 to 1.4 (about 4:3) sets the iPad flag; every other ratio
		// clears it.
		if (Camera.main.aspect >= 1.33f && Camera.main.aspect <= 1.4f) {
			isIpad = true;
		}
		else {
			isIpad = false;
		}

		Debug.LogError (" HEY HEY: " + Camera.main.aspect);
		// Only aspects inside the narrow 2.05 to 2.06 band are forced to 1920x1080 full-screen
		// landscape.
		if (Camera.main.aspect >= 2.05f && Camera.main.aspect <= 2.06f) {
			Screen.SetResolution (1920, 1080, true);
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}

		// Runs after _instance is set, so managers created here can already read
		// GameLoader.Instance.
		CreateManagers();

		numShare = 0;
	}

	void Start()
	{
        // The coin bonus and chest timers count down one second at a time.
        InvokeRepeating("RefreshTimer", 1f, 1f);
        // The popup auto-close values are copied once at start; later remote changes are not
        // picked up here.
        isAutoClose = RemoteSettingsManager.PopupAutoClose;
        delayClose = RemoteSettingsManager.PopupDelayClose;

        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();
        Debug.Log("<color=yellow> [GOOGLE PLAY GAMES] SIGNING IN... </color>");
        // Sign in
        GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("<color=yellow> [GOOGLE PLAY GAMES] Login Successful! </color>");
            }
        });
	}

    void CreateManagers()
    {
        #region FACEBOOK
        // FB.Init only starts initialization; LoadData later waits until FB.IsInitialized before
        // it goes on.
        FB.Init();
        if (!Tools.CheckForInternet())
        {
            BaseCanvas<NoInternetOverlay>.Instance.Open();
        }
        #endregion FACEBOOK
        MonoManager<DeltaDNAManager>.Create();
        NonMonoManager<WelcomeScreenManager>.Create();
        NonMonoManager<AvatarManager>.Create();
        MonoManager<PlayerVipManager>.Create();
        MonoManager<PlayerDataManager>.Create();
        MonoManager<CasinoServer>.Create();
        MonoManager<FacebookMngr>.Create();
        NonMonoManager<SlotsDataManager>.Create();
        NonMonoManager<MinigameLoadingManager>.Create();
        // The loading overlays open partway through creation; progress starts at 0 and LoadData
        // advances it.
        BaseCanvas<LoadingOverlay>.Instance.Play(true, GameMode.Standby);
        BaseCanvas<ProgressLoadingOverlay>.Instance.Open();
        BaseCanvas<ProgressLoadingOverlay>.Instance.SetProgress(0f, "Shuffling Playing Cards...");
        MonoManager<ProgressiveJackpotManager>.Create();
        MonoManager<IAPManager>.Create();
        MonoManager<MinigameSpriteStorage>.Create();
        NonMonoManager<SettingsManager>.Create();
        MonoManager<AssetBundleMngr>.Create();
        NonMonoManager<BurnOutManager>.Create();
        MonoManager<SpriteStorage>.Create();
        MonoManager<AudioManager>.Create();
        MonoManager<ClassicSpriteStorage>.Create();
        MonoManager<ClassicSlotsManager>.Create();
        MonoManager<AdManager>.Create();
        // Clears any leftover rewarded ad state as soon as the ad manager exists.
        MonoManager<AdManager>.Instance.RewardedAdClear();
        BaseCanvas<RateOverlay>.Create(transform);
        MonoManager<CasinoQuestManager>.Create();

        // These can start early since they are parallel to loading and don't require anything else to happen before-hand.
        NonMonoManager<SlotsDataManager>.Instance.LoadData();
        MonoManager<PlayerDataManager>.Instance.LoadPlayerData();
        NonMonoManager<SettingsManager>.Instance.LoadShopTier();

        DeltaDNA.Singleton<DeltaDNA.DDNA>.Instance.AndroidNotifications.RegisterForPushNotifications(false);

        MonoManager<CollectiblesManager>.Create();
        MonoManager<IAPBundleManager>.Create();

        // LoadData starts only after all the managers above exist, because it calls into several
        // of them.
        StartCoroutine(LoadData());
        Profile.SetOnTournament(0);
    }

    IEnumerator LoadData()
    {
        MonoManager<ProgressiveJackpotManager>.Instance.LoadAllJackpots();

        // Waits one frame so the managers created this frame can run their own startup before the
        // game mode is set.
        yield return null;
        Profile.SetGameMode(GameMode.Standby);
        BaseCanvas<ProgressLoadingOverlay>.Instance.SetProgress(0.2f, "Shuffling Playing Cards...");


        MonoManager<DeltaDNAManager>.Instance.GameLoading("START");

        Debug.LogError("before");
        // Blocks until remote settings report at least two loads, because initialThemes and other
        // remote values are read next.
        while (RemoteSettingsManager.remoteLoadCount < 2)
        {
            yield return new WaitForEndOfFrame();
        }

        while (RemoteSettingsManager.remoteLoadCount < 2)
        {
            yield return new WaitForEndOfFrame();
        }

        // Downloads the first initial theme's base bundle only when SpriteStorage has nothing
        // cached under "level" plus that theme, and the coroutine waits for the download to
        // finish.
        if (!MonoManager<SpriteStorage>.Instance.IsCached("level" + RemoteSettingsManager.initialThemes[0]))
        {
            yield return MonoManager<SpriteStorage>.Instance.DownloadBaseBundle(RemoteSettingsManager.initialThemes[0]);
        }

        BaseCanvas<ProgressLoadingOverlay>.Instance.SetProgress(0.3f, "Shuffling Playing Cards...");

        Debug.LogError("after");

        // Sends ActivateApp again every frame until the Facebook SDK reports it is initialized.
        while (!FB.IsInitialized)
        {
            Debug.LogError("FB");
            yield return new WaitForEndOfFrame();
            FB.ActivateApp();
        }

        BaseCanvas<ProgressLoadingOverlay>.Instance.SetProgress(0.5f, "Shuffling Playing Cards...");

        yield return new WaitForSeconds(1f);
        BaseCanvas<ProgressLoadingOverlay>.Instance.SetProgress(1f, "Shuffling Playing Cards...");
        // The age gate opens when no answer is stored or the stored answer is Underage, and
        // underage players also get the restricted game. PlayerPrefs.GetInt returns 0 for a
        // missing key.
        if (!PlayerPrefs.HasKey("AgePermitted") || PlayerPrefs.GetInt("AgePermitted") == (int)ValidationAge.Underage)
        {
            BaseCanvas<AgeRangeOverlay>.Instance.Open();
            if (PlayerPrefs.GetInt("AgePermitted") == (int)ValidationAge.Underage)
            {
                BaseCanvas<AgeRangeOverlay>.Instance.RestrictGame();
            }
        }
        // Loading pauses while the age overlay is active, so sign-in happens only after it closes.
        while (BaseCanvas<AgeRangeOverlay>.Exist() && BaseCanvas<AgeRangeOverlay>.Instance.gameObject.activeInHierarchy)
        {
            yield return new WaitForEndOfFrame();
        }



        // When auto-login is stored as 1, Init runs from the Facebook success or failure callback;
        // otherwise a guest login starts and Init runs at once.
        if (PlayerPrefs.GetInt("FacebookAutoLogin", 0) == 1)
        {
            MonoManager<FacebookMngr>.Instance.Init(true);
            FacebookMngr.facebookLoginSuccessCallback += Init;
            FacebookMngr.facebookLoginFailedCallback += Init;
        }
        else
        {
            MonoManager<CasinoServer>.Instance.GuestLogin();
            Init();
        }

    }

    /// <summary>
    /// Last loading step: it creates the prompt, confirmation and welcome overlays under this
    /// object and requests player statistics. It removes itself from the success callback so that a
    /// later Facebook login does not build the overlays again.
    /// </summary>
    public void Init()
    {
        FacebookMngr.facebookLoginSuccessCallback -= Init;
        BaseCanvas<PromptOverlay>.Create(transform);
        BaseCanvas<ConfirmationOverlay>.Create(transform);
        BaseCanvas<WelcomeOverlay>.Create(transform);
        MonoManager<PlayerDataManager>.Instance.GetStatistics();
    }

    void PlayWelcome()
    {
    }

    void StopVideo()
    {
    }

    public void ShowRenvoRia(bool show = true)
    {
    }

    void RefreshTimer()
    {
        // Called once per second by the InvokeRepeating set up in Start.
        MonoManager<PlayerDataManager>.Instance.RefreshTimer();
    }


    void OnApplicationQuit()
    {
        // do any saving right away
        MonoManager<PlayerDataManager>.Instance.SaveTime();
        DeltaDNA.Singleton<DeltaDNA.DDNA>.Instance.StopSDK();

        // Session length is rounded to two decimals of minutes, so 95 seconds gives 1.5833 and is
        // recorded as 1.58.
        TimeSpan gameDuration = DateTime.Now - startTime;
        MonoManager<DeltaDNAManager>.Instance.RecordSessionTime((float)Math.Round(gameDuration.TotalMinutes,2));
	}
	
	void OnApplicationPause(bool paused)
	{
    }

    void OnApplicationFocus(bool p_isFocused)
    {
        if (p_isFocused)
        {
            // Coming back five or more minutes after losing focus reloads scene 0 and starts
            // loading again, unless a Facebook login is in progress. For example, regaining focus
            // six minutes after an online focus loss triggers the reload.
            if (m_outOfFocusTime.AddMinutes(5.0) <= DateTime.Now)
            {
                if (!MonoManager<FacebookMngr>.Instance.bIsLoggingIn)
                {
                    SceneManager.LoadScene(0);
                    if (MonoManager<AdManager>.Instance != null)
                        MonoManager<AdManager>.Instance.RewardedAdClear();
                }
            }

            // Lobby and menu modes follow the device sleep setting, and every other mode keeps the
            // screen awake.
            if (Profile.GetGameMode() == GameMode.Standby ||
                Profile.GetGameMode() == GameMode.OtherGamesSubLobby ||
                Profile.GetGameMode() == GameMode.TableGamesSubLobby ||
                Profile.GetGameMode() == GameMode.BaccaratMenu ||
                Profile.GetGameMode() == GameMode.BingoMainMenu ||
                Profile.GetGameMode() == GameMode.BingoMenu ||
                Profile.GetGameMode() == GameMode.BlackJackMenu ||
                Profile.GetGameMode() == GameMode.CrapsMenu ||
                Profile.GetGameMode() == GameMode.DozerMenu ||
                Profile.GetGameMode() == GameMode.KenoMenu ||
                Profile.GetGameMode() == GameMode.RouletteMenu ||
                Profile.GetGameMode() == GameMode.SlotsMenu ||
                Profile.GetGameMode() == GameMode.VideoPokerMenu)
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
        }
        else
        {
            // The out-of-focus time is stamped only when online, so losing focus while offline
            // keeps the earlier stamp for the five-minute check.
            if (Tools.CheckForInternet())
            {
                m_outOfFocusTime = DateTime.Now;
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
        }
    }
}
