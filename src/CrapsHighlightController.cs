using UnityEngine;

/// <summary>
/// Marks the craps spot under the chip being dragged: the highlight sits on the spot, tinted for
/// whether a bet can go there in the current round.
/// </summary>
public class CrapsHighlightController : MonoBehaviour
{
    #region Variables
    [SerializeField] private SpriteRenderer m_highlight;
    [SerializeField] private Color m_allowedColor = new Color(1f, 1f, 0.4f, 0.6f);
    [SerializeField] private Color m_blockedColor = new Color(1f, 0.2f, 0.2f, 0.6f);
    #endregion

    public void Init()
    {
        ResetAll();
    }

    public void ResetAll()
    {
        m_highlight.gameObject.SetActive(false);
    }

    public void HighlightTarget(CrapsBetPoint p_target, bool p_canBet)
    {
        m_highlight.transform.position = p_target.transform.position;
        m_highlight.color = p_canBet ? m_allowedColor : m_blockedColor;
        m_highlight.gameObject.SetActive(true);
    }
}
