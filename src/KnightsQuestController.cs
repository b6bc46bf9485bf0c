/*
 * Runs a four-round pick game in which each round opens a row of seven tiles and the player picks
 * one. A weighted random draw then decides whether the tile shows a scaled multiplier prize, a
 * potion worth the round's whole prize list, or, from the second round on, an orb that ends the
 * game at once. OnObjectSelected adds the win to endMultiplier and starts RevealOtherPrizes.
 * RevealOtherPrizes fills the row's other tiles from what is left of the pool, waits a second,
 * raises roundCount and calls NextRound. NextRound opens the next row or, after four rounds,
 * starts ShowResults. ResetValues must run first, since it zeroes the round and total and picks
 * bonusMultiplier.
 */
using System;
using System.Runtime.CompilerServices;


using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class KnightsQuestController : BaseProgressiveMultiplierController<KnightsQuestController>
{

    /// <summary>
    /// Sprite for the special outcome, whose win is the sum of the round's whole prize list; it is
    /// taken from images[0].
    /// </summary>
    Sprite potionSprite;
    /// <summary>
    /// Sprite for the outcome that ends the game; it is taken from images[1].
    /// </summary>
    Sprite orbSprite;
    /// <summary>
    /// Ten digit sprites in which the index equals the digit value, so a parsed character can index
    /// it directly.
    /// </summary>
    List<Sprite> displayNumberStrip;

    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);
        s_name = "Knight's Quest";
    }

    protected override void LoadImages()
    {
        // images must hold at least twelve sprites: the two icons, then the digits 0-9 at indices
        // 2-11. With fewer, GetRange throws ArgumentException.
        potionSprite = images[0];
        orbSprite = images[1];
        displayNumberStrip = new List<Sprite>();
        displayNumberStrip.AddRange(images.GetRange(2, 10));
    }

    /// <summary>
    /// Returns the board to round one: every tile is reset, disabled and hidden. Tiles past the
    /// first row (index 7 upward) restart their Waiting animation from frame 0, so later rows look
    /// inactive until NextRound opens them.
    /// </summary>
    protected override void ResetValues(int bonusCount)
    {
        endMultiplier = 0;
        roundCount = 0;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].ResetButton();
            if (i > 6)
                items[i].animator.Play("Waiting", 0, 0f);
            items[i].ToggleButton(false);
            items[i].ToggleDisplayImage(false);
        }
        // bonusCount counts from 3, so 3 selects bonusMultipliers[0] and 4 selects [1]. A count
        // below 3 gives a negative index and throws.
        bonusMultiplier = bonusMultipliers[bonusCount - 3];
        // Shows 1 because roundCount was just zeroed; the round display is one-based.
        currentRoundText.text = (roundCount + 1).ToString();
        multiplierText.text = endMultiplier.ToString();
    }

    protected override void NextRound(ProgressiveMultiplierItem previousItem)
    {
        // roundCount runs 0 to 3. RevealOtherPrizes raises it before calling here, so the call
        // after the fourth round (roundCount 4) ends the game.
        if (roundCount > 3)
        {
            StartCoroutine(ShowResults());
            return;
        }

        // Replaced each round so that RevealOtherPrizes only fills the current row.
        activeItems = new List<ProgressiveMultiplierItem>();
        // Row n occupies items[7n] to items[7n+6], so items must hold at least 28 tiles.
        switch (roundCount)
        {
            case 0:
                activeItems.AddRange(items.GetRange(0, 7));
                break;
            case 1:
                activeItems.AddRange(items.GetRange(7, 7));
                break;
            case 2:
                activeItems.AddRange(items.GetRange(14, 7));
                break;
            case 3:
                activeItems.AddRange(items.GetRange(21, 7));
                break;
        }
        for (int i = 0; i < activeItems.Count; i++)
        {
            activeItems[i].ToggleButton(true);
            activeItems[i].ToggleDisplayImage(true);
            activeItems[i].animator.Play("Idle");
        }
        currentRoundText.text = (roundCount + 1).ToString();
        multiplierText.text = endMultiplier.ToString();
    }

    /// <summary>
    /// Turns off the picked tile's button, then draws a value from 0 to prizes + specials + deaths
    /// - 1 for the current round. In rounds 1-3 the ranges are [0, prizes) for a prize, [prizes,
    /// prizes + deaths) for the orb and the rest for the potion. For example, 5 prizes, 2 deaths
    /// and 1 special give 0-4 prize, 5-6 orb, 7 potion. The drawn value goes on to
    /// RevealOtherPrizes so the picked outcome leaves the pool.
    /// </summary>
    public override void OnObjectSelected(ProgressiveMultiplierItem item)
    {
        item.ToggleButton(false);
        AudioManager.Instance.PlaySound("minigameTap");
        int rand = 0;
        switch (roundCount)
        {
            case 0:
                // Round 0 only splits the draw in two: any value past the prize entries, death
                // slots included, shows the potion, so the picked tile never shows an orb in this
                // round.
                rand = UnityEngine.Random.Range(0, firstRoundPrizes.Count + specialPrizeCount[0] + deathCount[0]);
                AudioManager.Instance.PlaySound("minigameReveal");
                if (rand < firstRoundPrizes.Count)
                {
                    // The prize is scaled by bonusMultiplier both in the total and on the tile;
                    // prize 5 with multiplier 2 adds 10 and shows "10".
                    endMultiplier += (firstRoundPrizes[rand] * bonusMultiplier);
                    item.animator.Play("OnClick", 0, 0f);
                    SetItemImageToText(item, (firstRoundPrizes[rand] * bonusMultiplier).ToString());
                }
                else
                {
                    item.DisplayImage = potionSprite;
                    // The potion pays the sum of the whole list; prizes {1, 2, 5} with multiplier
                    // 2 add 16.
                    for (int i = 0; i < firstRoundPrizes.Count; i++)
                    {
                        endMultiplier += (firstRoundPrizes[i] * bonusMultiplier);
                    }
                }
                break;
            case 1:
                rand = UnityEngine.Random.Range(0, secondRoundPrizes.Count + specialPrizeCount[1] + deathCount[1]);
                if (rand < secondRoundPrizes.Count)
                {
                    item.animator.Play("OnClick", 0, 0f);
                    endMultiplier += (secondRoundPrizes[rand] * bonusMultiplier);
                    SetItemImageToText(item, (secondRoundPrizes[rand] * bonusMultiplier).ToString());
                    AudioManager.Instance.PlaySound("minigameReveal");
                }
                else if (rand >= secondRoundPrizes.Count + deathCount[1])
                {
                    item.DisplayImage = potionSprite;
                    for (int i = 0; i < secondRoundPrizes.Count; i++)
                    {
                        endMultiplier += (secondRoundPrizes[i] * bonusMultiplier);
                    }
                    AudioManager.Instance.PlaySound("minigameReveal");
                }
                else
                {
                    // The orb skips RevealOtherPrizes and the multiplier text update and goes
                    // straight to ShowResults. The row's other tiles stay unrevealed, and
                    // endMultiplier keeps the total from earlier picks.
                    item.DisplayImage = orbSprite;
                    StartCoroutine(ShowResults());
                    return;
                }
                break;
            case 2:
                rand = UnityEngine.Random.Range(0, thirdRoundPrizes.Count + specialPrizeCount[2] + deathCount[2]);
                if (rand < thirdRoundPrizes.Count)
                {
                    item.animator.Play("OnClick", 0, 0f);
                    endMultiplier += (thirdRoundPrizes[rand] * bonusMultiplier);
                    SetItemImageToText(item, (thirdRoundPrizes[rand] * bonusMultiplier).ToString());
                    AudioManager.Instance.PlaySound("minigameReveal");
                }
                else if (rand >= thirdRoundPrizes.Count + deathCount[2])
                {
                    item.DisplayImage = potionSprite;
                    for (int i = 0; i < thirdRoundPrizes.Count; i++)
                    {
                        endMultiplier += (thirdRoundPrizes[i] * bonusMultiplier);
                    }
                    AudioManager.Instance.PlaySound("minigameReveal");
                }
                else
                {
                    item.DisplayImage = orbSprite;
                    StartCoroutine(ShowResults());
                    return;
                }
                break;
            case 3:
                rand = UnityEngine.Random.Range(0, fourthRoundPrizes.Count + specialPrizeCount[3] + deathCount[3]);
                if (rand < fourthRoundPrizes.Count)
                {
                    item.animator.Play("OnClick", 0, 0f);
                    endMultiplier += (fourthRoundPrizes[rand] * bonusMultiplier);
                    SetItemImageToText(item, (fourthRoundPrizes[rand] * bonusMultiplier).ToString());
                    AudioManager.Instance.PlaySound("minigameReveal");
                }
                else if (rand >= fourthRoundPrizes.Count + deathCount[3])
                {
                    item.DisplayImage = potionSprite;
                    for (int i = 0; i < fourthRoundPrizes.Count; i++)
                    {
                        endMultiplier += (fourthRoundPrizes[i] * bonusMultiplier);
                    }
                    AudioManager.Instance.PlaySound("minigameReveal");
                }
                else
                {
                    item.DisplayImage = orbSprite;
                    StartCoroutine(ShowResults());
                    return;
                }
                break;
        }
        multiplierText.text = endMultiplier.ToString();
        // rand doubles as the index of the picked prize; a value at or past the list count tells
        // RevealOtherPrizes that a non-prize outcome was picked.
        StartCoroutine(RevealOtherPrizes(item, rand));
    }

    /// <summary>
    /// Waits for the base reveal to finish, then fills each other tile in the row from the round's
    /// remaining pool without replacement. Numbers are removed from a copy of the prize list, and
    /// the death and special counters drop as orbs and potions are shown. After one more second it
    /// advances roundCount and opens the next round.
    /// </summary>
    protected override IEnumerator RevealOtherPrizes(ProgressiveMultiplierItem revealedItem, int indexToRemove)
    {

        yield return base.RevealOtherPrizes(revealedItem, indexToRemove);
        // A copy, so removals here never change the round's own prize list.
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
        }
        // Removes the picked prize so it is not shown twice. Any other pick is counted against the
        // specials; in rounds 1-3 that happens only from the potion branch, since an orb returns
        // before this coroutine starts.
        if (indexToRemove < otherPrizes.Count)
        {
            otherPrizes.RemoveAt(indexToRemove);
            otherPrizes.TrimExcess();
        }
        else
        {
            otherSpecials--;
        }

        for (int i = 0; i < activeItems.Count; i++)
        {
            if (activeItems[i] != revealedItem)
            {
                // Drawn afresh for each tile from the shrinking pool; with 4 numbers, 1 death and
                // 1 special left, 0-3 gives a number, 4 an orb and 5 a potion. If every count is
                // zero, Random.Range(0, 0) returns 0 and the tile takes the potion branch.
                int rand = UnityEngine.Random.Range(0, otherPrizes.Count + otherDeaths + otherSpecials);
                if (rand < otherPrizes.Count)
                {
                    activeItems[i].animator.Play("Numbers", 0, 0f);
                    SetItemImageToText(activeItems[i], (otherPrizes[rand] * bonusMultiplier).ToString());
                    otherPrizes.RemoveAt(rand);
                    otherPrizes.TrimExcess();
                }
                else if (rand < otherPrizes.Count + otherDeaths)
                {
                    activeItems[i].DisplayImage = orbSprite;
                    otherDeaths--;
                }
                else
                {
                    activeItems[i].DisplayImage = potionSprite;
                    otherSpecials--;
                }
            }
            else
            {
                //Do nothing to the revealed button.
            }
        }
        yield return new WaitForSeconds(1.0f);
        // Raised before NextRound so that NextRound opens the next row, or after round 3 finds
        // roundCount 4 and shows results.
        roundCount++;
        NextRound(revealedItem);
    }

    /// <summary>
    /// Draws a number of up to five digits with digit sprites: the ones place comes from the last
    /// character and each higher place from the next one to the left. Every character must be a
    /// decimal digit, or Int32.Parse throws FormatException. Text longer than five characters
    /// returns early and leaves the tile's previous digits as they were.
    /// </summary>
    void SetItemImageToText(ProgressiveMultiplierItem item, string text)
    {
        if (text.Length > 5)
            return;

        // Empty text hides the number display instead of drawing digits.
        if (text == string.Empty)
        {
            item.ToggleDisplayText(false);
            return;
        }

        item.ToggleDisplayText(true);

        item.displayOnes.sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 1].ToString())];
        // Each length block below re-centres the shown digits 22.7 units apart around x = 0; for
        // "125", hundreds sit at -22.7, tens at 0 and ones at 22.7.
        item.displayOnes.rectTransform.anchoredPosition = new Vector2(0, 0);

        if (text.Length >= 2)
        {
            item.displayTens.sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 2].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(11.35f, 0);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(-11.35f, 0);
        }
        else
        {
            // Places above the text's length are switched off, so digits from an earlier, longer
            // number do not stay visible.
            item.displayTenThousands.enabled = false;
            item.displayThousands.enabled = false;
            item.displayHundreds.enabled = false;
            item.displayTens.enabled = false;
        }
        if (text.Length >= 3)
        {
            item.displayHundreds.sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 3].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(22.70f, 0);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(0, 0);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(-22.70f, 0);
        }
        else
        {
            item.displayTenThousands.enabled = false;
            item.displayThousands.enabled = false;
            item.displayHundreds.enabled = false;
        }
        if (text.Length >= 4)
        {
            item.displayThousands.sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 4].ToString())];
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
        if (text.Length >= 5)
        {
            item.displayTenThousands.sprite = displayNumberStrip[System.Int32.Parse(text[text.Length - 5].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(45.4f, 0);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(22.70f, 0);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(0, 0);
            item.displayThousands.rectTransform.anchoredPosition = new Vector2(-22.70f, 0);
            item.displayTenThousands.rectTransform.anchoredPosition = new Vector2(-45.4f, 0);
        }
        else
        {
            item.displayTenThousands.enabled = false;
        }
    }
}
