using UnityEngine;
using UnityEngine.UI;

public class ProgressiveMultiplierItem : MonoBehaviour
{
    #region Serialized Variables
    [SerializeField] private Image displayImage;
    [SerializeField] private Button displayButton;
    #endregion
    #region Public Variables
    public Image displayTenThousands;
    /// <summary>
    /// Reference to item visual unit`s Thousands image.
    /// </summary>
    public Image displayThousands;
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
    #endregion
    [SerializeField]
    private Sprite originalSprite;

    #region API
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Toggles the display text image to the state provided through parameter flag.
    /// </summary>
    /// <param name="flag">Flag.</param>
    public void ToggleDisplayText(bool flag)
    {
        if (displayTenThousands != null)
        {
            displayTenThousands.enabled = flag;
        }
        if (displayThousands != null)
        {
            displayThousands.enabled = flag;
        }
        if (displayHundreds != null)
        {
            displayHundreds.enabled = flag;
        }
        if (displayTens != null)
        {
            displayTens.enabled = flag;
        }
        if (displayOnes != null)
        {
            displayOnes.enabled = flag;
        }
    }

    /// <summary>
    /// Toggles the button to the state provided through parameter flag.
    /// </summary>
    /// <param name="flag">Flag.</param>
    public void ToggleButton(bool flag)
    {
        displayButton.interactable = flag;

        displayImage.raycastTarget = flag;
    }
    /// <summary>
    /// Toggles the display image to the state provided through parameter flag
    /// </summary>
    /// <param name="flag">Flag.</param>
    public void ToggleDisplayImage(bool flag)
    {
        Debug.LogError("Toggle: " + flag);
        if (flag)
        {
            displayImage.color = new Color(1, 1, 1);
        }
        else
        {
            // The disabled state also sets the alpha to half, unlike the other items, which keep
            // full alpha.
            displayImage.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }
    }
    /// <summary>
    /// Resets the button.
    /// </summary>
    public void ResetButton()
    {
        // Restores the serialized sprite, hides all digits and makes the item tappable again.
        displayImage.sprite = originalSprite;
        ToggleDisplayText(flag: false);
        ToggleButton(flag: true);
    }
    #endregion
}
