using UnityEngine;

/// <summary>
/// Message panel over the slot machine of a wild theme (expanded, converting, multiplying or
/// sticky wilds). The slot game closes it when it sets up a theme and when the player leaves.
/// </summary>
public class SlotsMessageOverlay : BaseOverlay<SlotsMessageOverlay>
{
    #region Public methods
    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }
    #endregion
}
