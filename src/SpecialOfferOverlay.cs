using UnityEngine;

/// <summary>
/// Booster offer shown once as a tutorial after a level-up: tutorial 0 (level 3) presents the EXP
/// booster, tutorial 1 (level 4) the drop booster. It leads to the booster shop. The round that
/// waited for the level-up goes on when it closes.
/// </summary>
public class SpecialOfferOverlay : BaseOverlay<SpecialOfferOverlay>
{
    #region Fields
    [SerializeField] private GameObject m_expBoosterOffer;
    [SerializeField] private GameObject m_dropBoosterOffer;

    /// <summary>
    /// Set from Close until the fade-out ends, so the round is let go once.
    /// </summary>
    private bool m_isClosing;
    #endregion

    #region Public methods
    /// <summary>
    /// p_index 0 shows the EXP booster offer, 1 the drop booster offer.
    /// </summary>
    public void OpenTutorial(int p_index)
    {
        m_expBoosterOffer.SetActive(p_index == 0);
        m_dropBoosterOffer.SetActive(p_index == 1);
        m_isClosing = false;
        Open();
    }

    /// <summary>
    /// Opens the booster shop where the offered booster is sold.
    /// </summary>
    public void OnClickClaim()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
        BaseBundledOverlay<ShopOverlay>.Instance.OpenBooster();
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }

    public override void Close()
    {
        if (!gameObject.activeInHierarchy || m_isClosing)
        {
            return;
        }
        m_isClosing = true;
        base.Close();
        LevelUpOverlay.ResumeGame();
    }
    #endregion
}
