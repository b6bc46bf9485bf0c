/*
 * Starts or extends three timed boosters (EXP, drop and diamond) by writing their expiration dates
 * on PlayerDataManager and refreshing the top-bar HUD. On first use, each Tap method starts its
 * booster from the device clock; otherwise it passes the extra days, as hours, to the matching Add
 * method. Each Add method extends the stored expiration when the booster's flag is set and
 * otherwise starts the booster from now. GoldVipPurchase grants the same hours to all three but
 * applies them only when the server time arrives. tempDays and the HoursToAdd fields carry the
 * amount from the public entry point into these helpers, so they are set right before each helper
 * runs.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

using FalconClient;

public class BoosterManager : NonMonoManager<BoosterManager>
{
	// The multipliers.
	public int expMultiplier = 1;
	public int dropMultiplier = 1;
	public int diamondMultiplier = 1;
	/// <summary>
	/// Booster length in days, set by each Tap method just before it calls its start helper or
	/// converts the days to hours.
	/// </summary>
	private int tempDays = 0;

	// Whether the respective booster is active.
	public bool hasExpBoost = false;
	public bool hasDropBoost = false;
	public bool hasDiamondBoost = false;
	/// <summary>
	/// Hours waiting to be applied: set by an Add method or GoldVipPurchase, then read by the
	/// matching Special helper or the VIP callback.
	/// </summary>
	private int diamondHoursToAdd;
	private int dropHoursToAdd;
	private int expHoursToAdd;

	// Use this for initialization
	private void Awake ()
	{
		// Clears all three active flags, so the next Tap on any booster starts it from now.
		hasExpBoost = false;
		hasDropBoost = false;
		hasDiamondBoost = false;
	}

	// The function that makes the EXP Booster active
	public void TapExp(int p_boosterDays)
	{
		Debug.LogError("TAP EXP 1");
		tempDays = p_boosterDays;
		// The flag is set only after the start helper runs, so the first tap starts the booster
		// and every later tap extends it.
		if(hasExpBoost == false)
		{
			ServerTimeCallback();
			hasExpBoost = true;
		}
		else
		{
			// Later taps extend by whole hours: three days become 72 hours, and AddExpBoosterHours
			// adds them to the current expiration because the flag is already set.
			double l_hour = Convert.ToInt32(tempDays * 24);
			AddExpBoosterHours(l_hour);
		}
		// Every tap, first or not, marks the in-app purchase manager as having a purchase.
		MonoManager<IAPManager>.Instance.didUserBuy = true;
	}

	private void ServerTimeCallback()
	{
		// Add time to current time
		DateTime l_tempDate = DateTime.Now;
		
		// The expiration becomes device time now plus tempDays whole days, so three days from
		// 10:00 gives 10:00 three days later. The HUD update receives the start time, not the
		// expiration.
		MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate = l_tempDate;
		MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate = 
		MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate.Add(new System.TimeSpan(tempDays, 0, 0, 0));
		//call UI to update
		BaseCanvas<TopBarHUD>.Instance.UpdateXPBooster(l_tempDate);
		BaseCanvas<TopBarHUD>.Instance.UpdateText();
	}

	// The function that makes the Drop Booster active
	public void TapDrop(int p_boosterDays)
	{
		Debug.LogError("TAP DROP 1");
		tempDays = p_boosterDays;
		if(hasDropBoost == false)
		{
			// Same flow as TapExp, for the drop booster and its own expiration date.
			DropServerTimeCallback();
			hasDropBoost = true;
		}
		else
		{
			double l_hour = Convert.ToInt32(tempDays * 24);
			AddDropBoosterHours(l_hour);
		}
		MonoManager<IAPManager>.Instance.didUserBuy = true;
	}

	private void DropServerTimeCallback()
	{
		// Add time to current time
		DateTime l_tempDate = DateTime.Now;

		MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate = l_tempDate;
		MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate = 
		MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate.Add(new System.TimeSpan(tempDays, 0, 0, 0));
		//call UI to update
		BaseCanvas<TopBarHUD>.Instance.UpdateDropBooster(l_tempDate);
		BaseCanvas<TopBarHUD>.Instance.UpdateText();
	}

	// The function that makes the Diamond Booster active
	public void TapDiamond(int p_boosterDays)
	{
		Debug.LogError("TAP DIAMOND 1");
		tempDays = p_boosterDays;
		if(hasDiamondBoost == false)
		{
			// Same flow as TapExp, for the diamond booster.
			DiamondServerTimeCallback();
			hasDiamondBoost = true;
		}
		else
		{
			double l_hour = Convert.ToInt32(tempDays * 24);
			AddDiamondBoosterHours(l_hour);
		}
		MonoManager<IAPManager>.Instance.didUserBuy = true;
	}

	private void DiamondServerTimeCallback()
	{
		// Add time to current time
		DateTime l_tempDate = DateTime.Now;

		MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate = l_tempDate;
		MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate = 
		MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate.Add(new System.TimeSpan(tempDays, 0, 0, 0));
		//call UI to update
		BaseCanvas<TopBarHUD>.Instance.UpdateDiamondBooster(l_tempDate);
		BaseCanvas<TopBarHUD>.Instance.UpdateText();
	}

	// Function for increasing the time for EXP Booster
	public void AddExpBoosterHours(double p_hours)
	{
		// Every call logs the booster use with the player's level before the active check, so
		// extensions from later taps are recorded too.
		MonoManager<DeltaDNAManager>.Instance.RecordLevelOnBoosterUse(MonoManager<PlayerDataManager>.Instance.Level.ToString(), "EXP_BOOST");

		// When the booster is active, the hours are added to the stored expiration, and only the
		// HUD's three booster displays are refreshed.
		if(hasExpBoost == true)
		{
			DateTime l_temp = MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate;
			MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate = l_temp.AddHours(p_hours);
			UpdateServerTimeCallback();
		}
		else
		{
			// When the booster is not active, the hours are kept in expHoursToAdd so the Special
			// helper can start the booster from now.
			expHoursToAdd = Convert.ToInt32(p_hours);
			SpecialExpServerTimeCallback();
		}
	}

	// Function for increasing time for Drop Booster
	public void AddDropBoosterHours(double p_hours)
	{
		// Same pattern as AddExpBoosterHours, for the drop booster.
		MonoManager<DeltaDNAManager>.Instance.RecordLevelOnBoosterUse(MonoManager<PlayerDataManager>.Instance.Level.ToString(), "DROP_BOOST");

		if(hasDropBoost == true)
		{
			DateTime l_temp = MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate;
			MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate = l_temp.AddHours(p_hours);
			UpdateServerTimeCallback();
		}
		else
		{
			dropHoursToAdd = Convert.ToInt32(p_hours);
			SpecialDropServerTimeCallback();
		}
	}

	// Function for increasing time for Diamond Booster
	public void AddDiamondBoosterHours(double p_hours)
	{
		// Same pattern as AddExpBoosterHours, for the diamond booster.
		MonoManager<DeltaDNAManager>.Instance.RecordLevelOnBoosterUse(MonoManager<PlayerDataManager>.Instance.Level.ToString(), "DIAMOND_BOOST");

		if(hasDiamondBoost == true)
		{
			DateTime l_temp = MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate;
			MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate = l_temp.AddHours(p_hours);
			UpdateServerTimeCallback();
		}
		else
		{
			diamondHoursToAdd = Convert.ToInt32(p_hours);
			SpecialDiamondServerTimeCallback();
		}
	}

	public void GoldVipPurchase(double p_hours)
	{
		// All three amounts are stored first, because the server-time reply lands in the private
		// overload, which reads them from these fields.
		expHoursToAdd = Convert.ToInt32(p_hours);
		dropHoursToAdd = Convert.ToInt32(p_hours);
		diamondHoursToAdd = Convert.ToInt32(p_hours);

		// The method group resolves to the private overload that takes a FalconCallbackReturn.
		Falcon.Setting.LoadServerTime(GoldVipPurchase);
	}

	// -------------
	//  Call Backs
	// -------------

	private void UpdateServerTimeCallback()
	{
		// Refreshes all three HUD booster displays with device time now. Unlike the start helpers,
		// it does not call UpdateText.
		DateTime l_tempDate = DateTime.Now;
		
		//call UI to update
		BaseCanvas<TopBarHUD>.Instance.UpdateXPBooster(l_tempDate);
		BaseCanvas<TopBarHUD>.Instance.UpdateDropBooster(l_tempDate);
		BaseCanvas<TopBarHUD>.Instance.UpdateDiamondBooster(l_tempDate);
	}

	private void SpecialDiamondServerTimeCallback()
	{
		// Add time to current time
		DateTime l_tempDate = DateTime.Now; 
		MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate = l_tempDate;
		// TimeSpan(0, hours, 0, 0) has no day part, and hours above 23 roll over, so 48 hours adds
		// two days.
		MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate = 
		MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate.Add(new System.TimeSpan(0, diamondHoursToAdd, 0, 0));
		//call UI to update
		BaseCanvas<TopBarHUD>.Instance.UpdateDiamondBooster(l_tempDate);
		BaseCanvas<TopBarHUD>.Instance.UpdateText();
	}

	private void SpecialDropServerTimeCallback()
	{
		// Add time to current time
		DateTime l_tempDate = DateTime.Now; 
		MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate = l_tempDate;
		MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate = 
		MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate.Add(new System.TimeSpan(0, dropHoursToAdd, 0, 0));
		//call UI to update
		BaseCanvas<TopBarHUD>.Instance.UpdateDropBooster(l_tempDate);
		BaseCanvas<TopBarHUD>.Instance.UpdateText();
	}

	private void SpecialExpServerTimeCallback()
	{
		// Add time to current time
		DateTime l_tempDate = DateTime.Now; 

		MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate = l_tempDate;

		//PRINT
		Debug.LogError("==== SpecialExpServerTimeCallback:" + expHoursToAdd);

		MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate = 
		MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate.Add(new System.TimeSpan(0, expHoursToAdd, 0, 0));


		//call UI to update
		BaseCanvas<TopBarHUD>.Instance.UpdateXPBooster(l_tempDate);
		BaseCanvas<TopBarHUD>.Instance.UpdateText();
	}

	private void GoldVipPurchase(FalconCallbackReturn p_ret)
	{
		// Each item in the reply applies the full grant, using the server's "now" as the start
		// time for any booster that is not active.
		foreach(FalconCallbackReturn l_item in p_ret.GetItems())
		{
			// DateTime.Parse throws if "now" is missing or not a valid date.
			DateTime time = DateTime.Parse(l_item.Get<string>(("now")));

			//Diamond
			if(hasDiamondBoost == true)
			{
				// An active booster's stored expiration is extended; an inactive one starts from
				// server time plus the hours. For example, 24 hours on an active booster expiring
				// at 18:00 gives 18:00 the next day. Drop and EXP below follow the same choice.
				DateTime l_temp = MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate;
				MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate = l_temp.AddHours(diamondHoursToAdd);
				UpdateServerTimeCallback();
			}
			else
			{
				MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate = time;
				MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate = 
				MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate.Add(new System.TimeSpan(0, diamondHoursToAdd, 0, 0));
				
				//call UI to update
				BaseCanvas<TopBarHUD>.Instance.UpdateDiamondBooster(time);
			}

			//Drop
			if(hasDropBoost == true)
			{
				DateTime l_temp = MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate;
				MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate = l_temp.AddHours(dropHoursToAdd);
				UpdateServerTimeCallback();
			}
			else
			{
				MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate = time;
				MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate = 
				MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate.Add(new System.TimeSpan(0, dropHoursToAdd, 0, 0));
				
				//call UI to update
				BaseCanvas<TopBarHUD>.Instance.UpdateDropBooster(time);
			}

			//EXP
			if(hasExpBoost == true)
			{
				DateTime l_temp = MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate;
				MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate = l_temp.AddHours(expHoursToAdd);
				UpdateServerTimeCallback();
			}
			else
			{
				MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate = time;
				MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate = 
				MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate.Add(new System.TimeSpan(0, expHoursToAdd, 0, 0));

				//call UI to update
				BaseCanvas<TopBarHUD>.Instance.UpdateXPBooster(time);
			}

			// Delta DNA tracking.
			MonoManager<DeltaDNAManager>.Instance.BoosterTracking("2x EXP",
																 expHoursToAdd.ToString(),
																 "VIP Purchase");

			MonoManager<DeltaDNAManager>.Instance.BoosterTracking("2x Drop",
																 dropHoursToAdd.ToString(),
																 "VIP Purchase");

			MonoManager<DeltaDNAManager>.Instance.BoosterTracking("2x Diamond",
																 diamondHoursToAdd.ToString(),
																 "VIP Purchase");

			// The text refresh runs once per item, after all three boosters are updated and
			// tracked.
			BaseCanvas<TopBarHUD>.Instance.UpdateText();
		}
	}
}
