using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box with a title, a localised message and an OK button that runs an optional action.
/// The message may hold the placeholders {[PARAM]} and {[PARAM2]}; UpdateMessageParams sets their
/// values and has to be called before Open.
/// </summary>
public class PromptOverlay : BaseOverlay<PromptOverlay>
{
    #region Fields
    [SerializeField] private Text m_txtTitle;
    [SerializeField] private Text m_txtMessage;
    [SerializeField] private LocalizationParamsManager m_messageParams;

    private Action m_okayCallback;
    #endregion

    #region Public methods
    public void Open(string p_title, string p_message)
    {
        Open(p_title, p_message, null);
    }

    /// <summary>
    /// A prompt opened while another one is showing, or still fading out after OK, replaces its
    /// texts and action and stays up.
    /// </summary>
    public void Open(string p_title, string p_message, Action p_okayCallback)
    {
        // A text without a translation is shown as given, as ConfirmationOverlay does.
        string title = LocalizationManager.GetTranslation("PromptOverlay_TITLE/" + p_title);
        string message = LocalizationManager.GetTranslation("PromptOverlay_MSG/" + p_message, true, 0, true, true, gameObject);
        m_txtTitle.text = string.IsNullOrEmpty(title) ? p_title : title;
        m_txtMessage.text = string.IsNullOrEmpty(message) ? p_message : message;
        m_okayCallback = p_okayCallback;
        if (gameObject.activeInHierarchy)
        {
            // Restarting the fade-in also cancels a fade-out that would destroy the prompt.
            FadeIn();
        }
        else
        {
            base.Open();
        }
    }

    /// <summary>
    /// Values for the {[PARAM]} and {[PARAM2]} placeholders of the next message.
    /// </summary>
    public void UpdateMessageParams(string p_param, string p_param2 = "")
    {
        m_messageParams.SetParameterValue("PARAM", p_param);
        m_messageParams.SetParameterValue("PARAM2", p_param2);
    }

    /// <summary>
    /// Closes before the action runs, so the action can open another prompt.
    /// </summary>
    public void OnClickOkay()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Action callback = m_okayCallback;
        m_okayCallback = null;
        Close();
        if (callback != null)
        {
            callback();
        }
    }
    #endregion
}
