/*
 * Signs the player in and syncs their saved game by running a chain of requests one at a time. The
 * chain covers Facebook init and login or guest login, profile info, backend login through the
 * Falcon client, profile picture, login bonus, a data version check, then download or upload of
 * player data. Each step claims the single request slot with SendRequestType, starts
 * RequestCoroutine and makes an asynchronous call whose callback writes m_requestState and
 * sometimes m_callBackAction. The coroutine polls that state once a second and, on HasResult,
 * frees the slot and starts the next step chosen by m_requestType. A failure falls back to guest
 * login, and a timeout does the same or shows a no-internet overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using FalconClient;
using LitJson;
using UnityEngine;

#pragma warning disable 618

public class CasinoServer : MonoManager<CasinoServer>
{
	#region private members
	
	private System.Action m_loginSuccessCallback = null;
	private System.Action m_loginFailedCallback = null;
	/// <summary>
	/// Next step chosen by a callback rather than by request type. RequestCoroutine runs it after a
	/// FacebookInitilize request, then clears it, and after a data-version request, where it is
	/// left set.
	/// </summary>
	private System.Action m_callBackAction = null;

	/// <summary>
	/// Shared slot that gates every request. SendRequestType moves it from Empty to Inprogress,
	/// callbacks move it to HasResult, Failed or Timeout, and RequestCoroutine acts on it and
	/// returns it to Empty.
	/// </summary>
	private RequestState m_requestState = RequestState.Empty_RequestState;
	/// <summary>
	/// The request that holds the slot; RequestCoroutine switches on it to pick the follow-up step.
	/// </summary>
	private RequestType m_requestType = RequestType.Empty_Request;
	private ResultType m_resultType = ResultType.Null_ResultType;

	/// <summary>
	/// Profile and token carried from step to step. RequestInfoCallback fills it, or
	/// RequestGuestInfo creates it empty for guests. Its accessToken is set after backend login and
	/// reapplied to Falcon.CurrentUser before each later backend call.
	/// </summary>
	private UserInfo m_userInfo = null;

	private enum RequestState
	{
		Empty_RequestState,
		Inprogress_RequestState,
		HasResult_RequestState,
		Timeout_RequestState,
		Failed_RequestState
	}
	/// <summary>
	/// Member order matters: RequestTimeout treats FacebookLogin_Request through
	/// FalconFacebookLogin_Request as one range, so inserting or moving a member changes which
	/// timeouts fall back to guest login.
	/// </summary>
	private enum RequestType
	{
		Empty_Request,
		FacebookInitilize_Request,
        FacebookLogin_Request,
        FacebookInfo_Request,
        FalconFacebookLogin_Request,
        FacebookProfilePicture_Request,
        FacebookLoginBonus_Request,
        FalconValidateUserDataVersion_Request,
        FalconDownloadUserData_Request,
        FalconUploadUserData_Request,
        GuestLogin_Request,
        GuestInfo_Request,
    }
    private enum ResultType
    {
        Null_ResultType,
        CreateUser_ResultType,
        UpdateUser_ResultType
    }
    #endregion // private members

    #region Public Gameflows
    /// <summary>
    /// Makes sure a FacebookMngr exists and claims the slot, then subscribes to its login events
    /// before calling Init, so the outcome arrives through InitilizeFacebookSuccess or
    /// InitilizeFacebookFailed. If the slot is busy it returns before subscribing.
    /// </summary>
    public void InitializeFacebook()
    {
        if (!MonoManager<FacebookMngr>.Instance) FacebookMngr.Create(null);
		if (!SendRequestType(RequestType.FacebookInitilize_Request))
        {
            Debug.Log("Failed Send Request");
            return;
        }
        // Coroutines are started by name string so that StopCoroutine("RequestCoroutine")
        // elsewhere can stop them.
        StartCoroutine("RequestCoroutine");

		BaseCanvas<LoadingOverlay>.Instance.Play(true, GameMode.Standby);


		FacebookMngr.facebookLoginSuccessCallback	+= InitilizeFacebookSuccess;
		FacebookMngr.facebookLoginFailedCallback 	+= InitilizeFacebookFailed;

		MonoManager<FacebookMngr>.Instance.Init(true);
    }

    public void InitilizeFacebookSuccess()
    {
		// Unsubscribes first so a later login event does not run this again. It leaves Login for
		// RequestCoroutine to run once it sees HasResult under FacebookInitilize_Request.
		FacebookMngr.facebookLoginSuccessCallback 	-= InitilizeFacebookSuccess;
		FacebookMngr.facebookLoginFailedCallback 	-= InitilizeFacebookFailed;

		if (IsInProgressRequestState())
        {
            m_requestState = RequestState.HasResult_RequestState;
            m_callBackAction = Login;
        }
    }
    
    public void InitilizeFacebookFailed()
    {
		// Sets FailedRequest as the next step. While the request is still in progress the state
		// becomes HasResult here, so the direct GuestLogin below is refused by SendRequestType.
		// Guest login then starts when RequestCoroutine runs FailedRequest.
		FacebookMngr.facebookLoginSuccessCallback 	-= InitilizeFacebookSuccess;
		FacebookMngr.facebookLoginFailedCallback 	-= InitilizeFacebookFailed;

		if (IsInProgressRequestState())
        {
            m_requestState = RequestState.HasResult_RequestState;
            m_callBackAction = FailedRequest;
        }
        Debug.LogError("FACEBOOK FAIL GUEST LOGIN");
        GuestLogin();
    }
    
    /// <summary>
    /// Login user 
    /// </summary>
    public void Login()
    {
		// Claims FacebookLogin_Request and subscribes to the login events. Every outcome ends as
		// HasResult or Failed, after which RequestCoroutine moves on to RequestFacebookInfo or to
		// FailedRequest.
		BaseCanvas<LoadingOverlay>.Instance.Play(true, GameMode.Standby);
        if (!SendRequestType(RequestType.FacebookLogin_Request))
        {
            Debug.Log("Failed Send Request");
            return;
        }
        StartCoroutine("RequestCoroutine");
		
		
		FacebookMngr.facebookLoginSuccessCallback += FBLoginSuccesCallback;
        FacebookMngr.facebookLoginFailedCallback += FBLoginFailedCallback;

        // Auto login runs only when the stored flag is 1 (it defaults to 1 when absent) and a
        // token is cached. The refresh result lands in AccessTokenRefreshCallback; otherwise
        // FacebookMngr.Login reports through FBLoginSuccesCallback or FBLoginFailedCallback.
        if (PlayerPrefs.GetInt("FacebookAutoLogin", 1) == 1 && AccessToken.CurrentAccessToken != null)
        {

			FB.Mobile.RefreshCurrentAccessToken(AccessTokenRefreshCallback);
			Debug.LogError("Auto Login");
            DUtil.Log("used facebook id stored");
        }
        else
        {
            Debug.LogError("Not Auto Login");
            MonoManager<FacebookMngr>.Instance.Login();
        }
    }
    
    /// <summary>
    /// Guest login in server
    /// </summary>
    public void GuestLogin ()
    {
		// Claims GuestLogin_Request, then either resets local player data when no backend user
		// exists or destroys the current backend user.
		BaseCanvas<LoadingOverlay>.Instance.Play(true, GameMode.Standby);
        if (!SendRequestType(RequestType.GuestLogin_Request))
        {
            Debug.Log("Failed Send Request");
            return;
        }
        // StartCoroutine runs the coroutine up to its first one-second wait before returning, so
        // the state still reads Inprogress there. Setting HasResult below lets the next poll
        // continue with RequestGuestInfo.
        StartCoroutine("RequestCoroutine");

        if (Falcon.CurrentUser == null)
        {
            MonoManager<PlayerDataManager>.Instance.ResetPlayerData();
        }
        else
        {
            Falcon.DestroyCurrentUser();
        }

        // No asynchronous work is pending in this step, so it marks its own result at once.
        if (IsInProgressRequestState())
        {
            m_requestState = RequestState.HasResult_RequestState;
        }
    }

    /// <summary>
    /// Process for login Success
    /// </summary>
    public void FBLoginSuccesCallback()
    {
		// The success and failure handlers each unsubscribe both, so a single login event advances
		// the chain once. The state changes only while a request is in progress.
		FacebookMngr.facebookLoginSuccessCallback -= FBLoginSuccesCallback;
		FacebookMngr.facebookLoginFailedCallback -= FBLoginFailedCallback;

		Debug.Log("CasinoManger :: FBLoginSuccessCallback ");
        if (IsInProgressRequestState())
        {
			m_requestState = RequestState.HasResult_RequestState;
        }
    }

    /// <summary>
    /// Process login failed
    /// </summary>
    public void FBLoginFailedCallback()
    {
		FacebookMngr.facebookLoginSuccessCallback -= FBLoginSuccesCallback;
		FacebookMngr.facebookLoginFailedCallback -= FBLoginFailedCallback;

        Debug.Log("CasinoManger :: FBLoginFailedCallback ");
        if (IsInProgressRequestState())
        {
            // RequestCoroutine then calls FailedRequest, which falls back to guest login.
            m_requestState = RequestState.Failed_RequestState;
        }
	}

    /// <summary>
    /// Request Facebook Info like firstname lastname etc
    /// </summary>
    private void RequestFacebookInfo ()
    {
        // Claims FacebookInfo_Request and destroys any existing backend user, which
        // FalconLoginCallback later replaces with a FACEBOOK one. The profile request reports to
        // RequestInfoCallback.
        if (!SendRequestType(RequestType.FacebookInfo_Request))
        {
            Debug.Log("Failed Send Request");
            return;
        }
        StartCoroutine("RequestCoroutine");

        if (Falcon.CurrentUser != null)
        {
            Falcon.DestroyCurrentUser();
        }
        MonoManager<FacebookMngr>.Instance.RequestInfo(RequestInfoCallback);
    }
    private void RequestGuestInfo()
	{
        if (!SendRequestType(RequestType.GuestInfo_Request))
        {
            Debug.Log("Failed Send Request");
            return;
        }
        StartCoroutine("RequestCoroutine");
        Debug.LogError("GUEST LOGIN");

        // Blank UserInfo that RequestGuestInfoCallback fills with the token and first name
        // returned by the guest login.
        m_userInfo = new UserInfo();

        Falcon.User.LoginAsGuest(RequestGuestInfoCallback);
    }

    /// <summary>
    /// Logut Play and reset player data value
    /// </summary>
    public void Logout ()
    {
        // Signs out of Facebook, clears the linked id, name and local data, refreshes the menu and
        // top-bar displays, then starts the guest login chain.
        BaseCanvas<LoadingOverlay>.Instance.Play(true, GameMode.Standby);
        MonoManager<FacebookMngr>.Instance.Logout();
        
        MonoManager<PlayerDataManager>.Instance.LinkFacebookID(string.Empty);
        MonoManager<PlayerDataManager>.Instance.SetPlayerName(String.Empty);
        MonoManager<PlayerDataManager>.Instance.ResetPlayerData();

        BaseBundledOverlay<MainMenuOverlay>.Instance.UpdateUserUI();
        BaseBundledOverlay<MainMenuOverlay>.Instance.UpdateAvatar(string.Empty, false);
        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
        BaseCanvas<TopBarHUD>.Instance.UpdateExperience();
        BaseCanvas<TopBarHUD>.Instance.UpdateDiamonds();


        GuestLogin ();
    }
    private void DelayCloseGenericOverlay()
    {
        BaseCanvas<LoadingOverlay>.Instance.Play(true, GameMode.Standby);
    }
    #endregion // Public Gameflows

    #region Private callbacks
    /// <summary>
    /// Process Request facebook data info
    /// </summary>
    /// <param name="p_result">Request result in Json data</param>
    private void RequestInfoCallback(IResult p_result)
    {
        // Results are applied only while a request is in progress; the request type is not
        // checked.
        if (IsInProgressRequestState())
        {
            if (string.IsNullOrEmpty(p_result.Error))
            {
                string info = p_result.RawResult;
                Debug.Log("Success Request Info: " + info);

                JsonData json_data = LitJson.JsonMapper.ToObject(p_result.RawResult);
                String email = String.Empty;
                // email is optional in the reply and stays empty when absent, while id,
                // first_name, last_name and gender are read without such a check.
                if (json_data.Keys.Contains("email"))
                    email = json_data["email"].ToString();
                m_userInfo = new UserInfo(json_data["id"].ToString(), json_data["first_name"].ToString(), json_data["last_name"].ToString(), json_data["gender"].ToString(), email, string.Empty);
                MonoManager<DeltaDNAManager>.Instance.UpdateEmail(email);
                Debug.Log("name:" + m_userInfo.firstName + " " + m_userInfo.lastName + " facebookID:" + m_userInfo.facebookID);
                MonoManager<DeltaDNAManager>.Instance.SocialConnect(json_data["id"].ToString(), "Default", "Default", 0);
                // Setting the flag to 1 makes the next Login try the cached-token refresh first.
                PlayerPrefs.SetInt("FacebookAutoLogin", 1);
                m_requestState = RequestState.HasResult_RequestState;
            }
            else
            {
                // The Failed state sends RequestCoroutine to FailedRequest. The FacebookInfo case
                // that reads errorMessage is therefore not reached on this path.
                m_userInfo = new UserInfo();
                Debug.Log("NO INFO " + p_result.Error);
                Debug.Log("Raw Result " + p_result.RawResult);
				m_userInfo.errorMessage = "Error: " + p_result.Error + " || Raw Result:" + p_result.RawResult;
                m_requestState = RequestState.Failed_RequestState;
            }
        }
    }
    private void RequestGuestInfoCallback(FalconCallbackReturn dict)
    {
        // Unlike the other backend callbacks, this one writes the state without checking for an
        // in-progress request. On success it creates a GUEST backend user and copies the token, id
        // and profile fields into it. facebook_id, email and last_name come from the blank
        // UserInfo made in RequestGuestInfo.
        if (dict.GetCallbackType() == CallbackType.SUCCESS)
        {
            if (dict.HasError())
            {
                m_requestState = RequestState.Failed_RequestState;
            }
            else
            {
                foreach (var pair in dict)
                {
                    if (pair.Key == "token") continue;
                    Debug.LogError(pair.Key + " " + pair.Value);
                }

                // token, first_name and id are read from the reply without key checks.
                m_userInfo.accessToken = dict["token"].ToString();
                m_userInfo.firstName = dict["first_name"].ToString();
                Falcon.CreateCurrentUser(FalconCurrentUserType.GUEST);
                Falcon.CurrentUser.SetToken(m_userInfo.accessToken);
                Falcon.CurrentUser.SetField("token", m_userInfo.accessToken);
                Falcon.CurrentUser.SetField("id", dict["id"]);
                Falcon.CurrentUser.SetField("facebook_id", m_userInfo.facebookID);
                Falcon.CurrentUser.SetField("first_name", dict["first_name"].ToString());
                Falcon.CurrentUser.SetField("email", m_userInfo.email);
                Falcon.CurrentUser.SetField("last_name", m_userInfo.lastName);
                MonoManager<PlayerDataManager>.Instance.SetPlayerName(m_userInfo.firstName);

                m_requestState = RequestState.HasResult_RequestState;
                Debug.LogError("====GUEST LOGIN SUCCESS " + m_userInfo.facebookID + " " + dict["id"].ToString());
				MonoManager<PlayerDataManager>.Instance.GetUserId = dict["id"].ToString();
            }
        }
        else if (dict.GetCallbackType() == CallbackType.FAIL)
        {
            m_requestState = RequestState.Failed_RequestState;
        }
        else if (dict.GetCallbackType() == CallbackType.TIMEOUT)
        {
            m_requestState = RequestState.Failed_RequestState;
        }
    }

    /// <summary>
    /// Login to server using facebook account
    /// </summary>
    private void FalconFacebookLogin()
    {
        if (!SendRequestType(RequestType.FalconFacebookLogin_Request))
        {
            Debug.Log("Failed Send Request");
            return;
        }
        StartCoroutine("RequestCoroutine");

        DUtil.Log("Falcon Facebook Login");

		// Expiry is sent in the "u" format, the universal sortable pattern ending in Z.
		var loTime = MonoManager<FacebookMngr>.Instance.GetAccessToken().ExpirationTime;

		Debug.LogFormat("CasinoManager::FalconFacebookLogin AppID: {0}\nFB ID: {1}\nExp time: {2}", 
			ulong.Parse(MonoManager<FacebookMngr>.Instance.GetAppID()),
			ulong.Parse(m_userInfo.facebookID),
			loTime.ToString("u"));

		// Both ids must be numeric strings, since ulong.Parse throws on anything else. The reply
		// is handled by FalconLoginCallback.
		Falcon.User.LoginUsingFacebook(
			ulong.Parse(MonoManager<FacebookMngr>.Instance.GetAppID()),
			ulong.Parse(m_userInfo.facebookID),
			m_userInfo.firstName,
			m_userInfo.lastName,
			MonoManager<FacebookMngr>.Instance.AccessToken(),
			loTime.ToString("u"),
			FalconLoginCallback);



    }
    
    #region Request Image Profile
    /// <summary>
    /// Send Request profile picture from Facebook Api
    /// </summary>
    private void SendProfilePicRequest()
    {
        if (!SendRequestType(RequestType.FacebookProfilePicture_Request))
        {
            Debug.Log("Failed Send Request");
            return;
        }
        StartCoroutine("RequestCoroutine");

        // Asks for the large picture; DownloadProfilePic reads the reply along picture.data.url.
        string param = "me?fields=picture.type(large)";
		FacebookMngr.Send(param, HttpMethod.GET, DownloadProfilePic);
    }
    /// <summary>
    /// Request Image facebook data info
    /// </summary>
    /// <param name="p_result">Request result in Json data</param>
    private void DownloadProfilePic(IResult p_result)
    {
        // The reply is parsed even when Error is set. The url becomes both the default and the
        // current avatar, and the Facebook id is linked. The player name is set from a saved
        // "ChangedName" preference if present, otherwise from the Facebook first name.
        if (IsInProgressRequestState())
        {
            if (!string.IsNullOrEmpty(p_result.Error))
            {
                string info = p_result.RawResult;
                DUtil.Log("Info: " + info);
            }
            DUtil.Log("Image IResult : " + p_result.RawResult);

            JsonData json_data = LitJson.JsonMapper.ToObject(p_result.RawResult);
            JsonData picturedata = json_data["picture"];
            JsonData urldata = picturedata["data"];
            bool isSilhouette = bool.Parse(urldata["is_silhouette"].ToString());
            MonoManager<PlayerDataManager>.Instance.DefaultAvatar = urldata["url"].ToString();
            Debug.LogError("DEFAULT AVATAR: " + MonoManager<PlayerDataManager>.Instance.DefaultAvatar);
            MonoManager<PlayerDataManager>.Instance.Avatar = urldata["url"].ToString();
            Debug.LogError("Setting name: " + m_userInfo.firstName);
            MonoManager<PlayerDataManager>.Instance.LinkFacebookID(m_userInfo.facebookID);


            // A name the player changed, kept in PlayerPrefs, takes precedence over the Facebook
            // first name.
            if (PlayerPrefs.HasKey("ChangedName"))
            {
                MonoManager<PlayerDataManager>.Instance.SetPlayerName(PlayerPrefs.GetString("ChangedName"));
            }
            else
            {
                MonoManager<PlayerDataManager>.Instance.SetPlayerName(m_userInfo.firstName);
            }
            
            m_requestState = RequestState.HasResult_RequestState;
        }
		
    }
    #endregion
    
    #region Facebook bonus
    /// <summary>
    /// Request server data if Facebook Login Bonus was already claimed
    /// </summary>
    public void FacebookLoginBonusRequest()
    {
        // Reapplies the stored token to Falcon.CurrentUser, which must already exist from
        // FalconLoginCallback, then asks whether the bonus was claimed; the reply goes to
        // FacebookLoginBonusCallback.
        if (!SendRequestType(RequestType.FacebookLoginBonus_Request))
        {
            Debug.Log("Failed Send Request");
            return;
        }
        StartCoroutine("RequestCoroutine");
        
        DUtil.Log("Check Server if FB Login Bonus was already claimed");
        Falcon.CurrentUser.SetToken(m_userInfo.accessToken);
        Falcon.UserSetting.LoadFBLoginBonus(FacebookLoginBonusCallback);
	}
    #endregion // Facebook bonus

    #region User Data Validation

    public void ValidateDataVersion()
    {
		Debug.LogError("Validating");
		// Reached after GuestInfo on the guest path and after the login bonus on the Facebook
		// path. The reply lets UserDataValidationCallback pick UploadUserData or DownloadUserData
		// as m_callBackAction, which RequestCoroutine then runs.
		BaseCanvas<LoadingOverlay>.Instance.Play(true, GameMode.Standby);
        if (!SendRequestType(RequestType.FalconValidateUserDataVersion_Request))
        {
            Debug.Log("Failed Send Request");
            return;
        }
        StartCoroutine("RequestCoroutine");
        
        DUtil.Log("Falcon Check Data validation Request");
        Falcon.CurrentUser.SetToken(m_userInfo.accessToken);
        Falcon.UserSetting.LoadDataVersion(UserDataValidationCallback);
    }
    #endregion // User Data Validation

    #region Aweber

    public void SaveEmailAweber()
    {
        // Saves m_userInfo.email only when the backend user already has an email field. It runs
        // right after ValidateDataVersion is sent, not after its reply.
        if (Falcon.CurrentUser.HasKey("email"))
        {
            Falcon.User.SaveField("email", m_userInfo.email);
        }
    }
    #endregion

    #region User Data Saving
    /// <summary>
    /// Claims FalconDownloadUserData_Request and loads saved data into DownloadUserDataCallback.
    /// When Facebook is logged in it also refetches the profile picture under the same slot, and
    /// whichever of DownloadProfilePic and DownloadUserDataCallback runs first while the request is
    /// in progress sets HasResult.
    /// </summary>
    private void DownloadUserData()
    {
        if (!SendRequestType(RequestType.FalconDownloadUserData_Request))
        {
            Debug.Log("Failed Send Request");
            return;
        }
        StartCoroutine("RequestCoroutine");
        
        DUtil.Log("DownloadUserData Request");
        Falcon.CurrentUser.SetToken(m_userInfo.accessToken);
		Falcon.UserSetting.Load(DownloadUserDataCallback);
        if (FB.IsLoggedIn)
        {
            FacebookMngr.Send("me?fields=picture.type(large)", HttpMethod.GET, DownloadProfilePic);
        }
    }
    private void UploadUserData()
    {
        // Runs only when a backend user exists. It prepares and versions local data through
        // PlayerDataManager, restores the default avatar and first name, and marks its own result
        // at once. The game-start coroutine begins here, and RequestCoroutine's upload case then
        // frees the slot.
        if (Falcon.CurrentUser != null)
        {
            if (!SendRequestType(RequestType.FalconUploadUserData_Request))
            {
                Debug.Log("Failed Send Request");
                return;
            }
            MonoManager<PlayerDataManager>.Instance.FbLoginUpload();
            MonoManager<PlayerDataManager>.Instance.updateDataVersion();
            StartCoroutine("RequestCoroutine");

            DUtil.Log("UploadUserData Request");
            MonoManager<PlayerDataManager>.Instance.Avatar = MonoManager<PlayerDataManager>.Instance.DefaultAvatar;
            MonoManager<PlayerDataManager>.Instance.SetPlayerName(m_userInfo.firstName);
      
            m_requestState = RequestState.HasResult_RequestState;
            StartCoroutine(MonoManager<PlayerDataManager>.Instance.StartGame());
        }
    }
    public void UploadLocalData(string p_log)
    {
        DUtil.Log("upload local data");
        if (Falcon.CurrentUser != null)
        {
        }
	}
    /// <summary>
    /// Only logs the outcome and, unlike UploadUserDataCallback, never touches the request state.
    /// </summary>
    private void UploadUserDataCallback2(FalconCallbackReturn dict)
    {   
        if (dict.GetCallbackType() == CallbackType.SUCCESS)
        {
            if (dict.HasError())
            {
                DUtil.Log(" UploadUserDataCallback Error found in JSON: " + dict.GetError());
            }
            else
            {
                DUtil.Log(" UploadUserDataCallback:: Upload Success");
            }
        }
        else if (dict.GetCallbackType() == CallbackType.FAIL)
        {
            Falcon.Log("UploadUserDataCallback :: RequestCallback - Failed ");
        }
        else if (dict.GetCallbackType() == CallbackType.TIMEOUT)
        {
            Falcon.Log("UploadUserDataCallback::RequestCallback - Timout");
        }
    }
    #endregion

    /// <summary>
    /// Parses a fixed sample reply along the same picture.data.url path that DownloadProfilePic
    /// reads, and logs the url.
    /// </summary>
    private void ExtractingData()
    {
        string stringJson = @"{""picture"":{""data"":{""is_silhouette"":false,""url"":""https:\/\/profile-pictures.example\/sample\/p50x50\/sample_avatar.jpg""}},""id"":""100000000000001""}";
        JsonData json_data = LitJson.JsonMapper.ToObject(stringJson);

        JsonData picturedata = json_data["picture"];
        JsonData urldata = picturedata["data"];
        DUtil.Log("URL:" + urldata["url"].ToString());
    }
    #endregion

    #region Private Game Flow Method
    /// <summary>
    /// Only one request can be in flight at a time. A new one is accepted only from
    /// Empty_RequestState. Otherwise the call returns false and callers return without starting a
    /// coroutine. The result is true only when this call started the request.
    /// </summary>
    private bool SendRequestType(RequestType p_requestType)
    {
        // isBlocked starts true, so any state other than Empty keeps it blocked. For example, a
        // second Login while FacebookInfo_Request is in progress logs the block and returns false.
        bool isBlocked = true;
        Debug.Log("Before Request SendRequest RS:" + m_requestState);
        if (m_requestState == RequestState.Empty_RequestState)
        {
            m_requestState = RequestState.Inprogress_RequestState;
            m_requestType = p_requestType;
            isBlocked = false;
        }
        Debug.Log("SendRequest RS:" + m_requestState + " RequestType" + p_requestType + " IsRequestEmpty:" + isBlocked);
        if (isBlocked)
        {
            Debug.LogError("Request state was blocked because the current state is " + m_requestState);
        }
        return !isBlocked;
    }
    /// <summary>
    /// Frees the slot so the next step's SendRequestType can claim it. Each RequestCoroutine case
    /// that starts a follow-up calls this first, since otherwise the follow-up would be blocked.
    /// </summary>
    private void ResetRequestStateAndType()
    {
        Debug.Log("ResetRequestStateAndType Request State:" + m_requestState + " Request Type:" + m_requestType);
        m_requestState = RequestState.Empty_RequestState;
        m_requestType = RequestType.Empty_Request;
        m_resultType = ResultType.Null_ResultType;

    }
    private bool IsInProgressRequestState()
    {
        if (m_requestState == RequestState.Inprogress_RequestState)
        {
            return true;
        }
        return false;
    }

    private IEnumerator RequestCoroutine()
    {
        // Counts polls, not elapsed time. Each loop pass decrements once and then waits a second,
        // so from 300 it reaches 0 on the 300th pass, about 299 seconds after start, and
        // RequestTimeout runs then.
        float timeOutCounter = 300f;
        while (m_requestState == RequestState.Inprogress_RequestState && timeOutCounter >= 0)
        {
            timeOutCounter--;
            Debug.Log(timeOutCounter);
            if (timeOutCounter == 0)
            {
                RequestTimeout();
                StopCoroutine("RequestCoroutine");
            }
            yield return new WaitForSeconds(1);
        }

        // Reached once the state leaves Inprogress; HasResult dispatches on m_requestType to the
        // next step.
        if (m_requestState == RequestState.HasResult_RequestState)
        {
            Debug.Log("Stop Coroutine RequestType:" + m_requestType + " ResultType:" + m_resultType);
            // The stop is issued before the switch, so a RequestCoroutine started by the next step
            // is not caught by it.
            StopCoroutine("RequestCoroutine");

            switch (m_requestType)
            {
                // Runs the step chosen by the init callback, which is Login on success, then
                // clears it so it cannot run twice.
                case RequestType.FacebookInitilize_Request:
                    {
                        ResetRequestStateAndType();
                        if (m_callBackAction != null)
                        {
							m_callBackAction();
							m_callBackAction = null;
                        }
                    }
                    break;
                
                case RequestType.FacebookLogin_Request:
                    {
                        ResetRequestStateAndType();
                        RequestFacebookInfo();
                    }
                    break;
                    
                case RequestType.GuestLogin_Request:
                    {
                        ResetRequestStateAndType();
                        RequestGuestInfo();
                    }
                    break;
                    
                case RequestType.FacebookInfo_Request:
                    {
                        // A non-null errorMessage ends the chain here with only a log; otherwise
                        // the backend login starts.
                        ResetRequestStateAndType();
                        if (m_userInfo.errorMessage != null)
                        {
                            DUtil.LogError(m_userInfo.errorMessage);
                        }
                        else
                        {
							FalconFacebookLogin();
                        }
                    }
                    break;
                    
                case RequestType.GuestInfo_Request:
                    {
						ResetRequestStateAndType();
						ValidateDataVersion();
					}
                    break;
                    
                case RequestType.FalconFacebookLogin_Request:
                    {
                        ResetRequestStateAndType();
                        SendProfilePicRequest();
                    }
                    break;
                    
                case RequestType.FacebookProfilePicture_Request:
                    {
                        ResetRequestStateAndType();
                        FacebookLoginBonusRequest();
                    }
                    break;
                    
                case RequestType.FacebookLoginBonus_Request:
                    {
                        ResetRequestStateAndType();
                        // The Facebook path joins the guest path at the version check.
                        ValidateDataVersion();

                        SaveEmailAweber();
                    }
                    break;
                    
                case RequestType.FalconValidateUserDataVersion_Request:
                    {
                        // Runs UploadUserData or DownloadUserData as chosen by
                        // UserDataValidationCallback; the action is left set afterwards.
                        ResetRequestStateAndType();
                        if (m_callBackAction != null)
                        {
                            m_callBackAction();
                        }
                    }
                    break;
                    
                case RequestType.FalconDownloadUserData_Request:
                    {
                        ResetRequestStateAndType();
                    }
                    break;
                    
                case RequestType.FalconUploadUserData_Request:
                    {
                        // Unlike the other cases, the work here runs before the slot is freed.
                        MonoManager<PlayerDataManager>.Instance.StartGame();
                        ResetRequestStateAndType();
                    }
                    break;
            }
        }
        
        // Failed_RequestState falls back to guest login here. Timeout_RequestState set by a
        // Falcon callback is handled by RequestTimeout, so the state does not stay at Timeout.
        if (m_requestState == RequestState.Failed_RequestState)
        {
            Debug.Log("Stop Coroutine RequestType:" + m_requestType + " ResultType:" + m_resultType);
            FailedRequest();
        }
        else if (m_requestState == RequestState.Timeout_RequestState)
        {
            RequestTimeout();
        }
    }
    #endregion // Private Game Flow Method

    #region Falcon Callback
    private void FalconLoginCallback(FalconCallbackReturn dict)
    {
        // On success it creates a FACEBOOK backend user, keeps the returned token in m_userInfo
        // for later calls, and copies the id and profile fields into the user. An error or FAIL
        // sets Failed and TIMEOUT sets Timeout, each only while a request is in progress.
        if (dict.GetCallbackType() == CallbackType.SUCCESS)
        {
            if (dict.HasError())
            {
                DUtil.Log("Error found in JSON: " + dict.GetError());
                if (IsInProgressRequestState())
                {
                    m_requestState = RequestState.Failed_RequestState;
                }
            }
            else
            {
                if (IsInProgressRequestState())
                {
					m_userInfo.accessToken = dict["token"].ToString();
					Falcon.CreateCurrentUser(FalconCurrentUserType.FACEBOOK);
                    Falcon.CurrentUser.SetField("id", dict["id"]);
                    Falcon.CurrentUser.SetField("facebook_id", m_userInfo.facebookID);
                    Falcon.CurrentUser.SetField("first_name", m_userInfo.firstName);
                    MonoManager<PlayerDataManager>.Instance.GetUserId = dict["id"].ToString();
					Falcon.CurrentUser.SetField("email", m_userInfo.email);
                    Falcon.CurrentUser.SetField("last_name", m_userInfo.lastName);
                    m_requestState = RequestState.HasResult_RequestState;
                }
            }
        }
        else if (dict.GetCallbackType() == CallbackType.FAIL)
        {
            Falcon.Log("RequestCallback - Failed ");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.Failed_RequestState;
            }
        }
        else if (dict.GetCallbackType() == CallbackType.TIMEOUT)
        {
            Falcon.Log("RequestCallback - Timout");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.Timeout_RequestState;
            }
        }
    }

    private void FacebookLoginBonusCallback(FalconCallbackReturn dict)
    {
        // Grants the bonus when the server reports it unclaimed. A present-and-false tag and a
        // missing tag both claim it, add 5,000,000 coins and restore the default avatar, and the
        // missing-tag path also sets the "loginfb" preference. A true value changes nothing, and
        // bool.Parse accepts only "True" or "False", in any case.
        if (dict.GetCallbackType() == CallbackType.SUCCESS)
        {
            if (dict.HasError())
            {
                DUtil.Log("Error found in JSON: " + dict.GetError());
                if (IsInProgressRequestState())
                {
                    m_requestState = RequestState.Failed_RequestState;
                }
            }
            else
            {
                if (IsInProgressRequestState())
                {
                    if (dict.ContainsKey(MonoManager<PlayerDataManager>.Instance.GetFBLoginBonusTag()))
                    {
                        bool value = bool.Parse(dict[MonoManager<PlayerDataManager>.Instance.GetFBLoginBonusTag()].ToString());
                        DUtil.Log("Value : " + value);
                        if (!value)
                        {
                            Debug.LogError("fbLogin1");
                            MonoManager<PlayerDataManager>.Instance.FBLoginBonusClaim();
                            MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(5000000ul, "Facebook Login Bonus");
                            MonoManager<PlayerDataManager>.Instance.Avatar = MonoManager<PlayerDataManager>.Instance.DefaultAvatar;
                        }
                    }
                    else
                    {
                        DUtil.Log("No Data here ======== ");
                        MonoManager<PlayerDataManager>.Instance.FBLoginBonusClaim();
                        PlayerPrefs.SetInt("loginfb", 1);
                        Debug.LogError("fbLogin1");
                        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(5000000ul, "Facebook Login Bonus");
                        MonoManager<PlayerDataManager>.Instance.Avatar = MonoManager<PlayerDataManager>.Instance.DefaultAvatar;
                    }
                    m_requestState = RequestState.HasResult_RequestState;
                }
            }
        }
        else if (dict.GetCallbackType() == CallbackType.FAIL)
        {
            Falcon.Log("RequestCallback - Failed ");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.Failed_RequestState;
            }
        }
        else if (dict.GetCallbackType() == CallbackType.TIMEOUT)
        {
            Falcon.Log("RequestCallback - Timout");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.Timeout_RequestState;
            }
        }
    }

    private void UserDataValidationCallback(FalconCallbackReturn dict)
    {
        DUtil.Log("UserDataValidation Callback");
        // Picks the next data step from the server's version value. No value leads to
        // UploadUserData, and any value leads to DownloadUserData, with ResetDataCycleAndSave run
        // first when DidDataVersionCycle is set. For example, server 3 with local 5 and server 5
        // with local 5 both download.
        if (dict.GetCallbackType() == CallbackType.SUCCESS)
        {
            if (dict.HasError())
            {
                DUtil.Log("Error found in JSON: " + dict.GetError());
                if (IsInProgressRequestState())
                {
                    m_requestState = RequestState.Failed_RequestState;
                }
            }
            else
            {
                if (IsInProgressRequestState())
                {
                    if (!dict.ContainsKey(MonoManager<PlayerDataManager>.Instance.GetDataVersionValueTag()))
                    {
                        m_callBackAction = UploadUserData;
                    }
                    else
                    {
						// int.Parse throws if the stored value is not an integer.
						int value = int.Parse(dict[MonoManager<PlayerDataManager>.Instance.GetDataVersionValueTag()].ToString());
						if (value < MonoManager<PlayerDataManager>.Instance.DataVersion)
                        {
                            m_callBackAction = DownloadUserData;
                        }
						else
                        {
							if (MonoManager<PlayerDataManager>.Instance.DidDataVersionCycle)
							{
								MonoManager<PlayerDataManager>.Instance.ResetDataCycleAndSave();
								m_callBackAction = DownloadUserData;
							}
							else
							{
								m_callBackAction = DownloadUserData;
							}
						}
                    }
                    m_requestState = RequestState.HasResult_RequestState;
                }
            }
        }
        else if (dict.GetCallbackType() == CallbackType.FAIL)
        {
            Falcon.Log("RequestCallback - Failed ");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.Failed_RequestState;
            }
        }
        else if (dict.GetCallbackType() == CallbackType.TIMEOUT)
        {
            Falcon.Log("RequestCallback - Timout");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.Timeout_RequestState;
            }
        }
    }

    private void DownloadUserDataCallback(FalconCallbackReturn dict)
    {
        // The reply goes to ExtractDownloadUserData even when no request is in progress; only the
        // state change is gated.
        if (dict.GetCallbackType() == CallbackType.SUCCESS)
        {
            if (dict.HasError())
            {
                DUtil.Log("Error found in JSON: " + dict.GetError());
                if (IsInProgressRequestState())
                {
                    m_requestState = RequestState.Failed_RequestState;
                }
            }
            else
            {
                MonoManager<PlayerDataManager>.Instance.ExtractDownloadUserData(dict);
                if (IsInProgressRequestState())
                {
                    m_requestState = RequestState.HasResult_RequestState;
                }
            }
        }
        else if (dict.GetCallbackType() == CallbackType.FAIL)
        {
            Falcon.Log("RequestCallback - Failed ");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.Failed_RequestState;
            }
        }
        else if (dict.GetCallbackType() == CallbackType.TIMEOUT)
        {
            Falcon.Log("RequestCallback - Timout");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.Timeout_RequestState;
            }
        }
    }

    private void UploadUserDataCallback(FalconCallbackReturn dict)
    {
        // Same state handling as the other backend callbacks, with a log on success.
        if (dict.GetCallbackType() == CallbackType.SUCCESS)
        {
            if (dict.HasError())
            {
                DUtil.Log("Error found in JSON: " + dict.GetError());
                if (IsInProgressRequestState())
                {
                    m_requestState = RequestState.Failed_RequestState;
                }
            }
            else
            {
                DUtil.Log("Upload Success");
                if (IsInProgressRequestState())
                {
                    m_requestState = RequestState.HasResult_RequestState;
                }
            }
        }
        else if (dict.GetCallbackType() == CallbackType.FAIL)
        {
            Falcon.Log("RequestCallback - Failed ");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.Failed_RequestState;
            }
        }
        else if (dict.GetCallbackType() == CallbackType.TIMEOUT)
        {
            Falcon.Log("RequestCallback - Timout");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.Timeout_RequestState;
            }
        }
    }
    #endregion // Falcon Callback

    #region private Event

    /// <summary>
    /// process failed Request
    /// </summary>
    private void FailedRequest()
    {
        // Stops polling and frees the slot before GuestLogin, which needs Empty to claim it. It
        // runs on any Failed result and on timeouts in the login range.
        Debug.LogError("FAILED LOGIN");
        StopCoroutine("RequestCoroutine");
        ResetRequestStateAndType();

        GuestLogin();
	}

    /// <summary>
    /// Process Request timeout
    /// </summary>
    private void RequestTimeout()
    {
        Debug.LogError("Request Timeout");
        // By enum order this range is FacebookLogin_Request, FacebookInfo_Request and
        // FalconFacebookLogin_Request, and those fall back to guest login. Any other type, such as
        // FacebookProfilePicture_Request, frees the slot and shows the no-internet overlay.
        if (m_requestType >= RequestType.FacebookLogin_Request &&
            m_requestType <= RequestType.FalconFacebookLogin_Request)
        {
            FailedRequest();
        }
        else
        {
            // The reset right after this overwrites Timeout, so the slot ends Empty.
            m_requestState = RequestState.Timeout_RequestState;
            ResetRequestStateAndType();

            BaseCanvas<LoadingOverlay>.Instance.Close();
            BaseCanvas<NoInternetOverlay>.Instance.Open();
        }
    }

    /// <summary>
    /// Process Facebook login result
    /// </summary>
    private void LoginSuccessful()
    {
        BaseCanvas<PromptOverlay>.Instance.Open("Golden Reel Games!", "Login Successful");
    }

    #endregion // private Event

    #region Token Facebook
    private void AccessTokenRefreshCallback(IAccessTokenRefreshResult result)
    {
        // On success it unsubscribes the login handlers and marks the result as
        // FBLoginSuccesCallback would. On error it falls back to FacebookMngr.Login, which reports
        // through the handlers that are still subscribed.
        if (string.IsNullOrEmpty(result.Error))
        {
			FacebookMngr.facebookLoginSuccessCallback -= FBLoginSuccesCallback;
			FacebookMngr.facebookLoginFailedCallback -= FBLoginFailedCallback;

			Debug.Log("Access token refreshed");
            if (IsInProgressRequestState())
            {
                m_requestState = RequestState.HasResult_RequestState;
            }
        }
        else
        {
            Debug.LogError(result.RawResult);
            MonoManager<FacebookMngr>.Instance.Login();
        }
    }
    #endregion
}
