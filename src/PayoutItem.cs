using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the keno pay table: how many hits, and what they pay (a multiple of the stake) or
/// the free round they give.
/// </summary>
public class PayoutItem : MonoBehaviour
{
    [SerializeField]
    private Text m_hitsText;
    [SerializeField]
    private Text m_payoutText;
    [SerializeField]
    private GameObject m_bonusMark;

    /// <summary>
    /// Shows the row; p_isBonus marks the zero-hit free-round row.
    /// </summary>
    public void Init(string p_hits, string p_payout, bool p_isBonus)
    {
        m_hitsText.text = p_hits;
        m_payoutText.text = p_payout;
        m_bonusMark.SetActive(p_isBonus);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Empties and hides the row until the pay table for the picked spots fills it again.
    /// </summary>
    public void Reset()
    {
        m_hitsText.text = string.Empty;
        m_payoutText.text = string.Empty;
        m_bonusMark.SetActive(false);
        gameObject.SetActive(false);
    }
}
