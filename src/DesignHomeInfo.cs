/*
 * A detail panel for one furniture type and class: Open shows it and fills the description, full
 * name and icon from the manager, and Close hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesignHomeInfo : MonoBehaviour
{
    [SerializeField]
    private Text m_description;
    [SerializeField]
    private Text m_name;
    [SerializeField]
    private Image m_furnitureImage;

    public void Open(FurnitureType p_type, FurnitureClass p_class)
    {
        gameObject.SetActive(true);
        m_description.text = BundledManager<DesignHomeManager>.Instance.GetFurnitureDescription(p_type, p_class);
        m_name.text = BundledManager<DesignHomeManager>.Instance.GetFurnitureFullName(p_type, p_class);
        m_furnitureImage.sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon(p_type, p_class);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
