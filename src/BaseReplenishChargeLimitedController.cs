/*
 * Runs a pick-based bonus round in which each pick uses one charge, then pays out a multiplied
 * bet. Open runs the base setup, then the LoadImages hook, then ResetValues, which restores the
 * counters, chooses the starting multiplier by bonus count and refills the prize pool. ShowResults
 * locks every item, waits, computes the win and passes it to GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseReplenishChargeLimitedController<T> : BaseMinigameController<BaseReplenishChargeLimitedController<T>>
{

	#region Variables
	[SerializeField]
	protected int charges;
	
	[SerializeField]
	protected int extraPicksCount;
	
	[SerializeField]
	protected int multiplierCount;

    #region UI
    [Space(5)]
	[Header("UI Variables")]
	
	[SerializeField]
	protected List<ChargeLimitedItem> items;
	[SerializeField]
	protected Text chargeMessage;
	
	[SerializeField]
	protected Text multiplierMessage;
	
	[SerializeField]
	protected List<Sprite> displayNumberStrip;
	[SerializeField]
	protected List<Sprite> totalNumberStrip;
    #endregion

    #region Prize Control
    [Space(5)]
	[Header("Prize Values")]
	
	[SerializeField]
	protected List<int> initialMultipliers;
	[SerializeField]
	protected List<int> prizes;
	protected List<int> prizesLeft;
	
	protected int revealedMultiplier;
	#endregion

	#endregion

	public override void Open(int bonusCount, ulong bet)
	{
		base.Open(bonusCount, bet);
		LoadImages();
		ResetValues(bonusCount);
	}
	
	protected virtual void LoadImages()
	{
	}
	
	protected virtual void ResetValues(int bonusCount)
	{
		endMultiplier = 0;
		// A bonusCount of 3 maps to index 0, so a count below 3 or past the list's end throws.
		initialMultiplier = initialMultipliers[bonusCount - 3];
		revealedMultiplier = 0;
		
		charges = 4;
		extraPicksCount = 2;
		multiplierCount = 3;
		
		prizesLeft = new List<int>();
		// Picks draw from this copy, so the configured prizes list stays intact for the next
		// round.
		prizesLeft.AddRange(prizes);
		
		for(int i = 0; i < items.Count; i++)
		{
			items[i].ToggleButtonInteractable(true);
			items[i].ResetSprite();
		}
	}

    public virtual void OnObjectSelected(ChargeLimitedItem item)
    {
        charges--;
        // Disabling the button stops the same item from spending a second charge.
        item.ToggleButtonInteractable(false);
    }

    protected virtual void Close()
	{
		gameObject.SetActive(false);
	}
	
	public virtual IEnumerator ShowResults()
	{
		for (int i = 0; i < items.Count; i++)
		{
            items[i].ToggleButtonInteractable(false);
		}
		yield return new WaitForSeconds(1.5f);
		Debug.LogError(slotBet.ToString()+" "+initialMultiplier.ToString()+" "+revealedMultiplier.ToString()+" "+endMultiplier.ToString());
        // Integer arithmetic: bet 100, multipliers 2+3 and end 10 give 100*50/50+100 = 200.
        slotBet = (slotBet * (ulong)((long)(initialMultiplier + revealedMultiplier) * endMultiplier)) / 50 + slotBet;
		GameOver((long)slotBet);		
	}
}
