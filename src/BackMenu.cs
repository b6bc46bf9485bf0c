using UnityEngine;

/// <summary>
/// Menu bar the top bar opens from its menu button. It offers the back step of the current game
/// mode (what the top bar's back button does) and closes again.
/// </summary>
public class BackMenu : MonoBehaviour
{
    #region Public methods
    public void OpenMenu()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the menu and steps back from the current game mode.
    /// </summary>
    public void OnClickBack()
    {
        gameObject.SetActive(false);
        BaseCanvas<TopBarHUD>.Instance.OnClickBack();
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        gameObject.SetActive(false);
    }
    #endregion
}
