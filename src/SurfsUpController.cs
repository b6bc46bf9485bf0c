/*
 * Runs a four-round pick bonus. Each pick draws from the current round's prize list plus its
 * special and game-over counts, reveals the outcome on the tapped item, and adds to endMultiplier,
 * which a separate five-digit total display shows. Unless a game over ends the bonus,
 * RevealOtherPrizes deals the round's leftover outcomes to the other active items, pauses,
 * advances roundCount and calls NextRound. A life buoy adds the sum of every prize in the round at
 * once. LoadImages must run before any digits are drawn, since both digit strips come from it.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the flow of Slot Bonus Minigames.
/// </summary>
public class SurfsUpController : BaseProgressiveMultiplierController<SurfsUpController>
{
    /// <summary>
    /// The running total's digit slots, filled from the right by SetTotalImageToText and spaced
    /// 13.5 units apart.
    /// </summary>
    [SerializeField] private Image totalImageTenThousands;
    [SerializeField] private Image totalImageThousands;
    [SerializeField] private Image totalImageHundreds;
    [SerializeField] private Image totalImageTens;
    [SerializeField] private Image totalImageOnes;

    private Sprite bonusSprite;
    private Sprite gameOverSprite;
    private List<Sprite> displayNumberStrip;
    private List<Sprite> totalNumberStrip;

    #region OVERRIDES

    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);
        s_name = "Surfs Up";
    }

    protected override void LoadImages()
    {
        base.LoadImages();

        // images is read by position: 0 is the bonus art, 1 the game-over art, 2 to 11 the item
        // digits 0 to 9, and 12 to 21 the total digits 0 to 9. It needs at least 22 entries, or
        // GetRange throws.
        bonusSprite = images[0];
        gameOverSprite = images[1];

        displayNumberStrip = new List<Sprite>();
        displayNumberStrip.AddRange(images.GetRange(2, 10));
        totalNumberStrip = new List<Sprite>();
        totalNumberStrip.AddRange(images.GetRange(12, 10));
    }

    protected override void ResetValues(int bonusCount)
    {
        base.ResetValues(bonusCount);
        // The total restarts as a single 0, and each item's animator goes back to Idle.
        SetTotalImageToText(0.ToString());
        for(int i = 0; i < items.Count; i++)
        {
            items[i].animator.Play("Idle");
        }
    }

    public override void OnObjectSelected(ProgressiveMultiplierItem item)
    {
        // The button is switched off before anything else, so the same item cannot be picked again
        // while its reveal plays.
        item.ToggleButton(false);
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap");

        var prizeIndex = 0;

        // In rounds 1 to 3, the draw range is split in order into prize indices, game-over slots
        // and special slots, the same order RevealOtherPrizes uses. With 4 prizes, 1 game over and
        // 1 special, draws 0 to 3 score, 4 ends the bonus and 5 is a life buoy.
        switch (roundCount)
        {
            case 0:
                // Round 0 has no game-over branch: any draw at or past the prize count gives the
                // life buoy, so deathCount[0] only widens that share.
                prizeIndex = Random.Range(0, firstRoundPrizes.Count +
                                           specialPrizeCount[0] +
                                           deathCount[0]);
                if (prizeIndex < firstRoundPrizes.Count)
                {
                    // The draw is a direct index into the round's list, scaled by bonusMultiplier;
                    // a prize of 5 with bonusMultiplier 3 adds and shows 15.
                    endMultiplier += firstRoundPrizes[prizeIndex] * bonusMultiplier;
                    item.animator.Play("Score", 0, 0);
                    SetItemImageToText(item, (firstRoundPrizes[prizeIndex] * bonusMultiplier).ToString());
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                }
                else
                {
                    item.animator.Play("Life Buoy", 0, 0);
                    // The life buoy adds every prize of the round at once; prizes 2, 5 and 10 with
                    // bonusMultiplier 3 add 51.
                    for (int i = 0; i < firstRoundPrizes.Count; i++)
                    {
                        endMultiplier += firstRoundPrizes[i] * bonusMultiplier;
                    }
                }
                break;

            case 1:
                prizeIndex = Random.Range(0, secondRoundPrizes.Count +
                                           specialPrizeCount[1] +
                                           deathCount[1]);
                if (prizeIndex < secondRoundPrizes.Count)
                {
                    item.animator.Play("Score", 0, 0);
                    endMultiplier += secondRoundPrizes[prizeIndex] * bonusMultiplier;
                    SetItemImageToText(item, (secondRoundPrizes[prizeIndex] * bonusMultiplier).ToString());
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                }
                else if (prizeIndex < secondRoundPrizes.Count + deathCount[1])
                {
                    item.animator.Play("Game_Over", 0, 0);
                    // The return skips the total update and the reveal of the other items, so the
                    // bonus ends on this pick.
                    StartCoroutine(ShowResults());
                    return;
                }
                else
                {
                    item.animator.Play("Life Buoy", 0, 0);
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                    for (int i = 0; i < secondRoundPrizes.Count; i++)
                    {
                        endMultiplier += secondRoundPrizes[i] * bonusMultiplier;
                    }
                }
                break;

            case 2:
                prizeIndex = Random.Range(0, thirdRoundPrizes.Count +
                                           specialPrizeCount[2] +
                                           deathCount[2]);
                if (prizeIndex < thirdRoundPrizes.Count)
                {
                    item.animator.Play("Score", 0, 0);
                    endMultiplier += thirdRoundPrizes[prizeIndex] * bonusMultiplier;
                    SetItemImageToText(item, (thirdRoundPrizes[prizeIndex] * bonusMultiplier).ToString());
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                }
                else if (prizeIndex < thirdRoundPrizes.Count + deathCount[2])
                {
                    item.animator.Play("Game_Over", 0, 0);
                    StartCoroutine(ShowResults());
                    return;
                }
                else
                {
                    item.animator.Play("Life Buoy", 0, 0);
                    for (int i = 0; i < thirdRoundPrizes.Count; i++)
                    {
                        endMultiplier += thirdRoundPrizes[i] * bonusMultiplier;
                    }
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                }
                break;

            case 3:
                prizeIndex = Random.Range(0, fourthRoundPrizes.Count +
                                           specialPrizeCount[3] +
                                           deathCount[3]);
                if (prizeIndex < fourthRoundPrizes.Count)
                {
                    item.animator.Play("Score", 0, 0);
                    endMultiplier += fourthRoundPrizes[prizeIndex] * bonusMultiplier;
                    SetItemImageToText(item, (fourthRoundPrizes[prizeIndex] * bonusMultiplier).ToString());
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                }
                else if (prizeIndex < fourthRoundPrizes.Count + deathCount[3])
                {
                    item.animator.Play("Game_Over", 0, 0);
                    StartCoroutine(ShowResults());
                    return;
                }
                else
                {
                    item.animator.Play("Life Buoy", 0, 0);
                    for (int i = 0; i < fourthRoundPrizes.Count; i++)
                    {
                        endMultiplier += fourthRoundPrizes[i] * bonusMultiplier;
                    }
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                }
                break;
        }

        // prizeIndex goes on to RevealOtherPrizes, which uses it to take the chosen outcome out of
        // the pool before dealing the rest.
        SetTotalImageToText(endMultiplier.ToString());
        StartCoroutine(RevealOtherPrizes(item, prizeIndex));
    }

    /// <summary>
    /// Waits for the base coroutine to finish, then deals the other active items the outcomes left
    /// over from this round. It works on local copies of the prize list and counts, so the round's
    /// own fields stay unchanged for later rounds.
    /// </summary>
    protected override IEnumerator RevealOtherPrizes(ProgressiveMultiplierItem revealedItem, int indexToRemove)
    {
        yield return base.RevealOtherPrizes(revealedItem, indexToRemove);

        List<int> otherPrizes = new List<int>();
        int otherDeaths = deathCount[roundCount];
        int otherSpecials = specialPrizeCount[roundCount];

        switch (roundCount)
        {
            case 0:
                otherPrizes.AddRange(firstRoundPrizes);
                break;
            case 1:
                otherPrizes.AddRange(secondRoundPrizes);
                break;
            case 2:
                otherPrizes.AddRange(thirdRoundPrizes);
                break;
            case 3:
                otherPrizes.AddRange(fourthRoundPrizes);
                break;
            default:
                break;
        }

        // An index inside the prize list means the tap took that prize, so that one is removed;
        // any higher index was a life buoy, so one fewer special is left to show.
        if (indexToRemove < otherPrizes.Count)
        {
            otherPrizes.RemoveAt(indexToRemove);
            otherPrizes.TrimExcess();
        }
        else
            otherSpecials--;

        for (var i = 0; i < activeItems.Count; i++)
        {
            if (activeItems[i] != revealedItem)
            {
                // Each other item draws from the shrinking pool in the same prize, game-over,
                // special order, and each outcome is used once. With 2 prizes, 1 death and 0
                // specials left, a draw of 2 shows game over and leaves only the 2 prizes.
                var index = Random.Range(0, otherPrizes.Count + otherDeaths + otherSpecials);
                if (index < otherPrizes.Count)
                {
                    activeItems[i].animator.Play("Score", 0, 0);
                    SetItemImageToText(activeItems[i], (otherPrizes[index] * bonusMultiplier).ToString());
                    otherPrizes.RemoveAt(index);
                    otherPrizes.TrimExcess();
                }
                else if (index < otherPrizes.Count + otherDeaths)
                {
                    // Game-over and bonus outcomes swap the item's art and show no digits.
                    activeItems[i].DisplayImage = gameOverSprite;
                    otherDeaths--;
                }
                else
                {
                    activeItems[i].DisplayImage = bonusSprite;
                    otherSpecials--;
                }
            }
            else
                continue;
        }
        yield return new WaitForSeconds(1f);
        // roundCount is raised before NextRound, so NextRound already sees the next round, and the
        // one-second wait lets the reveals stay on screen first.
        roundCount++;
        NextRound(revealedItem);
    }

    #endregion

    /// <summary>
    /// Fills up to five item digit slots from the right of the text, 22.7 units apart and centred
    /// on zero. Text over five characters returns with the item unchanged, and empty text hides the
    /// digits. This method itself only disables the slots a shorter number leaves unused, and every
    /// character must be 0 to 9 because it indexes displayNumberStrip.
    /// </summary>
    private void SetItemImageToText(ProgressiveMultiplierItem item, string text)
    {
        if (text.Length > 5)
            return;

        if (text == string.Empty)
        {
            item.ToggleDisplayText(false);
            return;
        }
        item.ToggleDisplayText(true);
        item.displayOnes.sprite = displayNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        item.displayOnes.rectTransform.anchoredPosition = new Vector2(0, 0);

        if (text.Length >= 2)
        {
            item.displayTens.sprite = displayNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(11.35f, 0);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(-11.35f, 0);
        }
        else
        {
            item.displayTenThousands.enabled = false;
            item.displayThousands.enabled = false;
            item.displayHundreds.enabled = false;
            item.displayTens.enabled = false;
        }

        // Each longer-length block overwrites the positions set before it, so "347" ends with ones
        // at 22.7, tens at 0 and hundreds at -22.7.
        if (text.Length >= 3)
        {
            item.displayHundreds.sprite = displayNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(22.7f, 0);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(0, 0);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(-22.7f, 0);
        }
        else
        {
            item.displayTenThousands.enabled = false;
            item.displayThousands.enabled = false;
            item.displayHundreds.enabled = false;
        }

        if (text.Length >= 4)
        {
            item.displayThousands.sprite = displayNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(34.05f, 0);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(11.35f, 0);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(-11.35f, 0);
            item.displayThousands.rectTransform.anchoredPosition = new Vector2(-34.05f, 0);
        }
        else
        {
            item.displayTenThousands.enabled = false;
            item.displayThousands.enabled = false;
        }

        // Five digits use every slot; the widest layout runs from 45.4 to -45.4.
        if (text.Length >= 5)
        {
            item.displayTenThousands.sprite = displayNumberStrip[int.Parse(text[text.Length - 5].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(45.4f, 0);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(22.7f, 0);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(0, 0);
            item.displayThousands.rectTransform.anchoredPosition = new Vector2(-22.7f, 0);
            item.displayTenThousands.rectTransform.anchoredPosition = new Vector2(-45.4f, 0);
        }
        else
        {
            item.displayTenThousands.enabled = false;
        }
    }

    /// <summary>
    /// Text longer than five characters returns early and leaves the total unchanged. Each
    /// character must be a digit 0–9, because it indexes totalNumberStrip.
    /// </summary>
    private void SetTotalImageToText(string text)
    {
        if (text.Length > 5)
            return;

        if (text == string.Empty)
        {
            totalImageTenThousands.enabled = false;
            totalImageThousands.enabled = false;
            totalImageHundreds.enabled = false;
            totalImageTens.enabled = false;
            totalImageOnes.enabled = false;
            return;
        }

        // Every digit slot starts on. The cases below switch off the digit slots that a shorter
        // number does not use.
        totalImageTenThousands.enabled = true;
        totalImageThousands.enabled = true;
        totalImageHundreds.enabled = true;
        totalImageTens.enabled = true;
        totalImageOnes.enabled = true;
        totalImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        totalImageOnes.rectTransform.anchoredPosition = new Vector2(0, 0);

        // As in the item display, each longer block rewrites the earlier positions; "1250" ends
        // with ones at 40.5, tens at 13.5, hundreds at -13.5, thousands at -40.5 and the
        // ten-thousands slot switched off.
        if (text.Length >= 2)
        {
            totalImageTens.sprite = totalNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(13.5f, 0);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(-13.5f, 0);
        }
        else
        {
            totalImageTenThousands.enabled = false;
            totalImageThousands.enabled = false;
            totalImageHundreds.enabled = false;
            totalImageTens.enabled = false;
        }

        if (text.Length >= 3)
        {
            totalImageHundreds.sprite = totalNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(27f, 0);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(0, 0);
            totalImageHundreds.rectTransform.anchoredPosition = new Vector2(-27f, 0);
        }
        else
        {
            totalImageTenThousands.enabled = false;
            totalImageThousands.enabled = false;
            totalImageHundreds.enabled = false;
        }

        if (text.Length >= 4)
        {
            totalImageThousands.sprite = totalNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(40.5f, 0);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(13.5f, 0);
            totalImageHundreds.rectTransform.anchoredPosition = new Vector2(-13.5f, 0);
            totalImageThousands.rectTransform.anchoredPosition = new Vector2(-40.5f, 0);
        }
        else
        {
            totalImageTenThousands.enabled = false;
            totalImageThousands.enabled = false;
        }

        if (text.Length >= 5)
        {
            totalImageTenThousands.sprite = totalNumberStrip[int.Parse(text[text.Length - 5].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(54, 0);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(27, 0);
            totalImageHundreds.rectTransform.anchoredPosition = new Vector2(0, 0);
            totalImageThousands.rectTransform.anchoredPosition = new Vector2(-27f, 0);
            totalImageTenThousands.rectTransform.anchoredPosition = new Vector2(-54, 0);
        }
        else
        {
            totalImageTenThousands.enabled = false;
        }
    }
}
