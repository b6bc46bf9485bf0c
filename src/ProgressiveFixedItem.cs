/*
 * Controls the visuals of one progressive item. The two side images and the button are switched
 * together through one call. The central display image is shown, hidden or given a new sprite on
 * its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressiveFixedItem : MonoBehaviour
{
    #region Serialized Variables
    [SerializeField] private Image m_LeftImage;
    [SerializeField] private Image m_RightImage;
    [SerializeField] private Image m_DisplayImage;
    [SerializeField] private Button m_Button;
    #endregion
    #region Public Variables
    public Animator animator;
    #endregion
    #region Properties
    public Sprite DisplayImage { set { m_DisplayImage.sprite = value; } }
    #endregion
    #region API
    public void ToggleOtherElements(bool p_Flag)
    {
        // The side images are optional and are skipped when they are not assigned.
        if (m_LeftImage != null)
        {
            m_LeftImage.enabled = p_Flag;
        }
        if (m_RightImage != null)
        {
            m_RightImage.enabled = p_Flag;
        }
        // Turning the side images on or off also turns click handling on or off, so the two always
        // change together.
        ToggleButton(p_Flag);
    }

    public void ToggleDisplayImage(bool p_Flag)
    {
        m_DisplayImage.enabled = p_Flag;
    }

    public void ToggleButton(bool flag)
    {
        m_Button.interactable = flag;
    }
    #endregion
}
