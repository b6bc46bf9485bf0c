/*
 * Shows a free coins link reward. OpenReward stores the link data, reward data and a callback,
 * then bindData fills the labels and credits the coins before the overlay opens. Closing runs the
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FreeCoinsOverlay : BaseBundledOverlay<FreeCoinsOverlay>
{
	[SerializeField]
	private Text m_totalCoinstxt;
	
	[SerializeField]
	private Text m_baseCoinstxt;
	
	[SerializeField]
	private Text m_shopMultipliertxt;

	[SerializeField]
	private Text m_SpecialMultipliertxt;

	private LinkData m_linkdata;
	private RewardData m_rewarddata;

	private Action callback;

	public void OpenReward(RewardData RData, LinkData LData, Action p_callback)
	{
		m_linkdata 		= LData;
		m_rewarddata 	= RData;
		callback = p_callback;
		bindData();
		Open ();
	}

	public void bindData()
	{
		// prize_value and prize_multiplier must be integer strings, because Parse throws
		// otherwise.
		ulong baseCoins = ulong.Parse(m_linkdata.prize_value);
 
		m_baseCoinstxt.text 			= baseCoins.ConvertChips();
		m_SpecialMultipliertxt.text 	= "x"+m_linkdata.prize_multiplier;
		m_shopMultipliertxt.text 		= "x"+IAPManager.GetTier();

		long baseAmount = (long)baseCoins;
		long tierMultiplier = IAPManager.GetTier();
		long linkMultiplier = long.Parse(m_linkdata.prize_multiplier);

		// The total is base × tier × link multiplier, for example 1,000 × 2 × 3 = 6,000. It is
		// credited here, so each call to bindData credits it again.
		long totalCoins = baseAmount*tierMultiplier*linkMultiplier;

		m_totalCoinstxt.text 			= ulong.Parse(totalCoins.ToString()).ConvertChips();

		MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)totalCoins,"free coins reward");
	}

	public override void Close()
	{
		base.Close();
		// callback must not be null, since it is invoked without a check.
		callback();
	}
}
