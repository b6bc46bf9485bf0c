/*
 * Runs a pick bonus round in which each tapped item reveals either an owl prize that adds to the
 * total or a snake that costs a charge. The outcome is weighted by the prizes left against
 * wrongCount. LoadImages splits the loaded images into two ten-sprite digit strips, and every
 * display method indexes them by digit value, so LoadImages must run before any display call. The
 * round ends through ShowResults when charges run out or no item is still active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ForestFriendsController : BaseLifeLimitedController<ForestFriendsController>
{
    #region Variables

    [Header("Other Variables")]
    [SerializeField] private Image chargeImageOnes;
    [SerializeField] private Image totalImageThousands;
    [SerializeField] private Image totalImageHundreds;
    [SerializeField] private Image totalImageTens;
    [SerializeField] private Image totalImageOnes;

    private Sprite owlSprite;
    private Sprite snakeSprite;
    /// <summary>
    /// Filled in LoadImages; the sprite at index d draws digit d.
    /// </summary>
    private List<Sprite> displayNumberStrip;
    private List<Sprite> totalNumberStrip;

    #endregion

    #region Biult-in Functions

    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);
        
        s_name = "Forest Friends";
    }

    #endregion

    #region Custom Functions

    protected override void LoadImages()
    {
        base.LoadImages();

        displayNumberStrip = new List<Sprite>();
        // Images 0–9 become the item digits and 10–19 the counter digits; GetRange throws if
        // images holds fewer than twenty sprites.
        displayNumberStrip.AddRange(images.GetRange(0, 10));

        totalNumberStrip = new List<Sprite>();
        totalNumberStrip.AddRange(images.GetRange(10, 10));
    }

    protected override void ResetValues(int bonusCount)
    {
        // The base reset runs first, so charges already holds its new value when the charge
        // counter is drawn below.
        base.ResetValues(bonusCount);

        for(int i = 0; i < items.Count; i++)
        {
            items[i].ResetSprite();
            items[i].animator.Play("Leaves_00");
            items[i].animator.SetBool("Owl", false);
            items[i].animator.SetBool("Snake", false);
        }

        // All total digits are hidden, then SetTotalImageToText re-enables only the ones image to
        // show 0.
        totalImageOnes.enabled = false;
        totalImageTens.enabled = false;
        totalImageHundreds.enabled = false;
        totalImageThousands.enabled = false;

        SetChargeImageToText(charges.ToString());
        SetTotalImageToText(0.ToString());
    }

    public override void OnItemSelected(LifeLimitedItem item)
    {
        AudioManager.Instance.PlaySound("minigameTap");

        // The item is disabled at once so a second tap cannot select it again.
        item.ToggleButtonInteractable(false);

        // The int overload excludes its maximum. With 4 prizes and 3 wrong picks, 0–3 reveal an
        // owl prize and 4–6 a snake.
        int result = Random.Range(0, prizesLeft.Count + wrongCount);

        if(result < prizesLeft.Count)
        {
            endMultiplier = endMultiplier + prizesLeft[result];

            item.animator.Play("OWL_REV", 0);

            SetImageToText(item, prizesLeft[result].ToString());
            AudioManager.Instance.PlaySound("minigameReveal");

            // The drawn prize is removed so it cannot be revealed twice, which also lowers the owl
            // odds on the next draw.
            prizesLeft.RemoveAt(result);
            prizesLeft.TrimExcess();
        }

        else
        {
            // A snake costs a charge and lowers wrongCount, so fewer snakes remain in later draws.
            charges--;
            wrongCount--;

            item.animator.Play("SNAKE_REV", 0);
        }

        SetChargeImageToText(charges.ToString());
        SetTotalImageToText(endMultiplier.ToString());

        if(charges <= 0)
        {
            StartCoroutine(ShowResults());
            // Returning here keeps ShowResults from starting a second time when the active-item
            // check below would also pass.
            return;
        }

        // Counts items still reporting IsActive; with none left the round ends even if charges
        // remain.
        int activeCount = 0;
        for(int i = 0; i < items.Count; i++)
        {
            if(items[i].IsActive)
            {
                activeCount++;
            }
        }

        if(activeCount <= 0)
        {
            StartCoroutine(ShowResults());
            return;
        }
    }

    #region Displays

    /// <summary>
    /// Centres up to three digit sprites on an item: one digit at x 0, two at ±spaceX/2, three at
    /// −spaceX, 0 and +spaceX. The digit count goes to ToggleImageTexts, and unused digits are
    /// hidden by deactivating their GameObjects. Text over three characters returns, and a
    /// non-digit character makes int.Parse throw.
    /// </summary>
    private void SetImageToText(LifeLimitedItem item, string text)
    {
        if(text.Length > 3)
        {
            return;
        }

        if(text.Equals(string.Empty))
        {
            item.ToggleImageTexts(false, text.Length);
            return;
        }

        float spaceX = item.displayOnes.rectTransform.sizeDelta.x;
        float posY = item.displayOnes.rectTransform.anchoredPosition.y;

        item.ToggleImageTexts(true, text.Length);

        // Ones
        item.displayOnes.sprite = displayNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        item.displayOnes.rectTransform.anchoredPosition = new Vector2(0, posY);

        // Tens
        if(text.Length >= 2)
        {
            item.displayTens.sprite = displayNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(spaceX * 0.5f, posY);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(-(spaceX * 0.5f), posY);
        }

        else
        {
            item.displayHundreds.gameObject.SetActive(false);
            item.displayTens.gameObject.SetActive(false);
        }

        // Hundreds
        if(text.Length >= 3)
        {
            item.displayHundreds.sprite = displayNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(spaceX, posY);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(0, posY);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(-spaceX, posY);
        }

        else
        {
            item.displayHundreds.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Draws only the last character of the text as the single charge digit; text longer than two
    /// characters returns unchanged.
    /// </summary>
    void SetChargeImageToText(string text)
    {
        if(text.Length > 2)
        {
            return;
        }

        if(text.Equals(string.Empty))
        {
            chargeImageOnes.sprite = totalNumberStrip[2];
            return;
        }

        chargeImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];
    }

    // Bottom
    void SetTotalImageToText(string text)
    {
        if(text.Length > 4)
        {
            return;
        }

        if(text.Equals(string.Empty))
        {
            totalImageThousands.enabled = false;
            totalImageHundreds.enabled = false;
            totalImageTens.enabled = false;
            totalImageOnes.enabled = false;
            return;
        }

        float spaceX = totalImageOnes.rectTransform.sizeDelta.x;

        totalImageOnes.enabled = true;

        // Ones
        totalImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        // A single digit sits at the centre.
        totalImageOnes.rectTransform.anchoredPosition = Vector2.zero;

        // Tens
        if(text.Length >= 2)
        {
            totalImageTens.enabled = true;
            totalImageTens.sprite = totalNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(spaceX * 0.5f, 0f);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(-(spaceX * 0.5f), 0f);
        }
        
        // Hundreds
        if(text.Length >= 3)
        {
            totalImageHundreds.enabled = true;
            totalImageHundreds.sprite = totalNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(spaceX, 0f);
            totalImageTens.rectTransform.anchoredPosition = Vector2.zero;
            totalImageHundreds.rectTransform.anchoredPosition = new Vector2(-spaceX, 0f);
        }        

        if(text.Length >= 4)
        {
            totalImageThousands.enabled = true;
            totalImageThousands.sprite = totalNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            // With four digits the row shifts by half a space so it stays centred: ones at
            // +1.5·spaceX and thousands at −1.5·spaceX.
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(spaceX + spaceX * 0.5f, 0f);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(spaceX * 0.5f, 0f);
            totalImageHundreds.rectTransform.anchoredPosition = new Vector2(-(spaceX * 0.5f), 0);
            totalImageThousands.rectTransform.anchoredPosition = new Vector2(-(spaceX + spaceX * 0.5f), 0f);
        }        
    }
    #endregion

    #endregion
}
