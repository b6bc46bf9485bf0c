using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook sign-in. Init(true) initializes the SDK and then signs in through CasinoServer.Login,
/// which logs in to Facebook here and then into the game server (Falcon.User.LoginUsingFacebook
/// with this app id and token). The static callbacks report the Facebook login's outcome.
/// </summary>
public class FacebookMngr : MonoManager<FacebookMngr>
{
    #region Callbacks
    /// <summary>
    /// Raised when the Facebook login went through.
    /// </summary>
    public static event Action facebookLoginSuccessCallback;

    /// <summary>
    /// Raised when the Facebook login failed or was cancelled.
    /// </summary>
    public static event Action facebookLoginFailedCallback;
    #endregion

    /// <summary>
    /// The game's Facebook app id, as registered with Facebook.
    /// </summary>
    private const string APP_ID = "100000000000000";

    private const string AUTO_LOGIN_TAG = "FacebookAutoLogin";
    private const string INFO_QUERY = "me?fields=id,first_name,last_name,gender,email";

    private static readonly List<string> READ_PERMISSIONS = new List<string>() { "public_profile", "email", "user_friends" };

    /// <summary>
    /// True while the Facebook login dialog is up, when the game loses focus to it.
    /// </summary>
    public bool bIsLoggingIn;

    #region Sign-in
    /// <summary>
    /// Initializes the Facebook SDK (once) and, with p_login, signs the player in when it is ready.
    /// </summary>
    public void Init(bool p_login)
    {
        if (FB.IsInitialized)
        {
            OnInitComplete(p_login);
        }
        else
        {
            FB.Init(() => OnInitComplete(p_login));
        }
    }

    private void OnInitComplete(bool p_login)
    {
        FB.ActivateApp();
        if (p_login)
        {
            MonoManager<CasinoServer>.Instance.Login();
        }
    }

    /// <summary>
    /// Opens the Facebook login; its answer raises facebookLoginSuccessCallback or
    /// facebookLoginFailedCallback.
    /// </summary>
    public void Login()
    {
        bIsLoggingIn = true;
        FB.LogInWithReadPermissions(READ_PERMISSIONS, OnLoginResult);
    }

    private void OnLoginResult(ILoginResult p_result)
    {
        bIsLoggingIn = false;

        if (string.IsNullOrEmpty(p_result.Error) && !p_result.Cancelled && FB.IsLoggedIn)
        {
            if (facebookLoginSuccessCallback != null)
            {
                facebookLoginSuccessCallback();
            }
        }
        else
        {
            if (facebookLoginFailedCallback != null)
            {
                facebookLoginFailedCallback();
            }
        }
    }

    /// <summary>
    /// Logs out of Facebook; the next start signs in as guest instead of with Facebook.
    /// </summary>
    public void Logout()
    {
        FB.LogOut();
        PlayerPrefs.SetInt(AUTO_LOGIN_TAG, 0);
    }
    #endregion

    #region Graph
    /// <summary>
    /// Asks Facebook for the player's id, names, gender and e-mail.
    /// </summary>
    public void RequestInfo(Action<IResult> p_callback)
    {
        Send(INFO_QUERY, HttpMethod.GET, p_callback);
    }

    /// <summary>
    /// A Graph API call; p_callback gets the answer.
    /// </summary>
    public static void Send(string p_query, HttpMethod p_method, Action<IResult> p_callback)
    {
        FB.API(p_query, p_method, p_result => p_callback(p_result));
    }
    #endregion

    #region Token
    public Facebook.Unity.AccessToken GetAccessToken()
    {
        return Facebook.Unity.AccessToken.CurrentAccessToken;
    }

    /// <summary>
    /// The access token text the game server checks the login against.
    /// </summary>
    public string AccessToken()
    {
        return Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
    }

    public string GetAppID()
    {
        return APP_ID;
    }
    #endregion
}
