/*
 * Sets up a round-based pick game. Open ignores bonus counts below three and caps higher ones at
 * five. ResetValues takes the charge count from initialMultipliers and the starting multiplier
 * from roundMultipliers[0]. ShowResults pays from the multiplier of the current round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class BaseProgressiveFixedController<T> : BaseMinigameController<BaseProgressiveFixedController<T>>
{
	[Header("Multipliers"), SerializeField]
	protected int charges;

	[SerializeField]
	protected int currentRound;
	[SerializeField]
	protected List<int> initialMultipliers;
	[SerializeField]
	protected List<int> roundMultipliers;

	[SerializeField]
	protected List<ProgressiveFixedItem> items;
	[SerializeField]
	protected Text chargeMessage;
	[SerializeField]
	protected Text multiplierMessage;

	public override void Open(int bonusCount, ulong bet)
	{
		base.Open(bonusCount, bet);
		if (bonusCount < 3)
			return;
		bonusCount = Mathf.Min(bonusCount, 5);
		LoadImages();
		ResetValues(bonusCount);
	}

	protected virtual void LoadImages()
	{
	}

	protected virtual void ResetValues(int bonusCount)
	{
        // With the cap at five, initialMultipliers needs entries at indices 0 to 2.
        charges = initialMultipliers[bonusCount - 3];
        currentRound = 0;
        endMultiplier = roundMultipliers[currentRound];
    }

	protected virtual void NextRound()
	{
        // Only a round index of 9 or more starts the payout; earlier rounds return with nothing
        // changed here.
        if (currentRound >= 9)
        {
            StartCoroutine(ShowResults());
            return;
        }
    }


    public virtual void OnObjectSelected(ProgressiveFixedItem item)
    {

        for (int i = 0; i < items.Count; ++i)
        {
            items[i].ToggleButton(false);
        }
    }

    protected virtual IEnumerator ShowResults()
    {
        yield return new WaitForSeconds(1.5f);
        endMultiplier = roundMultipliers[currentRound];
        // Bet 100 with multiplier 25 pays 2500 ÷ 50 = 50 on top of the bet, 150 in all.
        slotBet = (ulong)((long)slotBet * endMultiplier) / 50 + slotBet;
        GameOver((long)slotBet);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
