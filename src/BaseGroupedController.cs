/*
 * Runs a pick-and-match bonus round. Open chains the base setup, LoadImage, Reset and
 * RandomizeModel. RandomizeModel draws every icon into m_model and leaves all five icon counts at
 * zero. The same count fields are then reused as tallies of revealed icons. Each pick in
 * OnItemSelected raises a tally, swaps the item's sprite and updates its counter; a special icon
 * instead raises the multiplier on every prize label. CheckValues ends the round at the first
 * regular icon whose tally reaches three, and ShowResults pays that prize scaled by both
 * multipliers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class BaseGroupedController<T> : BaseMinigameController<BaseGroupedController<T>>
{
	[SerializeField]
	protected List<GroupedItem> m_item;


    [Space(10), Header("Sprites"), SerializeField]
	protected Sprite m_FirstIconImage;
	[SerializeField]
	protected Sprite m_SecondIconImage;
	[SerializeField]
	protected Sprite m_ThirdIconImage;
	[SerializeField]
	protected Sprite m_FourthIconImage;
	[SerializeField]
	protected Sprite m_SpecialIconImage;
	[SerializeField]
	protected Sprite m_ClosedImage;
	[SerializeField]
	protected List<Sprite> m_SpriteIconCount;

    protected List<GroupedModel> m_model;

	[SerializeField]
	protected int m_revealedMultiplier = 1;

	[SerializeField]
	protected int m_firstIconCount = 3;
	[SerializeField]
	protected int m_secondIconCount = 3;
	[SerializeField]
	protected int m_thirdIconCount = 3;
	[SerializeField]
	protected int m_fourthIconCount = 3;
	[SerializeField]
	protected int m_specialIconCount = 2;

    [Space(10), Header("Mini Game Label"), SerializeField]
	protected List<Text> m_prizeLabels = new List<Text>();

	[Header("Mini Game Counter"), SerializeField]
	protected List<Image> m_iconCounters = new List<Image>();

		[Header("Base Prizes"), SerializeField]
	protected List<long> m_prizes = new List<long>();

	[Header("Bonus Multiplier"), SerializeField]
	protected List<int> m_bonusMultipliers = new List<int>();

	public override void Open (int bonusCount, ulong bet)
	{
		base.Open (bonusCount, bet);
		LoadImage();
		Reset(bonusCount);
        RandomizeModel();
	}

    public virtual void LoadImage()
    {
	}

    public virtual void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Restores the pool sizes 3, 3, 3, 3 and 2 that RandomizeModel draws from, so it must run
	/// before that method. Bonus count 3 maps to index 0 of m_bonusMultipliers, so the list needs
	/// one entry for each supported count from three up.
	/// </summary>
	public virtual void Reset(int p_bonus)
	{
		for (int x = 0; x < m_prizes.Count; x++)
		{
			m_prizeLabels[x].text = m_prizes[x].ToString();
		}

		for (int x = 0; x < m_prizes.Count; x++)
		{
			m_iconCounters[x].sprite = m_SpriteIconCount[0];
		}

		m_revealedMultiplier = 1;
		bonusMultiplier = m_bonusMultipliers[p_bonus - 3];
		m_firstIconCount = 3;
		m_secondIconCount = 3;
		m_thirdIconCount = 3;
		m_fourthIconCount = 3;
		m_specialIconCount = 2;
		m_model = new List<GroupedModel>();

		for (int x = 0; x < m_item.Count; x++)
		{
			m_item[x].ResetSprite();
		}
	}

	/// <summary>
	/// Draws icons without replacement, one per recursive call, weighting each type by how many of
	/// it remain. With counts 3, 3, 3, 3, 2 the roll is 1 to 14, and a roll of 5 passes the first
	/// bound of 3 and lands under 6, adding a second icon. Recursion stops once every count reaches
	/// zero, after 14 draws from the defaults.
	/// </summary>
	void RandomizeModel()
	{
		int totalIcon = m_firstIconCount + m_secondIconCount + m_thirdIconCount + m_fourthIconCount + m_specialIconCount;

		if (totalIcon <= 0)
		{
			return;
		}

		// Unity's integer Range excludes the upper bound, so rnd runs from 1 to totalIcon.
		int rnd = Random.Range(1, totalIcon+1);


		if (rnd <= m_firstIconCount)
		{
			m_model.Add(new GroupedModel(GroupedIconType.FIRST_ICON, false));
			m_firstIconCount--;
		}
		else if (rnd <= m_firstIconCount + m_secondIconCount)
		{
			m_model.Add(new GroupedModel(GroupedIconType.SECOND_ICON, false));
			m_secondIconCount--;
		}
		else if (rnd <= m_firstIconCount + m_secondIconCount + m_thirdIconCount)
		{
			m_model.Add(new GroupedModel(GroupedIconType.THIRD_ICON, false));
			m_thirdIconCount--;
		}
		else if (rnd <= m_firstIconCount + m_secondIconCount + m_thirdIconCount + m_fourthIconCount)
		{
			m_model.Add(new GroupedModel(GroupedIconType.FOURTH_ICON, false));
			m_fourthIconCount--;
		}
		else if (rnd <= m_firstIconCount + m_secondIconCount + m_thirdIconCount + m_fourthIconCount + m_specialIconCount)
		{
			m_model.Add(new GroupedModel(GroupedIconType.SPECIAL_ICON, false));
			m_specialIconCount--;
		}
		else
		{
			return;
		}

		RandomizeModel();
	}

	/// <summary>
	/// Counts here start from zero because RandomizeModel emptied them, so each counter sprite
	/// index equals the icons of that type revealed so far. m_SpriteIconCount needs entries 0 to 3
	/// for the values reached before a win ends play.
	/// </summary>
	public virtual void OnItemSelected(GroupedItem p_Item)
	{
		p_Item.ToggleButton(false);

		switch (p_Item.GetIconType())
		{
			case GroupedIconType.FIRST_ICON:
				m_firstIconCount++;
				p_Item.DisplayImage = m_FirstIconImage;
				m_iconCounters[0].sprite = m_SpriteIconCount[m_firstIconCount];
				break;
			case GroupedIconType.SECOND_ICON:
				m_secondIconCount++;
				p_Item.DisplayImage = m_SecondIconImage;
				m_iconCounters[1].sprite = m_SpriteIconCount[m_secondIconCount];
				break;
			case GroupedIconType.THIRD_ICON:
				m_thirdIconCount++;
				p_Item.DisplayImage = m_ThirdIconImage;
				m_iconCounters[2].sprite = m_SpriteIconCount[m_thirdIconCount];
				break;
			case GroupedIconType.FOURTH_ICON:
				m_fourthIconCount++;
				p_Item.DisplayImage = m_FourthIconImage;
				m_iconCounters[3].sprite = m_SpriteIconCount[m_fourthIconCount];
				break;
			case GroupedIconType.SPECIAL_ICON:
				m_revealedMultiplier++;
				p_Item.DisplayImage = m_SpecialIconImage;
				for (int x = 0; x < m_prizeLabels.Count; x++)
				{
					m_prizeLabels[x].text = (m_prizes[x] * m_revealedMultiplier).ToString();
				}
				break;
		}

		CheckValues();
	}

	/// <summary>
	/// Checks types in order first to fourth and starts at most one result per pick; the special
	/// icon only raises the multiplier and never ends the round.
	/// </summary>
	protected virtual void CheckValues()
	{
		if (m_firstIconCount >= 3)
		{
			StartCoroutine(ShowResults(m_prizes[0]));
		}
		else if (m_secondIconCount >= 3)
		{
            StartCoroutine(ShowResults(m_prizes[1]));
        }
		else if (m_thirdIconCount >= 3)
		{
            StartCoroutine(ShowResults(m_prizes[2]));
        }
		else if (m_fourthIconCount >= 3)
		{
            StartCoroutine(ShowResults(m_prizes[3]));
        }
	}

    /// <summary>
    /// Disables every item first so no further picks land during the two-second pause.
    /// </summary>
    protected virtual IEnumerator ShowResults(long p_EndPrize)
    {
        for (var x = 0; x < m_item.Count; x++)
        {
            m_item[x].ToggleButton(false);
        }

        yield return new WaitForSeconds(2);

        Debug.LogError(slotBet.ToString() + " " + p_EndPrize.ToString() + " " + bonusMultiplier.ToString() + " " + m_revealedMultiplier.ToString());
        // Pays bet plus bet × prize × bonus multiplier × revealed multiplier ÷ 50 in integer
        // division: bet 100, prize 10 and multipliers 2 and 2 give 4000 ÷ 50 = 80, so slotBet
        // becomes 180.
        slotBet = (ulong) ((long) slotBet * p_EndPrize * ((long)bonusMultiplier * (long)m_revealedMultiplier)) / 50 + slotBet;
        GameOver((long) slotBet);
    }
}
