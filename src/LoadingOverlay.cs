using System.Collections;
using UnityEngine;

/// <summary>
/// Loading screen shown while the game moves between the lobby, the menus and the games. It
/// remembers the game mode it leads to. A load into the lobby (GameMode.Standby: start-up, login,
/// logout) and the tap screen of OpenTap stay until Close; a move to any other mode covers the
/// switch for a fixed time and then closes by itself.
/// </summary>
public class LoadingOverlay : BaseOverlay<LoadingOverlay>
{
    #region Fields
    /// <summary>
    /// Seconds a transition stays up: long for a heavy load, short for a quick switch.
    /// </summary>
    private const float LONG_TRANSITION = 3f;
    private const float SHORT_TRANSITION = 1.5f;

    [SerializeField] private GameObject m_loadingScreen;
    [SerializeField] private GameObject m_tapScreen;

    private Coroutine m_transition;
    #endregion

    #region Public methods
    /// <summary>
    /// Shows the loading screen on the way to p_mode. p_isLongLoad keeps a transition up longer
    /// (3 s instead of 1.5 s) for a target with more to load. Playing again while it shows starts
    /// the new transition in place of the old one.
    /// </summary>
    public void Play(bool p_isLongLoad, GameMode p_mode)
    {
        m_loadingScreen.SetActive(true);
        m_tapScreen.SetActive(false);
        Show();

        if (p_mode != GameMode.Standby)
        {
            m_transition = StartCoroutine(CloseAfter(p_isLongLoad ? LONG_TRANSITION : SHORT_TRANSITION));
        }
    }

    /// <summary>
    /// Shows the tap screen, which the player can look at while a download runs. It stays until
    /// Close.
    /// </summary>
    public void OpenTap()
    {
        m_loadingScreen.SetActive(false);
        m_tapScreen.SetActive(true);
        Show();
    }

    /// <summary>
    /// A tap on the tap screen counts for the tap-for-coins game the top bar pays out.
    /// </summary>
    public void OnClickTap()
    {
        NonMonoManager<MinigameLoadingManager>.Instance.AddTap();
    }
    #endregion

    #region Private methods
    private void Show()
    {
        if (m_transition != null)
        {
            StopCoroutine(m_transition);
            m_transition = null;
        }

        if (gameObject.activeInHierarchy)
        {
            // Restarting the fade-in also cancels a fade-out that would destroy the screen.
            FadeIn();
        }
        else
        {
            Open();
        }
    }

    private IEnumerator CloseAfter(float p_seconds)
    {
        yield return new WaitForSeconds(p_seconds);
        m_transition = null;
        Close();
    }
    #endregion
}
