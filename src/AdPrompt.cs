/*
 * Gates a rewarded-ad button on the current game mode. WatchAd disables the button and asks
 * AdManager for an ad. AdSuccess then records the reward for the mode, while AdFail re-enables the
 * button and re-runs CheckIfCanShowAd, which has the final say on whether it shows.
 */
using UnityEngine;
using UnityEngine.UI;
using FalconClient;

public class AdPrompt : MonoBehaviour {
	[SerializeField] Button m_adBtn;
	public bool CheckIfCanShowAd()
	{
		if (!MonoManager<AdManager>.Instance.RewardedAdClicked(Profile.GetGameMode())
            && MonoManager<AdManager>.Instance.AdAvailable()) 
		{
			gameObject.SetActive(true);
			m_adBtn.gameObject.SetActive (true);
			m_adBtn.interactable = true;
			return true;
		} 
		else 
		{
			gameObject.SetActive (false);
			m_adBtn.gameObject.SetActive (false);
			m_adBtn.interactable = false;
			return false;
		}
	}

	public bool IsAdAvailable()
	{
		// Checks only whether this mode's reward was already taken, not whether an ad is loaded.
		if (!MonoManager<AdManager>.Instance.RewardedAdClicked(Profile.GetGameMode())) 
		{				
			return true;
		} 
		else 
		{
			return false;
		}
	}

	public void AdSuccess()
	{
		Debug.LogError ("SUCCESS VIDEO ADS");
		m_adBtn.interactable = false;
		MonoManager<AdManager>.Instance.SetRewardedAd (Profile.GetGameMode(), 1);
	}

	public void AdFail()
	{
		Debug.LogError ("FAIL VIDEO ADS");
		m_adBtn.interactable = true;
        CheckIfCanShowAd();
	}

	public void WatchAd()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0f);
		Debug.LogError ("MOBILE WATCH VIDEO ADS");
		m_adBtn.interactable = false;
		MonoManager<AdManager>.Instance.RequestRewardedAd();
	}
}
