/*
 * Shows a progressive jackpot amount in a UI Text and counts it up to the latest prize held by
 * ProgressiveJackpotManager. UpdateJackpot stores the start and end values in fields, and an
 * iTween value tween then calls AnimateJackpot on each step to write the in-between amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressiveJackpotIndicator : MonoBehaviour
{
    /// <summary>
    /// Together with m_tier, these keys pick the jackpot entry. Only the theme that matches
    /// isClassicSlot is used.
    /// </summary>
    [SerializeField]public Themes m_theme;
    [SerializeField] public ClassicThemes m_classicTheme;
    [SerializeField] public BettingTier m_tier;
    [SerializeField] private Text m_jackpotText;
    /// <summary>
    /// When true, prizes come from the classic-slot table keyed by theme and tier. When false, they
    /// come from the slots table, always using the Mega prize.
    /// </summary>
    [SerializeField] private bool isClassicSlot = false;

    /// <summary>
    /// These are the start and end of the count-up animation. UpdateJackpot writes them and
    /// AnimateJackpot reads them.
    /// </summary>
    private long m_prevValue = 0;
    private long m_nextValue = 0;

    public void SetClassicTheme(ClassicThemes theme)
    {
        m_classicTheme = theme;
    }


    public void UpdateJackpot()
    {
        // The start value is taken from the number already on screen, with commas removed. If the
        // text cannot be parsed (for example, when it is empty), the start is set to the target
        // prize, so the count-up has nothing to animate.
        if (!long.TryParse(m_jackpotText.text.Replace(",", string.Empty), out m_prevValue))
        {
            if (isClassicSlot)
            {
                m_prevValue = MonoManager<ProgressiveJackpotManager>.Instance.GetClassicJackpotSlot(m_classicTheme, m_tier).CurrentPrize;
            }
            else
            {
                m_prevValue = MonoManager<ProgressiveJackpotManager>.Instance.GetJackpotSlotsDataPrize(m_theme, m_tier, PrizeType.Mega).CurrentPrize;
            }
                
        }

        if (isClassicSlot)
        {
            m_nextValue = MonoManager<ProgressiveJackpotManager>.Instance.GetClassicJackpotSlot(m_classicTheme, m_tier).CurrentPrize;  
        }
        else
        {
            m_nextValue = MonoManager<ProgressiveJackpotManager>.Instance.GetJackpotSlotsDataPrize(m_theme, m_tier, PrizeType.Mega).CurrentPrize;
        }

        // Cancels any running tween on this object, so two tweens never write the text at once.
        iTween.Stop(gameObject);
        // Tweens a factor from 0 to 1 over 0.7 seconds. Each step is passed to AnimateJackpot by
        // its method name.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0
                                              , "to", 1
                                              , "time", 0.7f
                                              , "onupdate", "AnimateJackpot"
                                              ));
    }

    private void AnimateJackpot(float p_value)
    {
        // Linear interpolation, for example start 1000, end 1500, factor 0.5 gives 1000 + 250 =
        // 1250, shown as "1,250".
        m_jackpotText.text = (m_prevValue + (long)((double)p_value * (m_nextValue - m_prevValue))).ToString("N0");
    }

    /// <summary>
    /// Sets the text at once with no tween. A later UpdateJackpot reads this text back as its start
    /// value.
    /// </summary>
    public void SetJackpotValue(long p_value)
    {
        m_jackpotText.text = p_value.ToString("N0");
    }
}
