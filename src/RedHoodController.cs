/*
 * Runs a four-round pick bonus: in each round the player picks one item, which draws a prize, a
 * basket or, from the second round on, a wolf. A prize adds its value times the bonus multiplier
 * to endMultiplier, a basket adds every prize of the round, and a wolf shows the wolf end and
 * starts ShowResults. After a prize or basket, RevealOtherPrizes draws the rest of the round's
 * pool onto the other active items, waits a second, advances roundCount and calls NextRound.
 * Numbers are drawn from digit sprites, with a set per item and a five-place running total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RedHoodController : BaseProgressiveMultiplierController<RedHoodController>
{
    #region Serializefields
    /// <summary>
    /// Five places of the running total, ten-thousands to ones; SetTotalImageToText spaces them by
    /// the ones image's width.
    /// </summary>
    [SerializeField]
    private Image totalWinImageTenThousands;
    [SerializeField]
    private Image totalWinImageThousands;
    [SerializeField]
    private Image totalWinImageHundreds;
    [SerializeField]
    private Image totalWinImageTens;
    [SerializeField]
    private Image totalWinImageOnes;

    /// <summary>
    /// Shown when a wolf ends the game early and hidden again by ResetValues.
    /// </summary>
    [SerializeField]
    private GameObject wolfEnd;
    /// <summary>
    /// Plays the bonus scale animation on each prize or basket.
    /// </summary>
    [SerializeField]
    private Animator bonusAnimator;

    #endregion
    /// <summary>
    /// Sprites cut from images by LoadImages: digits 0 to 9 for item values, digits 0 to 9 for the
    /// total, and the basket and wolf pictures.
    /// </summary>
    private List<Sprite> displayNumberStrip;
    private List<Sprite> totalNumberStrip;
    private Sprite basketSprite;
    private Sprite wolfSprite;

    public override void Open(int bonusCount, ulong bet)
    {
        gameObject.SetActive(true);
        base.Open(bonusCount, bet);

        s_name = "Red Hood";
    }

    protected override void LoadImages()
    {
        base.LoadImages();

        displayNumberStrip = new List<Sprite>();
        totalNumberStrip = new List<Sprite>();

        // The image list must hold at least 22 sprites: 0 is the basket, 1 the wolf, 2 to 11 the
        // item digits and 12 to 21 the total digits. Digit d therefore maps to images[2 + d] or
        // images[12 + d].
        basketSprite = images[0];
        wolfSprite = images[1];

        displayNumberStrip.AddRange(images.GetRange(2, 10));
        totalNumberStrip.AddRange(images.GetRange(12, 10));
    }

    protected override void ResetValues(int bonusCount)
    {
        // Each game starts with no winnings at round 0, which the round text shows as 1.
        endMultiplier = 0;
        roundCount = 0;
        // A bonus count of 3 reads index 0, so the count must be at least 3.
        bonusMultiplier = bonusMultipliers[bonusCount - 3];

        currentRoundText.text = (roundCount + 1).ToString();
        multiplierText.text = endMultiplier.ToString();
        wolfEnd.SetActive(false);
        // Every item goes idle and unpickable; the first seven show their display image and the
        // rest hide it.
        for (int i = 0; i < items.Count; i++)
        {
            items[i].animator.Play("Idle", 0, 0.0f);
            items[i].ResetButton();
            items[i].ToggleButton(false);

            if (i < 7)
            {
                items[i].ToggleDisplayImage(true);
            }
            else
            {
                items[i].ToggleDisplayImage(false);
            }
        }
        // The total is redrawn as a single 0.
        SetTotalImageToText(0.ToString());
    }

    protected override void NextRound(ProgressiveMultiplierItem previousItem)
    {
        base.NextRound(previousItem);

        // Redraws the total after the base round change.
        SetTotalImageToText(endMultiplier.ToString());
    }

    /// <summary>
    /// Resolves one pick for the current round. The draw spans the round's prizes, then its deaths,
    /// then its specials: with 4 prizes, 2 deaths and 1 special, 0 to 3 is a prize, 4 to 5 a wolf
    /// and 6 a basket. From the second round on, a wolf returns at once, so neither the total
    /// redraw nor RevealOtherPrizes runs for that pick.
    /// </summary>
    public override void OnObjectSelected(ProgressiveMultiplierItem item)
    {
        // Turned off first so the item can't be picked again.
        item.ToggleButton(false);
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap");

        int result = 0;

        switch (roundCount)
        {
            case 0:
                {
                    // Random.Range with ints excludes the upper bound, so the draw runs from 0 to
                    // the sum minus one.
                    result = Random.Range(0, firstRoundPrizes.Count + specialPrizeCount[0] + deathCount[0]);

                    // A prize adds its value times bonusMultiplier and shows that product on the
                    // item: prize 5 with multiplier 2 adds 10.
                    if (result < firstRoundPrizes.Count)
                    {
                        endMultiplier += (firstRoundPrizes[result] * bonusMultiplier);
                        SetImageToText(item, ((firstRoundPrizes[result]) * bonusMultiplier).ToString());
                        item.animator.Play("Milk Animation");

                        bonusAnimator.Play("Red Hood Bonus Scale");
                        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                    }
                    else
                    {
                        // The first round has no wolf check: any draw past the prize list, the
                        // deathCount[0] slots included, is a basket. A basket adds every prize of
                        // the round times bonusMultiplier, so prizes 5, 10 and 20 with multiplier
                        // 2 add 70.
                        item.DisplayImage = basketSprite;

                        for (int i = 0; i < firstRoundPrizes.Count; i++)
                        {
                            item.animator.Play("Milk Animation");
                            endMultiplier += (firstRoundPrizes[i] * bonusMultiplier);
                        }

                        bonusAnimator.Play("Red Hood Bonus Scale");
                        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                    }
                    break;
                }
            case 1:
                {

                    result = Random.Range(0, secondRoundPrizes.Count + specialPrizeCount[1] + deathCount[1]);

                    if (result < secondRoundPrizes.Count)
                    {
                        endMultiplier += (secondRoundPrizes[result] * bonusMultiplier);
                        SetImageToText(item, ((secondRoundPrizes[result]) * bonusMultiplier).ToString());
                        item.animator.Play("Apple");

                        bonusAnimator.Play("Red Hood Bonus Scale");
                        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                    }
                    else
                    {
                        // Draws from the prize count up to the prize count plus deaths minus one
                        // are a wolf; the rest are baskets.
                        if (result < secondRoundPrizes.Count + deathCount[1])
                        {
                            wolfEnd.SetActive(true);
                            // Starts ShowResults and returns, leaving roundCount and the total as
                            // they were.
                            StartCoroutine(ShowResults());
                            return;
                        }

                        item.DisplayImage = basketSprite;
                        bonusAnimator.Play("Red Hood Bonus Scale");

                        for (int i = 0; i < secondRoundPrizes.Count; i++)
                        {
                            item.animator.Play("Apple");
                            endMultiplier += (secondRoundPrizes[i] * bonusMultiplier);
                        }

                        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                    }

                    break;
                }
            case 2:
                {

                    result = Random.Range(0, thirdRoundPrizes.Count + specialPrizeCount[2] + deathCount[2]);

                    if (result < thirdRoundPrizes.Count)
                    {
                        endMultiplier += (thirdRoundPrizes[result] * bonusMultiplier);
                        SetImageToText(item, ((thirdRoundPrizes[result]) * bonusMultiplier).ToString());
                        item.animator.Play("Cookie");

                        bonusAnimator.Play("Red Hood Bonus Scale");
                        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                    }
                    else
                    {
                        // The same wolf and basket split as in the second round.
                        if (result < thirdRoundPrizes.Count + deathCount[2])
                        {
                            wolfEnd.SetActive(true);
                            StartCoroutine(ShowResults());
                            return;
                        }

                        item.DisplayImage = basketSprite;
                        bonusAnimator.Play("Red Hood Bonus Scale");

                        for (int i = 0; i < thirdRoundPrizes.Count; i++)
                        {
                            item.animator.Play("Cookie");
                            endMultiplier += (thirdRoundPrizes[i] * bonusMultiplier);
                        }

                        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                    }
                    break;
                }
            case 3:
                {
                    result = Random.Range(0, fourthRoundPrizes.Count + specialPrizeCount[3] + deathCount[3]);
                    if (result < fourthRoundPrizes.Count)
                    {
                        endMultiplier += (fourthRoundPrizes[result] * bonusMultiplier);
                        SetImageToText(item, ((fourthRoundPrizes[result]) * bonusMultiplier).ToString());
                        item.animator.Play("Pie Slice");

                        bonusAnimator.Play("Red Hood Bonus Scale");
                        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                    }
                    else
                    {
                        if (result < fourthRoundPrizes.Count + deathCount[3])
                        {
                            wolfEnd.SetActive(true);
                            StartCoroutine(ShowResults());
                            return;
                        }

                        bonusAnimator.Play("Red Hood Bonus Scale");

                        item.DisplayImage = basketSprite;

                        for (int i = 0; i < fourthRoundPrizes.Count; i++)
                        {
                            item.animator.Play("Pie Slice");
                            endMultiplier += (fourthRoundPrizes[i] * bonusMultiplier);
                        }

                        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                    }
                    break;
                }
            // A roundCount past 3 changes nothing here, but still redraws the total and starts
            // RevealOtherPrizes with result 0.
            default:

                break;
        }
        SetTotalImageToText(endMultiplier.ToString());
        // The draw result goes along so RevealOtherPrizes can take the picked prize out of the
        // pool.
        StartCoroutine(RevealOtherPrizes(item, result));
    }

    /// <summary>
    /// Waits for the base reveal, then fills every other active item from what is left of the
    /// round's pool, drawing without replacement. After one more second it moves to the next round.
    /// </summary>
    protected override IEnumerator RevealOtherPrizes(ProgressiveMultiplierItem revealedItem, int indexToRemove)
    {
        yield return base.RevealOtherPrizes(revealedItem, indexToRemove);

        List<int> otherPrizes = new List<int>();
        // Local copies of the round's death and special counts, lowered as each one is placed on
        // an item.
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
        // A prize pick removes that prize from the pool; any other result, a first-round death
        // slot included, counts as a used special. With prizes 5, 10 and 20 and result 1, the
        // others can show only 5 and 20.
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
                // Each draw spans the pool as it now stands: prizes first, then wolves, then
                // baskets, the same order as in OnObjectSelected.
                int result = Random.Range(0, otherPrizes.Count + otherDeaths + otherSpecials);

                if (result < (otherPrizes.Count))
                {
                    // Other items show prize times bonusMultiplier, which is not added to
                    // endMultiplier.
                    SetImageToText(activeItems[i], (otherPrizes[result] * bonusMultiplier).ToString());
                    activeItems[i].animator.Play("Score");
                    otherPrizes.RemoveAt(result);
                    otherPrizes.TrimExcess();
                }
                else if (result < (otherPrizes.Count + otherDeaths))
                {
                    activeItems[i].DisplayImage = wolfSprite;
                    otherDeaths--;
                }
                else
                {
                    activeItems[i].DisplayImage = basketSprite;
                    otherSpecials--;
                }
            }
        }

        // roundCount rises only after the reveal, since the counts above are read for the current
        // round.
        yield return new WaitForSeconds(1.0f);

        roundCount++;
        NextRound(revealedItem);
    }

    /// <summary>
    /// Draws a number on an item using its five digit images, ones to ten-thousands, centred on x =
    /// 0. Text over five characters leaves the item as it was, and empty text hides the item's
    /// text. Each character must be a digit 0 to 9, since it indexes displayNumberStrip.
    /// </summary>
    private void SetImageToText(ProgressiveMultiplierItem item, string text)
    {
        if (text.Length > 5)
        {
            return;
        }

        if (text == string.Empty)
        {
            item.ToggleDisplayText(false);
            return;
        }

        // All places share the ones image's width.
        float xSize = item.displayOnes.rectTransform.sizeDelta.x;

        item.ToggleDisplayText(true);

        // The ones digit is always set and starts centred.
        item.displayOnes.sprite = displayNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        item.displayOnes.rectTransform.anchoredPosition = Vector2.zero;

        // Two digits sit at ±xSize/2; a single digit turns off every higher place.
        if (text.Length >= 2)
        {            
            item.displayTens.sprite = displayNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(xSize * 0.5f, 0.0f);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(-(xSize * 0.5f), 0.0f);
        }
        else
        {
            item.displayTenThousands.enabled = false;
            item.displayThousands.enabled = false;
            item.displayHundreds.enabled = false;
            item.displayTens.enabled = false;
        }

        // For "120": ones shows 0 at +xSize, tens 2 at 0 and hundreds 1 at -xSize, and thousands
        // and ten-thousands are turned off.
        if (text.Length >= 3)
        {
            item.displayHundreds.sprite = displayNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(xSize, 0.0f);
            item.displayTens.rectTransform.anchoredPosition = Vector2.zero;
            item.displayHundreds.rectTransform.anchoredPosition =  new Vector2(-xSize, 0.0f);
        }
        else
        {
            item.displayTenThousands.enabled = false;
            item.displayThousands.enabled = false;
            item.displayHundreds.enabled = false;
        }

        // Four digits sit at ±xSize/2 and ±1.5 × xSize; five sit at 0, ±xSize and ±2 × xSize.
        if (text.Length >= 4)
        {
            item.displayThousands.sprite = displayNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(xSize + xSize * 0.5f, 0.0f);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(xSize * 0.5f, 0.0f);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(-(xSize * 0.5f), 0.0f);
            item.displayThousands.rectTransform.anchoredPosition = new Vector2(-(xSize + xSize * 0.5f), 0.0f);
        }
        else
        {
            item.displayTenThousands.enabled = false;
            item.displayThousands.enabled = false;
        }

        if (text.Length >= 5)
        {
            item.displayTenThousands.sprite = displayNumberStrip[int.Parse(text[text.Length - 5].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(xSize * 2.0f, 0.0f);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(xSize, 0.0f);
            item.displayHundreds.rectTransform.anchoredPosition = Vector2.zero;
            item.displayThousands.rectTransform.anchoredPosition = new Vector2(-xSize, 0.0f);
            item.displayTenThousands.rectTransform.anchoredPosition = new Vector2(-(xSize * 2.0f), 0.0f);
        }
        else
        {
            item.displayTenThousands.enabled = false;
        }

        // Each place's GameObject follows its Image enabled flag, so turned-off places are
        // deactivated as a whole.
        item.displayTenThousands.gameObject.SetActive(item.displayTenThousands.enabled);
        item.displayThousands.gameObject.SetActive(item.displayThousands.enabled);
        item.displayHundreds.gameObject.SetActive(item.displayHundreds.enabled);
        item.displayTens.gameObject.SetActive(item.displayTens.enabled);
        item.displayOnes.gameObject.SetActive(item.displayOnes.enabled);
    }

    /// <summary>
    /// Draws the running total. Text longer than five characters is dropped, and totals of 100000
    /// or more leave the old value showing.
    /// </summary>
    private void SetTotalImageToText(string text)
    {
        if (text.Length > 5)
        {
            return;
        }

        // Empty text hides all five places.
        if (text == string.Empty)
        {
            totalWinImageTenThousands.enabled = false;
            totalWinImageThousands.enabled = false;
            totalWinImageHundreds.enabled = false;
            totalWinImageTens.enabled = false;
            totalWinImageOnes.enabled = false;
            return;
        }

        // Spacing comes from the ones image's width, as for the item numbers.
        float xSize = totalWinImageOnes.rectTransform.sizeDelta.x;

        totalWinImageTenThousands.enabled = true;
        // The ten-thousands to ones places start visible, then each shorter length turns off the
        // places it doesn't use.
        totalWinImageThousands.enabled = true;
        totalWinImageHundreds.enabled = true;
        totalWinImageTens.enabled = true;
        totalWinImageOnes.enabled = true;

        // Digits come from totalNumberStrip, with the last character in the ones place.
        totalWinImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        totalWinImageOnes.rectTransform.anchoredPosition = Vector2.zero;

        // The layout matches SetImageToText: two digits at ±xSize/2, three at -xSize, 0 and
        // +xSize.
        if (text.Length >= 2)
        {
            totalWinImageTens.sprite = totalNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            totalWinImageOnes.rectTransform.anchoredPosition = new Vector2(xSize * 0.5f, 0.0f);
            totalWinImageTens.rectTransform.anchoredPosition = new Vector2(-(xSize * 0.5f), 0.0f);
        }
        else
        {
            totalWinImageTenThousands.enabled = false;
            totalWinImageThousands.enabled = false;
            totalWinImageHundreds.enabled = false;
            totalWinImageTens.enabled = false;
        }


        if (text.Length >= 3)
        {
            totalWinImageHundreds.sprite = totalNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            totalWinImageOnes.rectTransform.anchoredPosition = new Vector2(xSize, 0.0f);
            totalWinImageTens.rectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
            totalWinImageHundreds.rectTransform.anchoredPosition = new Vector2(-xSize, 0.0f);
        }
        else
        {
            totalWinImageTenThousands.enabled = false;
            totalWinImageThousands.enabled = false;
            totalWinImageHundreds.enabled = false;
        }

        // Example "1500": ones 0 at 1.5 × xSize, tens 0 at 0.5 × xSize, hundreds 5 at -0.5 ×
        // xSize, thousands 1 at -1.5 × xSize, and ten-thousands off.
        if (text.Length >= 4)
        {
            totalWinImageThousands.sprite = totalNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            totalWinImageOnes.rectTransform.anchoredPosition = new Vector2(xSize + xSize * 0.5f, 0.0f);
            totalWinImageTens.rectTransform.anchoredPosition = new Vector2(xSize * 0.5f, 0.0f);
            totalWinImageHundreds.rectTransform.anchoredPosition = new Vector2(-(xSize * 0.5f), 0.0f);
            totalWinImageThousands.rectTransform.anchoredPosition = new Vector2(-(xSize + xSize * 0.5f), 0.0f);
        }
        else
        {
            totalWinImageTenThousands.enabled = false;
            totalWinImageThousands.enabled = false;
        }

        // Unlike SetImageToText, this leaves the places' GameObjects as they are; only the Image
        // enabled flags change.
        if (text.Length >= 5)
        {
            totalWinImageTenThousands.sprite = totalNumberStrip[int.Parse(text[text.Length - 5].ToString())];
            totalWinImageOnes.rectTransform.anchoredPosition = new Vector2(xSize * 2.0f, 0.0f);
            totalWinImageTens.rectTransform.anchoredPosition = new Vector2(xSize, 0.0f);
            totalWinImageHundreds.rectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
            totalWinImageThousands.rectTransform.anchoredPosition = new Vector2(-xSize, 0.0f);
            totalWinImageTenThousands.rectTransform.anchoredPosition = new Vector2(-(xSize * 2.0f), 0.0f);
        }
        else
        {
            totalWinImageTenThousands.enabled = false;
        }
    }

}
