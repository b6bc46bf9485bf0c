/*
 * Runs a pick bonus round in which each tapped flower reveals a prize value, extra picks or a
 * fairy multiplier step. The outcome is drawn at random, weighted by how many of each kind remain.
 * ResetValues refills the prize pool and counters. OnObjectSelected applies one draw and redraws
 * the charge, multiplier and total counters from digit sprites, then starts ShowResults once
 * charges are zero or below. Open sets the round name and starts a coroutine that shows the info
 * table half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FaerieRingsController : BaseReplenishChargeLimitedController<FaerieRingsController>
{
    #region UI Variables

    [Header("UI Variables")]
    [SerializeField] private Image chargeImageTens;
    [SerializeField] private Image chargeImageOnes;
    [SerializeField] private Image multImageOnes;
    [SerializeField] private Image totalImageThousands;
    [SerializeField] private Image totalImageHundreds;
    [SerializeField] private Image totalImageTens;
    [SerializeField] private Image totalImageOnes;

    #endregion

    private Sprite extraPicksSprite;
    private Sprite multiplierUpSprite;

    #region Biult-in Functions

    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);

        // Assigned after base.Open returns, so code run inside base.Open still sees the previous
        // s_name.
        s_name = "Faerie Rings";

        // Started by string name, so renaming delayinfotable breaks this call without any compile
        // error.
        StartCoroutine("delayinfotable");
    }

    public IEnumerator delayinfotable()
    {
        // WaitForSeconds counts scaled time, so the delay stretches or stops with Time.timeScale.
        yield return new WaitForSeconds(0.5f);
        this.ToggleInfoTable(true);      
    }
    #endregion

    #region Custom Functions

    protected override void ResetValues(int bonusCount)
    {
        endMultiplier = 0;
        // Index is bonusCount - 3, so a bonus count of 3 uses the first entry; any count that maps
        // outside initialMultipliers throws.
        initialMultiplier = initialMultipliers[bonusCount - 3];
        revealedMultiplier = 0;
        charges = 4;
        extraPicksCount = 2;
        multiplierCount = 3;

        // Copies the prize values into a new working list, so removing drawn prizes during play
        // leaves prizes untouched for the next reset.
        prizesLeft = new List<int>();
        prizesLeft.AddRange(prizes);

        for(int i = 0; i < items.Count; i++)
        {
            items[i].ToggleButtonInteractable(true);
            SetImageToText(items[i], string.Empty);
            items[i].ResetSprite();

            items[i].chestAnimator.Play("flower_Idle", 0);
        }

        // Counters are drawn to match the reset values: 4 charges, no multiplier, zero total.
        SetChargeImageToText(4.ToString());
        SetMultiplierImageToText(0.ToString());
        SetTotalImageToText(0.ToString());
    }

    public override void OnObjectSelected(ChargeLimitedItem item)
    {
        base.OnObjectSelected(item);

        AudioManager.Instance.PlaySound("minigameTap");
        AudioManager.Instance.PlaySound("minigameReveal");

        item.chestAnimator.Play("flower_Open", 0);

        // The int overload of Random.Range excludes its maximum, so every remaining prize,
        // extra-pick and multiplier entry is equally likely. With 5 prizes, 2 extra picks and 3
        // multipliers, 0–4 pick a prize, 5–6 an extra pick and 7–9 a multiplier.
        int result = UnityEngine.Random.Range(0, prizesLeft.Count + extraPicksCount + multiplierCount);       

        if(result < prizesLeft.Count)
        {
            endMultiplier += prizesLeft[result];
            
            // Display
            SetImageToText(item, prizesLeft[result].ToString());

            // Removing the drawn prize stops it from being revealed again and shrinks the prize
            // range for the next draw.
            prizesLeft.RemoveAt(result);
            prizesLeft.TrimExcess();
        }

        else if(result < (prizesLeft.Count + extraPicksCount))
        {
            // Each extra pick adds three charges and lowers extraPicksCount, so this branch
            // narrows on later draws; from the reset value it can occur twice.
            charges += 3;
            extraPicksCount--;
            item.chestAnimator.SetTrigger("Extra");
        }

        else
        {
            // Each fairy lowers multiplierCount, so revealedMultiplier can reach the reset value
            // of 3 at most.
            revealedMultiplier++;
            multiplierCount--;
            item.chestAnimator.SetTrigger("Fairy");
        }

        SetChargeImageToText(charges.ToString());
        SetMultiplierImageToText(revealedMultiplier.ToString());
        SetTotalImageToText(endMultiplier.ToString());

        if(charges <= 0)
        {
            StartCoroutine(ShowResults());
        }
    }

    #region Displays
    /// <summary>
    /// Lays up to three digit sprites across an item, centred on x 0. One digit sits at 0, two at
    /// ±spaceX/2, and three at −spaceX, 0 and +spaceX. For "25", tens 2 goes to −spaceX/2 and ones
    /// 5 to +spaceX/2. Text longer than three characters returns and leaves the old display, and
    /// each character goes through int.Parse, so a non-digit throws.
    /// </summary>
    private void SetImageToText(ChargeLimitedItem item, string text)
    {
        if(text.Length > 3)
        {
            return;
        }

        if(text.Equals(string.Empty))
        {
            item.ToggleImageTexts(false);            
            return;
        }

        // The ones image's width serves as the digit spacing, and its current y is kept so only x
        // changes.
        float spaceX = item.displayTextOnes.rectTransform.sizeDelta.x;
        float posY = item.displayTextOnes.rectTransform.anchoredPosition.y;
        bool isFlippedX = false;        

        // When the parent is mirrored on x, the offsets below are negated so the digits still read
        // in order on screen.
        if(item.transform.parent.localScale.x <= -1)
        {
            isFlippedX = true;
        } 

        item.ToggleImageTexts(true);

        // Ones
        item.displayTextOnes.sprite = displayNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(0, posY);

        // Tens
        if(text.Length >= 2)
        {
            item.displayTextTens.sprite = displayNumberStrip[int.Parse(text[text.Length - 2].ToString())];

            if(isFlippedX)
            {
                item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(-(spaceX * 0.5f), posY);
                item.displayTextTens.rectTransform.anchoredPosition = new Vector2((spaceX * 0.5f), posY);
            }
            
            else
            {
                item.displayTextOnes.rectTransform.anchoredPosition = new Vector2((spaceX * 0.5f), posY);
                item.displayTextTens.rectTransform.anchoredPosition = new Vector2(-(spaceX * 0.5f), posY);
            }          
        }

        else
        {             
            // With one digit, only the ones image stays enabled.
            item.displayTextHundreds.enabled = false;
            item.displayTextTens.enabled = false;
        }

        // Hundreds
        if(text.Length >= 3)
        {
            item.displayTextHundreds.sprite = displayNumberStrip[int.Parse(text[text.Length - 3].ToString())];

            if(isFlippedX)
            {
                item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(-spaceX, posY);
                item.displayTextTens.rectTransform.anchoredPosition = new Vector2(0, posY);
                item.displayTextHundreds.rectTransform.anchoredPosition = new Vector2(spaceX, posY);
            }            

            else
            {
                item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(spaceX, posY);
                item.displayTextTens.rectTransform.anchoredPosition = new Vector2(0, posY);
                item.displayTextHundreds.rectTransform.anchoredPosition = new Vector2(-spaceX, posY);
            }           
        }

        else
        {            
            item.displayTextHundreds.enabled = false;
        }
    }

    // Top
    private void SetChargeImageToText(string text)
    {
        if(text.Length > 2)
        {
            return;
        }

        if(text.Equals(string.Empty))
        {
            chargeImageOnes.enabled = false;
            chargeImageTens.enabled = false;
            return;
        }

        // Both images are enabled first; the tens image is turned off again below when the value
        // has one digit.
        chargeImageOnes.enabled = true;
        chargeImageTens.enabled = true;

        // Ones
        chargeImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];

        // Tens
        if(text.Length >= 2)
        {
            chargeImageTens.sprite = displayNumberStrip[int.Parse(text[text.Length - 2].ToString())];
        }

        else
        {
            chargeImageTens.enabled = false;
        }       
    }

    // Right
    private void SetMultiplierImageToText(string text)
    {
        // Ones only.
        if(text.Equals(string.Empty))
        {
            multImageOnes.enabled = false;
            return;
        }

        // A value of 10 or more would show only its last digit here.
        multImageOnes.enabled = true;

        multImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];
    }

    // Bottom
    private void SetTotalImageToText(string text)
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

        // Spacing and y come from the ones image, so the whole row keeps its vertical place.
        float spaceX = totalImageOnes.rectTransform.sizeDelta.x;
        float posY = totalImageOnes.rectTransform.anchoredPosition.y;

        totalImageThousands.enabled = true;
        totalImageHundreds.enabled = true;
        totalImageTens.enabled = true;
        totalImageOnes.enabled = true;

        // Ones
        totalImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        totalImageOnes.rectTransform.anchoredPosition = new Vector2(0, posY);

        // Tens
        if(text.Length >= 2)
        {
            totalImageTens.sprite = totalNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(spaceX * 0.5f, posY);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(-(spaceX * 0.5f), posY);
        }

        else
        {
            // For a one-digit total, all higher digit images are turned off.
            totalImageThousands.enabled = false;
            totalImageHundreds.enabled = false;
            totalImageTens.enabled = false;
        }

        // Hundreds
        if(text.Length >= 3)
        {
            totalImageHundreds.sprite = totalNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(spaceX, posY);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(0, posY);
            totalImageHundreds.rectTransform.anchoredPosition = new Vector2(-spaceX, posY);
        }

        else
        {
            totalImageThousands.enabled = false;
            totalImageHundreds.enabled = false;
        }

        // Thousands
        if(text.Length == 4)
        {
            totalImageThousands.sprite = totalNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(spaceX + (spaceX * 0.5f), posY);
            totalImageTens.rectTransform.anchoredPosition = new Vector2((spaceX * 0.5f), posY);
            totalImageHundreds.rectTransform.anchoredPosition = new Vector2(-(spaceX * 0.5f), posY);
            totalImageThousands.rectTransform.anchoredPosition = new Vector2(-spaceX - (spaceX * 0.5f), posY);
        }

        else
        {
            totalImageThousands.enabled = false;
        }
    }
    #endregion

    #endregion
}
