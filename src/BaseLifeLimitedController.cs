/*
 * Runs a limited-lives pick round. ResetValues gives two charges, six miss slots and a fresh copy
 * of the prize list, so the serialized prizes are never consumed. Each pick in OnItemSelected
 * draws from the remaining misses and prizes together, and ShowResults pays out once charges reach
 * zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class BaseLifeLimitedController<T> : BaseMinigameController<BaseLifeLimitedController<T>>
{
	[SerializeField]
	protected int charges;

	[SerializeField]
	protected int wrongCount;

	[Space(5), Header("Ui Variables"), SerializeField]
	protected List<LifeLimitedItem> items;
	[SerializeField]
	protected Text chargeMessage;
	[SerializeField]
	protected Text multiplierMessage;

    [Space(5), Header("Prize Values"), SerializeField]
	protected List<int> initialMultipliers;
	[SerializeField]
	protected List<int> prizes;

	protected List<int> prizesLeft;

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
		charges = 2;
		endMultiplier = 0;
		wrongCount = 6;
		prizesLeft = new List<int>();
		prizesLeft.AddRange(prizes);
		initialMultiplier = initialMultipliers[bonusCount - 3];
	}

	public virtual void OnItemSelected(LifeLimitedItem item)
	{
		item.ToggleButtonInteractable(false);
		// Misses occupy the low values. With 6 misses and 4 prizes, rnd is 0 to 9 and a roll of 7
		// takes prize 1. Each hit removes that prize so it can't be drawn twice.
		int rnd = Random.Range(0, prizesLeft.Count + wrongCount);

		if (rnd < wrongCount)
		{
            charges--;
            wrongCount--;
        }
		else
		{
			endMultiplier += prizesLeft[rnd - wrongCount];
			prizesLeft.RemoveAt(rnd - wrongCount);
			prizesLeft.TrimExcess();
		}

        if (charges <= 0)
        {
            StartCoroutine(ShowResults());
        }
	}

    protected virtual IEnumerator ShowResults()
    {
        for (int x = 0; x < items.Count; x++)
        {
            items[x].ToggleButtonInteractable(false);
        }

        yield return new WaitForSeconds(1.5f);
        // Pays the bet plus bet × summed prizes × initial multiplier ÷ 50, using integer division.
        slotBet = (ulong) ((long)slotBet * ((long)endMultiplier * (long)initialMultiplier)) / 50 + slotBet;
        GameOver((long)slotBet);
    }

	void Close()
	{
		gameObject.SetActive(false);
	}
}
