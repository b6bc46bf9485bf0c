/*
 * A single footer button for one furniture type and class. SetFurniture stores the pair and either
 * shows the item with the manager's icon and a count, or hides it when the count is zero or less.
 * A tap hands the stored pair to the design overlay, but a vase is refused until a table is
 * placed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesignHomeDecorateItem : MonoBehaviour
{
    [SerializeField]
    private Image m_furnitureImage;
    [SerializeField]
    private Text m_amountText;

    private FurnitureType m_furnitureType;
    private FurnitureClass m_furnitureClass;

    public void SetFurniture(FurnitureType p_type, FurnitureClass p_class, int p_count)
    {
        m_furnitureType = p_type;
        m_furnitureClass = p_class;
        
        // Example: a count of 3 shows the text "3x", while a count of 0 hides the whole item.
        if (p_count > 0)
        {
            SetActive(true);
            Debug.LogError("assign assset");
            m_furnitureImage.sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon(m_furnitureType, m_furnitureClass);
            m_amountText.text = p_count + "x";
        }
        else
        {
            SetActive(false);
        }
    }

    public void SetActive(bool p_isActive)
    {
        gameObject.SetActive(p_isActive);
    }

    public void OnTapDecorateItem()
    {
        // Only the Vase class needs a placed table, and every other class skips this check.
        if (!BaseBundledOverlay<DesignHomeOverlay>.Instance.IsTablePlaced() && m_furnitureClass == FurnitureClass.Vase)
        {
            BaseCanvas<PromptOverlay>.Instance.Open("TABLE FURNITURE REQUIRED", "Can't Place Vase.");
            return;
        }
        // The sound plays only after the check passes, so a refused tap is silent.
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap", false, 0f);
        // The overlay is given the type before the piece of that class is made active.
        BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurniture(m_furnitureClass, m_furnitureType);
        BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurnitureActive(m_furnitureClass, true);
    }

    public FurnitureType GetFurnitureType()
    {
        return m_furnitureType;
    }

    public FurnitureClass GetFurnitureClass()
    {
        return m_furnitureClass;
    }
}
