/*
 * Chest-pick round built on the shared charge-limited controller. ResetValues restocks the pearls
 * and extra picks and loads the first five prizes sorted. Each tap draws a number, an extra three
 * picks or a pearl multiplier, then plays the matching chest animation and refreshes the three
 * texts. The results start once the charges reach zero. This method changes the charges only on
 * extra-pick draws.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace JGCardsTemplate
{
    public class BlackPearlController : BaseReplenishChargeLimitedController<BlackPearlController>
    {
        #region Variables
        [SerializeField] private Text totalWinMessage;
        #endregion

        #region Methods
        public override void Open(int bonusCount, ulong bet)
        {
            base.Open(bonusCount, bet);
            BlackPearlController.s_name = "The Black Pearl";
        }

        protected override void ResetValues(int bonusCount)
        {
            base.ResetValues(bonusCount);
            // Each round starts with four extra-pick outcomes and four pearl multipliers.
            extraPicksCount = multiplierCount = 4;
            revealedMultiplier = 0;

            for (int i = 0; i < items.Count; i++)
            {
                items[i].ResetSprite();
                items[i].ToggleImageTexts(false);
            }

            // GetRange needs at least five entries in prizes. Sorting sets the order that random
            // indices map to.
            prizesLeft.AddRange(prizes.GetRange(0, 5));
            prizesLeft.Sort();
            chargeMessage.text = charges.ToString();
            totalWinMessage.text = endMultiplier.ToString();
            multiplierMessage.text = revealedMultiplier.ToString();
        }

        public override void OnObjectSelected(ChargeLimitedItem item)
        {
            base.OnObjectSelected(item);
            item.chestAnimator.Play("OnClick", 0, 0f);
            AudioManager.Instance.PlaySound("minigameTap");
            AudioManager.Instance.PlaySound("minigameReveal");
            // With 5 prizes, 4 extra picks and 4 pearls the draw is 0–12. Results 0–4 are numbers,
            // 5–8 are extra picks and 9–12 are pearls.
            int random = UnityEngine.Random.Range(0, prizesLeft.Count + extraPicksCount + multiplierCount);

            if (random < prizesLeft.Count)
            {
                endMultiplier += prizesLeft[random];
                SetImageToText(item, prizesLeft[random].ToString());
                prizesLeft.RemoveAt(random);
                prizesLeft.TrimExcess();
                item.chestAnimator.Play("Number", 0, 0f);
            }
            else if (random < prizesLeft.Count + extraPicksCount)
            {
                charges += 3;
                extraPicksCount--;
                item.ToggleSprite(false);
                item.chestAnimator.Play("3Picks", 0, 0f);
            }
            else
            {
                revealedMultiplier++;
                multiplierCount--;
                item.ToggleSprite(false);
                item.chestAnimator.Play("Pearl", 0, 0f);
            }

            chargeMessage.text = charges.ToString();
            totalWinMessage.text = endMultiplier.ToString();
            multiplierMessage.text = revealedMultiplier.ToString();
            
            if (charges <= 0)
                StartCoroutine(ShowResults());
        }

        /// <summary>
        /// Draws a number as up to three digit sprites centred on the chest. Strings longer than
        /// four characters draw nothing, and a four-digit string shows only its last three digits.
        /// For "125", the hundreds digit sits at -width, the tens at 0 and the ones at +width.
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

            float width = item.displayTextOnes.rectTransform.sizeDelta.x;
            float y = item.displayTextOnes.rectTransform.anchoredPosition.y;

            item.ToggleSprite(true);

            item.displayTextOnes.enabled = true;
            // Each character is parsed as a single digit, which is used as the index into
            // displayNumberStrip.
            item.displayTextOnes.sprite = displayNumberStrip[int.Parse(text[text.Length - 1].ToString())];
            item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(0, y);

            if (text.Length >= 2)
            {
                item.displayTextTens.enabled = true;
                item.displayTextTens.sprite = displayNumberStrip[int.Parse(text[text.Length - 2].ToString())];
                item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(width * 0.5f, y);
                item.displayTextTens.rectTransform.anchoredPosition = new Vector2(-(width * 0.5f), y);
            }

            if (text.Length >= 3)
            {
                item.displayTextHundreds.enabled = true;
                item.displayTextHundreds.sprite = displayNumberStrip[int.Parse(text[text.Length - 3].ToString())];
                item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(width, y);
                item.displayTextTens.rectTransform.anchoredPosition = new Vector2(0, y);
                item.displayTextHundreds.rectTransform.anchoredPosition = new Vector2(-width, y);
            }
        }
        #endregion
    }
}
