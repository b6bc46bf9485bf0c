/*
 * Sells timed boosters through IAPManager's static purchase events. Each Buy method subscribes
 * this object's success and failure handlers and requests the product for 3, 7 or 14 days. It also
 * records which booster is pending and its day count, and disables that shop button. Whichever
 * handler fires unsubscribes both handlers. On success it applies and tracks each pending booster;
 * on failure it re-enables each pending button. Either way it clears each flag. The pending flags
 * and tempDays are the only link between a request and its result.
 */
using UnityEngine;

public class BoosterShop : MonoBehaviour
{
  //Productions ID
  public const string XP_BOOSTER_3DAYS = "com.meldazo.glamourcasinohd.3daysxpbooster";
  public const string XP_BOOSTER_7DAYS = "com.meldazo.glamourcasinohd.7daysxpbooster";
  public const string XP_BOOSTER_14DAYS = "com.meldazo.glamourcasinohd.14daysxpbooster";

  public const string DROP_BOOSTER_3DAYS = "com.meldazo.glamourcasinohd.3daysdropbooster";
  public const string DROP_BOOSTER_7DAYS = "com.meldazo.glamourcasinohd.7daysdropbooster";
  public const string DROP_BOOSTER_14DAYS = "com.meldazo.glamourcasinohd.14daysdropbooster";

  public const string DIAMOND_BOOSTER_3DAYS = "com.meldazo.glamourcasinohd.3daysdiamondbooster";
  public const string DIAMOND_BOOSTER_7DAYS = "com.meldazo.glamourcasinohd.7daysdiamondbooster";
  public const string DIAMOND_BOOSTER_14DAYS = "com.meldazo.glamourcasinohd.14daysdiamondbooster";

  /// <summary>
  /// Day count of the latest request, shared by every pending flag.
  /// </summary>
  private int tempDays;
	
 //Check if bought
  private bool expBooster;
  private bool dropBooster;
  private bool diamondBooster;
	
 public void Awake()
 {
   // Makes the IAPManager instance exist before any Buy method uses Instance.
   MonoManager<IAPManager>.Create(null);
 }

 public void BuyXPBooster(int p_boosterIndex)
 {
   // Subscribed for each purchase, and each handler removes both, so one result unsubscribes the
   // pair. Removing with a new delegate works because delegates are equal when their target and
   // method match.
   IAPManager.OnPurchaseSucceed += new System.Action(this.OnPurchaseSucceed);
   IAPManager.OnPurchaseBad += new System.Action(this.OnPurchaseFailed);
   // The argument is a day count, not an array index: 3, 7 and 14 select products.
   switch (p_boosterIndex)
   {
     case 3:
      MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.3daysxpbooster");
       break;
     case 7:
      MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.7daysxpbooster");
       break;
     case 14:
      MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.14daysxpbooster");
       break;
   }
   this.expBooster = true;
   this.tempDays = p_boosterIndex;
   // Stays disabled until the result arrives; failure re-enables it.
   BaseBundledOverlay<ShopOverlay>.Instance.XPButtonInteractble(false);
 }

 public void BuyDropBooster(int p_boosterIndex)
 {
   IAPManager.OnPurchaseSucceed += new System.Action(this.OnPurchaseSucceed);
   IAPManager.OnPurchaseBad += new System.Action(this.OnPurchaseFailed);
   switch (p_boosterIndex)
   {
     case 3:
      MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.3daysdropbooster");
       break;
     case 7:
      MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.7daysdropbooster");
       break;
     case 14:
      MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.14daysdropbooster");
       break;
   }
   this.dropBooster = true;
   this.tempDays = p_boosterIndex;
   BaseBundledOverlay<ShopOverlay>.Instance.DropButtonInteractble(false);
 }

 public void BuyDiamondBooster(int p_boosterIndex)
 {
   IAPManager.OnPurchaseSucceed += new System.Action(this.OnPurchaseSucceed);
   IAPManager.OnPurchaseBad += new System.Action(this.OnPurchaseFailed);
   switch (p_boosterIndex)
   {
     case 3:
      MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.3daysdiamondbooster");
       break;
     case 7:
      MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.7daysdiamondbooster");
       break;
     case 14:
      MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.14daysdiamondbooster");
       break;
   }
   this.diamondBooster = true;
   this.tempDays = p_boosterIndex;
   BaseBundledOverlay<ShopOverlay>.Instance.DiamondButtonInteractble(false);
 }

 public void OnPurchaseSucceed()
 {
   IAPManager.OnPurchaseSucceed -= new System.Action(this.OnPurchaseSucceed);
   IAPManager.OnPurchaseBad -= new System.Action(this.OnPurchaseFailed);
   MonoManager<IAPManager>.Instance.didUserBuy = true;

   // Duration in hours for tracking. Example: 7 days gives "168".
   string mul = (tempDays * 24f).ToString();
   Debug.LogError("ONPURCHASESUCCEED");
   // More than one flag can be set if several boosters were requested before a result; each is
   // applied with the same tempDays.
   if (this.expBooster)
   {
     Debug.LogError("TAP EXP");
     // Example: tempDays 14 passes 14 to TapExp and "336" to tracking.
     NonMonoManager<BoosterManager>.Instance.TapExp(tempDays);
     MonoManager<DeltaDNAManager>.Instance.BoosterTracking("2x EXP", mul, "Shop");
     this.expBooster = false;
   }
   if (this.dropBooster)
   {
     Debug.LogError("TAP DROP");
     NonMonoManager<BoosterManager>.Instance.TapDrop(tempDays);
     MonoManager<DeltaDNAManager>.Instance.BoosterTracking("2x Drop", mul, "Shop");
     this.dropBooster = false;
   }
   if (this.diamondBooster)
   {
     Debug.LogError("TAP DIAMOND");
     NonMonoManager<BoosterManager>.Instance.TapDiamond(tempDays);
     MonoManager<DeltaDNAManager>.Instance.BoosterTracking("2x Diamond", mul, "Shop");
     this.diamondBooster = false;
   }
 }

 public void OnPurchaseFailed()
 {
   IAPManager.OnPurchaseSucceed -= new System.Action(this.OnPurchaseSucceed);
   IAPManager.OnPurchaseBad -= new System.Action(this.OnPurchaseFailed);
   Debug.LogError("ONPURCHASEFAILED");
   // didUserBuy ends true after success and false after failure.
   MonoManager<IAPManager>.Instance.didUserBuy = false;
   if (this.expBooster)
   {
     Debug.LogError("FAILED EXP");
     BaseBundledOverlay<ShopOverlay>.Instance.XPButtonInteractble(true);
     this.expBooster = false;
   }
   if (this.dropBooster)
   {
     Debug.LogError("FAILED DROP");
     BaseBundledOverlay<ShopOverlay>.Instance.DropButtonInteractble(true);
     this.dropBooster = false;
   }
   if (this.diamondBooster)
   {
     Debug.LogError("FAILED DIAMOND");
     BaseBundledOverlay<ShopOverlay>.Instance.DiamondButtonInteractble(true);
     this.diamondBooster = false;
   }
   // The error prompt opens once per failure, after the flags are reset.
   BaseCanvas<PromptOverlay>.Instance.Open("Error!", "Purchase Failed.");
 }
}
