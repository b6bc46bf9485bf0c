using UnityEngine;
using UnityEngine.UI;

public class LifeLimitedItem : MonoBehaviour
{
	#region Serialized Variables
	/// <summary>
	/// Reference to item visual unit`s image.
	/// </summary>
	[SerializeField] private Image displayImage;
	/// <summary>
	/// Item visual unit`s button.
	/// </summary>
	[SerializeField] private Button button;

    /// <summary>
	/// Reference to item visual unit`s original sprite.
	/// </summary>
	[SerializeField] private Sprite originalSprite;
	#endregion
	#region Public Variables
	/// <summary>
	/// Displays the image.
	/// </summary>
	public Image extraDisplayImage;
	/// <summary>
	/// Reference to item visual unit`s Hundreds image.
	/// </summary>
	public Image displayHundreds;
	/// <summary>
	/// Reference to item visual unit`s Tens image.
	/// </summary>
	public Image displayTens;
	/// <summary>
	/// Reference to item visual unit`s Ones image.
	/// </summary>
	public Image displayOnes;
	/// <summary>
	/// Reference to animator attached to item.
	/// </summary>
	public Animator animator;

	#endregion

	#region Properties
	/// <summary>
	/// Item visual unit`s display icon.
	/// </summary>
	/// </value>The display image.</value>
	public Sprite DisplayImage { set { displayImage.sprite = value; } }
	/// <summary>
	/// Check whether this item visual unit is interactable.
	/// </summary>
	/// / <value><c>true</c> if is active; otherwise, <c>false</c>.</value>
	public bool IsActive
	{
		// Activity here follows the button state, not the image colour as in ChargeLimitedItem.
		get
		{
			if (button.interactable)
			{
				return true;
			}
			return false;
		}
	}
	#endregion
	#region API
	/// <summary>
	/// Toggles the button interactable to the state provided through parameter flag.
	/// </summary>
	/// <param name="flag">Flag.</param>
	public void ToggleButtonInteractable(bool flag)
	{
		button.interactable = flag;
		displayImage.raycastTarget = flag;

	}
	/// <summary>
	/// Toggles the image texts to the state provided through parameter flag.
	/// </summary>
	/// <param name="flag">Flag.</param>
	public void ToggleImageTexts(bool flag, int length)
	{
		// The first flag sets the digit objects active or inactive, and length then picks which
		// digit images are enabled. Lengths other than 1 to 3 leave them as they are. For lengths
		// 1 to 3 all three digit references must be set, because they are used with no null check.
		if (extraDisplayImage != null)
		{
			extraDisplayImage.gameObject.SetActive(flag);
		}

		if (displayHundreds != null)
		{
			displayHundreds.gameObject.SetActive(flag);
		}
		
		if (displayTens != null)
		{
			displayTens.gameObject.SetActive(flag);
		}
		
		if (displayOnes != null)
		{
			displayOnes.gameObject.SetActive(flag);
		}
		
		if (length == 1)
		{
			displayOnes.enabled = true;
			displayTens.enabled = false;
			displayHundreds.enabled = false;
		}
		else if (length == 2)
		{
			displayOnes.enabled = true;
			displayTens.enabled = true;
			displayHundreds.enabled = false;
		}
		else if (length == 3)
		{
			displayOnes.enabled = true;
			displayTens.enabled = true;
			displayHundreds.enabled = true;
		}
	}
	/// <summary>
	/// Resets the sprite.
	/// </summary>
	public void ResetSprite()
	{
		displayImage.sprite = originalSprite;
		ToggleSprite(true);
		ToggleButtonInteractable(true);
		// Hides all digit objects; length 0 leaves the enabled flags unchanged.
		ToggleImageTexts(false, 0);

	}
	/// <summary>
	/// Toggles the sprite.
	/// </summary>
	/// <param name="flag">Flag.</param>
	public void ToggleSprite(bool flag)
	{
		if (flag)
		{
			displayImage.color = new Color(1, 1, 1);
		}
		else
		{
			displayImage.color = new Color(0.5f, 0.5f, 0.5f);
		}
	}
	#endregion
}
