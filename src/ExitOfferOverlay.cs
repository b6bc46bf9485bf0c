/*
 * Exit offer for one fixed chip product. Open subscribes to IAPManager's purchase events and shows
 * the price and a chip figure, and BuyCoins starts the purchase. The event handlers either credit
 * the chips and close or report a failure. Close and both handlers remove both subscriptions, so a
 * later purchase result does not reach this overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class ExitOfferOverlay : BaseBundledOverlay<ExitOfferOverlay>
{
    [SerializeField]
    Text priceText;

    [SerializeField]
    Text m_chipsText;

    List<string> productID;
    int productIndex = 0;

    string iapTag = "public/poker/products/shops/scr_iap_row_best_deal.png";
    public override void Open()
    {
        base.Open();
        productID = MonoManager<IAPManager>.Instance.GetProductIds();

        IAPManager.OnPurchaseSucceed += OnPurchaseSucceed;
        IAPManager.OnPurchaseBad += OnPurchaseFailed;
            // The displayed chips are product chips × shop tier multiplier × 2, so 1,000 chips at
            // multiplier 3 show 6,000.
            m_chipsText.text = ((MonoManager<IAPManager>.Instance.GetChips("com.meldazo.glamourcasinohd.1800000") * NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier) * 2).ToString("N0");
            priceText.text = MonoManager<IAPManager>.Instance.GetPrice("com.meldazo.glamourcasinohd.1800000");
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void BuyCoins()
    {
		Debug.LogError ("====EXIT OVERLAY BUY COINS");
		MonoManager<IAPManager> .Instance.Purchase("com.meldazo.glamourcasinohd.1800000");
    }

	public void OnPurchaseSucceed()
	{
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)(MonoManager<IAPManager>.Instance.GetChips("com.meldazo.glamourcasinohd.1800000") * NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier), "exit offer");
        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
       
        IAPManager.OnPurchaseSucceed -= OnPurchaseSucceed;
		IAPManager.OnPurchaseBad -= OnPurchaseFailed;
		// Marks the one-time offer as bought and records that the user made a purchase.
		MonoManager<PlayerDataManager>.Instance.OneTimeOfferBought = true;
		MonoManager<IAPManager>.Instance.didUserBuy = true;

		BaseBundledOverlay<ShopOverlay>.Instance.Close ();
		// base.Close is called directly, so the override's tap sound and isLeavingOpened flag are
		// skipped after a purchase.
		base.Close();
	}

	public void OnPurchaseFailed()
	{
		IAPManager.OnPurchaseSucceed -= OnPurchaseSucceed;
		IAPManager.OnPurchaseBad -= OnPurchaseFailed;
		BaseCanvas<PromptOverlay>.Instance.Open("Error!","Purchase Failed.");
	}

    public override void Close()
    {
		// These removals cover closing without a purchase result. Removing a handler that is not
		// subscribed does nothing, so repeating this after a handler has already removed it is
		// harmless.
		IAPManager.OnPurchaseSucceed -= OnPurchaseSucceed;
		IAPManager.OnPurchaseBad -= OnPurchaseFailed;
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false);
		PlayerDataManager.isLeavingOpened = true;
		BaseBundledOverlay<ShopOverlay>.Instance.Close ();
        base.Close();
    }

}
