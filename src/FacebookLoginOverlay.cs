/*
 * Login choice overlay offering Facebook or guest login. On Awake it resets a stored counter and
 * asks the ban service about this device, and a banned device gets both buttons disabled. Closing
 * marks the player welcomed, sends the player to the tutorial or refreshes the lobby, then opens
 * the side menu. Accepting with internet hands off to the Facebook manager and destroys this
 * overlay, while declining logs the player in as a guest.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using System.Collections.Generic;
using FalconClient;

public class FacebookLoginOverlay : BaseBundledOverlay<FacebookLoginOverlay> {
    int FBCount = 0;
    [SerializeField]
  	private Button fbbtn;

    [SerializeField]
    private Button guestbtn;

    [SerializeField]
	private Animator animator;

    [SerializeField]
    private GameObject casinoHost;

    [SerializeField]
    private GameObject reallyPopup;


    private void Awake()
    {
        // The stored FBReset value is set to 0 and then read back, so FBCount always starts at 0.
        PlayerPrefs.SetInt ("FBReset", 0);
        FBCount = PlayerPrefs.GetInt ("FBReset");
        
        Falcon.Ban.CheckIfBanned (SystemInfo.deviceUniqueIdentifier,this.BanCallback);
    }


    /// <summary>
    /// Callback for the ban check; a "success" value of "1" means the device is banned.
    ///</summary>
    void BanCallback(FalconCallbackReturn p_ret)
    {
        // Only a successful callback is acted on; a missing or unreadable "success" value counts as
        // not banned.
        if (p_ret.GetCallbackType () == CallbackType.SUCCESS) {

            string result = "";
            try{
                result = p_ret.Get<string>("success");
            }catch{
                result = "0";
            }

			if (result == "1") 
            {

                // A banned device is flagged on the player data and both login buttons are locked,
                // leaving only the alert.
                MonoManager<PlayerDataManager>.Instance.isBan = true;
                fbbtn.interactable = false;
                guestbtn.interactable = false;
                BaseCanvas<PromptOverlay>.Instance.Open ("Alert", "Unable to log-in.\nYou are banned.");
			}
		}
	}

    public override void Open()
    {
        FBCount += 1;
        // The overlay is shown only when no Facebook session exists, but the login animation plays
        // either way.
        if (!FB.IsLoggedIn)
        {
            base.Open();
        }
        animator.Play ("FB_Login");

    }

	public override void Close()
	{
        base.Close();
        if (!MonoManager<PlayerDataManager>.Instance.bWelcomed)
            MonoManager<PlayerDataManager>.Instance.bWelcomed = true;
        Debug.LogError(MonoManager<PlayerDataManager>.Instance.TutorialDone);
        
		// Order of checks: an unfinished tutorial at level 1 opens the tutorial. Otherwise the
		// free spin button is refreshed, and on a login that is not the first the main menu's
		// app-link handling also runs.
		if(MonoManager<PlayerDataManager>.Instance.TutorialDone == false && MonoManager<PlayerDataManager>.Instance.Level == 1)
		{
			BaseCanvas<TutorialOverlay>.Instance.Open();
		}
        else if (MonoManager<PlayerDataManager>.Instance.FirstLogin)
        {
            BaseCanvas<TopBarHUD>.Instance.UpdateFreeSpin();
        }
		else
		{
            BaseCanvas<TopBarHUD>.Instance.UpdateFreeSpin();
            BaseBundledOverlay<MainMenuOverlay>.Instance.FBApplink();
            
		}
        BaseBundledOverlay<SideMenuOverlay>.Instance.Open();
	}

    public void OnClickAccept()
    {
        if (Tools.CheckForInternet())
        {
            BaseCanvas<LoadingOverlay>.Instance.Play(true, GameMode.Standby);
            MonoManager<FacebookMngr>.Instance.Init(true);
            s_instance = null;
            // Unity defers Destroy to the end of the frame, so reallyPopup can still be read
            // below.
            GameObject.Destroy(this.gameObject);

            // The tracked login type records whether reallyPopup was showing: Screen-2 if it was,
            // Screen-1 if not.
            if (reallyPopup.activeSelf)
            {
                var loginTypeFB = new Dictionary<string, string>();
                loginTypeFB.Add("LoginType", "Login with FB (Screen-2)");
                AppsFlyer.trackRichEvent("Player Login", loginTypeFB);
            }
            else
            {
                var loginTypeFB = new Dictionary<string, string>();
                loginTypeFB.Add("LoginType", "Login with FB (Screen-1)");
                AppsFlyer.trackRichEvent("Player Login", loginTypeFB);
            }
        }
        else
        {
            BaseCanvas<NoInternetOverlay>.Instance.Open();
        }
    }

    public void OnClickDecline()
    {
        var loginTypeGuest = new Dictionary<string, string>();
        loginTypeGuest.Add("LoginType", "Login as Guest");
        AppsFlyer.trackRichEvent("Player Login", loginTypeGuest);

        BaseBundledOverlay<MainMenuOverlay>.Instance.StartTimer();
        // Close does its routing and opens the side menu before the Facebook session is logged
        // out.
        Close();
        Facebook.Unity.FB.LogOut();
    }

    public void StartLobby()
    {
        BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
    }

    public void AlignCasinoHost()
    {
    }

}
