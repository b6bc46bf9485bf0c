using UnityEngine;

/// <summary>
/// Tells a guest that a feature (gifts, friends, sharing) needs a Facebook login, and offers to
/// log in.
/// </summary>
public class GuestOverlay : BaseBundledOverlay<GuestOverlay>
{
    #region Public methods
    /// <summary>
    /// Starts the Facebook login through the server flow; without internet only the no-internet
    /// notice opens.
    /// </summary>
    public void OnClickLogin()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();

        if (!Tools.CheckForInternet())
        {
            BaseCanvas<NoInternetOverlay>.Instance.Open();
            return;
        }
        MonoManager<CasinoServer>.Instance.Login();
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }
    #endregion
}
