/*
 * Runs a four-row climb in which items is split into rows of seven. Open hides every item through
 * ResetValues, then NextRound enables the row at roundCount. Each pick in OnObjectSelected rolls
 * against that row's prize list plus its special and ending slots and adds to endMultiplier,
 * scaled by the bonus multiplier. It then hands off to RevealOtherPrizes, which shuts the rest of
 * the row. A roundCount above 3, or an ending roll, starts ShowResults, which turns endMultiplier
 * into the final bet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class BaseProgressiveMultiplierController<T> : BaseMinigameController<BaseProgressiveMultiplierController<T>>
{
	[SerializeField]
	protected int roundCount;

    [Header("UI Variables"), SerializeField]
	protected List<ProgressiveMultiplierItem> items;
	[SerializeField]
	protected Text currentRoundText;
	[SerializeField]
	protected Text multiplierText;

    [Space(5), Header("Multipliers and Prizes"), SerializeField]
	protected List<int> bonusMultipliers;
	[SerializeField]
	protected List<int> firstRoundPrizes;
	[SerializeField]
	protected List<int> secondRoundPrizes;
	[SerializeField]
	protected List<int> thirdRoundPrizes;
	[SerializeField]
	protected List<int> fourthRoundPrizes;
	[SerializeField]
	protected List<int> specialPrizeCount;
	[SerializeField]
	protected List<int> deathCount;

    protected List<ProgressiveMultiplierItem> activeItems;

	protected int rnd;

	public override void Open(int bonusCount, ulong bet)
	{
		base.Open(bonusCount, bet);
		if (bonusCount < 3)
			return;
		bonusCount = Mathf.Min(bonusCount, 5);
		LoadImages();
		ResetValues(bonusCount);
        // Runs after ResetValues so the first row is enabled on top of the fully hidden board.
        NextRound();
    }

	protected virtual void LoadImages()
	{
	}

	protected virtual void ResetValues(int bonusCount)
	{
		endMultiplier = 0;
		roundCount = 0;
        
		for (int x = 0; x < items.Count; x++)
		{
			items[x].ResetButton();
			items[x].ToggleDisplayImage(false);
            items[x].ToggleButton(false);
        }

        // Open clamps the bonus count to 3 to 5, so bonusMultipliers needs indices 0 to 2.
        bonusMultiplier = bonusMultipliers[bonusCount - 3];
        currentRoundText.text = (roundCount + 1).ToString();
        multiplierText.text = endMultiplier.ToString();
    }

    /// <summary>
    /// Rows are fixed slices of seven, so items needs at least 28 entries; roundCount values above
    /// 3 finish the game instead of enabling a row.
    /// </summary>
    protected virtual void NextRound(ProgressiveMultiplierItem previousItem = null)
    {
        if (roundCount > 3)
        {
            StartCoroutine(ShowResults());
            return;
        }

        activeItems = new List<ProgressiveMultiplierItem>();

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
        
        for (int i = 0; i < activeItems.Count; ++i)
		{
			activeItems[i].ToggleButton(true);
            activeItems[i].ToggleDisplayImage(true);
        }
        currentRoundText.text = (roundCount + 1).ToString();
        multiplierText.text = endMultiplier.ToString();
    }

    public virtual void OnObjectSelected(ProgressiveMultiplierItem item)
    {
        item.ToggleButton(false);
        // This local hides the protected rnd field, so picks leave the field unchanged.
        int rnd = 0;

        switch (roundCount)
        {
            case 0:
                rnd = Random.Range(0, firstRoundPrizes.Count + specialPrizeCount[0] + deathCount[0]);

                // Round 0 has no ending branch: any roll past the prizes, including those counted
                // by deathCount[0], pays the whole row.
                if (rnd < firstRoundPrizes.Count)
                {
                    // Each prize is scaled by bonusMultiplier as it is added, so prize 4 at
                    // multiplier 2 adds 8.
                    endMultiplier += firstRoundPrizes[rnd] * bonusMultiplier;
                }
                else
                {
                    for (int i = 0; i < firstRoundPrizes.Count; ++i)
                    {
                        endMultiplier += firstRoundPrizes[i] * bonusMultiplier;
                    }
                }
                break;
            case 1:
                // With 5 prizes, 1 special and 2 ending slots, rolls run 0 to 7: 0 to 4 pay one
                // prize, 5 and 6 end the game, and 7 pays all five.
                rnd = Random.Range(0, secondRoundPrizes.Count + specialPrizeCount[1] + deathCount[1]);
                if (rnd < secondRoundPrizes.Count)
                {
                    endMultiplier += secondRoundPrizes[rnd] * bonusMultiplier;
                }
                else
                {
                    // The deathCount values from the prize count on end the game; the
                    // specialPrizeCount values above them pay the whole row.
                    if (rnd < secondRoundPrizes.Count + deathCount[1])
                    {
                        StartCoroutine(ShowResults());
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < secondRoundPrizes.Count; ++i)
                        {
                            endMultiplier += secondRoundPrizes[i] * bonusMultiplier;
                        }
                    }
                }
                break;
            case 2:
                rnd = Random.Range(0, thirdRoundPrizes.Count + specialPrizeCount[2] + deathCount[2]);
                if (rnd < thirdRoundPrizes.Count)
                {
                    endMultiplier += thirdRoundPrizes[rnd] * bonusMultiplier;
                }
                else
                {
                    if (rnd < thirdRoundPrizes.Count + deathCount[2])
                    {
                        StartCoroutine(ShowResults());
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < thirdRoundPrizes.Count; ++i)
                        {
                            endMultiplier += thirdRoundPrizes[i] * bonusMultiplier;
                        }
                    }
                }
                break;
            case 3:
                rnd = Random.Range(0, fourthRoundPrizes.Count + specialPrizeCount[3] + deathCount[3]);
                if (rnd < fourthRoundPrizes.Count)
                {
                    endMultiplier += fourthRoundPrizes[rnd] * bonusMultiplier;
                }
                else
                {
                    if (rnd < fourthRoundPrizes.Count + deathCount[3])
                    {
                        StartCoroutine(ShowResults());
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < fourthRoundPrizes.Count; ++i)
                        {
                            endMultiplier += fourthRoundPrizes[i] * bonusMultiplier;
                        }
                    }
                }
                break;
        }

        // Ending rolls return before this line, so other items are hidden only after a pick that
        // doesn't end the game.
        StartCoroutine(RevealOtherPrizes(item, rnd));
    }

	/// <summary>
	/// Disables and hides every other item in the current row so only the picked one stays visible,
	/// then pauses half a second.
	/// </summary>
	protected virtual IEnumerator RevealOtherPrizes(ProgressiveMultiplierItem revealedItem, int indexToRemove)
	{
		for (int x = 0; x < activeItems.Count; x++)
		{
			if (activeItems[x] != revealedItem)
			{
				activeItems[x].ToggleButton(false);
				activeItems[x].ToggleDisplayImage(false);
			}
		}

		yield return new WaitForSeconds(0.5f);
	}

	protected virtual void Close()
	{
		gameObject.SetActive(false);
	}

    public virtual IEnumerator ShowResults()
    {
        // Reads activeItems, so it relies on NextRound having filled it at least once.
        for (int x = 0; x < activeItems.Count; x++)
        {
            activeItems[x].ToggleButton(false);
        }

        yield return new WaitForSeconds(1.5f);
        // Halves the bet in integer division before multiplying, so bet 101 with endMultiplier 12
        // pays 50 × 12 = 600. The result replaces the bet rather than adding to it.
        slotBet = slotBet / 2 * (ulong)endMultiplier;
        GameOver((long)slotBet);
    }
}
