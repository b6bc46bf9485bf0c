/*
 * Loads shop tiers from the Falcon "shoptier" category into ShopTierData keyed by tier number,
 * keeping the first row per tier and opening the no-internet overlay on error. GetShopTierData and
 * ResolveShopTier index that dictionary directly, so tiers must be loaded and numbered 1..Count.
 */
using System.Collections.Generic;
using UnityEngine;
using FalconClient;

public class ShopTierData
{
	float m_multiplier;
	ulong m_promotion;

	public ShopTierData(float p_multiplier, ulong p_promotion)
	{
		m_multiplier = p_multiplier;
		m_promotion = p_promotion;
	}

	public float Multiplier{ get{ return m_multiplier; } }
	public ulong Promotion{ get{ return m_promotion; } }
}

public class SettingsManager : NonMonoManager<SettingsManager> {

	Dictionary<int, ShopTierData> m_shopTierData = new Dictionary<int, ShopTierData>();

	public void LoadShopTier() {
		Falcon.Setting.LoadByCategory("shoptier", ShopTierCallback);
	}

	void ShopTierCallback(FalconCallbackReturn p_callback) {
		if( !p_callback.HasError() ) {
			foreach( FalconCallbackReturn info in p_callback.GetItems()) {
				float multiplier = info.Get<float>("multiplier");
				ulong promotion = info.Get<ulong>("promotion");
				int tier = info.Get<int>("tier");

				if( !m_shopTierData.ContainsKey(tier) ) {
					ShopTierData data = new ShopTierData(multiplier, promotion);
					m_shopTierData.Add(tier, data);
				}
			}
		}
		else {
			BaseCanvas<NoInternetOverlay>.Instance.Open();
		}
	}

	public ShopTierData GetShopTierData(int p_tier) {
		return m_shopTierData[p_tier];
	}

	/// <summary>
	/// Moves the player up to the first tier, at or above the current one, whose promotion exceeds
	/// their coins, or caps the tier at the tier count; coins above every promotion leave it
	/// unchanged. Example: promotions 1000, 5000, 20000, tier 1 and 6000 coins give tier 3.
	/// </summary>
	public void ResolveShopTier() {
		for(int i = 0; i < m_shopTierData.Count; i++) {
			if (MonoManager<PlayerDataManager>.Instance.ShopTier >= m_shopTierData.Count)
			{
				MonoManager<PlayerDataManager>.Instance.ShopTier = m_shopTierData.Count;
				break;
			}

			if (m_shopTierData[i+1].Promotion > MonoManager<PlayerDataManager>.Instance.Coins && MonoManager<PlayerDataManager>.Instance.ShopTier <= i+1)
			{
				MonoManager<PlayerDataManager>.Instance.ShopTier = i+1;
				break;
			}
		}
	}
}
