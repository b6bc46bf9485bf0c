using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start-up loading screen with a progress bar and a line saying what is being loaded. GameLoader
/// moves it from 0 to 1 while the game data loads, a theme download reports its own progress,
/// and PlayerDataManager closes it once the lobby is ready.
/// </summary>
public class ProgressLoadingOverlay : BaseOverlay<ProgressLoadingOverlay>
{
    #region Fields
    [SerializeField] private Image m_progressBar;
    [SerializeField] private Text m_txtMessage;
    #endregion

    #region Public methods
    /// <summary>
    /// p_progress runs from 0 (empty bar) to 1 (full bar).
    /// </summary>
    public void SetProgress(float p_progress, string p_message)
    {
        m_progressBar.fillAmount = p_progress;
        m_txtMessage.text = p_message;
    }
    #endregion
}
