using UnityEngine;

/// <summary>
/// The effects of one reel cell (on the cell-animation prefab, reel cells 0 to 4): the theme's
/// bonus, scatter and wild animations, and on progressive-jackpot themes the jackpot symbol
/// animations. Each is built hidden by Init and shown by its Play call.
/// </summary>
public class SlotsCellAnimation : MonoBehaviour
{
    #region Effects
    private GameObject m_bonus;
    private GameObject m_scatter;
    private GameObject m_wild;
    private GameObject m_megaJackpot;
    private GameObject m_majorJackpot;
    private GameObject m_minorJackpot;
    #endregion

    #region Initialization
    /// <summary>
    /// Builds the current theme's effects, replacing those of the theme played before.
    /// </summary>
    public void Init()
    {
        DestroyEffects();

        int theme = (int)Profile.GetTheme();
        SpriteStorage storage = MonoManager<SpriteStorage>.Instance;

        m_bonus = CreateEffect(storage.m_cellBonusAnim[theme]);
        m_scatter = CreateEffect(storage.m_cellScatterAnim[theme]);
        m_wild = CreateEffect(storage.m_cellWildAnim[theme]);

        // The jackpot symbol animations are only loaded for progressive-jackpot themes.
        if (MonoManager<SlotsGameController>.Instance.CurrentThemeType == ThemeType.ProgressiveJackpot)
        {
            m_megaJackpot = CreateEffect(storage.m_progressiveSymbolMega[theme]);
            m_majorJackpot = CreateEffect(storage.m_progressiveSymbolMajor[theme]);
            m_minorJackpot = CreateEffect(storage.m_progressiveSymbolMinor[theme]);
        }
    }

    private GameObject CreateEffect(GameObject p_prefab)
    {
        GameObject effect = Instantiate(p_prefab);
        // The prefab's own local placement is kept under the cell.
        Vector3 position = effect.transform.localPosition;
        Vector3 scale = effect.transform.localScale;
        effect.transform.SetParent(transform);
        effect.transform.localPosition = position;
        effect.transform.localScale = scale;
        effect.SetActive(false);
        return effect;
    }

    private void DestroyEffects()
    {
        GameObject[] effects = { m_bonus, m_scatter, m_wild, m_megaJackpot, m_majorJackpot, m_minorJackpot };
        for (int i = 0; i < effects.Length; i++)
        {
            if (effects[i] != null)
            {
                Destroy(effects[i]);
            }
        }

        m_megaJackpot = null;
        m_majorJackpot = null;
        m_minorJackpot = null;
    }
    #endregion

    #region Play and stop
    public void PlayBonus()
    {
        m_bonus.SetActive(true);
    }

    public void StopBonus()
    {
        m_bonus.SetActive(false);
    }

    public void PlayScatter()
    {
        m_scatter.SetActive(true);
    }

    public void StopScatter()
    {
        m_scatter.SetActive(false);
    }

    /// <summary>
    /// Shows the wild animation; p_multiplier is the wild's line multiplier, passed to the
    /// animation so a multiplied wild can show its value.
    /// </summary>
    public void PlayWild(int p_multiplier)
    {
        m_wild.SetActive(true);
        Animator animator = m_wild.GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetInteger("Multiplier", p_multiplier);
        }
    }

    public void StopWild()
    {
        m_wild.SetActive(false);
    }

    /// <summary>
    /// The jackpot stops are called on every theme; only progressive-jackpot themes have the
    /// animations.
    /// </summary>
    public void StopMegaJackpot()
    {
        if (m_megaJackpot != null)
        {
            m_megaJackpot.SetActive(false);
        }
    }

    public void StopMajorJackpot()
    {
        if (m_majorJackpot != null)
        {
            m_majorJackpot.SetActive(false);
        }
    }

    public void StopMinorJackpot()
    {
        if (m_minorJackpot != null)
        {
            m_minorJackpot.SetActive(false);
        }
    }
    #endregion
}
