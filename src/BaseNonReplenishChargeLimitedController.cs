/*
 * Sets up a charge-limited pick round with pools of 3 first, 2 second, 1 third, 1 fourth and 2
 * special items, and four charges. Open skips setup when the bonus count is below three.
 * OnObjectSelected only spends a charge and disables the picked item. ShowResults, which is
 * public, pays out from endMultiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class BaseNonReplenishChargeLimitedController<T> : BaseMinigameController<BaseNonReplenishChargeLimitedController<T>>
{
	[SerializeField]
	protected int charges;
	[SerializeField]
	protected int firstItemCount;
	[SerializeField]
	protected int secondItemCount;
	[SerializeField]
	protected int thirdItemCount;
	[SerializeField]
	protected int fourthItemCount;
	[SerializeField]
	protected int specialItemCount;

    [Space(5), Header("UI Variables"), SerializeField]
	protected List<ChargeLimitedItem> items;
	[SerializeField]
	protected Text chargeMessage;
	[SerializeField]
	protected Text multiplierMessage;

    [Space(5), Header("Prize Values"), SerializeField]
	protected List<int> initialMultipliers;
	[SerializeField]
	protected List<int> additiveMultipliers;
	[SerializeField]
	protected List<int> prizes;
	[SerializeField]
	protected List<Sprite> tierImages;
	[SerializeField]
	protected Sprite specialSprite;

	protected int multiplierCount;

	public override void Open(int bonusCount, ulong bet)
	{
		base.Open(bonusCount, bet);
		if (bonusCount < 3)
			return;
		LoadImages();
		ResetValues(bonusCount);
	}
	
	protected virtual void LoadImages()
	{
	}

	protected virtual void ResetValues(int bonusCount)
	{
		endMultiplier = 0;
		
		for (int x = 0; x < items.Count; x++)
		{
			items[x].ToggleButtonInteractable(true);
			items[x].ToggleSprite(true);
			items[x].ToggleImageTexts(false);
		}

		// Clamping keeps any bonus count in range: with three initial multipliers, bonus 3 uses
		// index 0 and bonus 7 falls back to index 2.
		initialMultiplier = initialMultipliers[Mathf.Clamp(bonusCount - 3, 0, initialMultipliers.Count - 1)];
		charges = 4;
		multiplierCount = 0;
		firstItemCount = 3;
		secondItemCount = specialItemCount = 2;
		thirdItemCount = fourthItemCount = 1;
	}

	public virtual void OnObjectSelected(ChargeLimitedItem item)
	{
		charges--;
		item.ToggleButtonInteractable(false);
	}

	protected virtual void Close()
	{
		gameObject.SetActive(false);
	}

    public virtual IEnumerator ShowResults()
    {
        for (int x = 0; x < items.Count; x++)
        {
            items[x].ToggleButtonInteractable(false);
        }

        yield return new WaitForSeconds(1.5f);
        // Bet plus bet × initial × end multiplier ÷ 50: bet 200 with multipliers 3 and 5 gives
        // 3000 ÷ 50 = 60, so slotBet becomes 260.
        slotBet = (ulong)((long)slotBet * ((long) initialMultiplier * (long)endMultiplier)) / 50 + slotBet;
        GameOver((long)slotBet);
    }
}
