/*
 * Keeps a time-limited VIP membership in PlayerPrefs and reflects it in the top bar. ActivateVIP
 * grants tier boosters, stores the type, expiry and flags, then opens the reward prompt.
 * CheckForVIP, on a later run, compares the stored expiry with now to mark VIP active or, once,
 * expired. Confirming the prompt opens a gacha of the matching type.
 */
using UnityEngine;
using System;

public class PlayerVipManager : MonoManager<PlayerVipManager>
{
	public bool hasVIPReward;
	public VIPType vipType;
	public ulong dailyCoinReward;
	public TimeSpan vipTime;
	public bool isVIP;
	public bool isShowExpire;
	public int multiplier = 1;

	DateTime vipExpiry;

	public void CheckForVIP()
	{
		// With no stored expiry the default is now, so vipTime is about zero and the expired
		// branch runs.
		vipExpiry = DateTime.Parse(PlayerPrefs.GetString("VIPexpiration", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
		vipTime = vipExpiry - DateTime.Now;

		if(vipTime.TotalSeconds > 0)
		{
			multiplier = PlayerPrefs.GetInt("VipMultiplier", 1);

			// The reward is granted only when isDailyReward is 0 or unset; the flag is then set to
			// 1, so the next check leaves hasVIPReward false.
			if(PlayerPrefs.GetInt("isDailyReward") <= 0)
			{
				PlayerPrefs.SetInt("isDailyReward", 1);
				PlayerPrefs.Save();

				hasVIPReward =true;
			}
			else
			{
				hasVIPReward = false;
			}

			vipType = (VIPType)System.Enum.Parse(typeof(VIPType), PlayerPrefs.GetString("VIPtype"));
			dailyCoinReward = MonoManager<IAPManager>.Instance.GetVIPCoinReward(vipType);

			isVIP = true;
			BaseCanvas<TopBarHUD>.Instance.ActivateVIPButton();
		}
		else
		{
			// Clearing isVIP here makes the expiry notice fire once per membership.
			if(PlayerPrefs.GetInt("isVIP", 0) >= 1)
			{
				isShowExpire = true;
				// The notice names the membership that ended.
				vipType = (VIPType)System.Enum.Parse(typeof(VIPType), PlayerPrefs.GetString("VIPtype"));
				PlayerPrefs.SetInt("isVIP", 0);
				PlayerPrefs.SetInt("VipMultiplier", 1);
			}

			isVIP = false;
			BaseCanvas<TopBarHUD>.Instance.InactiveVIPButton();
		}
	}

	public void ActivateVIP(VIPType p_vipType, int p_days = 7)
	{
		DateTime expiry = DateTime.Now;
		expiry = expiry.AddDays(p_days);

		// Boosters get the full period in hours, e.g. 7 days gives 168.
		TimeSpan period = new TimeSpan(p_days, 0,0,0);

		vipTime = expiry - DateTime.Now;

		switch(p_vipType)
		{
		case VIPType.BRONZE:
			NonMonoManager<BoosterManager>.Instance.AddExpBoosterHours(period.TotalHours);
			break;
		case VIPType.SILVER:
			NonMonoManager<BoosterManager>.Instance.AddExpBoosterHours(period.TotalHours);
			NonMonoManager<BoosterManager>.Instance.AddDropBoosterHours(period.TotalHours);
			break;
		case VIPType.GOLD:
			NonMonoManager<BoosterManager>.Instance.GoldVipPurchase(period.TotalHours);
			break;
		}

		PlayerPrefs.SetInt("VIPshopTier", MonoManager<PlayerDataManager>.Instance.ShopTier);

		PlayerPrefs.SetString("VIPtype", p_vipType.ToString());
		PlayerPrefs.SetString("VIPexpiration", expiry.ToString("yyyy-MM-dd HH:mm:ss"));
		PlayerPrefs.SetInt("isDailyReward",1);
		PlayerPrefs.SetInt("isVIP", 1);

		vipType = p_vipType;
		DailyVIPReward();

		BaseCanvas<TopBarHUD>.Instance.ActivateVIPButton();


		PlayerPrefs.Save();
	}

	public void DailyVIPReward()
	{
		dailyCoinReward = MonoManager<IAPManager>.Instance.GetVIPCoinReward(vipType);
		TimeSpan period = new TimeSpan(7, 0,0,0);
		PlayerPrefs.SetInt("isDailyReward", 2);

		// The period is fixed at 7 days whatever p_days was; with 150 hours left, (168 - 150) / 24
		// = 0.75 rounds up to 1.
		int daysElapsed = (int)Math.Ceiling((period.TotalHours - vipTime.TotalHours)/24);
		BaseCanvas<PromptVIPOverlay>.Instance.Open("Welcome Back!", vipType,dailyCoinReward, daysElapsed, OpenBriefcaseReward, 0f);

	}

	public void OpenBriefcaseReward()
	{
		// VIPType and GatchaType are matched by numeric value, so their member orders must line
		// up.
		int type = (int)vipType;
		var gatchaType = (GatchaType)type;
		BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha(gatchaType, null, null, false);
	}
}
