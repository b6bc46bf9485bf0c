/*
 * Runs the Wasabi Blitz plate game on top of its grouped base controller. Open binds the current
 * models to the items and starts the intro animations. Reset restores the prize labels and sets
 * the multiplier to 1. It picks the bonus multiplier from the bonus count, sets four icon counters
 * to 3 and the special counter to 2, and returns every item and plate animator to idle.
 * OnItemSelected reveals a plate: an ordinary icon raises its counter and moves its plate animator
 * to the matching state, and a special icon raises the revealed multiplier and rescales every
 * prize label. CheckValues then runs on the updated state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that manages all events for Wasabi Blitz minigame.
/// </summary>
public class WasabiBlitzController : BaseGroupedController<WasabiBlitzController>
{
	#region SerializedVariables
	[SerializeField]
	private Animator animatorWasabiBlitz;
	[SerializeField]
	private Animator firstPlateAnimator;
	[SerializeField]
	private Animator secondPlateAnimator;
	[SerializeField]
	private Animator thirdPlateAnimator;
    [SerializeField]
    private Animator fourthPlateAnimator;
    [SerializeField]
	private Animator headsAnimator;
	#endregion
	#region API
	/// <summary>
	/// API called from GameController.cs
	/// </summary>
	/// <param name="bonusCount">Bonus count.</param>
	/// <param name="bet">Current bet.</param>
	public override void Open(int bonusCount, ulong bet)
	{
		base.Open(bonusCount, bet);
        s_name = "Wasabi Blitz";
		// Binding uses whatever m_model holds at this point. Reset replaces it with an empty list.
		AssignModelToItem();
		// Each call to Open overwrites the serialized reference with the Animator on this object.
		animatorWasabiBlitz = GetComponent<Animator>();
		animatorWasabiBlitz.Play("WasabiBlitz_Intro");
		headsAnimator.Play("Head_Idle", 0,0);
	}

	/// <summary>
	/// Reset all plates
	/// </summary>
	/// <param name="p_bonus">Bonus.</param>
	public override void Reset(int p_bonus)
	{
		for (int i = 0; i < m_prizes.Count; i++)
		{
			m_prizeLabels[i].text = m_prizes[i].ToString();
		}
		m_revealedMultiplier = 1;
		// Bonus counts are offset by 3: a p_bonus of 3 reads element 0, and 4 reads element 1.
		bonusMultiplier = m_bonusMultipliers[p_bonus - 3];

		// Counters start at 3. The first reveal of an icon raises its counter to 4 and plays
		// "Plate 04".
		m_firstIconCount = 3;
		m_secondIconCount = 3;
		m_thirdIconCount = 3;
		m_fourthIconCount = 3;
		m_specialIconCount = 2;

		// The list is cleared here, so AssignModelToItem binds nothing until models are added
		// again.
		m_model = new List<GroupedModel>();
		for (int i = 0; i < m_item.Count; i++)
		{
			m_item[i].ResetSprite();
			m_item[i].plateAnimator.Play("Idle", 0, 0);
		}

        firstPlateAnimator.Play("Plate 00", 0, 0);
        secondPlateAnimator.Play("Plate 00", 0, 0);
        thirdPlateAnimator.Play("Plate 00", 0, 0);
        fourthPlateAnimator.Play("Plate 00", 0, 0);
    }

	/// <summary>
	/// Reveals the selected plate and updates the icon counts.
	/// </summary>
	public override void OnItemSelected(GroupedItem p_Item)
	{
		p_Item.ToggleButton(false);
		p_Item.plateAnimator.Play("Open Plate");
		MonoManager<AudioManager>.Instance.PlaySound("minigameTap", false);
		MonoManager<AudioManager>.Instance.PlaySound("minigameReveal", false);
		var iconType = p_Item.GetIconType();
		switch (iconType)
		{
			case GroupedIconType.FIRST_ICON:
				m_firstIconCount++;
				p_Item.DisplayImage = m_FirstIconImage;
				// The state name is built from the counter. For example, a count of 5 plays "Plate
				// 05" from its first frame.
				firstPlateAnimator.Play("Plate 0" + m_firstIconCount.ToString(),0,0);
				headsAnimator.Play("Worker", 0, 0);
				break;
			case GroupedIconType.SECOND_ICON:
				m_secondIconCount++;
				p_Item.DisplayImage = m_SecondIconImage;
				secondPlateAnimator.Play("Plate 0" + m_secondIconCount.ToString(), 0, 0);
				headsAnimator.Play("Lady", 0, 0);
				break;
			case GroupedIconType.THIRD_ICON:
				m_thirdIconCount++;
				p_Item.DisplayImage = m_ThirdIconImage;
				thirdPlateAnimator.Play("Plate 0" + m_thirdIconCount.ToString(), 0, 0);
				headsAnimator.Play("Young", 0, 0);
				break;
            case GroupedIconType.FOURTH_ICON:
                m_fourthIconCount++;
                p_Item.DisplayImage = m_FourthIconImage;
                fourthPlateAnimator.Play("Plate 0" + m_fourthIconCount.ToString(), 0, 0);
                headsAnimator.Play("Old", 0, 0);
                break;
            case GroupedIconType.SPECIAL_ICON:
				// The multiplier is 1 after Reset and rises by 1 with each special. For example, a
				// prize of 50 shows 150 after two specials.
				m_revealedMultiplier++;
				p_Item.DisplayImage = m_SpecialIconImage;
				headsAnimator.Play("Head_Idle", 0, 0);
				for (int i = 0; i < m_prizeLabels.Count; i++)
				{
					m_prizeLabels[i].text = (m_prizes[i] * m_revealedMultiplier).ToString();
				}
				break;
		}

		// This runs after the counter or multiplier has changed, so CheckValues sees the new
		// state.
		CheckValues();
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public override void Close()
	{
		base.Close();
	}
	#endregion
	#region Custom functions
	private void AssignModelToItem()
	{
		// The model count sets the loop bound, so m_item needs at least that many entries. Any
		// extra items keep their earlier binding.
		for (int i = 0; i < m_model.Count; i++)
		{
			m_item[i].BindData(m_model[i]);
		}

	}
	#endregion
}
