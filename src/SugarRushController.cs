/*
 * Runs a pick-a-cupcake bonus. Each tap draws a prize tier at random from the remaining per-tier
 * counts, adds that tier's prize scaled by the current multiplier to endMultiplier, and draws it
 * as digit sprites on the tapped item. A special draw instead grants another charge, raises
 * multiplierCount, and moves every still-hidden item to the next tier's art and size. ResetValues
 * clears the revealed specials, digits, animator flags and sizes before play, and results start
 * once charges fall to zero.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the flow of Slot Bonus Minigames.
/// </summary>
public class SugarRushController : BaseNonReplenishChargeLimitedController<SugarRushController>
{
    /// <summary>
    /// Indexed by multiplierCount, like tierImages, so it needs an entry for every tier a special
    /// can reach; entry 0 is the starting faded art.
    /// </summary>
    [SerializeField] private List<Sprite> tierFadedImages;
    [SerializeField] private Sprite specialFadedImage;
    [Header("Multiplier Texts")]
    private List<Sprite> displayNumberStrip = new List<Sprite>();
    // Indices into items of the specials revealed so far, so a later special leaves their art.
    private List<int> revealedSpecials = new List<int>();

    #region OVERRIDES

    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);
        s_name = "Sugar Rush";
    }

    protected override void LoadImages()
    {
        base.LoadImages();

        // Digit d is drawn with images[d], so the first ten loaded images must be the digit
        // sprites 0 to 9 in order.
        displayNumberStrip = new List<Sprite>();
        displayNumberStrip.AddRange(images);
    }

    public override void OnObjectSelected(ChargeLimitedItem item)
    {
        base.OnObjectSelected(item);

        item.chestAnimator.Play("On_Click");
        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap");

        // Draws without replacement, weighted by the counts left: each tier's count is its share
        // of the range, and the chosen tier's count is decremented. With counts 3, 2, 1, 1 and 1
        // special, the range is 0 to 7, and a draw of 4 lands in the second tier (4 < 3 fails, 4 <
        // 5 holds).
        int prizeIndex = Random.Range(0, firstItemCount + secondItemCount + thirdItemCount + fourthItemCount + specialItemCount);
        if (prizeIndex < firstItemCount)
        {
            firstItemCount--;
            // The prize is scaled by the multiplier entry for the number of specials found so far;
            // with prizes[0] = 5 and additiveMultipliers[1] = 2, the item shows 10 and 10 is
            // added.
            endMultiplier += prizes[0] * additiveMultipliers[multiplierCount];
            SetImageToText(item, (prizes[0] * additiveMultipliers[multiplierCount]).ToString());
            // This flag marks the item as showing a number, which keeps the special branch below
            // from changing its art.
            item.chestAnimator.SetBool("ClickToNumbers", true);
        }
        else if (prizeIndex < firstItemCount + secondItemCount)
        {
            secondItemCount--;
            endMultiplier += prizes[1] * additiveMultipliers[multiplierCount];
            SetImageToText(item, (prizes[1] * additiveMultipliers[multiplierCount]).ToString());
            item.chestAnimator.SetBool("ClickToNumbers", true);
        }
        else if (prizeIndex < firstItemCount + secondItemCount + thirdItemCount)
        {
            thirdItemCount--;
            endMultiplier += prizes[2] * additiveMultipliers[multiplierCount];
            SetImageToText(item, (prizes[2] * additiveMultipliers[multiplierCount]).ToString());
            item.chestAnimator.SetBool("ClickToNumbers", true);
        }
        else if (prizeIndex < firstItemCount + secondItemCount + thirdItemCount + fourthItemCount)
        {
            fourthItemCount--;
            endMultiplier += prizes[3] * additiveMultipliers[multiplierCount];
            SetImageToText(item, (prizes[3] * additiveMultipliers[multiplierCount]).ToString());
            item.chestAnimator.SetBool("ClickToNumbers", true);
        }
        else
        {
            specialItemCount--;
            // Specials never set ClickToNumbers, so their indices are kept here to exclude them
            // from later tier swaps.
            revealedSpecials.Add(items.IndexOf(item));
            // The extra charge gives one more pick, and the raised multiplierCount selects the
            // next tier's scaling and art.
            charges++;
            multiplierCount++;
            item.DisplayImage = specialSprite;
            item.DisplayImageOther = specialFadedImage;
            for (int i = 0; i < items.Count; i ++)
            {
                if (items[i] != item)
                {
                    if (!items[i].chestAnimator.GetBool("ClickToNumbers") && !revealedSpecials.Contains(i))
                    {
                        items[i].chestAnimator.Play("Transition");
                        items[i].DisplayImage = tierImages[multiplierCount];
                        items[i].DisplayImageOther = tierFadedImages[multiplierCount];
                        // Only tiers 1 and 2 set their own sizes; any other value leaves the item
                        // at the size it already had.
                        switch (multiplierCount)
                        {
                            case 1:
                                items[i].image.rectTransform.sizeDelta = new Vector2(173, 104);
                                items[i].imageOther.rectTransform.sizeDelta = new Vector2(142.2f, 130.9f);
                                break;
                            case 2:
                                items[i].image.rectTransform.sizeDelta = new Vector2(132, 116);
                                items[i].imageOther.rectTransform.sizeDelta = new Vector2(132, 116);
                                break;
                        }
                    }
                }
                else
                    continue;
            }
            item.image.rectTransform.sizeDelta = new Vector2(173, 104);

        }
        chargeMessage.text = charges.ToString();
        multiplierMessage.text = endMultiplier.ToString();
        // Results start as soon as charges is zero or lower.
        if (charges <= 0)
            StartCoroutine(ShowResults());
    }
    
    /// <summary>
    /// Fills the ones, tens, hundreds and thousands slots from the right of the text. Text over
    /// four characters returns with the item unchanged, and empty text hides the digits. This
    /// method itself only disables the slots a shorter number leaves unused, and every character
    /// must be 0 to 9 because it indexes displayNumberStrip.
    /// </summary>
    private void SetImageToText(ChargeLimitedItem item, string text)
    {
        if (text.Length > 4)
            return;

        if (text == string.Empty)
        {
            item.ToggleImageTexts(false);
            return;
        }
        item.ToggleImageTexts(true);
        item.displayTextOnes.sprite = displayNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(0, -17.6f);;

        // Each longer-length block overwrites the positions set before it, so the last block
        // reached decides the layout; "42" ends with ones at 8 and tens at -14.4.
        if (text.Length >= 2)
        {
            item.displayTextTens.sprite = displayNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(8, -17.6f);;
            item.displayTextTens.rectTransform.anchoredPosition = new Vector2(-14.4f, -17.6f);;
        }
        else
        {
            item.displayTextThousands.enabled = false;
            item.displayTextHundreds.enabled = false;
            item.displayTextTens.enabled = false;
        }

        if (text.Length >= 3)
        {
            item.displayTextHundreds.sprite = displayNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(21.3f, -17.6f);;
            item.displayTextTens.rectTransform.anchoredPosition = new Vector2(0f, -17.6f);;
            item.displayTextHundreds.rectTransform.anchoredPosition = new Vector2(-21.3f, -17.6f);;
        }
        else
        {
            item.displayTextThousands.enabled = false;
            item.displayTextHundreds.enabled = false;
        }

        if (text.Length == 4)
        {
            item.displayTextThousands.sprite = displayNumberStrip[int.Parse(text[text.Length - 4].ToString())];

            item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(30f, -17.6f);;
            item.displayTextTens.rectTransform.anchoredPosition = new Vector2(8f, -17.6f);;
            item.displayTextHundreds.rectTransform.anchoredPosition = new Vector2(-14.4f, -17.6f);;
            item.displayTextThousands.rectTransform.anchoredPosition = new Vector2(-36.4f, -17.6f);;
        }
        else
        {
            item.displayTextThousands.enabled = false;
        }
    }

    protected override void ResetValues(int bonusCount)
    {
        base.ResetValues(bonusCount);
        revealedSpecials.Clear();
        // Each item loses its digits, gets the starting faded art and size, and returns to the
        // Cupcake state with ClickToNumbers cleared, so the next special treats it as hidden
        // again.
        for (int i = 0; i < items.Count; i++)
        {
            SetImageToText(items[i], string.Empty);
            items[i].ResetSprite();
            items[i].DisplayImageOther = tierFadedImages[0];
            items[i].image.rectTransform.sizeDelta = new Vector2(113, 146);
            items[i].imageOther.rectTransform.sizeDelta = new Vector2(113, 146);
            items[i].chestAnimator.Play("Cupcake");
            items[i].chestAnimator.SetBool("ClickToNumbers", false);
        }

        chargeMessage.text = charges.ToString();
        multiplierMessage.text = endMultiplier.ToString();
    }
    
    #endregion
}
