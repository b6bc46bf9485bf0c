/*
 * Runs a pick round where each tapped clam shows one of three things, drawn from shrinking pools:
 * a prize value that adds to the running total, an extra-picks reward, or a multiplier step.
 * ResetValues refills the pools and closes every clam. OnObjectSelected draws one outcome per tap
 * and updates the pick, total and multiplier read-outs. The base controller's ShowResults starts
 * once charges reaches zero or below. The counters and prizesLeft are shared by both methods, so
 * ResetValues must run before the first pick. Numbers are drawn as one sprite per digit, taken
 * from two ten-sprite strips by digit value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClownfishCatchController : BaseReplenishChargeLimitedController<ClownfishCatchController>
{
    [Header("UI Variables")]
    [SerializeField] private Image pickImageOnes;
    [SerializeField] private Image pickImageTens;
    [SerializeField] private Image totalWinImageThousands;
    [SerializeField] private Image totalWinImageHundreds;
    [SerializeField] private Image totalWinImageTens;
    [SerializeField] private Image totalWinImageOnes;
    [SerializeField] private Image multImageOnes;

    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);

        // Sets the display name on the base controller's static field, after base.Open has
        // finished.
        BaseMinigameController<BaseReplenishChargeLimitedController<ClownfishCatchController>>.s_name = "Clownfish Catch";
    }

    protected override void LoadImages()
    {
        displayNumberStrip = new List<Sprite>();
        totalNumberStrip = new List<Sprite>();

        // The first ten images are the clam digits and the next ten are the read-out digits. So
        // images needs at least twenty entries, and index n in each strip must be the sprite for
        // digit n.
        displayNumberStrip.AddRange(images.GetRange(0, 10));
        totalNumberStrip.AddRange(images.GetRange(10, 10));
    }

    protected override void ResetValues(int bonusCount)
    {
        endMultiplier = 0;
        // The starting multiplier is looked up by bonus count minus three, so bonusCount 3 reads
        // index 0. A smaller count, or one past the array's end, throws.
        initialMultiplier = initialMultipliers[bonusCount - 3];
        revealedMultiplier = 0;
        // Play starts with four picks, and each extra-picks reveal adds three. The game ends once
        // this reaches zero or below.
        charges = 4;
        extraPicksCount = 2;
        multiplierCount = 3;

        // Draws work on a copy, so they remove values without touching the configured prizes list,
        // and the next ResetValues starts with the full pool again.
        prizesLeft = new List<int>();
        prizesLeft.AddRange(prizes);

        for (int i = 0; i < items.Count; i++)
        {
            // Clear the numbers
            SetNumberImagesToText(items[i], string.Empty);

            items[i].ToggleButtonInteractable(true);
            // Restarts each clam in its closed state and clears all three reveal flags, so no
            // outcome from a previous session carries over.
            items[i].chestAnimator.Play("Clam");
            items[i].chestAnimator.SetBool("ToClownfish", false);
            items[i].chestAnimator.SetBool("ToBlueTang", false);
            items[i].chestAnimator.SetBool("ToNumbers", false);
        }

        SetPickImagesToText(charges.ToString());
        SetTotalWinImagesToText(0.ToString());
        SetMultImagesToText(revealedMultiplier.ToString());
    }

    public override void OnObjectSelected(ChargeLimitedItem item)
    {
        base.OnObjectSelected(item);

        item.ToggleSprite(false);
        item.chestAnimator.Play("Clam_Open");
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap");
        MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");

        // Unity's integer Random.Range excludes its upper bound, so each remaining prize, extra
        // pick and multiplier is one equally likely slot. With 5 prizes, 2 extra picks and 3
        // multipliers the draw is 0 to 9: 0–4 give a prize, 5–6 an extra pick, 7–9 a multiplier.
        int random = Random.Range(0, prizesLeft.Count + extraPicksCount + multiplierCount);

        if (random < prizesLeft.Count)
        {
            endMultiplier += prizesLeft[random];

            SetNumberImagesToText(item, prizesLeft[random].ToString());

            // The drawn prize can't come up again this session, and the prize range shrinks for
            // later taps.
            prizesLeft.RemoveAt(random);
            prizesLeft.TrimExcess();
            item.chestAnimator.SetBool("ToNumbers", true);
        }
        else if (random < prizesLeft.Count + extraPicksCount)
        {
            charges += 3;
            // Using up an extra pick narrows the extra-pick slots in later draws.
            extraPicksCount--;

            item.ToggleSprite(true);
            item.chestAnimator.SetBool("ToClownfish", true);
        }
        else
        {
            revealedMultiplier++;
            // As with extra picks, fewer multiplier slots remain in later draws.
            multiplierCount--;

            item.ToggleSprite(true);
            item.chestAnimator.SetBool("ToBlueTang", true);
        }

        SetPickImagesToText(charges.ToString());
        SetTotalWinImagesToText(endMultiplier.ToString());
        SetMultImagesToText(revealedMultiplier.ToString());

        // This is checked after the read-outs update, so the last pick's result is shown before
        // results start.
        if (charges <= 0)
        {
            StartCoroutine(ShowResults());
        }
    }

    /// <summary>
    /// Centres up to three clam digits on x 0, using the hundreds image's width w and its y. One
    /// digit sits at 0; two sit at -w/2 and +w/2; three sit at -w, 0 and +w. For "25", tens shows 2
    /// at -w/2, ones shows 5 at +w/2, and hundreds is hidden. Longer text returns with nothing
    /// changed, and empty text hides the digits.
    /// </summary>
    private void SetNumberImagesToText(ChargeLimitedItem item, string text)
    {
        if (text.Length > 3) return;

        if (text == string.Empty)
        {
            item.ToggleImageTexts(false);
            return;
        }

        float imageWidth = item.displayTextHundreds.rectTransform.sizeDelta.x;
        float yPos = item.displayTextHundreds.rectTransform.anchoredPosition.y;

        item.displayTextOnes.enabled = true;
        // Each character is parsed back to an int and used as the strip index, so text must hold
        // only the digits 0 to 9.
        item.displayTextOnes.sprite = displayNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(0.0f, yPos);

        if (text.Length >= 2)
        {
            item.displayTextTens.enabled = true;
            item.displayTextTens.sprite = displayNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(imageWidth * 0.5f, yPos);
            item.displayTextTens.rectTransform.anchoredPosition = new Vector2(-(imageWidth * 0.5f), yPos);
        }
        else
        {
            item.displayTextHundreds.enabled = false;
            item.displayTextTens.enabled = false;
        }

        if (text.Length >= 3)
        {
            item.displayTextHundreds.enabled = true;
            item.displayTextHundreds.sprite = displayNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            item.displayTextOnes.rectTransform.anchoredPosition = new Vector2(imageWidth, yPos);
            item.displayTextTens.rectTransform.anchoredPosition = new Vector2(0.0f, yPos);
            item.displayTextHundreds.rectTransform.anchoredPosition = new Vector2(-imageWidth, yPos);
        }
        else
        {
            item.displayTextHundreds.enabled = false;
        }
    }

    /// <summary>
    /// Shows the remaining picks in two images. Three or more digits return early and leave the
    /// read-out as it was, and a single digit hides the tens image.
    /// </summary>
    private void SetPickImagesToText(string text)
    {
        if (text.Length > 2) return;
        if (text == string.Empty)
        {
            pickImageOnes.enabled = false;
            pickImageTens.enabled = false;
            return;
        }

        pickImageOnes.enabled = true;
        pickImageTens.enabled = true;
        pickImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];

        if (text.Length >= 2)
        {
            pickImageTens.sprite = displayNumberStrip[int.Parse(text[text.Length - 2].ToString())];
        }
        else
        {
            pickImageTens.enabled = false;
        }
    }

    /// <summary>
    /// Uses the same centred layout, extended to four digits of width w: they sit at -1.5w, -0.5w,
    /// +0.5w and +1.5w. Each shorter case hides the higher images, so for "120" thousands is hidden
    /// and the rest sit at -w, 0 and +w. Five or more digits leave the read-out unchanged.
    /// </summary>
    private void SetTotalWinImagesToText(string text)
    {
        if (text.Length > 4) return;
        if (text == string.Empty)
        {
            totalWinImageThousands.enabled = false;
            totalWinImageHundreds.enabled = false;
            totalWinImageTens.enabled = false;
            totalWinImageOnes.enabled = false;
            return;
        }

        float imageWidth = totalWinImageOnes.rectTransform.sizeDelta.x;

        totalWinImageThousands.enabled = true;
        totalWinImageHundreds.enabled = true;
        totalWinImageTens.enabled = true;
        totalWinImageOnes.enabled = true;
        totalWinImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        totalWinImageOnes.rectTransform.anchoredPosition = Vector2.zero;

        if (text.Length >= 2)
        {
            totalWinImageTens.sprite = totalNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            totalWinImageOnes.rectTransform.anchoredPosition = new Vector2(imageWidth * 0.5f, 0.0f);
            totalWinImageTens.rectTransform.anchoredPosition = new Vector2(-(imageWidth * 0.5f), 0.0f);
        }
        else
        {
            totalWinImageThousands.enabled = false;
            totalWinImageHundreds.enabled = false;
            totalWinImageTens.enabled = false;
        }

        if (text.Length >= 3)
        {
            totalWinImageHundreds.sprite = totalNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            totalWinImageOnes.rectTransform.anchoredPosition = new Vector2(imageWidth, 0.0f);
            totalWinImageTens.rectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
            totalWinImageHundreds.rectTransform.anchoredPosition = new Vector2(-imageWidth, 0.0f);
        }
        else
        {
            totalWinImageThousands.enabled = false;
            totalWinImageHundreds.enabled = false;
        }

        if (text.Length == 4)
        {
            totalWinImageThousands.sprite = totalNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            totalWinImageOnes.rectTransform.anchoredPosition = new Vector2(imageWidth + (imageWidth * 0.5f), 0.0f);
            totalWinImageTens.rectTransform.anchoredPosition = new Vector2(imageWidth * 0.5f, 0.0f);
            totalWinImageHundreds.rectTransform.anchoredPosition = new Vector2(-(imageWidth * 0.5f), 0.0f);
            totalWinImageThousands.rectTransform.anchoredPosition = new Vector2(-(imageWidth + (imageWidth * 0.5f)), 0.0f);
        }
        else
        {
            totalWinImageThousands.enabled = false;
        }
    }

    /// <summary>
    /// Only the last character is shown, so "12" would display 2.
    /// </summary>
    private void SetMultImagesToText(string text)
    {
        if (text == string.Empty)
        {
            multImageOnes.enabled = false;
            return;
        }
        multImageOnes.enabled = true;
        multImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];
    }
}
