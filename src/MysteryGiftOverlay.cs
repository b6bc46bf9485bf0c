/*
 * Shows and grants a mystery gift. Open takes the newest pending gift level from the player data,
 * displays the coin and diamond amounts derived from it, and grants them at once, including a
 * gacha draw on multiples of five. Close then chains the next screen: the home design tutorial for
 * gift 5, or otherwise a theme popup after a level-up outside tournaments. It frees the slot games
 * and the roulette when no theme popup follows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MysteryGiftOverlay : BaseBundledOverlay<MysteryGiftOverlay> {

	#region PRIVATE_VARIABLES

	[SerializeField]
	private Text m_levelText;

	[SerializeField]
	private Text m_amountText;

	[SerializeField]
	private Text m_diamondText;

	[SerializeField]
	private Button m_adBtn;

	[SerializeField]
	private GameObject m_riggedRewards;

	/// <summary>
	/// Gift level being shown; both reward formulas and the gacha tier read it.
	/// </summary>
	private int m_level;

	/// <summary>
	/// Passed on from the unlock popup; Close uses it once to open the theme popup and then clears
	/// it.
	/// </summary>
	private bool m_fromLevelUp = true;

	#endregion

	#region PUBLIC_METHODS

	public override void Open ()
	{
		// The parameterless form counts as a level-up opening.
		Open (true);
	}

	/// <summary>
	/// Reads the gift's level (the last pending one, as the unlock popup shows it) before showing
	/// rewards, because both reward amounts are derived from it; rewards are granted as soon as it
	/// opens.
	/// </summary>
	public void Open (bool p_fromLevelUp) {
		base.Open ();

		List<int> gifts = MonoManager<PlayerDataManager>.Instance.MysteryGifts;
		m_level = gifts[gifts.Count - 1];
		m_fromLevelUp = p_fromLevelUp;

		m_amountText.text = Tools.ConvertChips (GetCoinReward ());
		m_diamondText.text = GetDiamondReward ().ToString ();
		m_levelText.text = m_level.ToString();
		GiveRewards ();
	}

	public override void Close ()
	{
		base.Close ();

		// Gift 5 opens the tutorial in place of the theme popup and skips releasing the game
		// flags.
		if(m_level == 5)
		{
			BaseBundledOverlay<DesignHomeTutorialOverlay>.Instance.Open ();
		}else
		{
			if (m_fromLevelUp && Profile.GetOnTournament() == 0) 	
			{
				BaseBundledOverlay<ThemePopupOverlay>.Instance.Open ();
				m_fromLevelUp = false;
			}

			// When a theme popup exists, the slot pause flags stay set and the roulette is not
			// resumed here.
			if (!BaseBundledOverlay<ThemePopupOverlay>.Exist ())
			{
				if(MonoManager<SlotsGameController>.Instance != null)
					MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;

				if(MonoManager<ClassicSlotsGameController>.Instance != null)
					MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = false;

				if (BaseBundledOverlay<RouletteHUD>.Exist () && BaseBundledOverlay<RouletteHUD>.Instance != null) {
					BaseBundledOverlay<RouletteHUD>.Instance.ResumeTween ();
				}
			}
		}

		
	}

	private void GiveRewards()
	{
		List<int> tempMysteryGifts = MonoManager<PlayerDataManager>.Instance.MysteryGifts;
		// List.Remove drops only the first matching level, so a duplicate pending gift stays
		// queued; the list is then assigned back through the property.
		tempMysteryGifts.Remove (m_level);
		MonoManager<PlayerDataManager>.Instance.MysteryGifts = tempMysteryGifts;
		MonoManager<PlayerDataManager>.Instance.AddPlayerDiamonds (GetDiamondReward ());
		MonoManager<PlayerDataManager>.Instance.AddPlayerCoins (GetCoinReward (), "Mystery Gift");

		// Gacha
		if (m_level == 5)	// BRONZE
		{
			// Gift 5 opens a bronze gacha with an extra true argument; every gacha here gets Close
			// as its callback.
			BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha(GatchaType.BRONZE, null, Close, true);
		}
		else if (m_level % 5 == 0 && m_level / 5 == 1)	// BRONZE
		{
			BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha(GatchaType.BRONZE, null, Close);
		}
		else if (m_level % 5 == 0 && (m_level / 5 == 2 || m_level / 5 == 3))	// SILVER
		{
			// Gifts 10 and 15 (level / 5 of 2 or 3) give silver, e.g. 15 / 5 = 3.
			BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha(GatchaType.SILVER, null, Close);
		}
		else if (m_level % 5 == 0 && m_level / 5 > 3)	// GOLD
		{
			// Gift 20 and every later multiple of 5 give gold; levels not divisible by 5 get no
			// gacha.
			BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha(GatchaType.GOLD, null, Close);
		}

		BaseCanvas<TopBarHUD>.Instance.SpawnCoins (m_levelText.transform.position, 10, null, 2);
		BaseCanvas<TopBarHUD>.Instance.UpdateGiftLevel ();

		// The claim count persists in PlayerPrefs and is incremented before being reported, so the
		// first claim reports 1.
		int claimCount = PlayerPrefs.GetInt ("MysteryGiftClaimCount") + 1;
		MonoManager<DeltaDNAManager>.Instance.MysteryGift (claimCount);
		PlayerPrefs.SetInt ("MysteryGiftClaimCount", claimCount);
	}

	#endregion

	#region PRIVATE_METHODS

	private ulong GetCoinReward ()
	{
		// Above level 100 the reward is fixed at 5,000,000; otherwise it is (level − 1) × 250,000,
		// e.g. level 10 gives 9 × 250,000 = 2,250,000.
		ulong level = ulong.Parse (m_level.ToString ());
		ulong coinReward = 0;

		if(level > 100)
		{
			coinReward = 5000000;
		}else
		{
			coinReward = (level - 1) * 50000 * 5;
		}

		return coinReward;
	}

	private int GetDiamondReward ()
	{
		int level = m_level;
		int diamonds = 0;
		// Level 10 gives (10 − 1) × 5 = 45 diamonds, with no cap.
		diamonds = ( (level - 1) * 5);

		return diamonds;
	}

	#endregion
}
