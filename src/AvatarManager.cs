/*
 * Fetches three purchasable avatar categories from the Falcon purchase service and keeps each as a
 * dictionary of AvatarModel keyed by item title. LoadAllAvatars sends one request per category.
 * Each callback throws away its old dictionaries, rebuilds them from the returned items and leaves
 * the other categories alone, so the replies can arrive in any order. Flags are also split into
 * five alphabetical ranges, so each flag sits in m_flagItem and in exactly one range dictionary.
 */
using UnityEngine;
using FalconClient;
using System.Collections.Generic;
using System;

public class AvatarManager : NonMonoManager<AvatarManager>
{
	public Dictionary<string, AvatarModel> m_avatarModel;
	//Face Items
	public Dictionary<string, AvatarModel> m_faceItem;

	//Flag Items
	public Dictionary<string, AvatarModel> m_flagItem;
	/// <summary>
	/// Holds flags whose description starts with A–F. The other four range dictionaries work the
	/// same way and are rebuilt together with m_flagItem.
	/// </summary>
	public Dictionary<string, AvatarModel> m_AtoF; // A to F
	public Dictionary<string, AvatarModel> m_GtoK; // G to K
	public Dictionary<string, AvatarModel> m_LtoP; // L to P
	public Dictionary<string, AvatarModel> m_QtoU; // Q to U
	public Dictionary<string, AvatarModel> m_VtoZ; // V to Z

	//Cute Items
	public Dictionary<string, AvatarModel> m_cuteItem;

	/// <summary>
	/// Creates every dictionary empty, so readers never see null before the first category reply
	/// arrives.
	/// </summary>
	public AvatarManager()
	{
		m_avatarModel = new Dictionary<string, AvatarModel>();
		m_faceItem = new Dictionary<string, AvatarModel>();
		m_flagItem = new Dictionary<string, AvatarModel>();
		m_AtoF = new Dictionary<string, AvatarModel>();
		m_GtoK = new Dictionary<string, AvatarModel>();
		m_LtoP = new Dictionary<string, AvatarModel>();
		m_QtoU = new Dictionary<string, AvatarModel>();
		m_VtoZ = new Dictionary<string, AvatarModel>();
		m_cuteItem = new Dictionary<string, AvatarModel>();
	}

	public void LoadAllAvatars()
	{
	        // This is for Cute
		Falcon.Purchase.LoadByCategory("avatar_cute", LoadCuteCallback);
	        // This is for Face
	        Falcon.Purchase.LoadByCategory("avatar_face", LoadFaceCallback);
	        // This is for Flag
	        Falcon.Purchase.LoadByCategory("avatar_flag", LoadFlagCallback);	
	}

	void LoadCuteCallback(FalconCallbackReturn p_result)
	{
		// On failure the no-internet overlay opens, but the method does not return: the dictionary
		// is still replaced and filled from whatever GetItems yields.
		if(p_result.GetCallbackType() != eReturnType.Success)
		{
			BaseCanvas<NoInternetOverlay>.Instance.Open();
		}

		// A fresh instance replaces the old one, so a caller still holding the previous dictionary
		// keeps its old contents.
		m_cuteItem = new Dictionary<string, AvatarModel>();

		foreach(FalconCallbackReturn item in p_result.GetItems())
		{
			string l_content = string.Empty;
			item.TryGetValue("content", out l_content, string.Empty);

			string l_currency = string.Empty;
			item.TryGetValue("currency", out l_currency, string.Empty);

			string l_price = string.Empty;
			item.TryGetValue("price", out l_price, string.Empty);

			string l_productID = string.Empty;
			item.TryGetValue("product_id", out l_productID, string.Empty);

			string l_title = string.Empty;
			item.TryGetValue("title", out l_title, string.Empty);

			string l_description = string.Empty;
			item.TryGetValue("description", out l_description, string.Empty);

			// Only products priced in "usd" (exact case) get a lower-cased ID; products in other
			// currencies keep the ID as returned.
			if(l_currency == "usd")
			{
				l_productID = l_productID.ToLower();
			}

			AvatarModel l_cuteModel = new AvatarModel(
				l_productID, 
				l_price, 
				l_currency, 
				l_content, 
				l_title,
				l_description);
			
			// Items are keyed by title, so two items with the same title make Dictionary.Add
			// throw, and the items after it are not read.
			m_cuteItem.Add(l_title, l_cuteModel);
		}
	}

	void LoadFaceCallback(FalconCallbackReturn p_result)
	{
		if(p_result.GetCallbackType() != eReturnType.Success)
		{
			BaseCanvas<NoInternetOverlay>.Instance.Open();
		}

		m_faceItem = new Dictionary<string, AvatarModel>();

		foreach(FalconCallbackReturn item in p_result.GetItems())
		{
			string l_content = string.Empty;
			item.TryGetValue("content", out l_content, string.Empty);

			string l_currency = string.Empty;
			item.TryGetValue("currency", out l_currency, string.Empty);

			string l_price = string.Empty;
			item.TryGetValue("price", out l_price, string.Empty);

			string l_productID = string.Empty;
			item.TryGetValue("product_id", out l_productID, string.Empty);

			string l_title = string.Empty;
			item.TryGetValue("title", out l_title, string.Empty);

			string l_description = string.Empty;
			item.TryGetValue("description", out l_description, string.Empty);

			if(l_currency == "usd")
			{
				// Only the face category puts a dollar sign before USD prices, so price "0.99"
				// becomes "$0.99"; cute and flag prices stay as returned.
				l_price = string.Format("${0}", l_price);
				l_productID = l_productID.ToLower();
			}

			AvatarModel l_faceModel = new AvatarModel(
				l_productID, 
				l_price, 
				l_currency, 
				l_content, 
				l_title,
				l_description);	

			m_faceItem.Add(l_title, l_faceModel);
		}
	}

	void LoadFlagCallback(FalconCallbackReturn p_result)
	{
		if(p_result.GetCallbackType() != eReturnType.Success)
		{
			BaseCanvas<NoInternetOverlay>.Instance.Open();
		}

		//Flag
		m_flagItem = new Dictionary<string, AvatarModel>();
		// The range dictionaries are rebuilt along with m_flagItem, so a reload never mixes old
		// and new flags.
		m_AtoF = new Dictionary<string, AvatarModel>();
		m_GtoK = new Dictionary<string, AvatarModel>();
		m_LtoP = new Dictionary<string, AvatarModel>();
		m_QtoU = new Dictionary<string, AvatarModel>();
		m_VtoZ = new Dictionary<string, AvatarModel>();

		foreach(FalconCallbackReturn item in p_result.GetItems())
		{
			string l_content = string.Empty;
			item.TryGetValue("content", out l_content, string.Empty);

			string l_currency = string.Empty;
			item.TryGetValue("currency", out l_currency, string.Empty);

			string l_price = string.Empty;
			item.TryGetValue("price", out l_price, string.Empty);

			string l_productID = string.Empty;
			item.TryGetValue("product_id", out l_productID, string.Empty);

			string l_title = string.Empty;
			item.TryGetValue("title", out l_title, string.Empty);

			string l_description = string.Empty;
			item.TryGetValue("description", out l_description, string.Empty);

			if(l_currency == "usd")
			{
				l_productID = l_productID.ToLower();
			}

			AvatarModel l_flagModel = new AvatarModel(
				l_productID, 
				l_price, 
				l_currency, 
				l_content, 
				l_title,
				l_description);	

			// After joining the full list, each flag is filed by the first letter of its
			// description, not its title, checking A–F, G–K, L–P and Q–U in that order; a
			// description that matches none of them goes to m_VtoZ. A duplicate title throws here,
			// before any range dictionary is touched.
			m_flagItem.Add(l_title, l_flagModel);

			//Sort alphabetically, AtoF
			if(l_description.StartsWithAny(new List<string>() {"A", "B", "C", "D", "E", "F"}))
				m_AtoF.Add(l_title, l_flagModel);
			//GtoK
			else if(l_description.StartsWithAny(new List<string>() {"G", "H", "I", "J", "K"}))
				m_GtoK.Add(l_title, l_flagModel);
			//LtoP
			else if(l_description.StartsWithAny(new List<string>() {"L", "M", "N", "O", "P"}))
				m_LtoP.Add(l_title, l_flagModel);
			//QtoU
			else if(l_description.StartsWithAny(new List<string>() {"Q", "R", "S", "T", "U"}))
				m_QtoU.Add(l_title, l_flagModel);
			//VtoZ
			else
				m_VtoZ.Add(l_title, l_flagModel);
		}
	}
}
