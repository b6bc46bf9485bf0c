/*
 * Turns an incoming app link into a RewardData result delivered through a callback. LinkData pulls
 * a prize ID or redirect target out of the URL and picks the link type. Redirects are handed
 * straight back. Reward links go through checkReward, which fetches the prize from Falcon or uses
 * a fixed chips prize for friend links. It then loads the player's claimed-ID list, grants the
 * prize if its ID is not listed, and saves the list with the ID appended. Results, including
 * failure, expiry and repeat claims, reach the caller only through GiveRewardCallback.
 */
using System.Linq;
using UnityEngine;
using Facebook.Unity;
using FalconClient;

public class FBShareData
{	
	private string p_id;

	private string p_type;

	private string p_value;

	private string p_multiplier;

	public FBShareData(string id = null,string type = null,string value = null,string multiplier = null)
	{	
		p_id = id;
		p_type = type;
		p_value = value;
		p_multiplier = multiplier;
	}

	public string type {
		get {
			return p_type;
		}
		set {
			p_type = value;
		}
	}

	public string value {
		get {
			return p_value;
		}
		set {
			p_value = value;
		}
	}

	public string multiplier {
		get {
			return p_multiplier;
		}
		set {
			p_multiplier = value;
		}
	}
}

/// <summary>
/// Parsed view of an app-link URL plus the prize details attached to it; the type is fixed at
/// construction, either given directly or inferred from the URL.
/// </summary>
public class LinkData
{
	private string p_URL;

	private string p_prize_id;
 
	private string p_redirection;

	private ApplinkType applinkType;

	/// <summary>
	/// Stays null until ShareData or resetShareDate runs, so the prize_* getters below need one of
	/// those first.
	/// </summary>
	private FBShareData p_shareData;
	//constructor

	public LinkData(string id, ApplinkType type)
	{
		this.prize_id = id;
		this.applinkType = type;
		this.URL = null;
		this.redirection = null;	
	}

	/// <summary>
	/// Parses by splitting on '?' and '=' after undoing the %3F and %3D escapes, e.g.
	/// "page%3Fsub1%3Dabc" becomes "page?sub1=abc", splits into "page" and "sub1=abc", and sets
	/// prize_id to "abc".
	/// </summary>
	public LinkData(string url = null)
	{
		this.URL = url;
		if (!string.IsNullOrEmpty (url)) 
		{
			string decodedUrl = url.Replace ("%3F", "?");
			string[] getlink = decodedUrl.Split ('?');

			foreach (string getprize in getlink) {
				// A segment containing both "sub1" and "redirect" is read as the prize ID, since
				// this test runs first.
				if (getprize.Contains ("sub1")) {
					string decodedParam = getprize.Replace ("%3D", "=");
					string[] getid = decodedParam.Split ('=');

					prize_id = getid [1];
				} else if (getprize.Contains ("redirect")) {
					string decodedParam = getprize.Replace ("%3D", "=");
					string[] getredirection = decodedParam.Split ('=');

					redirection = getredirection [1];
				}
			}
			// For friend prize IDs, %2F and %3A are turned back into '/' and ':'.
			if (!string.IsNullOrEmpty (prize_id) && prize_id.Contains ("friend")) {
				prize_id = prize_id.Replace ("%2F", "/");
				prize_id = prize_id.Replace ("%3A", ":");
			}
		}

		// A prize ID wins over a redirect; a URL with neither, or a null or empty URL, falls
		// through to InstallReward.
		if (!string.IsNullOrEmpty(prize_id)) 
		{
			applinkType = ApplinkType.ApplinkReward;
		}
		else if(!string.IsNullOrEmpty(redirection))
		{
			applinkType = ApplinkType.Redirection;
		}
		else
		{
			applinkType = ApplinkType.InstallReward;
		}
	}

	//getter
	public string URL{
		get 
		{
			return p_URL;
		}
		set 
		{
			p_URL = value;
		}
	}

	public string prize_id{
		get 
		{
			return p_prize_id;
		}
		set 
		{
			p_prize_id = value;
		}
	}
	public string redirection{
		get 
		{
			return p_redirection;
		}
		set 
		{
			p_redirection = value;
		}
	}

	public string prize_type {
		get{
			return p_shareData.type;
		}
	}

	public string prize_value {
		get{
			return p_shareData.value;
		}
	}

	public string prize_multiplier{
		get{
			return p_shareData.multiplier;
		}
	}
	//setter
	public void ShareData(string type, string value, string multiplier)
	{
		// Replaces any earlier share data, so only the values from the last call are kept.
		p_shareData = new FBShareData(prize_id, type, value, multiplier);
	}

	public void resetShareDate()
	{
		p_shareData = new FBShareData();
	}
	public ApplinkType GetApplinkType ()
	{
		return applinkType;
	}
}


public class RewardData
{
	private ApplinkType m_reward_type;
	private string m_reward_value; 

	public RewardData(ApplinkType reward_type, string value)
	{
		this.m_reward_type = reward_type;
		this.m_reward_value = value;
	}

	/// <summary>
	/// Converts the stored string with Convert.ChangeType, e.g. "100000" becomes 100000 for
	/// GetValue&lt;long&gt;(); a non-numeric string throws when a number is asked for.
	/// </summary>
	public T GetValue<T>()
	{		
		return (T)System.Convert.ChangeType (this.m_reward_value, typeof(T));
	}

	public ApplinkType GetApplinkType()
	{
		return this.m_reward_type;
	}
}

public class Applinking {	

	/// <summary>
	/// Last prize ID this instance fetched successfully; checkReward ignores a repeat of it, and it
	/// starts null in every new Applinking.
	/// </summary>
	public string prev_prize_id = null;
	private string onInstallID = null;
	public LinkData m_linkdata = null;
	/// <summary>
	/// Settings key under which the ';'-separated list of already-claimed prize IDs is read and
	/// written.
	/// </summary>
	const string FalconUserSettingKey = "fbsharereward";
	public System.Action<RewardData> GiveRewardCallback = null;

	//constructor
	public Applinking(IAppLinkResult result, System.Action<RewardData> callback)
	{
		this.GiveRewardCallback = callback;
		string url = result.Url;
		string target_url = result.TargetUrl;
		string refr = result.Ref;
		// Redirect links and empty URLs are answered before the constructor returns; reward links
		// are answered later from the callbacks passed to Falcon.
		if (!string.IsNullOrEmpty(url)) 
		{
			this.m_linkdata = new LinkData(url);

			if (m_linkdata.GetApplinkType() == ApplinkType.ApplinkReward || m_linkdata.GetApplinkType() == ApplinkType.InstallReward) 
			{				
				checkReward (m_linkdata.prize_id);
			} 
			else 
			{				
				RewardData reward_data = new RewardData(m_linkdata.GetApplinkType(), m_linkdata.redirection);
				this.GiveRewardCallback.Invoke (reward_data);
			}
		} 
		else 
		{
			RewardData reward_data = new RewardData (ApplinkType.FAIL, null);
			this.GiveRewardCallback.Invoke (reward_data);
		}
	}

	public Applinking(string p_url, System.Action<RewardData> callback)
	{
		this.GiveRewardCallback = callback;
		string url = p_url;
		if (!string.IsNullOrEmpty(url)) 
		{
			this.m_linkdata = new LinkData(url);

			if (m_linkdata.GetApplinkType() == ApplinkType.ApplinkReward || m_linkdata.GetApplinkType() == ApplinkType.InstallReward) 
			{				
				checkReward (m_linkdata.prize_id);
			} 
			else 
			{
				RewardData reward_data = new RewardData(m_linkdata.GetApplinkType(), m_linkdata.redirection);
				this.GiveRewardCallback.Invoke (reward_data);
			}
		} 
		else 
		{
			RewardData reward_data = new RewardData (ApplinkType.FAIL, null);
			this.GiveRewardCallback.Invoke (reward_data);
		}
	}

	public Applinking(string id, bool installreward, System.Action<RewardData> callback)
	{
		this.GiveRewardCallback = callback;
		this.m_linkdata = new LinkData(id, ApplinkType.InstallReward);
		checkReward (m_linkdata.prize_id);
	}

	public void checkReward(string prizeID)
	{		
		Debug.LogError(prizeID);
		Debug.LogError(prev_prize_id);
		Debug.LogError ("prizeid");
		// A repeat of prev_prize_id produces no callback at all.
		if (prizeID != prev_prize_id) 
		{
			//get fb friend request prize
			if (prizeID.Contains("friend")) 
			{
				m_linkdata.ShareData("chips", "100000", "1");
				Falcon.UserSetting.LoadFbShare(onGetFBShareRewardCallback);
			}
			//get prize data from falcon
			else 
			{                                           
				Falcon.GLinks.GetLinkReward (prizeID, onGetLinkReward);
			}
		}
	}
    
	private void onGetLinkReward(FalconCallbackReturn p_ret)
	{		
		if (p_ret.GetCallbackType () == CallbackType.SUCCESS) 
		{
			// Recorded on any successful lookup, even one with no items.
			this.prev_prize_id = m_linkdata.prize_id;
			if (p_ret.Any ()) 
			{
				//get all prize data return by falcon
				foreach (FalconCallbackReturn ret in p_ret.GetItems()) 
				{
					string prize_type = ret.Get<string> ("prize_type");
					string prize_value = ret.Get<string> ("prize_value");
					string multiplier = ret.Get<string> ("multiplier");
					m_linkdata.ShareData (prize_type, prize_value, multiplier);
				}

				//get players prize rewards
				Falcon.UserSetting.LoadFbShare (onGetFBShareRewardCallback);
			} 
			else 
			{				
				// A successful lookup with no items is reported as EXPIRED.
				RewardData reward_data = new RewardData (ApplinkType.EXPIRED, null);
				this.GiveRewardCallback.Invoke (reward_data);
			}
		} 
		else 
		{
			Debug.LogError ("callback error");
			RewardData reward_data = new RewardData (ApplinkType.FAIL, null);
			this.GiveRewardCallback.Invoke (reward_data);
		}
	}
     
	private void onGetFBShareRewardCallback(FalconCallbackReturn ret)
	{
		if (ret.GetCallbackType () == CallbackType.SUCCESS) 
		{
			try 
			{
				string player_rewards = ret.Get<string> (FalconUserSettingKey);
				//validate if player already claimed the prize
				if (!player_rewards.Contains (m_linkdata.prize_id + ";")) 
				{
					FBShareReward (player_rewards);
				} 
				else 
				{
					RewardData reward_data = new RewardData (ApplinkType.RECEIVED, null);
					this.GiveRewardCallback.Invoke (reward_data);
				}
			} 
			catch 
			{
				// If anything in the try block throws, the reward is granted against an empty
				// claim list, and only this ID is then saved.
				FBShareReward (string.Empty);
			}
		} 
		else 
		{
			Debug.LogError ("callback error");
			RewardData reward_data = new RewardData (ApplinkType.FAIL, null);
			this.GiveRewardCallback.Invoke (reward_data);
		}
	}

	private void FBShareReward(string players_rewards)
	{	
		// Friend prizes pay "100000" and also open a bronze gacha; other prizes pay prize_value
		// from the last item Falcon returned.
		if (m_linkdata.prize_id.Contains ("friend")) 
		{
			RewardData reward_data = new RewardData (m_linkdata.GetApplinkType (), "100000");
			this.GiveRewardCallback.Invoke (reward_data);
			BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha (GatchaType.BRONZE);
            // Appends this ID to the claimed list, e.g. "a;b;" becomes "a;b;c;" for ID "c".
            SaveRewardID(players_rewards + m_linkdata.prize_id + ";");
		} 
		else 
		{
			//get prize value from all prize datas with specific prize type
			string value = m_linkdata.prize_value;
			RewardData reward_data = new RewardData (m_linkdata.GetApplinkType(), value);
			this.GiveRewardCallback.Invoke (reward_data);	
			SaveRewardID(players_rewards + m_linkdata.prize_id + ";");
		}
		// Afterwards m_linkdata is an empty InstallReward link with no prize ID.
		reset_linkdata ();
	}

	//save user data rewards, to manage double claim
	private void SaveRewardID(string rewards_IDS, System.Action<FalconCallbackReturn> callback = null)
	{				
		// The same list is written twice: through SaveData under "fbShare" to the
		// "usersettings/add_fbsharerewards" path, and under the key read back in
		// onGetFBShareRewardCallback.
		Falcon.UserSetting.SaveData ("fbShare", rewards_IDS, "usersettings/add_fbsharerewards", callback);	
		Falcon.UserSetting.Save (FalconUserSettingKey, rewards_IDS, callback);	
	}

	public void reset_linkdata()
	{
		m_linkdata = new LinkData ();
	}
}
