using UnityEngine;

/// <summary>
/// Asks the player to rate the game in the store. Games set shouldOpen after a good moment and
/// open it when their round is over; once the player has rated, rated stays true for good.
/// </summary>
public class RateOverlay : BaseOverlay<RateOverlay>
{
    #region Fields
    private const string RATED_KEY = "RateOverlayRated";
    private const string STORE_URL = "https://play.google.com/store/apps/details?id=com.meldazo.glamourcasinohd";

    /// <summary>
    /// Set by a game that wants the prompt shown at the end of its round; cleared when it opens.
    /// </summary>
    public bool shouldOpen;
    #endregion

    #region Properties
    /// <summary>
    /// Whether the player went to the store to rate, kept in PlayerPrefs.
    /// </summary>
    public bool rated
    {
        get { return PlayerPrefs.GetInt(RATED_KEY, 0) == 1; }
    }
    #endregion

    #region Public methods
    public override void Open()
    {
        shouldOpen = false;
        base.Open();
    }

    /// <summary>
    /// Sends the player to the store page and remembers the rating.
    /// </summary>
    public void OnClickRate()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        PlayerPrefs.SetInt(RATED_KEY, 1);
        PlayerPrefs.Save();
        Application.OpenURL(STORE_URL);
        Close();
    }

    public void OnClickLater()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }

    /// <summary>
    /// The slots round waits with IsInBonusOverlay set while the prompt shows; closing lets it go
    /// on.
    /// </summary>
    public override void Close()
    {
        if (Profile.GetGameMode() == GameMode.Slots)
        {
            MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;
        }
        base.Close();
    }
    #endregion
}
