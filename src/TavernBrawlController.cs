/*
 * Runs the Tavern Brawl pick game on top of its life-limited base controller. ResetValues returns
 * every item to an untouched, clickable state and redraws the total and the charges.
 * OnItemSelected draws one random index over the remaining prizes plus the remaining wrong picks.
 * A wrong pick costs a charge; any other pick awards that prize, adds it to endMultiplier and
 * removes it. Numbers are drawn as digit sprites: each character of the number's string picks
 * images[digit], and the slots are offset in half-width steps so the group stays centred on x = 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Minigame controller for Tavern Brawl minigame extends from BaseLifeLimitedController.
/// </summary>
public class TavernBrawlController : BaseLifeLimitedController<TavernBrawlController>
{
    /// <summary>
    /// Digit slots for the running total, filled ones-first: slot 0 is the rightmost digit, and at
    /// most four slots are used.
    /// </summary>
    [SerializeField] private List<Image> totalCountImages;
    /// <summary>
    /// Only slot 0 is written, and it shows the remaining charges.
    /// </summary>
    [SerializeField] private List<Image> failCountImages;
    [SerializeField] private Animator introAnimator;
    #region API
    /// <summary>
    /// Open this instance. This is an API called from GameController.
    /// </summary>
    /// <param name="bonusCount">Bonus count.</param>
    /// /// <param name="bet">current bet amount</param>
    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);
        s_name = "Tavern Brawl";
    }

    /// <summary>
    /// Resets the values.
    /// </summary>
    /// <param name="bonusCount">Bonus count.</param>
    protected override void ResetValues(int bonusCount)
    {
        base.ResetValues(bonusCount);
        // Every item goes back to the same state: digits hidden, clickable, full colour and the
        // Idle animation.
        for (int i = 0; i < items.Count; i++)
        {
            // A length of 0 matches none of ToggleImageTexts' digit-count cases, so only the digit
            // objects' active state changes.
            items[i].ToggleImageTexts(flag: false , length: 0);
            items[i].ToggleButtonInteractable(flag: true);
            items[i].ToggleSprite(flag: true);
            items[i].animator.Play("Idle");
        }
        // Both displays are drawn from the values that are current after base.ResetValues.
        SetTotalImageToText(endMultiplier.ToString());
        SetChargeImageToText(charges.ToString());
    }

    /// <summary>
    /// Raises the item selected event.
    /// </summary>
    /// <param name="item">Item.</param>
    public override void OnItemSelected(LifeLimitedItem item)
    {
        item.ToggleButtonInteractable(false);
        // Random.Range with int arguments leaves out the upper bound. For example, with 3 prizes
        // and 2 wrong picks the roll is 0 to 4: 0 or 1 is a wrong pick, and 2 to 4 map to
        // prizesLeft[0] to prizesLeft[2].
        int randIndex = UnityEngine.Random.Range(0, prizesLeft.Count + wrongCount);
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap", false);
        // If the random rolling number is < than wrongCount then the score tapped is wrong. Otherwise, a multiplier
        // bonus is added.
        if (randIndex < wrongCount)
        {
            //Incorrect score is selected. Rearrange the prizes by removing one score. Update UI of current number of chances left
            charges--;
            // Removing the wrong pick from later rolls means each wrong pick can be drawn only
            // once, so later picks are more likely to find prizes.
            wrongCount--;
            item.animator.Play("Fail");
        }
        else
        {
            //The correct score is selected. Update UI of current score multiplier
            endMultiplier += prizesLeft[randIndex - wrongCount];
            // The same offset index is used three times. The value has to be read before RemoveAt
            // shifts the list.
            SetImageToText(item, prizesLeft[randIndex - wrongCount].ToString());
            item.animator.Play("Beer");
            // Removing the prize means it cannot be awarded twice.
            prizesLeft.RemoveAt(randIndex - wrongCount);
            prizesLeft.TrimExcess();
            MonoManager<AudioManager>.Instance.PlaySound("minigameReveal", false);
        }
        // The total on screen catches up 1.5 seconds later, after the reveal animation, while the
        // charge counter below updates at once.
        StartCoroutine(WaitAnimation());
        SetChargeImageToText(charges.ToString());
        // Check if remaining chances is 0. Show results if true 
        if (charges <= 0)
        {
            // ShowResults starts in the same call as WaitAnimation, so the two coroutines run
            // alongside each other.
            StartCoroutine(ShowResults());
        }
    }
    #endregion

    #region Coroutines
    private IEnumerator WaitAnimation()
    {
        yield return new WaitForSeconds(1.5f);
        SetTotalImageToText(endMultiplier.ToString());
    }
    #endregion

    #region Custom functions
    /// <summary>
    /// Restarts Intro on layer 0 at a normalized time of 0.25, which skips the first quarter of the
    /// clip.
    /// </summary>
    public void LoopAnimationFromIdleFrame()
    {
        introAnimator.Play("Intro", 0, 0.25f);
    }

    private void SetTotalImageToText(string text)
    {
        // Text longer than four digits returns before anything is hidden, so the previous digits
        // stay on screen.
        if (text.Length > 4)
        {
            return;
        }

        // Every slot is hidden first so that only the needed digits show. For example, going from
        // "120" to "15" leaves no stale hundreds digit.
        for (int i = 0; i < totalCountImages.Count; i++)
        {
            totalCountImages[i].enabled = false;
        }
       
        if (text == string.Empty)
            return;

        // Every slot is placed as if it had slot 0's width.
        float width = totalCountImages[0].rectTransform.sizeDelta.x;
        totalCountImages[0].enabled = true;
        // Digits are read from right to left. For "125", slot 0 gets '5' at x = width, slot 1 gets
        // '2' at 0, and slot 2 gets '1' at -width once the three-digit block has run.
        totalCountImages[0].sprite = images[int.Parse(text[text.Length - 1].ToString())];
        totalCountImages[0].rectTransform.anchoredPosition = Vector2.zero;

        if (text.Length >= 2)
        {
            totalCountImages[1].enabled = true;
            totalCountImages[1].sprite = images[int.Parse(text[text.Length - 2].ToString())];
            // With two digits, the ones digit sits half a width right of centre and the tens digit
            // half a width left of it. Each longer case then overwrites these positions.
            totalCountImages[0].rectTransform.anchoredPosition = new Vector2(width * 0.5f, 0);
            totalCountImages[1].rectTransform.anchoredPosition = new Vector2(-(width * 0.5f), 0);
        }
        if (text.Length >= 3)
        {
            totalCountImages[2].enabled = true;
            totalCountImages[2].sprite = images[int.Parse(text[text.Length - 3].ToString())];
            totalCountImages[0].rectTransform.anchoredPosition = new Vector2(width, 0);
            totalCountImages[1].rectTransform.anchoredPosition = new Vector2(0, 0);
            totalCountImages[2].rectTransform.anchoredPosition = new Vector2(-width, 0);
        }
        if (text.Length >= 4)
        {
            totalCountImages[3].enabled = true;
            totalCountImages[3].sprite = images[int.Parse(text[text.Length - 4].ToString())];
            // With four digits the positions are ±1.5 and ±0.5 widths, which keeps the group
            // centred.
            totalCountImages[0].rectTransform.anchoredPosition = new Vector2(width + width * 0.5f, 0);
            totalCountImages[1].rectTransform.anchoredPosition = new Vector2(width * 0.5f, 0);
            totalCountImages[2].rectTransform.anchoredPosition = new Vector2(-(width * 0.5f), 0);
            totalCountImages[3].rectTransform.anchoredPosition = new Vector2(-(width + width * 0.5f), 0);
        }
    }
    private void SetChargeImageToText(string text)
    {
        if (text.Length > 2)
        {
            return;
        }

        if (text == string.Empty)
        {
            failCountImages[0].sprite = images[2];
            return;
        }
        
        // Only one slot is used: the last character of the text picks its sprite.
        failCountImages[0].sprite = images[int.Parse(text[text.Length - 1].ToString())];
      
    }

    private void SetImageToText(LifeLimitedItem item, string text)
    {
        if (text.Length > 3)
        {
            return;
        }

        item.ToggleImageTexts(false, text.Length);

        if (text == string.Empty)
        {
            return;
        }
        // This uses the same centring scheme as the total, limited to three digit slots on the
        // item.
        float width = item.displayOnes.rectTransform.sizeDelta.x;
        item.displayOnes.enabled = true;
        // For "25", the ones digit shows '5' at +width/2 and the tens digit shows '2' at -width/2.
        item.displayOnes.sprite = images[int.Parse(text[text.Length - 1].ToString())];
        item.displayOnes.rectTransform.anchoredPosition = Vector2.zero;

        if (text.Length >= 2)
        {
            item.displayTens.enabled = true;
            item.displayTens.sprite = images[int.Parse(text[text.Length - 2].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(width * 0.5f, 0);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(-(width * 0.5f), 0);
        }
        if (text.Length >= 3)
        {
            item.displayHundreds.enabled = true;
            item.displayHundreds.sprite = images[int.Parse(text[text.Length - 3].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(width, 0);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(0, 0);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(-width, 0);
        }
    }

    private void SetImageToText(List<Image> countImages, string text)
    {
        if (text.Length > countImages.Count)
        {
            return;
        }
        for (int i = 0; i < countImages.Count; i++)
        {
            countImages[i].enabled = false;
        }
        float width = countImages[0].rectTransform.sizeDelta.x;
        float objectLocation = countImages[0].rectTransform.anchoredPosition.y;
        var center = countImages.Count / 2;
        
        if (countImages.Count % 2 == 0)
        {
            for (int i = 0; i < text.Length; i++)
            {
                countImages[i].enabled = true;
                countImages[i].sprite = images[int.Parse(text[i].ToString())];
                countImages[i].rectTransform.anchoredPosition = new Vector2(i - 1 - (center * width) + width * 0.5f,
                    objectLocation);
            }
        }
        else
        {
            for (int i = 1; i < text.Length; i++)
            {
                countImages[i - 1].enabled = true;
                countImages[i - 1].sprite = images[int.Parse(text[i].ToString())];
                countImages[i - 1].rectTransform.anchoredPosition = new Vector2(i - 1 - center * width, objectLocation);
            }
        }
    }
    #endregion
}
