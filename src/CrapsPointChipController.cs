using UnityEngine;

/// <summary>
/// The ON / OFF puck of the craps table: ON on the number box of the point while a point round
/// lasts, back OFF in its corner when the point is made or a seven comes.
/// </summary>
public class CrapsPointChipController : MonoBehaviour
{
    #region Variables
    [SerializeField] private SpriteRenderer m_pointChip;
    [SerializeField] private Sprite m_onSprite;
    [SerializeField] private Sprite m_offSprite;
    [SerializeField] private Transform m_offPosition;
    #endregion

    /// <summary>
    /// p_point is the roll that changed the round. ON goes to that number's box, where the game's
    /// come point for the number lies (CrapsGameController.m_comeBetPoint).
    /// </summary>
    public void MovePointChip(int p_point, bool p_isOn)
    {
        Vector3 target = p_isOn
            ? BaseBundledOverlay<CrapsGameController>.Instance.m_comeBetPoint[p_point].transform.position
            : m_offPosition.position;
        m_pointChip.sprite = p_isOn ? m_onSprite : m_offSprite;
        iTween.MoveTo(m_pointChip.gameObject, iTween.Hash("position", target, "time", 0.5f));
    }
}
