using UnityEngine;
using UnityEngine.UI;

public class GroupedItem : MonoBehaviour
{
	#region Serialized Variables
	/// <summary>
	/// Reference to item`s icon type.
	/// </summary>
	[SerializeField] private GroupedIconType m_iconType;

	/// <summary>
	/// Reference to item visual unit`s image.
	/// </summary>
	[SerializeField] private Image m_image;

	/// <summary>
	/// Item visual unit`s button.
	/// </summary>
	[SerializeField] private Button m_Button;

    /// <summary>
    /// Reference to item visual unit`s original sprite.
    /// </summary>
    [SerializeField] private Sprite originalSprite;

    #endregion
    #region Public Variables
    /// <summary>
    /// Reference to item visual unit`s sprite.
    /// </summary>
    public SpriteRenderer displayRenderer;

    /// <summary>
    /// Reference to item visual unit`s sprite.
    /// </summary>
    public Image extraImage;
    /// <summary>
    /// Reference to animator attached to plate
    /// </summary>
    public Animator plateAnimator;
    #endregion
    #region Properties
    public Sprite DisplayImage
	{
		get
		{
			return m_image.sprite;
		}
		set
		{
			m_image.sprite = value;
		}
	}
	#endregion
	#region API
	/// <summary>
	/// Binds the data to item visual unit.
	/// </summary>
	/// <param name="p_model">P model.</param>
	public void BindData(GroupedModel p_model)
	{
		// Only the icon type is taken from the model; back and isOpen are ignored here.
		m_iconType = p_model.model;
		m_Button.interactable = true;
	}

	/// <summary>
	/// Gets the type of the icon.
	/// </summary>
	/// <returns>The icon type.</returns>
	public GroupedIconType GetIconType()
	{
		return m_iconType;
	}
	/// <summary>
	/// Toggles the button to the state provided through parameter flag.
	/// </summary>
	/// <param name="flag">Flag.</param>
	public void ToggleButton(bool flag)
	{
		m_Button.interactable = flag;
		m_image.raycastTarget = flag;
	}
	/// <summary>
	/// Resets the sprite.
	/// </summary>
	public void ResetSprite()
	{
		// The sprite is restored only when both the current and the original sprite are set, so a
		// null original leaves the revealed icon in place.
		if (m_image.sprite != null && originalSprite != null)
		{
			m_image.sprite = originalSprite;
		}
		// Re-enabling the button here lets the item be tapped again after a reset.
		ToggleButton(true);
		if (extraImage != null)
        {
            extraImage.enabled = false;
        }
	}
	#endregion
}
