/*
 * Yes/no dialog. Open shows a localized title and message, stores the callbacks and resets the
 * button labels. Each button closes the dialog before running its callback.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationOverlay : BaseOverlay<ConfirmationOverlay>
{
  [SerializeField]
  private Text m_txtTitle;
  [SerializeField]
  private Text m_txtMessage;
  [SerializeField]
  private Text m_txtBtnYes;
  [SerializeField]
  private Text m_txtBtnNo;
  private Action m_positiveCallback;
  private Action m_negativeCallback;
	private Action m_onBackCallback;

  public void Open(string p_title, string p_message, Action p_positiveCallback, Action p_negativeCallback = null)
  {
    string Translation = string.Empty;
    if (this.m_txtTitle != null)
    {
      // Looks up a prefixed key. Example: the title "Quit" tries "ConfirmationOverlay_TITLE/Quit"
      // and shows "Quit" as is if no translation is found.
      if (LocalizationManager.TryGetTranslation("ConfirmationOverlay_TITLE/" + p_title, out Translation, true, 0, true, false, null, null))
        this.m_txtTitle.text = Translation;
      else
        this.m_txtTitle.text = p_title;
    }
    if (this.m_txtMessage != null)
    {
      if (LocalizationManager.TryGetTranslation("ConfirmationOverlay_MSG/" + p_message, out Translation, true, 0, true, false, null, null))
        this.m_txtMessage.text = Translation;
      else
        this.m_txtMessage.text = p_message;
    }
    
    // Both callbacks are replaced on every Open. The negative one defaults to null, so No then
    // only closes.
    this.m_positiveCallback = p_positiveCallback;
    this.m_negativeCallback = p_negativeCallback;
    // Labels are reset on each Open, so custom labels must be set after Open.
    this.SetButtonText("Yes", "No");
    base.Open();
  }

  public void OnClickYes()
  {
    this.Close();
    if (this.m_positiveCallback != null)
      this.m_positiveCallback();
  }

  public void OnClickNo()
  {
    this.Close();
    if (this.m_negativeCallback != null)
      this.m_negativeCallback();
  }

  public override void Close()
  {
    base.Close();
  }

  public void SetButtonText(string p_strBtnYes = "Yes", string p_strBtnNo = "No")
  {
    this.m_txtBtnYes.text = p_strBtnYes;
    this.m_txtBtnNo.text = p_strBtnNo;
  }
}
