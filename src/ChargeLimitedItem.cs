using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base class for items of all Charge limited minigames with Button`s interaction.
/// </summary>
public class ChargeLimitedItem : MonoBehaviour
{
    #region SerializedVariables
    /// <summary>
    /// Reference to item visual unit`s sprite.
    /// </summary>
    [Header("UI Variables"), SerializeField]
    protected Image displayImage;
    /// <summary>
    /// Displays the image other.
    /// </summary>
    [SerializeField]
    protected Image displayImageOther;
    /// <summary>
    /// Item visual unit`s button.
    /// </summary>
    [SerializeField]
    protected Button button;
    /// <summary>
    /// Reference to item visual unit`s original sprite.
    /// </summary>
    [SerializeField]
    protected Sprite originalSprite;
    /// <summary>
    /// Thousands
    /// </summary>
    public Image displayTextThousands;
    /// <summary>
    /// Hundreds
    /// </summary>
    public Image displayTextHundreds;
    /// <summary>
    /// Tens
    /// </summary>
    public Image displayTextTens;
    /// <summary>
    /// Reference to item visual unit`s Ones image.
    /// </summary>
    public Image displayTextOnes;
    /// <summary>
    /// Reference to animator attached to item.
    /// </summary>
    public Animator chestAnimator;
    #endregion

    #region Properties
    /// <summary>
    /// Item visual unit`s second sprite.
    /// </summary>
    /// </value>The second sprite.</value>
    public Sprite DisplayImageOther
    {
        get { return displayImageOther.sprite; }
        set { displayImageOther.sprite = value; }
    }
    /// <summary>
    /// Item visual unit`s display icon.
    /// </summary>
    /// </value>The sprite image.</value>
    public Sprite DisplayImage
    {
        get { return displayImage.sprite; }
        set { displayImage.sprite = value; }
    }
    /// <summary>
    /// Item visual unit`s image.
    /// </summary>
    /// </value>The image.</value>
    public Image image { get { return displayImage; } set { displayImage = value; } }
    /// <summary>
    /// Image of item visual unit`s displayImageOther.
    /// </summary>
    /// </value>The image other.</value>
    public Image imageOther { get { return displayImageOther; } set { displayImageOther = value; } }

    /// <summary>
    /// Check whether this item visual unit is interactable.
    /// </summary>
    /// / <value><c>true</c> if is active; otherwise, <c>false</c>.</value>
    public bool IsActive
    {
        // Treats the item as active only while its image colour is exact white. This is the colour
        // ToggleSprite(true) sets, and it ignores alpha.
        get
        {
           
                Vector3 rgb = new Vector3(displayImage.color.r, displayImage.color.g, displayImage.color.b);
                if (rgb == Vector3.one)
                {
                    return true;
                }
                return false;
        }
    }
    #endregion

    #region API
    // Use this for initialization
    void Start()
    {
        // The sprite shown at Start becomes the one ResetSprite restores, replacing any sprite set
        // in the inspector.
        originalSprite = displayImage.sprite;
    }
    /// <summary>
    /// Toggles the button interactable to the state provided through parameter flag.
    /// </summary>
    /// <param name="flag">Flag.</param>
    public void ToggleButtonInteractable(bool flag)
    {
        button.interactable = flag;

        // Turning off raycastTarget stops the image from catching taps while the button is
        // disabled.
        displayImage.raycastTarget = flag;
    }

    /// <summary>
    /// Toggles the sprite value to that provided in the parameter.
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
            // Half grey marks an item that can no longer be picked; IsActive then returns false.
            displayImage.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Toggles the image texts.
    /// </summary>
    public void ToggleImageTexts(bool flag)
    {
        if (displayTextThousands != null)
        {
            displayTextThousands.enabled = flag;
        }
        if (displayTextHundreds != null)
        {
            displayTextHundreds.enabled = flag;
        }
        if (displayTextTens != null)
        {
            displayTextTens.enabled = flag;
        }
        if (displayTextOnes != null)
        {
            displayTextOnes.enabled = flag;
        }
    }

    /// <summary>
    /// Resets the sprite.
    /// </summary>
    public void ResetSprite()
    {
        if (displayImage != null)
        {
            displayImage.enabled = true;
        }
        if (displayImageOther != null)
        {
            displayImageOther.enabled = true;
        }
        DisplayImage = originalSprite;
        ToggleSprite(true);
    }
    /// <summary>
    /// Swaps the Values in the sizedelta of the image 
    /// </summary>
    public void SwapImageValues()
    {
        // Swaps width and height; calling it twice gives back the original size.
        displayImage.rectTransform.sizeDelta = new Vector2(displayImage.rectTransform.sizeDelta.y, displayImage.rectTransform.sizeDelta.x);
    }
    #endregion
}
