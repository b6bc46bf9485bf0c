/*
 * A placed furniture piece whose class is fixed in the inspector and whose look changes by type.
 * ChangeType records the type, which starts as Designer, and swaps in the manager's sprite.
 * Tapping the piece toggles selection in the overlay: a tap on the already selected, visible piece
 * in Decorate mode clears the selection, and any other tap selects this class.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesignHomeFurniture : MonoBehaviour
{
    [SerializeField]
    private Image m_image;
    [SerializeField]
    private FurnitureClass m_furnitureClass;

    private FurnitureType m_currentType = FurnitureType.Designer;

    public void SetActive(bool p_bool)
    {
        gameObject.SetActive(p_bool);
    }

    public void ChangeType(FurnitureType p_type)
    {
        m_currentType = p_type;
        m_image.sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureSprite(p_type, m_furnitureClass);
    }

    public FurnitureType GetFurnitureType()
    {
        return m_currentType;
    }

    public FurnitureClass GetFurnitureClass()
    {
        return m_furnitureClass;
    }

    public bool IsActive()
    {
        // This is false if this object or any of its parents is inactive.
        return gameObject.activeInHierarchy;
    }

    public void OnTapFurniture()
    {
        if (BaseBundledOverlay<DesignHomeOverlay>.Instance.GetSelectedFurniture() == m_furnitureClass && gameObject.activeInHierarchy && BaseBundledOverlay<DesignHomeOverlay>.Instance.GetMode() == DesignHomeMode.Decorate)
        {
            BaseBundledOverlay<DesignHomeOverlay>.Instance.RemoveSelectedFurniture();
        }
        else
        {
            BaseBundledOverlay<DesignHomeOverlay>.Instance.SetSelectedFurniture(m_furnitureClass);
        }
    }
}
