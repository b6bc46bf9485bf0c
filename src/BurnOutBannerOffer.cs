/*
 * Recharge offer shown after a burn-out. Open picks the panel and chip amount from
 * PlayerDataManager.BurnOutTier and stores the amount in coinsAwarded. It also flags the slots
 * controllers and pauses roulette so play waits. BuyCoins subscribes to IAPManager's static events
 * and buys the product for the same tier. A successful purchase pays coinsAwarded and closes; a
 * failed one shows an error and leaves the offer open. Close unsubscribes, clears the pause flags
 * and moves BurnOutTier to 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BurnOutBannerOffer : BaseOverlay<BurnOutBannerOffer>
{
  [SerializeField]
  private Text m_chipsText;
  [SerializeField]
  private Text m_chipsText2;
  [SerializeField]
  private GameObject[] m_thresholds;
  /// <summary>
  /// Product list fetched in Open.
  /// </summary>
  private List<string> productID;
  private ulong coinsAwarded;
  private float shopMultiplier = 1f;
  
 private void Awake()
 {
    // All panels start hidden; Open turns on at most one.
    for (int index = 0; index < this.m_thresholds.Length; ++index)
    this.m_thresholds[index].SetActive(false);
 }

 public override void Open()
 {
    base.Open();
   this.productID = MonoManager<IAPManager>.Instance.GetProductIds();
    this.shopMultiplier = NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier;
   // Tier 1 or lower uses panel 0 and doubles the chips. Tier 2 uses panel 1 and multiplies by 5.
   // Above tier 2 no panel is shown and coinsAwarded is left unchanged.
   if (MonoManager<PlayerDataManager>.Instance.BurnOutTier <= 1)
   {
     this.m_thresholds[0].gameObject.SetActive(true);
     // The multiplier is cast to ulong before multiplying, which drops any fraction. Example: 1000
     // chips with multiplier 1.5 gives 1000 × 1 × 2 = 2000. The shown and awarded amounts use the
     // same formula.
     this.m_chipsText.text = (MonoManager<IAPManager>.Instance.GetChips("com.meldazo.glamourcasinohd.1800000") * (ulong) NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier * 2UL).ToString("N0");
     this.coinsAwarded = MonoManager<IAPManager>.Instance.GetChips("com.meldazo.glamourcasinohd.1800000") * (ulong) NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier * 2UL;
   }
   else if (MonoManager<PlayerDataManager>.Instance.BurnOutTier <= 2)
   {
     this.m_thresholds[1].gameObject.SetActive(true);
     this.m_chipsText2.text = (MonoManager<IAPManager>.Instance.GetChips("com.meldazo.glamourcasinohd.3000000") * (ulong) NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier * 5UL).ToString("N0");
     this.coinsAwarded = MonoManager<IAPManager>.Instance.GetChips("com.meldazo.glamourcasinohd.3000000") * (ulong) NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier * 5UL;
   }
   if (MonoManager<SlotsGameController>.Instance != null)
    MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = true;
   if (MonoManager<ClassicSlotsGameController>.Instance != null)
    MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = true;
   // The roulette HUD may not exist; it is paused only when it does.
   if (!BaseBundledOverlay<RouletteHUD>.Exist() || !(BaseBundledOverlay<RouletteHUD>.Instance != null))
    return;
   BaseBundledOverlay<RouletteHUD>.Instance.PauseTween();
 }

 public void BuyCoins()
 {
   Debug.LogError("napipindotNaman");
   IAPManager.OnPurchaseSucceed += new System.Action(this.OnPurchaseSucceeded);
   IAPManager.OnPurchaseBad += new System.Action(this.OnPurchaseFailed);
   // The product follows the same tier split as Open; above tier 2 nothing is bought.
   if (MonoManager<PlayerDataManager>.Instance.BurnOutTier <= 1)
   {
     MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.rechargeoffer");
   }
   else
   {
     if (MonoManager<PlayerDataManager>.Instance.BurnOutTier > 2)
       return;
     MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.justforyou");
   }
 }

 public void OnPurchaseSucceeded()
 {
   MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(this.coinsAwarded, "burnoutBanner");
   BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
   IAPManager.OnPurchaseSucceed -= new System.Action(this.OnPurchaseSucceeded);
   IAPManager.OnPurchaseBad -= new System.Action(this.OnPurchaseFailed);
   MonoManager<IAPManager>.Instance.didUserBuy = true;

   // Calls base.Close directly, so the override below, with its pause resets and tier update, does
   // not run on this path.
   base.Close();
 }

 public void OnPurchaseFailed()
 {
   IAPManager.OnPurchaseSucceed -= new System.Action(this.OnPurchaseSucceeded);
   IAPManager.OnPurchaseBad -= new System.Action(this.OnPurchaseFailed);
   BaseCanvas<PromptOverlay>.Instance.Open("Error!", "Purchase Failed.");
 }

 public override void Close()
 {
   IAPManager.OnPurchaseSucceed -= new System.Action(this.OnPurchaseSucceeded);
   IAPManager.OnPurchaseBad -= new System.Action(this.OnPurchaseFailed);
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   base.Close();
   // Roulette resumes only when no SlotsGameController exists, though Open pauses it either way.
   if (MonoManager<SlotsGameController>.Instance != null)
    MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;
   else if (BaseBundledOverlay<RouletteHUD>.Exist() && BaseBundledOverlay<RouletteHUD>.Instance != null)
    BaseBundledOverlay<RouletteHUD>.Instance.ResumeTween();
   if (MonoManager<ClassicSlotsGameController>.Instance != null)
    MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = false;
   
   // Tiers 1 and 2 move to 3, so a later Open shows no panel.
   if (MonoManager<PlayerDataManager>.Instance.BurnOutTier > 2)
     return;
   MonoManager<PlayerDataManager>.Instance.BurnOutTier = 3;
 }
}
