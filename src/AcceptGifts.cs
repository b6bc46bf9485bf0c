/*
 * Builds and claims the inbox's accept-gift list in three chained requests. GetGifts asks the
 * server for inbox gifts, and InboxGiftsCallback adds a row for each coin item. If Facebook is
 * logged in it then fetches friendships tagged "invited": FriendInvitedCallback adds referral rows
 * and queries Graph app requests, and ReceiveListCallback and OnChipsDataReceived add Facebook
 * gift rows. Each callback returns early if the overlay has left the accept tab. ClaimAll and
 * ClaimSendAll claim every row silently and fill a result panel. CanReceived and AcceptGift keep a
 * per-day claim count in PlayerPrefs.
 */
using Facebook.Unity;
using FalconClient;
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class AcceptGifts : MonoBehaviour
{
	/// <summary>
	/// Inbox overlay captured by GetGifts; AddItem, the load callbacks and the claim methods use
	/// it, so GetGifts must run before any of them.
	/// </summary>
	private InboxOverlay m_instance;
	/// <summary>
	/// Rows shown in the accept tab, in the order added; holder sizing and the claim-all loops read
	/// it.
	/// </summary>
	[SerializeField] private List<AcceptGiftsItem> m_giftModels;
	/// <summary>
	/// Result lines added by claim-all; their count sets the result holder height.
	/// </summary>
	[SerializeField] private List<GiftResultItem> m_resultModels;
	[SerializeField] private GameObject m_giftItem;
	/* GIFT RESULT */
	[SerializeField] private Transform m_result;
	[SerializeField] private RectTransform m_resultMask;
	[SerializeField] private ScrollRect m_resultScroll;
	[SerializeField] private RectTransform m_resultHolder;
	[SerializeField] private GameObject m_resultItem;

	public const string SEND_CHIPS_TITLE = "Send Chips";
	public const string SEND_CHIPS_MESSAGE = "You have received chips!";
	public const string SEND_CHIPS_ID = "YOUR_FACEBOOK_OBJECT_ID";

	private const string PLAYER_LAST_CLAIMED = "LASTCLAIM";
	private const string PLAYER_GIFT_CLAIMED = "GIFTCLAIMED";

	/// <summary>
	/// Referral reward; only ParsePromoReferral changes it, and FriendInvitedCallback never pays
	/// less than 100000.
	/// </summary>
	private long m_referral = 100000L;

	/// <summary>
	/// Set when the empty state is shown or when Facebook is not logged in; only SetFalse clears
	/// it.
	/// </summary>
	private bool checkEmpty = false;

	const float PROFILE_PIC_SIZE = 128.0f;
	/// <summary>
	/// Recipient ids from the last SendBack, read later by AppRequestCallback.
	/// </summary>
	string [] fb_ids; 

	public bool CheckEmpty
	{
		get {
			return checkEmpty; 
		}
	}

	#region BaseBehaviour

	private void Awake()
	{

	}

	private void OnDestroy()
	{

	}

	/// <summary>
	/// On success each returned item overwrites m_referral with its "prize", so the last item wins;
	/// on error the old value stays.
	/// </summary>
	void ParsePromoReferral(FalconCallbackReturn p_data)
	{
		if (!p_data.HasError()) {
			foreach (FalconCallbackReturn item in p_data.GetItems()) {
				m_referral = item.Get<long> ("prize");
			}
		
		}


	}

	#endregion

	public void SetFalse()
	{
		checkEmpty = false;
	}

	#region Methods
	/// <summary>
	/// The overlay's ClearItems handles the holder contents; here the model list is only replaced
	/// with an empty one.
	/// </summary>
	private void ClearAcceptGifts()
	{
		m_instance.ClearItems();
		if (m_giftModels != null)
		{
			m_giftModels.Clear();
			m_giftModels = new List<AcceptGiftsItem>();

		}
	}

	/// <summary>
	/// The list is cleared even when the overlay is not on the accept tab, but nothing is requested
	/// in that case.
	/// </summary>
	public void GetGifts()
	{
		m_instance = BaseBundledOverlay<InboxOverlay>.Instance;
		ClearAcceptGifts();
		if ( BaseBundledOverlay<InboxOverlay>.Instance.currentEnum != InboxEnum.ACCEPT_TAB) return;

		Falcon.Inbox.GetGifts(Falcon.CurrentUser.GetField<int>("id"),InboxGiftsCallback);

	}

	/// <summary>
	/// Keeps only requests whose object id equals SEND_CHIPS_ID and reads sender id, name and
	/// picture url from nested dictionaries. Direct casts and indexers expect every key to be
	/// present, and a missing key throws.
	/// </summary>
	void ReceiveListCallback(IGraphResult result)
	{
		
		Dictionary<string, object> dict = Json.Deserialize (result.RawResult) as Dictionary<string, object>;
		List<object> listData = (List<object>)dict["data"];
		List<FriendChipSent> friendIds = new List<FriendChipSent>();
		foreach (object item in listData) {
			Dictionary<string, object> itemData = (Dictionary<string, object>)item;
			Dictionary<string, object> requestObject = itemData["object"] as Dictionary<string, object>;
			if (requestObject["id"].ToString()==SEND_CHIPS_ID)
			{
				Dictionary<string, object> from = (Dictionary<string, object>)itemData["from"];
				
				string f_id = from["id"].ToString();
				string r_id = itemData["id"].ToString();
				string f_name = from["name"].ToString();
				Dictionary<string, object> picture = (from["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>;
				string f_url = (picture["url"].ToString());

				FriendChipSent t = new FriendChipSent ();
				t.id = f_id;
				t.request_id = r_id;
				t.name = f_name;
				t.avatar_url = f_url;
				friendIds.Add(t);
			}
		}

		OnChipsDataReceived(friendIds);

	}


	/// <summary>
	/// Hides loading before the tab check so the spinner never stays up. Each Facebook gift is
	/// worth a fixed 5000. The empty state is judged on all rows, including admin and referral ones
	/// added earlier in the chain.
	/// </summary>
	void OnChipsDataReceived(List<FriendChipSent> fb_data)
	{
		m_instance.Loading.gameObject.SetActive (false);
		m_instance.FooterOff (true);
		if (BaseBundledOverlay<InboxOverlay>.Instance.currentEnum != InboxEnum.ACCEPT_TAB) return;
		if (fb_data.Count > 0) {
			m_instance.Loading.gameObject.SetActive (false);
			m_instance.FooterOff (true);

			
			foreach (FriendChipSent data in fb_data) {
				AddItem(data, 5000L, GiftTypeEnum.FB_GIFT);
			}
			

		}

		if (m_giftModels.Count <= 0) 
		{
			m_instance.ShowEmptyAccept ();
			checkEmpty = true;
			BaseBundledOverlay<InboxOverlay>.Instance.AdjustHolder(0);
		}
		BaseBundledOverlay<InboxOverlay>.Instance.AdjustHolder(m_giftModels.Count);
	}

	/// <summary>
	/// The model is added before binding. SetParent keeps world position by default, so local
	/// position and scale are reset afterwards.
	/// </summary>
	private void AddItem(FriendChipSent p_friend, long p_gift, GiftTypeEnum p_type)
	{
		GameObject item = (GameObject)Instantiate(m_giftItem, Vector3.zero, Quaternion.identity);
		AcceptGiftsItem giftItem = item.GetComponent<AcceptGiftsItem>();
		
		m_giftModels.Add(giftItem);
		giftItem.BindData(p_friend, p_gift, p_type);
		item.transform.SetParent(this.m_instance.Holder.transform);
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// When either key is missing the count starts at 0. If no date is stored, GetString returns
	/// empty, TryParse fails and the date becomes MinValue, which counts as an earlier day.
	/// </summary>
	public bool CanReceived(bool p_popupShow = true)
	{
		string t_date = string.Empty;
		int t_giftAccepted = 0;

		if (PlayerPrefs.HasKey(PLAYER_LAST_CLAIMED) && PlayerPrefs.HasKey(PLAYER_GIFT_CLAIMED))
		{
			t_giftAccepted = PlayerPrefs.GetInt(PLAYER_GIFT_CLAIMED);
			t_date = PlayerPrefs.GetString(PLAYER_LAST_CLAIMED);
		}
		else
		{
			t_giftAccepted = 0;
			t_date = PlayerPrefs.GetString(PLAYER_LAST_CLAIMED);
		}

		int tempGiftAccepted = t_giftAccepted;
		DateTime lastDate;
		if (!DateTime.TryParse(t_date, out lastDate))
			lastDate = DateTime.MinValue;
		// Stored date today with count 3 gives AcceptGift(3), which stores 4 and returns true.
		// Yesterday resets the count, so 1 is stored. A date after today returns false. The date
		// is written with ToShortDateString and read with TryParse, both culture-dependent.
		if (DateTime.Compare(lastDate, DateTime.Today) == 0)
		{
			return AcceptGift(t_giftAccepted, p_popupShow);

		}
		else
		{
			if (DateTime.Compare(lastDate, DateTime.Today) < 0)
			{

				tempGiftAccepted = 0;
				return AcceptGift(tempGiftAccepted, p_popupShow);
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Allows 10 claims per day. Below 10 it increments the count, saves it with today's date and
	/// returns true. At 10 or more it optionally shows a warning whose callback reloads the list.
	/// </summary>
	private bool AcceptGift(int p_giftAccepted, bool p_popupShow = true)
	{
		if (p_giftAccepted < 10)
		{
			p_giftAccepted++;
			PlayerPrefs.SetInt(PLAYER_GIFT_CLAIMED, p_giftAccepted);

			PlayerPrefs.SetString(PLAYER_LAST_CLAIMED, DateTime.Today.ToShortDateString());
			return true;
		}
		else
			if (p_giftAccepted >= 10)
		{
			if(p_popupShow){
				BaseCanvas<PromptOverlay>.Instance.Open("Warning", "You already accepted 10 gifts today!", GetGifts);
			}
			return false;
		}
		return false;


	}

	/// <summary>
	/// Graph DELETE on the request id, with no callback, so a failure goes unreported.
	/// </summary>
	public void DeleteAppRequest(string p_id)
	{
		FB.API(p_id, HttpMethod.DELETE, null);
	}

	/// <summary>
	/// A referral row pays the larger of m_referral and 100000. For example, 250000 pays 250000,
	/// and 80000 pays 100000. The Graph query is sent whatever the server result was.
	/// </summary>
	private void FriendInvitedCallback(FalconCallbackReturn ret)
	{
		
		if (BaseBundledOverlay<InboxOverlay>.Instance.currentEnum != InboxEnum.ACCEPT_TAB) return;

		if (ret.GetCallbackType() == CallbackType.SUCCESS) {
			foreach (FalconCallbackReturn item in ret.GetItems()) {
				string f_id = item.Get<string> ("id");
				FriendChipSent f = new FriendChipSent ();
				f.id = f_id;
				f.name = "[Admin] Refer a Friend";
				f.avatar_url = string.Empty;
				f.request_id = string.Empty;
				if (m_referral > 100000)
				{
					AddItem(f, m_referral, GiftTypeEnum.REFER_GIFT);
				}
				else
				{
					AddItem(f, 100000, GiftTypeEnum.REFER_GIFT);
				}
			}
		}

		BaseBundledOverlay<InboxOverlay>.Instance.AdjustHolder(m_giftModels.Count);
		BaseBundledOverlay<InboxOverlay>.Instance.EnableScrollRect(m_giftModels.Count);

		// PROFILE_PIC_SIZE concatenates as "128", so the query asks for a 128 by 128 square
		// picture.
		string query = "/me/apprequests" + "?fields=created_time,object,data,from.fields(id,name,picture.type(square).width(" + PROFILE_PIC_SIZE + ").height(" + PROFILE_PIC_SIZE + ")),message";
		FB.API(query, HttpMethod.GET, ReceiveListCallback);	
	
	}

	/// <summary>
	/// First callback in the chain. It adds ADMIN_GIFT rows, then moves on to referrals when
	/// Facebook is logged in, or otherwise ends the load here.
	/// </summary>
	private void InboxGiftsCallback(FalconCallbackReturn ret)
	{
		if (BaseBundledOverlay<InboxOverlay>.Instance.currentEnum != InboxEnum.ACCEPT_TAB) return;

		Debug.LogError ("CUrrent"+ret.GetItems ().Count);

		if (ret.GetItems ().Count > 0) {
		
			foreach (FalconCallbackReturn item in ret.GetItems()) {

				string data = item.Get<string> ("Data");
				string itemType = item.Get<string> ("item_type");
				string id = item.Get<string> ("id");

				// Strips every quote and brace, rewraps the text, then quotes the words type and
				// value so MiniJSON can parse it. For example, {"value":"500"} becomes value:500,
				// then {value:500}, then {"value":500}.
				data = data.Replace ("\"", string.Empty);
				data = data.Replace ("{", string.Empty);
				data = data.Replace ("}", string.Empty);
				data = "{" + data + "}";
				data = data.Replace ("type", "\"type\"");
				data = data.Replace ("value", "\"value\"");
				Dictionary<string, object> dict = Json.Deserialize (data) as Dictionary<string, object>;

				FriendChipSent f = new FriendChipSent ();
				f.id = id;
				f.name = "Admin";
				f.avatar_url = string.Empty;
				f.request_id = string.Empty;

				// Only "coins" items become rows, and the amount comes from long.Parse of the
				// value text.
				if (itemType == "coins") {
					long amount = long.Parse (dict ["value"].ToString ());
					AddItem (f, amount, GiftTypeEnum.ADMIN_GIFT);
				}

			}
		}
		BaseBundledOverlay<InboxOverlay>.Instance.AdjustHolder(m_giftModels.Count);
		if (Facebook.Unity.FB.IsLoggedIn) {
			Falcon.Friendship.GetAllwithTag(Falcon.CurrentUser.GetField<string>("id"), "invited", FriendInvitedCallback);
		}
		else{
			
			m_instance.Loading.gameObject.SetActive (false);
			checkEmpty = true;
			m_instance.FooterOff(true);
			// The empty state is skipped while the claim result panel is open.
			if (m_giftModels.Count <=0 && !m_result.gameObject.activeInHierarchy) 
			{
				m_instance.ShowEmptyAccept ();
			}
		}
	

	}


	/// <summary>
	/// Each row is claimed without a popup, and its Facebook id is collected so SendBack can send
	/// chips back to the senders.
	/// </summary>
	public void ClaimSendAll()
	{
		m_instance.HideAccept();
		if (m_giftModels.Count > 0)
		{
			ClearResult();
			int count = 0;
			List<string> ids = new List<string>();
			foreach (AcceptGiftsItem item in m_giftModels)
			{
				ids.Add(item.FbId);
				AddResult("Received <i>" + item.Gift + "</i> coins from <i>" + item.Name + "</i>");
				count++;
				item.ClaimNoPop();

			}

			if (ids.Count > 0)
				SendBack(ids.ToArray());

			if (count>0)
				AdjustResultHolder(m_resultModels.Count);

		}

	}

	/// <summary>
	/// Ids are stored before the login check, so AppRequestCallback always sees the most recent
	/// set.
	/// </summary>
	public void SendBack(string[] p_ids)
	{
		fb_ids = p_ids;
		if (p_ids.Length > 0)
		{
			if (!Facebook.Unity.FB.IsLoggedIn) return;
			FB.AppRequest(SEND_CHIPS_MESSAGE, OGActionType.SEND, SEND_CHIPS_ID, p_ids, string.Empty, SEND_CHIPS_TITLE, this.AppRequestCallback);
		}
	}

	/// <summary>
	/// Same as ClaimSendAll but sends nothing back. Each row gets its own random furniture class,
	/// which is passed to ClaimNoPop so the result text names what was awarded.
	/// </summary>
	public void ClaimAll()
	{
		m_instance.HideAccept();
		if (m_giftModels.Count > 0)
		{
			ClearResult();
			int count = 0;
			List<string> ids = new List<string>();
			foreach (AcceptGiftsItem item in m_giftModels)
			{
				ids.Add(item.FbId);
				FurnitureClass type = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureClass();
				AddResult("Received <i>" + item.Gift + "</i> coins and one " + type.ToString().ToLower() + " from <i>" + item.Name + "</i>");
				count++;
				BaseCanvas<TopBarHUD>.Instance.UpdateGiftsCounter(PlayerPrefs.GetInt("giftsCounter")-1);
				item.ClaimNoPop(type);

			}

			if (count > 0)
				AdjustResultHolder(m_resultModels.Count);

			 Debug.LogError("latest "+ PlayerPrefs.GetInt ("giftsCounter"));

		}
	}

	// Called when the FB request result is available
	void AppRequestCallback(IAppRequestResult result)
	{
		// On success each stored recipient is resolved to a server friend id and tagged "gifted".
		// A cancel shows an error and reloads, and an error result does nothing.
		if (string.IsNullOrEmpty(result.Error))
		{
			if (!result.Cancelled)
			{
				foreach (string item in fb_ids) {
					Falcon.Friendship.GetFriendId (item, sendChipsCallback);
				}
			}
			else
			{
				BaseCanvas<PromptOverlay>.Instance.Open("Error", "There's a problem sending your chips", GetGifts);
			}

		}
	}

	/// <summary>
	/// Tags only ids that are neither null nor "0".
	/// </summary>
	private void sendChipsCallback (FalconCallbackReturn result){
		if (result.GetCallbackType () == CallbackType.SUCCESS) {
			foreach (FalconCallbackReturn item in result.GetItems()) {
				string f_id = item.Get<string > ("id");
				if(f_id != null && f_id!="0"){
					Falcon.Friendship.ChangeFriendTag (Falcon.CurrentUser.GetField<string>("id"), f_id, "gifted");
				}
			}
		}

	}

	/// <summary>
	/// The long amount is cast to ulong, so p_chips must not be negative. Any exception while
	/// crediting shows an error popup when popups are on.
	/// </summary>
	public void ApplyGift(long p_chips, string p_message, bool p_showPopUp)
	{
		try
		{
			//save player chips
			MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)p_chips, "Gift");

			if(p_showPopUp)
			{
				BaseCanvas<PromptOverlay>.Instance.Open("Success", p_message, GetGifts);
			}

		}
		catch (Exception)
		{
			if(p_showPopUp)
			{
				BaseCanvas<PromptOverlay>.Instance.Open("Error", "Can't receive your gift");
			}
		}
	}

	/// <summary>
	/// Same instantiate, parent and reset pattern as AddItem, under the result holder.
	/// </summary>
	private void AddResult(string p_result)
	{
		GameObject go = (GameObject)Instantiate(m_resultItem, Vector3.zero, Quaternion.identity);
		GiftResultItem goComp = go.GetComponent<GiftResultItem>();
		m_resultModels.Add(goComp);
		goComp.BindData(p_result);
		go.transform.SetParent(this.m_resultHolder.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(1, 1, 1); 
	}

	/// <summary>
	/// Destroys the holder's child objects and starts a fresh model list.
	/// </summary>
	private void ClearResult()
	{
		foreach (Transform t in m_resultHolder)
			Destroy(t.gameObject);

		if (m_resultModels != null)
		{
			m_resultModels.Clear();
			m_resultModels = new List<GiftResultItem>();

		}
	}

	public void AdjustResultHolder(int p_count)
	{
		// Height is 100 per line plus 50; for example, 3 lines gives 350. It also shows the result
		// panel.
		m_resultHolder.sizeDelta = new Vector2(m_resultHolder.sizeDelta.x, (p_count * 100f) + 50f);
		m_result.gameObject.SetActive(true);
	}

	/// <summary>
	/// The panel is hidden just before the check, so ShowAccept runs after the reload is started.
	/// </summary>
	public void CloseResult()
	{
		ClearResult();

		m_resultScroll.enabled = true;
		m_result.gameObject.SetActive(false);
		GetGifts();

		if(!m_result.gameObject.activeInHierarchy){
			m_instance.ShowAccept ();
		}
	}

	#endregion
}

/// <summary>
/// Row data; for FB_GIFT, id is the Facebook user id, and for referral and admin gifts it is the
/// server record id. request_id is set only for Facebook gifts.
/// </summary>
public class FriendChipSent{
	public string id = string.Empty;
	public string request_id = string.Empty;
	public string name = string.Empty;
	public string avatar_url = string.Empty;
}
