/*
 * Example wiring for app-link rewards. ApplinkSampleFunction asks Facebook for the launch app link
 * and hands it to Applinking. The two callbacks then turn each RewardData type into a prompt, a
 * jump to slots, or the welcome overlay. They differ in what follows a closed prompt:
 * installrewardCallback goes to the welcome overlay, while applinkcallback goes on to
 * InstallRewardSample, which tries a stored install ID before falling back to welcome.
 */
using UnityEngine;
using Facebook.Unity;

public class ApplinkingSample : MonoBehaviour {
	private string onInstallId = null;


	public void ApplinkSampleFunction()
	{
		FB.GetAppLink(FBApplinkCallback);
	}

	public void FBApplinkCallback(IAppLinkResult result)
	{
		// The instance is not stored; results arrive only through installrewardCallback.
		Applinking applinking = new Applinking(result,installrewardCallback);
	}

	public void applinkcallback(RewardData data)
	{
		if (data.GetApplinkType() == ApplinkType.ApplinkReward) 
		{	
			// The reward string must parse as a long, e.g. "100000"; the number fills the
			// {[PARAM]} slot of the message.
			long reward = data.GetValue<long> ();
			BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams (reward.ToString(), string.Empty);
			BaseCanvas<PromptOverlay>.Instance.Open("Reward", "Congrats received {[PARAM]}!"
				, InstallRewardSample);
		} 
		else if (data.GetApplinkType() == ApplinkType.InstallReward) 
		{	
			long reward = data.GetValue<long> ();
			BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams (reward.ToString(), string.Empty);
			BaseCanvas<PromptOverlay>.Instance.Open("Reward", "Thank you for installing received {[PARAM]}!"
				, InstallRewardSample);
		} 
		else if (data.GetApplinkType() == ApplinkType.Redirection) 
		{
			string redirection_param = data.GetValue<string> ();
			// Only "slots" is handled; any other redirect value does nothing and shows no prompt.
			switch (redirection_param) {
			case "slots":
				BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
				break;
			default:
				break;
			}
		}
		else if (data.GetApplinkType() == ApplinkType.RECEIVED) 
		{
			BaseCanvas<PromptOverlay>.Instance.Open("Sorry", "Sorry, you already claimed this reward"
				, InstallRewardSample);
		}
		else if (data.GetApplinkType() == ApplinkType.EXPIRED) 
		{
			BaseCanvas<PromptOverlay>.Instance.Open("Sorry", "Sorry, reward has already expired"
				, InstallRewardSample);
		}
		else if (data.GetApplinkType() == ApplinkType.FAIL) 
		{
			// A failure shows no message and goes straight on to the install-reward check.
			InstallRewardSample();
		}
	}

	public void InstallRewardSample()
	{
		// With no install ID the chain ends here and the welcome overlay opens.
		if (!string.IsNullOrEmpty(onInstallId)) 
		{
            Applinking applinking = new Applinking(onInstallId, true, applinkcallback);
		} 
		else 
		{
			BaseCanvas<WelcomeOverlay>.Instance.Open ();
		}
	}

	public void installrewardCallback(RewardData data)
	{
		if (data.GetApplinkType() == ApplinkType.ApplinkReward) {	
			long reward = data.GetValue<long> ();
			BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams (reward.ToString(), string.Empty);
			BaseCanvas<PromptOverlay>.Instance.Open ("Reward", "Congrats received {[PARAM]}!"
				, BaseCanvas<WelcomeOverlay>.Instance.Open);

		} else if (data.GetApplinkType() == ApplinkType.InstallReward) {	
			long reward = data.GetValue<long> ();
			BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams (reward.ToString(), string.Empty);	
			BaseCanvas<PromptOverlay>.Instance.Open ("Reward", "Thank you for installing received {[PARAM]}!"
				, BaseCanvas<WelcomeOverlay>.Instance.Open);
		} 
		else if (data.GetApplinkType() == ApplinkType.Redirection) 
		{
			string redirection_param = data.GetValue<string> ();
			switch (redirection_param) {
			case "slots":
				BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
				break;
			default:
				break;
			}
		}
		else if (data.GetApplinkType() == ApplinkType.RECEIVED) 
		{
			BaseCanvas<PromptOverlay>.Instance.Open ("Sorry", "Sorry, you already claimed this reward"
				, BaseCanvas<WelcomeOverlay>.Instance.Open);
		}
		else if (data.GetApplinkType() == ApplinkType.EXPIRED) 
		{
			BaseCanvas<PromptOverlay>.Instance.Open("Sorry", "Sorry, reward has already expired"
				, BaseCanvas<WelcomeOverlay>.Instance.Open);
		}
		else if (data.GetApplinkType() == ApplinkType.FAIL) 
		{
			BaseCanvas<WelcomeOverlay>.Instance.Open ();
		}
	}	
}
