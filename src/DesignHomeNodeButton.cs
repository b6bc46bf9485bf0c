/*
 * A node button for one furniture class. It swaps its sprite between the active and idle images,
 * and when tapped it plays a sound and tells DesignHomeOverlay to select its class.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesignHomeNodeButton : MonoBehaviour
{
    [SerializeField] private Image m_nodeImage;
    [SerializeField] private Sprite m_activeSprite, m_idleSprite;
    /// <summary>
    /// Stays Carpet unless another class is set in the inspector.
    /// </summary>
    [SerializeField] private FurnitureClass m_nodeClass = FurnitureClass.Carpet;

    public void UpdateMode(bool p_isActive)
    {
        if(p_isActive)
        {
            m_nodeImage.sprite = m_activeSprite;
        }
        else
        {
            m_nodeImage.sprite = m_idleSprite;
        }
    }

    public void OnTapNodeButton()
    {
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap", false, 0);
        BaseBundledOverlay<DesignHomeOverlay>.Instance.SetSelectedFurniture(m_nodeClass);
    }
}
