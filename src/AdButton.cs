/*
 * Drives a rewarded-ad button: WatchAd disables it and asks AdManager for an ad, and the AdSuccess
 * and AdFail subscribers either lock it on the second sprite or rerun the availability check for
 * the current game mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdButton : MonoBehaviour
{

	[SerializeField] private Button m_adBtn;
	[SerializeField] private Image m_adImage;
	[SerializeField] private Sprite[] m_adSprite;

	public void CheckIfCanShowAd()
	{
		// Shown and clickable with the first sprite only when AdManager reports no rewarded click
		// for this game mode and an ad is available; otherwise hidden.
		if (!MonoManager<AdManager>.Instance.RewardedAdClicked(Profile.GetGameMode()) && MonoManager<AdManager>.Instance.AdAvailable())
		{
			m_adBtn.gameObject.SetActive(true);
			m_adBtn.interactable = true;
			m_adImage.sprite = m_adSprite[0];
		}
		else
		{
			m_adBtn.gameObject.SetActive(false);
			m_adBtn.interactable = false;
		}
	}

	/// Make sure AD button doesnt show up on slots
	public void OverrideSlotsAdButton()
	{
		if (Profile.GetGameMode() == GameMode.Slots)
		{
			m_adBtn.gameObject.SetActive(false);
			m_adBtn.interactable = false;
		}
	}

	public void OpenMultiplier()
	{
		m_adBtn.gameObject.SetActive(true);
		// Index 1 is the after-reward sprite, so the array needs at least two entries.
		m_adImage.sprite = m_adSprite[1];
		m_adBtn.interactable = false;
	}

#region subscribers
	public void AdSuccess()
	{
		Debug.LogError("SUCCESS VIDEO ADS");
		m_adBtn.interactable = false;
		m_adImage.sprite = m_adSprite[1];
		MonoManager<AdManager>.Instance.SetRewardedAd(Profile.GetGameMode(), 1);
	}

	public void AdFail()
	{
		Debug.LogError("FAIL VIDEO ADS");
		m_adBtn.interactable = true;
		CheckIfCanShowAd();
	}

	public void WatchAd()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0f);
		Debug.LogError("MOBILE WATCH VIDEO ADS");
		m_adBtn.interactable = false;
		MonoManager<AdManager>.Instance.RequestRewardedAd(null);
	}
#endregion

}
