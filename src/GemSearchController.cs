/*
 * Runs a pick game in which each tapped item draws, without replacement, one prize from five
 * weighted pools kept as remaining counts. The four ordinary levels add their base prize times the
 * current additive multiplier to endMultiplier. The special level instead gives back a charge and
 * moves every later pick to the next multiplier and tier image. After each pick the charge icons
 * and the running total are redrawn from digit sprites, and results are shown once charges reach
 * zero. Numbers are built from per-digit images centred by the width of one digit image, not from
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GemSearchController : BaseNonReplenishChargeLimitedController<GemSearchController>
{
    #region Properties
    [Header("Other Variables")]
    [SerializeField]
    private List<Image> chargeCount;
    [Header("Multiplier Texts")]
    [SerializeField]
    private Image multiplierTextThousands;
    [SerializeField]
    private Image multiplierTextHundreds;
    [SerializeField]
    private Image multiplierTextTens;
    [SerializeField]
    private Image multiplierTextOnes;
    [Header("Display Number Texts")]
    [SerializeField]
    private Image displayNumberThousands;
    [SerializeField]
    private Image displayNumberHundreds;
    [SerializeField]
    private Image displayNumberTens;
    [SerializeField]
    private Image displayNumberOnes;

    /// <summary>
    /// Digit sprites for the numbers shown on each item, indexed by digit value, so
    /// gemNumberStrip[7] draws a 7.
    /// </summary>
    private List<Sprite> gemNumberStrip = new List<Sprite>();
    /// <summary>
    /// Digit sprites for the running total, indexed the same way.
    /// </summary>
    private List<Sprite> totalNumberStrip = new List<Sprite>();
    #endregion

    #region Public
    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);
        s_name = "Gem Search";
    }

    /// <summary>
    /// Splits images into two digit sets: entries 0 to 9 for item numbers and 10 to 19 for the
    /// total. images therefore needs at least twenty entries, each set in digit order 0 to 9.
    /// </summary>
    protected override void LoadImages()
    {
        gemNumberStrip = new List<Sprite>();
        gemNumberStrip.AddRange(images.GetRange(0, 10));        
        totalNumberStrip = new List<Sprite>();
        totalNumberStrip.AddRange(images.GetRange(10, 10));
    }

    public override void OnObjectSelected(ChargeLimitedItem item)
    {
        base.OnObjectSelected(item);

        MonoManager<AudioManager>.Instance.PlaySound("minigameTap");
        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");

        GemLevel level;
        // Weighted draw without replacement: rnd falls in [0, sum of the five remaining counts),
        // the cumulative checks below map it to a pool, and that pool's count drops by one. With
        // counts 3, 2, 1, 1, 1 the sum is 8; rnd = 4 fails rnd < 3 but passes rnd < 5, so a
        // level-two gem is taken and its count becomes 1.
        int rnd = Random.Range(0, firstItemCount + secondItemCount + thirdItemCount + fourthItemCount + specialItemCount);

        if (rnd < firstItemCount)
        {
            firstItemCount--;
            level = GemLevel.One;
        }
        else if (rnd < firstItemCount + secondItemCount)
        {
            secondItemCount--;
            level = GemLevel.Two;
        }
        else if (rnd < firstItemCount + secondItemCount + thirdItemCount)
        {
            thirdItemCount--;
            level = GemLevel.Three;
        }
        else if (rnd < firstItemCount + secondItemCount + thirdItemCount + fourthItemCount)
        {
            fourthItemCount--;
            level = GemLevel.Four;
        }
        else
        {
            specialItemCount--;
            level = GemLevel.Special;
        }

        switch(level)
        {
            case GemLevel.One:
            {
                // The won value is the level's base prize scaled by the tier reached through
                // special picks. For example, prizes[0] = 5 with additiveMultipliers[1] = 2 adds
                // 10 to the total and shows 10 on the item.
                endMultiplier += (prizes[0] * additiveMultipliers[multiplierCount]);
                SetImageToText(item, (prizes[0] * additiveMultipliers[multiplierCount]).ToString());
                
                // Only ordinary picks set this flag, and only ResetValues clears it again for the
                // next game.
                item.chestAnimator.SetBool("ClickToNumbers", true);
                item.chestAnimator.Play("Gem_onClick"); 
            }
            break;

            case GemLevel.Two:
            {
                endMultiplier += (prizes[1] * additiveMultipliers[multiplierCount]);
                SetImageToText(item, (prizes[1] * additiveMultipliers[multiplierCount]).ToString());
                
                item.chestAnimator.SetBool("ClickToNumbers", true);
                item.chestAnimator.Play("Gem_onClick"); 
            }
            break;

            case GemLevel.Three:
            {
                endMultiplier += (prizes[2] * additiveMultipliers[multiplierCount]);
                SetImageToText(item, (prizes[2] * additiveMultipliers[multiplierCount]).ToString());

                item.chestAnimator.SetBool("ClickToNumbers", true);
                item.chestAnimator.Play("Gem_onClick"); 
            }
            break;

            case GemLevel.Four:
            {
                endMultiplier += (prizes[3] * additiveMultipliers[multiplierCount]);
                SetImageToText(item, (prizes[3] * additiveMultipliers[multiplierCount]).ToString());

                item.chestAnimator.SetBool("ClickToNumbers", true);
                item.chestAnimator.Play("Gem_onClick"); 
            }
            break;

            default:
            {
                // A special pick refunds a charge instead of paying a prize and raises the tier,
                // so every later ordinary pick in this game uses the next additiveMultipliers
                // entry. multiplierCount indexes both that array and tierImages, so it must stay a
                // valid index in each.
                charges++;
                multiplierCount++;

                for (int i = 0; i < items.Count; i++)
                {
                    // The picked item's sprite is set after this loop, so it keeps the special
                    // sprite even if it is still marked active.
                    if (items[i].IsActive)
                    {
                        items[i].DisplayImage = tierImages[multiplierCount];
                    }                             
                }

                item.DisplayImage = specialSprite;
                item.chestAnimator.Play("Gem_onClick");
            }
            break;
        }

        // Runs after the level branch so a special pick's extra charge shows at once.
        for (int i = 0; i < chargeCount.Count; i++)
        {
            if (i < charges)
                chargeCount[i].enabled = true;
            else
                chargeCount[i].enabled = false;
        }

        // The total is redrawn on every pick; a total longer than four digits leaves the display
        // unchanged, because SetImageToText ignores longer text.
        SetImageToText(endMultiplier.ToString());

        // charges is read after any special refund above, so a special pick can keep the game
        // going.
        if (charges <= 0)
            StartCoroutine(ShowResults());
    }
    #endregion

    #region Private
    /// <summary>
    /// Draws text onto one item's four digit images, with the last character in the ones slot, and
    /// centres the used digits around x = 0 using the ones image width. Text longer than four
    /// characters leaves the item unchanged, and empty text hides its digits. Any character other
    /// than 0 to 9 makes int.Parse throw. Each longer case overwrites the positions set by the
    /// shorter ones. For "250" with width 40, ones sits at 40, tens at 0 and hundreds at -40, and
    /// the thousands image is disabled.
    /// </summary>
    private void SetImageToText(ChargeLimitedItem item, string text)
    {
        if (text.Length > 4) return;
        if (text == string.Empty)
        {
            item.ToggleImageTexts(false);
            return;
        }

        item.ToggleImageTexts(true);

        float width = item.displayTextOnes.rectTransform.sizeDelta.x;

        item.displayTextOnes.sprite = gemNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(0, 0);

        if (text.Length >= 2)
        {
            item.displayTextTens.sprite = gemNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(width * 0.5f, 0);
            item.displayTextTens.rectTransform.anchoredPosition = new Vector2(-width * 0.5f, 0);
        }
        else
        {
            item.displayTextThousands.enabled = false;
            item.displayTextHundreds.enabled = false;
            item.displayTextTens.enabled = false;
        }

        if (text.Length >= 3)
        {
            item.displayTextHundreds.sprite = gemNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(width, 0);
            item.displayTextTens.rectTransform.anchoredPosition = new Vector2(0, 0);
            item.displayTextHundreds.rectTransform.anchoredPosition = new Vector2(-width, 0);
        }
        else
        {
            item.displayTextThousands.enabled = false;
            item.displayTextHundreds.enabled = false;
        }

        // Four digits sit at plus and minus 0.5 and 1.5 widths, keeping neighbouring digits one
        // width apart.
        if (text.Length == 4)
        {
            item.displayTextThousands.sprite = gemNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(width * 1.5f, 0);
            item.displayTextTens.rectTransform.anchoredPosition = new Vector2(width * 0.5f, 0);
            item.displayTextHundreds.rectTransform.anchoredPosition = new Vector2(-width * 0.5f, 0);
            item.displayTextThousands.rectTransform.anchoredPosition = new Vector2(-width * 1.5f, 0);
        }
        else
        {
            item.displayTextThousands.enabled = false;
        }
    }

    /// <summary>
    /// Same layout as the item overload, but for the running total with totalNumberStrip. All four
    /// images are enabled first and unused higher places are disabled after, so "7" leaves only the
    /// ones image visible, at x = 0.
    /// </summary>
    private void SetImageToText(string text)
    {
        if (text.Length > 4) return;
        if (text == string.Empty)
        {
            multiplierTextThousands.enabled = false;
            multiplierTextHundreds.enabled = false;
            multiplierTextTens.enabled = false;
            multiplierTextOnes.enabled = false;
            return;
        }

        multiplierTextThousands.enabled = true;
        multiplierTextHundreds.enabled = true;
        multiplierTextTens.enabled = true;
        multiplierTextOnes.enabled = true;

        float width = multiplierTextOnes.rectTransform.sizeDelta.x;

        multiplierTextOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        multiplierTextOnes.rectTransform.anchoredPosition = new Vector2(0, 0);

        if (text.Length >= 2)
        {
            multiplierTextTens.sprite = totalNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            multiplierTextOnes.rectTransform.anchoredPosition = new Vector2(width * 0.5f, 0);
            multiplierTextTens.rectTransform.anchoredPosition = new Vector2(-width * 0.5f, 0);
        }
        else
        {
            multiplierTextTens.enabled = false;
            multiplierTextHundreds.enabled = false;
            multiplierTextThousands.enabled = false;
        }

        if (text.Length >= 3)
        {
            multiplierTextHundreds.sprite = totalNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            multiplierTextOnes.rectTransform.anchoredPosition = new Vector2(width, 0);
            multiplierTextTens.rectTransform.anchoredPosition = new Vector2(0, 0);
            multiplierTextHundreds.rectTransform.anchoredPosition = new Vector2(-width, 0);
        }
        else
        {
            multiplierTextHundreds.enabled = false;
            multiplierTextThousands.enabled = false;
        }

        if (text.Length == 4)
        {
            multiplierTextThousands.sprite = totalNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            multiplierTextOnes.rectTransform.anchoredPosition = new Vector2(width + width * 0.5f, 0);
            multiplierTextTens.rectTransform.anchoredPosition = new Vector2(width * 0.5f, 0);
            multiplierTextHundreds.rectTransform.anchoredPosition = new Vector2(-width * 0.5f, 0);
            multiplierTextThousands.rectTransform.anchoredPosition = new Vector2(-(width + width * 0.5f), 0);
        }
        else
        {
            multiplierTextThousands.enabled = false;
        }
    }

    /// <summary>
    /// Restores a fresh board for the next game. Clearing ClickToNumbers matters because ordinary
    /// picks set it and nothing else here resets it.
    /// </summary>
    protected override void ResetValues(int bonusCount)
    {
        base.ResetValues(bonusCount);

        for (int i = 0; i < chargeCount.Count; i++)
        {
            chargeCount[i].enabled = true;
        }

        for (int i = 0; i < items.Count; i++)
        {
            SetImageToText(items[i], string.Empty);
            items[i].ResetSprite();
            items[i].chestAnimator.SetBool("ClickToNumbers", false);
            items[i].chestAnimator.Play("Gem");
        }

        // Shows 0 on the total through the same digit path, which leaves only the ones image
        // enabled.
        SetImageToText(0.ToString());
    }

    /// <summary>
    /// Attaches the four display-number images to the given item at fixed offsets 30 units apart,
    /// shows them for one second, then hides them.
    /// </summary>
    private IEnumerator DisplayWonValue(ChargeLimitedItem item, string text)
    {
        displayNumberThousands.enabled = true;
        displayNumberHundreds.enabled = true;
        displayNumberTens.enabled = true;
        displayNumberOnes.enabled = true;

        displayNumberThousands.rectTransform.parent = item.transform;
        displayNumberHundreds.rectTransform.parent = item.transform;
        displayNumberTens.rectTransform.parent = item.transform;
        displayNumberOnes.rectTransform.parent = item.transform;

        displayNumberThousands.rectTransform.anchoredPosition = new Vector2(-45, 0);
        displayNumberHundreds.rectTransform.anchoredPosition = new Vector2(-15, 0);
        displayNumberTens.rectTransform.anchoredPosition = new Vector2(15, 0);
        displayNumberOnes.rectTransform.anchoredPosition = new Vector2(45, 0);

        yield return new WaitForSeconds(1f);
        displayNumberThousands.enabled = false;
        displayNumberHundreds.enabled = false;
        displayNumberTens.enabled = false;
        displayNumberOnes.enabled = false;
    }
    #endregion
}
