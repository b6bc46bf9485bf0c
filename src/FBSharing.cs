/*
 * Builds a Graph API feed post and publishes it to the signed-in user's feed. The link, picture,
 * header, footer and content setters each write a matching FormData field. checkPublishPermission
 * then posts at once if the token already has publish_actions, or asks for it first and posts from
 * the login result. Shares are counted in GameLoader.numShare.
 */
using System.Collections.Generic;
using Facebook.Unity;
using FalconClient;

public class FBSharing
{
	private string m_link = null;
	private string m_picture_url = null;
	private string m_header = null;
	private string m_footer = null;
	private string m_content = null;

	private string m_inGameTitle = null;
	private string m_inGameMessage = null;

	/// <summary>
	/// Field names sent with the post are link, picture, name, caption and description; InGameTitle
	/// and InGameMessage are not added.
	/// </summary>
	public Dictionary<string, string> FormData = null;
	private FacebookDelegate<IGraphResult> m_callback = null;

	public FBSharing (FacebookDelegate<IGraphResult> callback)
	{
		m_callback = callback;
		FormData = new Dictionary<string, string> ();
	}

	public FBSharing (string p_link, string p_picUrl, string p_header, string p_footer, string p_content
		, FacebookDelegate<IGraphResult> callback)
	{
		this.m_callback = callback;
		FormData = new Dictionary<string, string> ();
		this.link = p_link;
		this.picture_url = p_picUrl;
		this.header = p_header;
		this.footer = p_footer;
		this.content = p_content;
	}

	public FBSharing (Dictionary<string, string> p_FormData, FacebookDelegate<IGraphResult> callback)
	{
		m_callback = callback;
		FormData = new Dictionary<string, string> ();
		// The caller's dictionary is used as is, so later property sets also change it.
		FormData = p_FormData;
	}

	public string link { 
		get {
			return m_link;
		}
		set {
			this.FormData ["link"] = value; 
			this.m_link = value; 
		}
	}

	public string picture_url { 
		get {
			return m_picture_url;
		}
		set {
			this.FormData ["picture"] = value; 
			this.m_picture_url = value; 
		}
	}

	public string header {  
		get {
			return m_header; 
		}
		set { 
			this.FormData ["name"] = value;
			this.m_header = value; 
		}
	}
	public string footer {  
		get {
			return m_footer;
		}
		set { 
			this.FormData ["caption"] = value; 
			this.m_footer = value; 
		}
	}
	public string content { 
		get {
			return m_content;
		}
		set { 
			this.FormData ["description"] = value; 
			this.m_content = value; 
		}
	}


	public string InGameMessage {  
		get {
			return m_inGameMessage; 
		}
		set { 
			m_inGameMessage = value;
		}
	}
	public string InGameTitle {  
		get {
			return m_inGameTitle;
		}
		set { 
			m_inGameTitle = value;
		}
	}

	//share to fb
	//check permistion
	public void checkPublishPermission()
	{
		var perms = new List<string> () {
			"publish_actions"
		};
		bool havePublishPermission = false;

		// Reads the current access token's permission list; only the exact string
		// "publish_actions" counts.
		foreach (var perm in AccessToken.CurrentAccessToken.Permissions) {
			if (perm == "publish_actions")
				havePublishPermission = true;
		}

		if (!havePublishPermission) {
			FB.LogInWithPublishPermissions (perms, FBAPI);
		} else {
			FBAPI ();
		}
	}
	public void FBAPI(ILoginResult result)
	{
		// Either way an AppsFlyer "Facebook Sharing" event is tracked with the player name, plus
		// the error text or the "LevelUp" subject.
		if (result.Error != null) {
			var appsflyerFbFailed = new Dictionary<string, string>();
			appsflyerFbFailed.Add("Player",MonoManager<PlayerDataManager>.Instance.PlayerName);
			appsflyerFbFailed.Add("Error",result.Error);
			AppsFlyer.trackRichEvent("Facebook Sharing",appsflyerFbFailed);	
		} else {
			var appsflyerFbSucces = new Dictionary<string, string>();
			appsflyerFbSucces.Add("Player",MonoManager<PlayerDataManager>.Instance.PlayerName);
			appsflyerFbSucces.Add("Subject","LevelUp");
			AppsFlyer.trackRichEvent("Facebook Sharing",appsflyerFbSucces);	
			// After a login prompt at most two shares are posted: with numShare at 2 the request
			// is skipped, though the success event is still tracked.
			if (GameLoader.numShare < 2) 
			{
				GameLoader.numShare = GameLoader.numShare + 1;
				FB.API ("/me/feed", HttpMethod.POST, m_callback, FormData);
			}
		}
	}

	/// <summary>
	/// Posts without checking numShare; this path runs when the permission is already held.
	/// </summary>
	public void FBAPI()
	{			
		GameLoader.numShare = GameLoader.numShare + 1;	
		FB.API ("/me/feed", HttpMethod.POST, m_callback, FormData); 
	}
}
