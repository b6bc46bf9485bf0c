/*
 * One row in the accept-gift list. BindData stores its type, sender and amount, activates referral
 * and admin rows at once, and for Facebook gifts starts a lookup: GetFalconID, then
 * OnGetIDCallback, then CheckTag, then OnGetTagCallback activates the row. Claim and ClaimNoPop
 * mark the gift claimed on the server according to its type. Facebook gifts also add random
 * furniture and delete the app request, then AcceptGifts.ApplyGift credits the coins.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FalconClient;

public class AcceptGiftsItem : MonoBehaviour
{
	[SerializeField] private Text m_name;
	[SerializeField] private RawImage m_image;
	private string m_imageUrl;

	private GiftTypeEnum m_currentType;
	/// <summary>
	/// Owner list, fetched in BindData, so claims need BindData first.
	/// </summary>
	private AcceptGifts m_acceptGifts;

	private string fb_id = string.Empty;
	private string request_id = string.Empty;
	private string falcon_id = string.Empty;
	private string friend_id = string.Empty;
	private string m_tag = string.Empty;

	/// <summary>
	/// Coin amount, overwritten by BindData.
	/// </summary>
	public long m_gift = 50000L;

	public GiftTypeEnum GiftType
	{
		get { return m_currentType; }
	}

	public string GiftTag
	{
		get { return m_tag; }
	}

	public string FbId
	{
		get { return fb_id; }
	}

	public string Name
	{
		get { return m_name.text; }
	}

	/// <summary>
	/// Formatted with group separators, for example 50,000 in an English culture.
	/// </summary>
	public string Gift
	{
		get { return m_gift.ToString("N0"); }
	}


	/// <summary>
	/// falcon_id is set only for referral and admin gifts, and fb_id and request_id only for
	/// Facebook gifts.
	/// </summary>
	public void BindData(FriendChipSent p_friend, long p_gift, GiftTypeEnum p_type)
	{
		m_currentType = p_type;

		m_name.text = p_friend.name;
		m_imageUrl = p_friend.avatar_url;
		m_gift = p_gift;

		if (m_currentType == GiftTypeEnum.FB_GIFT)
		{
			fb_id = p_friend.id;
			request_id = p_friend.request_id;

			GetFalconID ();

			//bindPic
			StartCoroutine(BindPicture(m_imageUrl));

		}
		else if (m_currentType == GiftTypeEnum.REFER_GIFT)
		{
			falcon_id = p_friend.id;
			this.gameObject.SetActive(true);
		}else if(m_currentType == GiftTypeEnum.ADMIN_GIFT){
			falcon_id = p_friend.id;
			this.gameObject.SetActive(true);
		}
		
		m_acceptGifts = BaseBundledOverlay<InboxOverlay>.Instance.m_acceptGifts;
	}

	public void GetFalconID()
	{
		Falcon.Friendship.GetFriendId (fb_id, OnGetIDCallback);
	}

	/// <summary>
	/// Each returned id starts a tag check, so the last reply sets the tag. A failed or empty
	/// lookup leaves the row as it is.
	/// </summary>
	void OnGetIDCallback(FalconCallbackReturn ret)
	{		
		if (ret.GetCallbackType () == CallbackType.SUCCESS && ret.GetItems().Count>0) {
			foreach (FalconCallbackReturn item in ret.GetItems()) {
				friend_id = item.Get<string> ("id");
				Falcon.Friendship.CheckTag(Falcon.CurrentUser.GetField<string>("id"), friend_id, OnGetTagCallback);

			}
		
		}
	
	}

	/// <summary>
	/// The row is activated and the picture requested even if the tag check fails.
	/// </summary>
	void OnGetTagCallback(FalconCallbackReturn ret)
	{
		if (ret.GetCallbackType () == CallbackType.SUCCESS) {
			if( !ret.HasError() && ret.GetItems().Count!=0){
				foreach (FalconCallbackReturn item in ret.GetItems()) {
					m_tag = item.Get<string> ("tag");
				}
			}

		}
		this.gameObject.SetActive (true);
		//bindPic
		StartCoroutine(BindPicture(m_imageUrl));
	}

	/// <summary>
	/// Admin claims use int.Parse on falcon_id, so that id must be numeric. After crediting, it
	/// sends an analytics event with coins and sender and shows the gift counters lowered by one.
	/// </summary>
	public void Claim()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt", false);

		string popUpMessage = string.Empty;
		if (m_currentType == GiftTypeEnum.REFER_GIFT) {
			Falcon.Friendship.UpdateTagFromId(falcon_id, "claimed");

			popUpMessage = "You received a gift from " + m_name.text + " worth " + m_gift.ToString("N0") + " coins.";

		}else if(m_currentType == GiftTypeEnum.ADMIN_GIFT){

			Falcon.Inbox.UpdateStatus(Falcon.CurrentUser.GetField<int>("id"), int.Parse(falcon_id), "claimed");

			popUpMessage = "You received a gift from " + m_name.text + " worth " + m_gift.ToString("N0") + " coins.";
		}
		else if(m_currentType == GiftTypeEnum.FB_GIFT)
		{
			FurnitureType type = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureType();
			FurnitureClass fClass = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureClass();
			BundledManager<DesignHomeManager>.Instance.AddFurniture(type, fClass, 1);
			BaseCanvas<TopBarHUD>.Instance.AnimateFurniture(type, fClass, this.transform.parent.transform.position);



			m_acceptGifts.DeleteAppRequest(request_id);
			popUpMessage = "You received a gift from " + m_name.text + " worth " + m_gift.ToString("N0") + " coins and one " + fClass.ToString().ToLower() + ".";
		}

		m_acceptGifts.ApplyGift(m_gift, popUpMessage, true);


		Dictionary<string, string> evt = new Dictionary<string, string>();
		evt.Add ("coins", m_gift.ToString ());
		evt.Add ("from", m_name.text);
		AppsFlyer.trackRichEvent ("Receive Gift", evt);

		BaseBundledOverlay<InboxOverlay>.Instance.UpdateGiftsNotif (PlayerPrefs.GetInt ("giftsCounter") - 1);
		BaseCanvas<TopBarHUD>.Instance.UpdateGiftsCounter (PlayerPrefs.GetInt ("giftsCounter") - 1);
	}

	/// <summary>
	/// Silent claim used by AcceptGifts claim-all. Facebook gifts get the furniture class passed
	/// in, while referral and admin gifts ignore it.
	/// </summary>
	public void ClaimNoPop(FurnitureClass p_class = FurnitureClass.Carpet)
	{

		if (m_currentType == GiftTypeEnum.REFER_GIFT) {
			Falcon.Friendship.UpdateTagFromId(falcon_id, "claimed");

		}else if(m_currentType == GiftTypeEnum.ADMIN_GIFT){

			Falcon.Inbox.UpdateStatus(Falcon.CurrentUser.GetField<int>("id"), int.Parse(falcon_id), "claimed");

		}
		else if(m_currentType == GiftTypeEnum.FB_GIFT)
		{
			FurnitureType type = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureType();
			FurnitureClass fClass = p_class;
			BundledManager<DesignHomeManager>.Instance.AddFurniture(type, fClass, 1);

			m_acceptGifts.DeleteAppRequest(request_id);

		}




		m_acceptGifts.ApplyGift(m_gift, string.Empty, false);

		BaseBundledOverlay<InboxOverlay>.Instance.UpdateGiftsNotif (PlayerPrefs.GetInt ("giftsCounter") - 1);
		BaseCanvas<TopBarHUD>.Instance.UpdateGiftsCounter (PlayerPrefs.GetInt ("giftsCounter") - 1);
	}


	IEnumerator BindPicture(string url)
	{
		// Waits for the download, then shows the texture in the row image.
		WWW www = new WWW(url);
		yield return www;

		// Texture downloaded
		m_image.texture = www.texture;
	}
}
