/*
 * Keeps a player's monetization tag and behavioural tag in static state, joined as a
 * comma-separated player tag that is stored as a Falcon user setting. LoadPlayerTag fetches that
 * setting, splitTag breaks it on commas, and TagParse sorts each part into MTag or BTag,
 * reinitialising BannerManager after each part. CRMProgram then moves the monetization tag up or
 * down a spending ladder, based on purchase status and the banner session count. reset_details
 * restarts the offer count, the session and the killer whale counters, several of which persist in
 * PlayerPrefs under the key constants here.
 */
using UnityEngine;
using FalconClient;

public class PlayerTagManager : MonoBehaviour {

	public const string MTAG = "MonetizationTag";
	public const string BTAG = "BehaviouralTag";

	public const string PLAYER_TAG = "tag";

	/// <summary>
	/// Offer step for a New User, from 1 to 3; Init reads it from PlayerPrefs with a default of 1.
	/// </summary>
	public static int OfferCount;
	public const string OfferKey = "OfferCount";

	public static bool hasPurchased= false;
	public const string hasPurchasedKey = "hasPurchase";

	public static int KillerWhaleCount
	{
		get
		{
			return m_KillerWhaleCount;
		}

		set
		{
			// Every set, including the load in Init, writes the value straight to PlayerPrefs.
			m_KillerWhaleCount = value;
			PlayerPrefs.SetInt(KillerWhaleKey, m_KillerWhaleCount);
		}
	}
	private static int m_KillerWhaleCount;
	public const string KillerWhaleKey = "KillerWhaleCount";

	//For killer whale

	public static bool KWPurchase
	{
		get
		{
			return m_KWPurchase;
		}

		set
		{
			// Stored as 1 or 0, since PlayerPrefs has no bool type.
			m_KWPurchase = value;
			if(value)
			{
				PlayerPrefs.SetInt(hasPurchasedKWKey, 1);
			}else
			{
				PlayerPrefs.SetInt(hasPurchasedKWKey, 0);
			}
		}
	}

	private static bool m_KWPurchase;
	public const string hasPurchasedKWKey = "KWPurchase";

	public static string previousTag;

	public static string PlayerTag
	{
		get
		{
			return m_strTag;
		}

		set
		{
			// Every assignment keeps the old value in previousTag.
			previousTag = m_strTag;
			m_strTag = value;
		}
	}
	private static string m_strTag;

	public static string MTag
	{
		get
		{
			return m_strMTag;
		}

		set
		{
			m_strMTag = value;
		}
	}
	private static string m_strMTag;

	public static string BTag
	{
		get
		{
			return m_strBTag;
		}

		set
		{
			m_strBTag = value;
		}
	}
	private static string m_strBTag;

	#region	PUBLIC_METHODS
	public static void Init()
	{
		Debug.LogError ("start player tag manager");
		OfferCount = PlayerPrefs.GetInt (OfferKey, 1);
		KillerWhaleCount = PlayerPrefs.GetInt (KillerWhaleKey, 0);

		if (PlayerPrefs.GetInt(hasPurchasedKWKey, 0) == 1) {
			KWPurchase = true;
		} else {
			KWPurchase = false;
		}

		// A recorded killer whale purchase starts the banner at its final session and stores 5 as
		// the session.
		if (KWPurchase) {
			MonoManager<BannerManager>.Instance.m_currentSession = MonoManager<BannerManager>.Instance.m_finalSession;
			PlayerPrefs.SetInt ("Session", 5);
		}



		Debug.LogError ("kwpurchase =  " + KWPurchase);
		Debug.LogError ("KW count = " + KillerWhaleCount);
	}

	private static void SaveTag()
	{
		string tempM = string.Empty;
		string tempB = string.Empty;

		// The two tags are joined with a comma only when both are set, e.g. Whale and Collector
		// give Whale,Collector, while Whale alone stays Whale.
		if (!string.IsNullOrEmpty (MTag)) {
			if (!string.IsNullOrEmpty (BTag)) {
				tempM = MTag + ",";
			} else {
				tempM = MTag;
			}
		} 
		else 
		{
			tempM = "New User";
		}

		if (!string.IsNullOrEmpty (BTag)) {
			tempB = BTag;
		}
			
		PlayerTag = tempM + tempB;
		Falcon.UserSetting.Save (PLAYER_TAG, PlayerTag);
		// Saving a tag restarts the offer step at 1.
		OfferCount = 1;
		PlayerPrefs.SetInt (OfferKey, OfferCount);
	}

	public static void splitTag()
	{
		// Until the first banner has shown, previousTag is brought in line with the loaded tag.
		if (!MonoManager<BannerManager>.Instance.showfirstbanner) {
			Debug.LogError ("previous tag = " + previousTag + " player tag = " + PlayerTag + " split tag");
			previousTag = PlayerTag;
		}

		// Each part is parsed in turn, e.g. Dolphin,Collector sets MTag to Dolphin and BTag to
		// Collector.
		string[] split = PlayerTag.Split (',');

		foreach (string s in split) {
			TagParse (s);
		}
	}

	public static void TagParse(string tag)
	{
		// The seven listed labels are monetization tags. New User fills MTag only when it is empty
		// and turns a null BTag into an empty string. Any other text, including an empty part,
		// becomes BTag.
		switch (tag) {
		case "Non-Paying":
		case "Non-Paying Ad Lover":
		case "Paying Ad Lover":
		case "Minnow":
		case "Dolphin":
		case "Whale":
		case "Killer Whale":
			MTag = tag;
			break;
		case "New User":
			if (string.IsNullOrEmpty (BTag)) {
				BTag = string.Empty;
			}
				
			if (string.IsNullOrEmpty (MTag)) {
				MTag = tag;
			}


			break;


		default:
			BTag = tag;
			break;
		}

		Debug.LogError ("mtag = " + MTag);
		Debug.LogError ("btag = " + BTag);
		// Banner setup reruns after each part, so a two-part tag runs it twice.
		MonoManager<BannerManager>.Instance.Init ();
	}

	public static void LoadPlayerTag()
	{
		// With initial_show set, the stored tag is not fetched and the banner starts from the
		// current tags.
		if (MonoManager<BannerManager>.Instance.initial_show) {
			MonoManager<BannerManager>.Instance.Init ();
		} else {
			Falcon.UserSetting.Load (PLAYER_TAG, LoadPlayerTagCallback);
		}
	}

	public static void LoadPlayerTagCallback(FalconCallbackReturn p_ret)
	{
		if (p_ret.GetCallbackType () == CallbackType.SUCCESS)
		{
			string tag = "New User";
			// A missing or unreadable tag falls back to New User and wipes the session, purchase
			// and killer whale prefs, so the offer ladder starts over.
			try{
				Debug.LogError ("try");
				tag = p_ret.Get<string>(PLAYER_TAG);


			}catch{
				Debug.LogError ("catch");
				tag = "New User";
				MonoManager<BannerManager>.Instance.m_currentSession = 1;
				reset_details ();

				//resetting playerprefs for tag
				PlayerPrefs.DeleteKey ("Session");
				PlayerPrefs.DeleteKey (hasPurchasedKey);
				PlayerPrefs.DeleteKey (hasPurchasedKWKey);
				PlayerPrefs.DeleteKey (KillerWhaleKey);
			}

			PlayerTag = tag;
			splitTag ();

		}else
		{
			// On a failed load the tags are left as they were.
			Debug.LogError("LoadPlayerTagCallback Fail");
		}
	}

	public static void CRMProgram()
	{
		Debug.LogError ("crm program " + MTag);
		Debug.LogError ("kw purchase = " + KWPurchase);
		Debug.LogError ("kw count = " + KillerWhaleCount);
		Debug.LogError ("offer count " + OfferCount);
		Debug.LogError ("session = " + MonoManager<BannerManager>.Instance.m_currentSession);
		Debug.LogError ("final sess = " + MonoManager<BannerManager>.Instance.m_finalSession);
		// Nothing changes unless the session count has passed the final session, a purchase is
		// recorded, or the player is still a New User.
		if (MonoManager<BannerManager>.Instance.m_currentSession > MonoManager<BannerManager>.Instance.m_finalSession || hasPurchased || MTag == "New User") {
			
			if (MTag == "New User") {
				// A New User who buys on offer 1 or 2 jumps to offer and session 3, and one who
				// buys on offer 3 becomes a Dolphin. Without a purchase, offer 1 moves to 2, offer
				// 2 ends as Non-Paying and offer 3 ends as Minnow.
				if (hasPurchased) {
					if (OfferCount == 1) {
						Debug.LogError ("mp 1 did buy");
						OfferCount = 3;
						MonoManager<BannerManager>.Instance.m_currentSession = 3;
						PlayerPrefs.SetInt ("Session", 3);
					} else if (OfferCount == 2) {
						Debug.LogError ("mp 2 did buy");
						OfferCount = 3;
						MonoManager<BannerManager>.Instance.m_currentSession = 3;
						PlayerPrefs.SetInt ("Session", 3);
					} else if (OfferCount == 3) {
						Debug.LogError ("mp 2 did buy");
						MTag = "Dolphin";
						reset_details ();
					}
				} else {
					if (OfferCount == 1) {
						Debug.LogError ("mp 1 did not buy");
						OfferCount = 2;
						MonoManager<BannerManager>.Instance.m_currentSession = 2;
						PlayerPrefs.SetInt ("Session", 2);
					} else if (OfferCount == 2) {
						Debug.LogError ("mp 2 did not buy");
						MTag = "Non-Paying";
						reset_details ();
					} else if (OfferCount == 3) {
						Debug.LogError ("mp 3 did not buy");
						MTag = "Minnow";
						reset_details ();
					}
				}

				Debug.LogError ("offer count = " + OfferCount);
				// The offer step is saved even after reset_details has set it back to 1.
				PlayerPrefs.SetInt (OfferKey, OfferCount);

			} else {
				// A purchase moves the tag one step up Non-Paying, Minnow, Dolphin, Whale, Killer
				// Whale, and a Killer Whale stays and jumps to the final session. Tags outside
				// this list, such as the ad lover ones, are left unchanged.
				if (hasPurchased) {
					switch (MTag) {
					case "Non-Paying":
						MTag = "Minnow";

						reset_details ();
						break;

					case "Minnow":
						MTag = "Dolphin";
						reset_details ();
						break;
					case "Dolphin":
						MTag = "Whale";
						reset_details ();
						break;
					case "Whale":
						MTag = "Killer Whale";
						reset_details ();
						break;
					case "Killer Whale":
						MonoManager<BannerManager>.Instance.m_currentSession = MonoManager<BannerManager>.Instance.m_finalSession;
						PlayerPrefs.SetInt ("Session", MonoManager<BannerManager>.Instance.m_finalSession);
						break;


					}
				} else {
					// Without a purchase the tag drops one step, and Non-Paying stays where it is.
					switch (MTag) {
					case "Non-Paying":
						break;

					case "Minnow":
						MTag = "Non-Paying";
						reset_details ();
						break;
					case "Dolphin":
						MTag = "Minnow";
						reset_details ();
						break;
					case "Whale":
						MTag = "Dolphin";
						reset_details ();
						break;
					case "Killer Whale":
						Debug.LogError ("Killer Whale called ");
						Debug.LogError ("Killer Whale " + KWPurchase);
						Debug.LogError ("kw count = " + KillerWhaleCount);
						// A Killer Whale with a recorded killer whale purchase keeps the tag while
						// the count is under 19: at count 18 it rises to 19 and stays, and at 19
						// it drops to Whale.
						if (KWPurchase) {
							if (KillerWhaleCount < 19) {
								MonoManager<BannerManager>.Instance.m_currentSession = MonoManager<BannerManager>.Instance.m_finalSession;
								KillerWhaleCount++;
								Debug.LogError ("asdfa Killer Whale called ");
								Debug.LogError ("asdf aKiller Whale " + KWPurchase);
								Debug.LogError ("asdf kw count = " + KillerWhaleCount);
								MonoManager<BannerManager>.Instance.m_currentSession = MonoManager<BannerManager>.Instance.m_finalSession;
								PlayerPrefs.SetInt ("Session", MonoManager<BannerManager>.Instance.m_finalSession);
							} else {
								MTag = "Whale";
								reset_details ();

							}
						} else {
							MTag = "Whale";
							reset_details ();
		
						}
						break;

					}
				}





			}


		}
	}
	#endregion

	private static void reset_details()
	{
		// Restarts the offer ladder; the killer whale values are written to PlayerPrefs by their
		// setters.
		OfferCount = 1;
		Debug.LogError ("reset details");
		MonoManager<BannerManager>.Instance.m_currentSession = 1;
		PlayerPrefs.SetInt ("Session", 1);
		KillerWhaleCount = 0;
		KWPurchase = false;
	}
}
