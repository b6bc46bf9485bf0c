/*
 * Reward popup for a completed collectible set, with an optional rewarded ad that doubles the
 * payout. OpenCollection shows the set and its coins and pauses the slot games, and a successful
 * ad hides the popup and reopens it through OpenSuccess with doubled coins. AnimateCoins grants
 * the shown amounts and flies coins to the top bar with OnClickClaim as the callback. OnClickClaim
 * exchanges the completed set, chooses the next screen by player level and closes. With auto-close
 * on, AnimateCoins is scheduled after a delay, so the reward is granted without a tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpOverlay : BaseOverlay<PopUpOverlay> {

	public GameObject coinIcon;
	public GameObject diamondIcon;
	public GameObject title;
	public Text coinTxt;
	public Text diamondTxt;
	public Text titleTxt;

	/// <summary>
	/// Objects shown for the collection view and for the doubled success view; OpenSuccess(ulong)
	/// hides the first set and shows the second.
	/// </summary>
	public GameObject[] collectionParent;
	public GameObject[] successParent;
	public GameObject multiplierRewardParent;

	bool withDiamonds;
	/// <summary>
	/// Set only by the coins-and-diamonds OpenSuccess; a later claim at a level that is a multiple
	/// of 5 then opens the mystery gift unlock popup once.
	/// </summary>
	private bool claimedAfterLevelUp;

	[SerializeField] private Button claim;

	ulong coins;
	int diamonds;
	private CollectiblesType collectible;
	/// <summary>
	/// True from OpenCollection until OnClickClaim exchanges the set, so the ad-doubled path still
	/// records it.
	/// </summary>
	private bool collectiblePending;

	#region PUBLIC_METHODS

	public void OpenSuccess(ulong p_coins, int p_diamonds)
	{
		Open ();

		for (int i = 0; i < successParent.Length; i++) {
			successParent [i].SetActive (true);
		}

		diamondIcon.SetActive (true);
		// Both amounts are doubled here, e.g. 1,000 coins and 5 diamonds show as 2,000 and 10.
		coins = p_coins * 2;
		diamonds = p_diamonds * 2;
		coinTxt.text = Tools.ConvertChips (coins);
		diamondTxt.text = diamonds.ToString ();
		withDiamonds = true;
		collectiblePending = false;
		Debug.LogError ("coins = " + coins);
		Debug.LogError ("diamonds = " + diamonds);

		claimedAfterLevelUp = true;
		multiplierRewardParent.SetActive (false);

	}
		
	public void OpenSuccess(ulong p_coins)
	{
		Open ();

		// Drops the auto-close scheduled by OpenCollection; it is scheduled again below with the
		// doubled amount.
		CancelInvoke ("AnimateCoins");

		for (int i = 0; i < collectionParent.Length; i++) {
			collectionParent [i].SetActive (false);
		}

		for (int i = 0; i < successParent.Length; i++) {
			successParent [i].SetActive (true);
		}
		// coins already holds the collection amount when the ad path calls this, so 50,000 shown
		// before the ad becomes 100,000.
		coins = p_coins * 2;
		coinTxt.text = Tools.ConvertChips (coins);
		withDiamonds = false;
		multiplierRewardParent.SetActive (false);

		if (GameLoader.Instance.isAutoClose)
		{
			Invoke ("AnimateCoins", GameLoader.Instance.delayClose);
		}
	}

	public void OpenCollection(CollectiblesType collectionTitle, ulong p_coins)
	{
		Open ();

		for (int i = 0; i < collectionParent.Length; i++) {
			collectionParent [i].SetActive (true);
		}

		collectible = collectionTitle;
		collectiblePending = true;
		title.SetActive(true);
		// The Stones type is shown as Gems; other types show their enum name.
		if (collectionTitle == CollectiblesType.Stones) {
			titleTxt.text = "Gems";
		} else {
			titleTxt.text = collectionTitle.ToString ();
		}
		multiplierRewardParent.SetActive (true);
		coins = p_coins;
		coinTxt.text = Tools.ConvertChips (coins);
		Debug.LogError (coins);

		// Sets the slot controllers' pause flags, which OnClickClaim clears again.
		if(MonoManager<SlotsGameController>.Instance != null)
			MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = true;

		if(MonoManager<ClassicSlotsGameController>.Instance != null)
			MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = true;

		if (GameLoader.Instance.isAutoClose)
		{
			Invoke ("AnimateCoins", GameLoader.Instance.delayClose);
		}
	}

	public void AnimateCoins()
	{
		// Cancelled first, so the auto-close Invoke set by OpenCollection or OpenSuccess does not
		// grant the rewards again after a tap.
		CancelInvoke ("AnimateCoins");
		Debug.Log ("AnimateCoins");
		if (withDiamonds) {
			MonoManager<PlayerDataManager>.Instance.AddPlayerDiamonds (diamonds);
		}
		// Coins are always added; diamonds are added only when the coins-and-diamonds success form
		// was opened.
		MonoManager<PlayerDataManager>.Instance.AddPlayerCoins (coins,"2x Reward");
		// OnClickClaim is passed as the SpawnCoins callback, and the claim button is disabled so a
		// tap cannot grant the reward a second time.
		BaseCanvas<TopBarHUD>.Instance.SpawnCoins (coinTxt.transform.position, 10, OnClickClaim, 1);
		claim.interactable = false;
	}

	public void OnClickClaim()
	{
		// Multiples of 5 are checked before levels 3 and 4, which open the special offer tutorial
		// at index 0 and 1. Other levels unpause the slot game, or else resume the roulette, and
		// then run a burn-out check.
		if(MonoManager<PlayerDataManager>.Instance.Level % 5 == 0)
		{
			if (claimedAfterLevelUp) {
				BaseBundledOverlay<MysteryGiftUnlockPopupOverlay>.Instance.Open ();
				claimedAfterLevelUp = false;
			} else {
				if (MonoManager<SlotsGameController>.Instance != null) {
					MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;
				}
			}

			if(MonoManager<ClassicSlotsGameController>.Instance != null)
				MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = false;
		}else if(MonoManager<PlayerDataManager>.Instance.Level == 3)
		{
			BaseCanvas<SpecialOfferOverlay>.Instance.OpenTutorial (MonoManager<PlayerDataManager>.Instance.Level - 3);
		}
		else if(MonoManager<PlayerDataManager>.Instance.Level == 4)
		{
			BaseCanvas<SpecialOfferOverlay>.Instance.OpenTutorial (MonoManager<PlayerDataManager>.Instance.Level - 3);
		}else if (MonoManager<SlotsGameController> .Instance != null) {
			Debug.LogError("workingdsada");
			MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;
			NonMonoManager<BurnOutManager>.Instance.CheckBurnOut ();
		} else if (BaseBundledOverlay<RouletteHUD>.Exist () && BaseBundledOverlay<RouletteHUD>.Instance != null) {
			BaseBundledOverlay<RouletteHUD>.Instance.ResumeTween ();
			NonMonoManager<BurnOutManager>.Instance.CheckBurnOut ();
		}

		if(MonoManager<ClassicSlotsGameController>.Instance != null)
			MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = false;
		// The completed collectible is exchanged and recorded on claims that follow a collection,
		// including after the doubled success screen.
		if (collectiblePending) {
			MonoManager<CollectiblesManager>.Instance.ExchangeCollectibles(collectible, 1, true);
			MonoManager<CollectiblesManager>.Instance.AddCollectionCompleted (collectible, 1);
			collectiblePending = false;
		}
		// Cancels every pending Invoke on this component, including an auto-close, before closing.
		CancelInvoke ();
		Close ();
	}


	#endregion
	#region Ads
	public void OnClickAd()
	{
		MonoManager<AudioManager>.Instance.PlaySound ("tapbt");
		// Handlers are removed before being added, so repeated taps do not subscribe them twice.
		AdManager.OnRewardedAdSuccess -= AdDoubleSuccess;
		AdManager.OnRewardedAdFail -= AdDoubleFail;
		AdManager.OnRewardedAdSuccess += AdDoubleSuccess;
		AdManager.OnRewardedAdFail += AdDoubleFail;
		MonoManager<AdManager>.Instance.RequestRewardedAd ();
		Debug.LogError ("Watch Vid");
	}
	private void AdDoubleSuccess()
	{
		// The popup is hidden and reopened in its success form with the current coins, which
		// OpenSuccess doubles; both handlers are then removed.
		multiplierRewardParent.SetActive (false);
		gameObject.SetActive(false);
		Debug.Log ("coins collection");
		OpenSuccess (coins);

		AdManager.OnRewardedAdSuccess -= AdDoubleSuccess;
		AdManager.OnRewardedAdFail -= AdDoubleFail;
	}
	private void AdDoubleFail()
	{
		// A failed ad only unsubscribes; the collection popup stays open with its original amount.
		Debug.LogError ("FAIL VIDEO ADS");
		AdManager.OnRewardedAdSuccess -= AdDoubleSuccess;
		AdManager.OnRewardedAdFail -= AdDoubleFail;
	}
	#endregion
}
