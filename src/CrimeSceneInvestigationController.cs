/*
 * Runs a four-round pick game. In each round every item shows that round's scene sprite, and a tap
 * draws either a prize from the round's list, which adds to endMultiplier, or a game-over outcome
 * that ends play at once. After a prize, RevealOtherPrizes deals the remaining outcomes onto the
 * other items, waits, advances roundCount and calls NextRound. NextRound resets the items for the
 * next round or, once roundCount passes 3, starts ShowResults. ShowResults turns the total into a
 * payout for GameOver. Digits are drawn from two ten-sprite strips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrimeSceneInvestigationController : BaseProgressiveMultiplierController<CrimeSceneInvestigationController>
{
    [SerializeField] private Image totalImageTenThousands;
    [SerializeField] private Image totalImageThousands;
    [SerializeField] private Image totalImageHundreds;
    [SerializeField] private Image totalImageTens;
    [SerializeField] private Image totalImageOnes;
    /// <summary>
    /// These are per-round scene sprites, read from fixed positions in images by LoadImages.
    /// </summary>
    private Sprite doorSprite;
    private Sprite villainSprite;
    private Sprite chalkMarkSprite;
    private Sprite knifeSprite;
    private Sprite silhouetteSprite;
    private List<Sprite> displayNumberStrip;
    private List<Sprite> totalNumberStrip;

    public override void Open(int bonusCount, ulong bet)
    {
        base.Open(bonusCount, bet);

        BaseMinigameController<BaseProgressiveMultiplierController<CrimeSceneInvestigationController>>.s_name = "Crime Scene Investigation";
    }

    protected override void LoadImages()
    {
        // Base loading runs first. The lines below then read images 0 to 4 as scene sprites, 5 to
        // 14 as item digits and 15 to 24 as total digits. So images needs at least 25 entries, and
        // index n in each strip must hold digit n.
        base.LoadImages();

        doorSprite = images[0];
        chalkMarkSprite = images[1];
        knifeSprite = images[2];
        villainSprite = images[3];
        silhouetteSprite = images[4];

        displayNumberStrip = new List<Sprite>();
        displayNumberStrip.AddRange(images.GetRange(5, 10));

        totalNumberStrip = new List<Sprite>();
        totalNumberStrip.AddRange(images.GetRange(15, 10));
    }

    protected override void ResetValues(int bonusCount)
    {
        base.ResetValues(bonusCount);

        for (int i = 0; i < items.Count; i++)
        {
            // Each animator restarts Idle at its first frame and both outcome flags are cleared,
            // so no reveal from the last session remains.
            items[i].animator.Play("Idle", 0, 0.0f);
            items[i].animator.SetBool("ToScore", false);
            items[i].animator.SetBool("ToGameOver", false);
        }

        SetTotalImageToText(0.ToString());
    }

    protected override void NextRound(ProgressiveMultiplierItem previousItem = null)
    {
        // roundCount runs from 0 to 3. Once RevealOtherPrizes raises it past 3, the game ends with
        // results instead of building a fifth round.
        if (roundCount > 3)
        {
            StartCoroutine(ShowResults());
            return;
        }

        // show the new ProgressiveMultiplierItems
        for (int i = 0; i < items.Count; i++)
        {
            items[i].ToggleButton(true);
            items[i].ToggleDisplayImage(true);
            SetImageToText(items[i], string.Empty);
            items[i].animator.SetBool("ToScore", false);
            items[i].animator.SetBool("ToGameOver", false);

            switch (roundCount)
            {
                case 0:
                    items[i].DisplayImage = doorSprite;
                    break;

                case 1:
                    items[i].DisplayImage = chalkMarkSprite;
                    break;

                case 2:
                    items[i].DisplayImage = knifeSprite;
                    break;

                case 3:
                    items[i].DisplayImage = villainSprite;
                    break;
            }
        }

        // Update total text
        currentRoundText.text = (roundCount + 1).ToString();
        // The round label is shown 1-based, while both total displays show the sum of prizes won
        // so far.
        multiplierText.text = endMultiplier.ToString();
        SetTotalImageToText(endMultiplier.ToString());
    }

    public override void OnObjectSelected(ProgressiveMultiplierItem item)
    {
        // The button goes off first, so a second tap on the same item can't start another draw.
        item.ToggleButton(false);
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap");

        int random = 0;
        // Every case runs the same draw over a different round's prize list and deathCount entry.
        // With 4 prizes and deathCount 1 the range is 0 to 4: values 0 to 3 award that prize and 4
        // ends the game, because Unity's integer Random.Range excludes its upper bound.
        switch (roundCount)
        {
            case 0:
                random = Random.Range(0, firstRoundPrizes.Count + deathCount[0]);
                if (random < firstRoundPrizes.Count)
                {
                    endMultiplier += firstRoundPrizes[random];
                    SetImageToText(item, firstRoundPrizes[random].ToString());
                    item.animator.Play("Crime Score", 0, 0.0f);
                    item.animator.SetBool("ToScore", true);
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                }
                else
                {
                    item.animator.Play("Game_Over", 0, 0.0f);
                    item.animator.SetBool("ToGameOver", true);
                    // Returns before the total update and before RevealOtherPrizes, so on game
                    // over the other items stay unrevealed and the round doesn't advance.
                    StartCoroutine(ShowResults());
                    return;
                }
                break;

            case 1:
                random = Random.Range(0, secondRoundPrizes.Count + deathCount[1]);
                if (random < secondRoundPrizes.Count)
                {
                    endMultiplier += secondRoundPrizes[random];
                    SetImageToText(item, secondRoundPrizes[random].ToString());
                    item.animator.Play("Crime Score", 0, 0.0f);
                    item.animator.SetBool("ToScore", true);
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                }
                else
                {
                    item.animator.Play("Game_Over", 0, 0.0f);
                    item.animator.SetBool("ToGameOver", true);
                    StartCoroutine(ShowResults());
                    return;
                }
                break;

            case 2:
                random = Random.Range(0, thirdRoundPrizes.Count + deathCount[2]);
                if (random < thirdRoundPrizes.Count)
                {
                    endMultiplier += thirdRoundPrizes[random];
                    SetImageToText(item, thirdRoundPrizes[random].ToString());
                    item.animator.Play("Crime Score", 0, 0.0f);
                    item.animator.SetBool("ToScore", true);
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                }
                else
                {
                    item.animator.Play("Game_Over", 0, 0.0f);
                    item.animator.SetBool("ToGameOver", true);
                    StartCoroutine(ShowResults());
                    return;
                }
                break;

            case 3:
                random = Random.Range(0, fourthRoundPrizes.Count + deathCount[3]);
                if (random < fourthRoundPrizes.Count)
                {
                    endMultiplier += fourthRoundPrizes[random];
                    SetImageToText(item, fourthRoundPrizes[random].ToString());
                    item.animator.Play("Crime Score", 0, 0.0f);
                    item.animator.SetBool("ToScore", true);
                    MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");
                }
                else
                {
                    item.animator.Play("Game_Over", 0, 0.0f);
                    item.animator.SetBool("ToGameOver", true);
                    StartCoroutine(ShowResults());
                    return;
                }
                break;
        }

        SetTotalImageToText(endMultiplier.ToString());

        // random is passed on as the index of the prize just won. It is below the list's count
        // here, because every game-over branch has already returned.
        StartCoroutine(RevealOtherPrizes(item, random));
    }

    /// <summary>
    /// Shows what the unpicked items held. Outcomes are drawn without replacement from the round's
    /// pool minus the prize already won, mixed with the round's death outcomes. Only the animator
    /// is played for these items; their ToScore and ToGameOver flags are left as they were. After a
    /// fixed 2.5 second pause it advances roundCount and calls NextRound.
    /// </summary>
    protected override IEnumerator RevealOtherPrizes(ProgressiveMultiplierItem revealedItem, int indexToRemove)
    {
        for (int i = 0; i < items.Count; i++)
        {
            // Turns off every other button, so no draw can start while the reveal and the wait
            // run.
            if (items[i] != revealedItem)
            {
                items[i].ToggleButton(false);
            }
        }

        // Using two different lists, one to track generated numbers, and the other to store
        // the entire prize pool so that it can be reset.
        List<int> otherPrizes = new List<int>();
        int otherDeaths = deathCount[roundCount];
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

        // Removing the won prize stops it from appearing again on another item in the same round.
        otherPrizes.RemoveAt(indexToRemove);
        otherPrizes.TrimExcess();

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != revealedItem)
            {
                // This is the same weighted draw as a pick: each remaining prize and each
                // remaining death outcome takes one slot.
                int random = Random.Range(0, otherPrizes.Count + otherDeaths);

                if (random < otherPrizes.Count)
                {
                    SetImageToText(items[i], otherPrizes[random].ToString());

                    otherPrizes.RemoveAt(random);
                    otherPrizes.TrimExcess();
                    items[i].animator.Play("Crime Score", 0, 0.0f);
                }
                else
                {
                    items[i].animator.Play("Game_Over", 0, 0.0f);
                    // Lowering otherDeaths shrinks the game-over share of the later draws in this
                    // reveal.
                    otherDeaths--;
                }
            }
        }

        yield return new WaitForSeconds(2.5f);

        // The round advances only after the wait, so the next round's items aren't built while the
        // reveal is still on screen.
        roundCount++;
        NextRound();
    }

    public override IEnumerator ShowResults()
    {
        // Disable all item buttons
        for (int i = 0; i < items.Count; i++)
        {
            items[i].ToggleButton(false);
        }

        // The pause lets the last reveal play before GameOver runs.
        yield return new WaitForSeconds(1.5f);

        // The payout is the bet plus bet times bonusMultiplier times endMultiplier, divided by 50.
        // The product is cast to ulong before the division, so any remainder is dropped. With
        // slotBet 100, bonusMultiplier 1 and endMultiplier 150, that gives 100*150/50 + 100 = 400.
        slotBet = ((ulong)((long)slotBet * bonusMultiplier * endMultiplier) / 50 + slotBet);

        GameOver((long)slotBet);
    }

    /// <summary>
    /// Centres up to five digits on x 0, using the ones image's width w and its y. One digit sits
    /// at 0; two at ±w/2; three at -w, 0 and +w; four at ±w/2 and ±1.5w; five from -2w to +2w in
    /// steps of w. Each longer case overwrites the positions set by the shorter ones, so the checks
    /// must stay in increasing length. Longer text returns with nothing changed, and empty text
    /// hides the digits.
    /// </summary>
    private void SetImageToText(ProgressiveMultiplierItem item, string text)
    {
        if (text.Length > 5) return;
        if(text == string.Empty)
        {
            item.ToggleDisplayText(false);
            return;
        }

        float imageWidth = item.displayOnes.rectTransform.sizeDelta.x;
        float yPos = item.displayOnes.rectTransform.anchoredPosition.y;

        item.displayOnes.enabled = true;
        // Each character is parsed to an int and used as the strip index, so text must hold only
        // digits; a minus sign would make the parse throw.
        item.displayOnes.sprite = displayNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        item.displayOnes.rectTransform.anchoredPosition = new Vector2(0.0f, yPos);

        if (text.Length >= 2)
        {
            item.displayTens.enabled = true;
            item.displayTens.sprite = displayNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(imageWidth * 0.5f, yPos);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(-(imageWidth * 0.5f), yPos);
        }

        if (text.Length >= 3)
        {
            item.displayHundreds.enabled = true;
            item.displayHundreds.sprite = displayNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(imageWidth, yPos);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(0.0f, yPos);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(-imageWidth, yPos);
        }

        if (text.Length >= 4)
        {
            item.displayThousands.enabled = true;
            item.displayThousands.sprite = displayNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(imageWidth + (imageWidth * 0.5f), yPos);
            item.displayTens.rectTransform.anchoredPosition = new Vector2((imageWidth * 0.5f), yPos);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(-(imageWidth * 0.5f), yPos);
            item.displayThousands.rectTransform.anchoredPosition = new Vector2(-(imageWidth + (imageWidth * 0.5f)), yPos);
        }

        if (text.Length == 5)
        {
            item.displayTenThousands.enabled = true;
            item.displayTenThousands.sprite = displayNumberStrip[int.Parse(text[text.Length - 5].ToString())];
            item.displayOnes.rectTransform.anchoredPosition = new Vector2(imageWidth * 2, yPos);
            item.displayTens.rectTransform.anchoredPosition = new Vector2(imageWidth, yPos);
            item.displayHundreds.rectTransform.anchoredPosition = new Vector2(0.0f, yPos);
            item.displayThousands.rectTransform.anchoredPosition = new Vector2(-imageWidth, yPos);
            item.displayTenThousands.rectTransform.anchoredPosition = new Vector2(-(imageWidth * 2), yPos);
        }
    }

    /// <summary>
    /// Uses the same five-digit layout as SetImageToText, but for the total read-out with
    /// totalNumberStrip. All five images are hidden first, so a shorter total leaves no digits from
    /// a longer one. Text over five characters returns before that, so the previous total stays
    /// shown. For "1200", the digits 1, 2, 0 and 0 sit at -1.5w, -0.5w, +0.5w and +1.5w.
    /// </summary>
    private void SetTotalImageToText(string text)
    {
        if (text.Length > 5) return;

        totalImageOnes.enabled = false;
        totalImageTens.enabled = false;
        totalImageHundreds.enabled = false;
        totalImageThousands.enabled = false;
        totalImageTenThousands.enabled = false;

        if (text == string.Empty) return;

        float imageWidth = totalImageOnes.rectTransform.sizeDelta.x;
        float yPos = totalImageOnes.rectTransform.anchoredPosition.y;

        totalImageOnes.enabled = true;
        totalImageOnes.sprite = totalNumberStrip[int.Parse(text[text.Length - 1].ToString())];
        totalImageOnes.rectTransform.anchoredPosition = new Vector2(0.0f, yPos);

        if (text.Length >= 2)
        {
            totalImageTens.enabled = true;
            totalImageTens.sprite = totalNumberStrip[int.Parse(text[text.Length - 2].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(imageWidth * 0.5f, yPos);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(-(imageWidth * 0.5f), yPos);
        }

        if (text.Length >= 3)
        {
            totalImageHundreds.enabled = true;
            totalImageHundreds.sprite = totalNumberStrip[int.Parse(text[text.Length - 3].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(imageWidth, yPos);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(0.0f, yPos);
            totalImageHundreds.rectTransform.anchoredPosition = new Vector2(-imageWidth, yPos);
        }

        if (text.Length >= 4)
        {
            totalImageThousands.enabled = true;
            totalImageThousands.sprite = totalNumberStrip[int.Parse(text[text.Length - 4].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(imageWidth + (imageWidth * 0.5f), yPos);
            totalImageTens.rectTransform.anchoredPosition = new Vector2((imageWidth * 0.5f), yPos);
            totalImageHundreds.rectTransform.anchoredPosition = new Vector2(-(imageWidth * 0.5f), yPos);
            totalImageThousands.rectTransform.anchoredPosition = new Vector2(-(imageWidth + (imageWidth * 0.5f)), yPos);
        }

        if (text.Length == 5)
        {
            totalImageTenThousands.enabled = true;
            totalImageTenThousands.sprite = totalNumberStrip[int.Parse(text[text.Length - 5].ToString())];
            totalImageOnes.rectTransform.anchoredPosition = new Vector2(imageWidth * 2, yPos);
            totalImageTens.rectTransform.anchoredPosition = new Vector2(imageWidth, yPos);
            totalImageHundreds.rectTransform.anchoredPosition = new Vector2(0.0f, yPos);
            totalImageThousands.rectTransform.anchoredPosition = new Vector2(-imageWidth, yPos);
            totalImageTenThousands.rectTransform.anchoredPosition = new Vector2(-(imageWidth * 2), yPos);
        }
    }
}
