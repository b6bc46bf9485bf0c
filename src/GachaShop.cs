/*
 * BuyGacha remembers tier 1 to 3 and opens a confirm overlay. ConfirmCallback then charges 200000
 * coins for tier 1, or 20 or 60 diamonds for tiers 2 and 3, opens the gacha and records the
 * purchase, or shows a notice if funds are short. Other indexes open nothing. BuyGoldGacha starts
 * a store purchase.
 */
using UnityEngine;
using FalconClient;

public class GachaShop : MonoBehaviour {
	public const string GACHA_SHOP = "com.meldazo.glamourcasinohd.goldbriefcase";

	private int currentIndex;
	public void BuyGacha(int p_gachaIndex)
	{
		currentIndex = p_gachaIndex;
		MonoManager<AudioManager>.Instance.PlaySound("tapbt",false);
		switch (p_gachaIndex) {
		case 1:
			BaseBundledOverlay<GachaConfirmOverlay>.Instance.Open (GatchaType.BRONZE, ConfirmCallback);
			break;
		case 2:
			BaseBundledOverlay<GachaConfirmOverlay>.Instance.Open (GatchaType.SILVER, ConfirmCallback);
			break;
		case 3:
			BaseBundledOverlay<GachaConfirmOverlay>.Instance.Open (GatchaType.GOLD, ConfirmCallback);
			break;
		}
		
	}

	private void ConfirmCallback()
	{
		// Coins and diamonds use separate variables because coins are ulong.
		int cost = 0;
		ulong cost_c = 0;
		switch (currentIndex) {
		case 1:
			cost_c = 200000ul;
			break;
		case 2:
			cost = 20;
			break;
		case 3:
			cost = 60;
			break;
		default:
			break;
		}

		// ConfirmCallback passes itself to OpenGatcha as the callback, so it acts on the same
		// currentIndex.
		if (currentIndex == 1) {
			if( cost_c <= MonoManager<PlayerDataManager>.Instance.Coins ){
				MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(cost_c, "briefcase");
				BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha (GatchaType.BRONZE, ConfirmCallback);

				MonoManager<DeltaDNAManager>.Instance.BuyBriefcase("BRONZE");
			}else{
				BaseCanvas<PromptOverlay>.Instance.Open("NOTICE", "Not enough coins");
			}
		}else{
			if ( cost <= MonoManager<PlayerDataManager>.Instance.Diamonds ) {

				MonoManager<PlayerDataManager>.Instance.DeductPlayerDiamonds (cost);
				if (currentIndex == 2) {
					BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha (GatchaType.SILVER, ConfirmCallback);

					MonoManager<DeltaDNAManager>.Instance.BuyBriefcase("SILVER");
				}else{
					BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha (GatchaType.GOLD, ConfirmCallback);

					MonoManager<DeltaDNAManager>.Instance.BuyBriefcase("GOLD");
				}
			
			}else{
				BaseCanvas<PromptOverlay>.Instance.Open("NOTICE", "Not enough diamonds");
			}
		}

	}

	public static void BuyGoldGacha()
	{
		MonoManager<IAPManager>.Instance.Purchase(GACHA_SHOP);

	}



}
