/*
 * Announces that a mystery gift is unlocked and lets the player claim it, by rewarded ad when one
 * is available or by a plain collect button, then hands over to the mystery gift overlay. Open
 * shows the newest pending gift level and picks which buttons appear. A successful ad or a collect
 * tap goes through VideoAdCallback, which opens the gift overlay and closes this popup without
 * running its own Close follow-ups. Dismissing through Close instead may open the theme popup, and
 * it releases the slot and roulette pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MysteryGiftUnlockPopupOverlay : BaseBundledOverlay<MysteryGiftUnlockPopupOverlay> {

	#region	PRIVATE_VARIABLES

	[SerializeField]
	private Button m_adBtn;

	[SerializeField]
	private Text m_level;

	[SerializeField]
	private GameObject m_collectButton;

	[SerializeField]
	private GameObject m_closeButton;

	[SerializeField]
	private Text m_messageText;
	private bool m_fromLevelUp = true;

	#endregion

	#region PUBLIC_METHODS

	public override void Open ()
	{
		Open (true);

		// Auto-close is skipped when the player is at level 5.
		if (GameLoader.Instance.isAutoClose && MonoManager<PlayerDataManager>.Instance.Level != 5)
		{
			Invoke ("Close", GameLoader.Instance.delayClose);
		}
	}

	public void Open (bool p_fromLevelUp) {
		base.Open ();

		m_fromLevelUp = p_fromLevelUp;


		int index = MonoManager<PlayerDataManager>.Instance.MysteryGifts.Count - 1;
		int currentUnlock = MonoManager<PlayerDataManager>.Instance.MysteryGifts [index];
		m_level.text = currentUnlock.ToString ();

		// Gift 5 hides the close and ad buttons so it can only be collected; other gifts offer the
		// ad when one is available and fall back to a direct collect.
		if(currentUnlock == 5)
		{
			m_closeButton.SetActive (false);	// CLOSE
			m_adBtn.gameObject.SetActive (false);
			m_collectButton.SetActive (true);
			m_messageText.text = string.Empty;
		}
		else if (MonoManager<AdManager>.Instance.AdAvailable ())
		{
			m_closeButton.SetActive (true);	// CLOSE
			m_adBtn.gameObject.SetActive (true);
			m_collectButton.SetActive (false);
			m_messageText.text = "WATCH A VIDEO TO CLAIM";
		}
		else
		{
			m_closeButton.SetActive (true);	// CLOSE
			m_adBtn.gameObject.SetActive (false);
			m_collectButton.SetActive (true);
			m_messageText.text = "TAP TO CLAIM";
		}
	}

	public override void Close ()
	{
		base.Close ();

		// The theme popup follows only up to player level 23, for a level-up opening outside
		// tournaments.
		if (MonoManager<PlayerDataManager>.Instance.Level <= 23 &&  m_fromLevelUp && Profile.GetOnTournament() == 0) 	
		{
			Debug.LogError ("Themes open from gift");
			BaseBundledOverlay<ThemePopupOverlay>.Instance.Open ();
			BaseBundledOverlay<ThemePopupOverlay>.Instance.ChangeDownloadButton ();
		}
		// If a theme popup exists, the game pause flags stay set here.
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

		BaseCanvas<TopBarHUD>.Instance.UpdateGiftLevel ();
		NonMonoManager<BurnOutManager>.Instance.CheckBurnOut ();
	}

	public void OnTapClaim ()
	{
		MonoManager<AudioManager>.Instance.PlaySound ("tapbt");
		// The ad button is disabled once tapped, so a second tap cannot request another ad.
		m_adBtn.interactable = false;
		AdManager.OnRewardedAdSuccess += VideoAdCallback;
		AdManager.OnRewardedAdFail += VideoAdFailed;
		MonoManager<AdManager>.Instance.RequestRewardedAd ();
	}

	public void OnTapCollect ()
	{
		// Collecting without an ad takes the same path as a rewarded ad success; removing handlers
		// that were never added has no effect on a C# event.
		VideoAdCallback();
	}

	#endregion

	#region PRIVATE_METHODS

	private void VideoAdCallback ()
	{
		AdManager.OnRewardedAdSuccess -= VideoAdCallback;
		AdManager.OnRewardedAdFail -= VideoAdFailed;
		// At player level 1 only a PlayerPrefs flag is written, and no gift overlay opens.
		if (MonoManager<PlayerDataManager>.Instance.Level == 1) {
			PlayerPrefs.SetString ("MysteryGiftLevelIdle", "true");
		} else {
			BaseBundledOverlay<MysteryGiftOverlay>.Instance.Open (m_fromLevelUp);
		}
		// The level-up flag goes to the gift overlay; base.Close skips this class's Close
		// override, so the theme popup and flag release here do not run.
		m_fromLevelUp = false;
		base.Close ();
	}

	/// <summary>
	/// A declined or failed ad takes both handlers off, so a later ad elsewhere does not open the gift.
	/// </summary>
	private void VideoAdFailed ()
	{
		AdManager.OnRewardedAdSuccess -= VideoAdCallback;
		AdManager.OnRewardedAdFail -= VideoAdFailed;
	}

	#endregion
}
