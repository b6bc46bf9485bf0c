using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Side panel that offers to share a win (a jackpot, a big win, a minigame, a poker hand ...) on
/// the player's Facebook feed. Guests are sent to the Facebook login prompt instead.
/// </summary>
public class ShareSideOverlay : BaseBundledOverlay<ShareSideOverlay>
{
    #region Fields
    private const string SHARE_LINK = "https://play.google.com/store/apps/details?id=com.meldazo.glamourcasinohd";
    private const string SHARE_FOOTER = "Glamour Casino";
    private const string SHARE_CONTENT = "Let's play in the best casino ever!";

    [SerializeField] private Text m_txtTitle;

    private ShareType m_shareType;
    #endregion

    #region Public methods
    /// <summary>
    /// The title names the win, e.g. ShareType.MegaJackpot shows "Mega Jackpot!". Opening again
    /// while it shows only changes what will be shared.
    /// </summary>
    public void Open(ShareType p_shareType)
    {
        m_shareType = p_shareType;
        m_txtTitle.text = GetShareTitle();
        base.Open();
    }

    /// <summary>
    /// Posts the win to the feed through FBSharing, which asks for the publish permission first
    /// when it is missing.
    /// </summary>
    public void OnClickShare()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();

        if (!FB.IsLoggedIn)
        {
            BaseBundledOverlay<GuestOverlay>.Instance.Open();
            return;
        }

        FBSharing sharing = new FBSharing(SHARE_LINK, string.Empty, GetShareTitle(), SHARE_FOOTER, SHARE_CONTENT, null);
        sharing.checkPublishPermission();
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }
    #endregion

    #region Private methods
    private string GetShareTitle()
    {
        // Splits the enum name into words: "FourAcesTwoFour" gives "Four Aces Two Four".
        return Regex.Replace(m_shareType.ToString(), "(?<=[a-z])(?=[A-Z])", " ") + "!";
    }
    #endregion
}
