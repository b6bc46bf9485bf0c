using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when the player taps the free spin button before it is ready: counts down the time left
/// (the top bar's free spin button keeps it) and closes by itself once the spin can be claimed.
/// </summary>
public class FreeSpinCooldownOverlay : BaseOverlay<FreeSpinCooldownOverlay>
{
    #region Fields
    [SerializeField] private Text m_txtTimeLeft;

    /// <summary>
    /// Set once the countdown has run out, so the close (a fade) starts only once.
    /// </summary>
    private bool m_isClosing;
    #endregion

    #region Life cycle
    private void Update()
    {
        if (m_isClosing)
        {
            return;
        }

        TimeSpan timeLeft = BaseCanvas<TopBarHUD>.Instance.m_freeSpinButton.m_span;
        if (timeLeft.TotalSeconds <= 0d)
        {
            m_isClosing = true;
            Close();
            return;
        }
        // Shown as hours, minutes and seconds, e.g. 01:59:30.
        m_txtTimeLeft.text = string.Format("{0:00}:{1:00}:{2:00}", (int)timeLeft.TotalHours, timeLeft.Minutes, timeLeft.Seconds);
    }
    #endregion

    #region Public methods
    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }
    #endregion
}
