/*
 * Fetches welcome banners for the player's segment, downloads their images and hands back one
 * banner per priority level for each session. Init asks the server for the final session number;
 * LoadFinalSession stores it and calls LoadWelcomeScreens, whose callback groups banners by
 * priority and starts one image download per banner. The session counter lives in PlayerPrefs
 * under SessionKey, and GetCurrentWelcome uses it to rotate through each priority's banners before
 * advancing it. On later reloads, a server-time check moves ResetTime forward once a banner group
 * is ready.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using FalconClient;
using System.Collections.Generic;
using System;

public class WelcomeData
{
	public int Priority;
	public int ShopLevel;
	public int Placement;
	public string Tag;
	public string BannerName;
	public string ImageURL;
	public string Redirection;
	public bool CDOn;
	public DateTime StartDate;
	public DateTime EndDate;

	// image from the URL
	public Sprite Image;

	public WelcomeData(int p_priority, int p_shopLevel, int p_placement, string p_tag, string p_bannerName, 
					string p_imageUrl, string p_redirection, bool p_CDOn, DateTime p_startTime, DateTime p_endTime)
	{
		Priority = p_priority;
		Placement = p_placement;
		ShopLevel = p_shopLevel;
		Tag = p_tag;
		BannerName = p_bannerName;
		ImageURL = p_imageUrl;
		Redirection = p_redirection;
		CDOn = p_CDOn;
		StartDate = p_startTime;
		EndDate = p_endTime;
	}
}

public class BannerManager : MonoManager<BannerManager> 
{
	public bool showfirstbanner;
	public bool initial_show;
	public DateTime ResetTime;
	public int ResetMin;

	public int m_currentSession;
	public int m_finalSession;
	public bool HasLoadedOne;
	public const string SessionKey = "Session";

	/// <summary>
	/// Holds the banners grouped by priority. Each banner's index in its list is also the slot
	/// DownloadImage writes its sprite to.
	/// </summary>
	private Dictionary<int, List<WelcomeData>> m_welcomeData;

	public BannerManager()
	{
		m_welcomeData = new Dictionary<int, List<WelcomeData>>();
	}

	public void LoadWelcomeScreens()
	{
		// Stored sessions start at 1. Init must set m_finalSession first; while it is still 0, any
		// stored value is above it and the counter resets to 1.
		m_currentSession = PlayerPrefs.GetInt(SessionKey, 1);
		// if exceed maximum session, start from 1
		if(m_currentSession > m_finalSession)
		{
			m_currentSession = 1;
			PlayerPrefs.SetInt(SessionKey, 1);
		}

		// Logged-in players are fetched by their two player tags; everyone else falls back to the
		// "Non-Paying" segment with an empty second tag.
		if(FB.IsLoggedIn)
		{
			Falcon.Banner.Load(PlayerTagManager.MTag, PlayerTagManager.BTag, m_currentSession, LoadWelcomeScreensCallback);
		}
		else
		{
			Falcon.Banner.Load("Non-Paying", string.Empty, m_currentSession, LoadWelcomeScreensCallback);
		}
	}

	public void Start()
	{
		initial_show = false;
	}

	// initialize banner for session and daily reset top up
	public void Init()
	{
		showfirstbanner = false;

		if(FB.IsLoggedIn)
		{
			// Fetch Final session
			Falcon.Banner.FetchFinalSession(PlayerTagManager.MTag, LoadFinalSession);
		}
		else
		{
			// Fetch Final session
			Falcon.Banner.FetchFinalSession("Non-Paying", LoadFinalSession);
		}
	}

	// load final session from banner
	private void LoadFinalSession(FalconCallbackReturn p_ret)
	{
		if(p_ret.GetCallbackType() == eReturnType.Success)
		{
			foreach(FalconCallbackReturn l_item in p_ret.GetItems())
			{
				// Get Final session
				int l_session = l_item.Get<int>("session");
				m_finalSession = l_session;
			}

			LoadWelcomeScreens();
		}
		else
		{
			Debug.LogError("Load Final Session Fail");
		}
	}

	private void LoadWelcomeScreensCallback(FalconCallbackReturn p_ret)
	{
		// The data is cleared before the success check, so a failed reload leaves no banners for
		// GetCurrentWelcome.
		m_welcomeData.Clear();

		if(p_ret.GetCallbackType() == eReturnType.Success)
		{
			foreach(FalconCallbackReturn l_item in p_ret.GetItems())
			{
				int l_priority = l_item.Get<int>("priority");
				int l_shoplvl = l_item.Get<int>("shop_level");
				int l_placement = l_item.Get<int>("Placement");
				string l_tag = l_item.Get<string>("tags");
				string l_url = l_item.Get<string>("url");
				string l_redirection = l_item.Get<string>("redirection");
				// The countdown flag arrives as a string; only "1" turns it on.
				bool l_CDOn = l_item.Get<string>("countdownIsOn") == "1" ? true : false;
				string l_bannerName = l_item.Get<string>("banner_name");

				//for to ReadTime
				DateTime l_Stime = l_item.Get<DateTime>("start_date");

				//end time if need to count down
				DateTime l_Etime; 
				l_Etime = new DateTime();
				if(l_CDOn)
					l_Etime = l_item.Get<DateTime>("end_date");

				WelcomeData l_data = new WelcomeData(l_priority, l_shoplvl, l_placement, l_tag, l_bannerName, l_url, l_redirection, l_CDOn, l_Stime, l_Etime);

				if(!m_welcomeData.ContainsKey(l_priority))
				{
					m_welcomeData[l_priority] = new List<WelcomeData>();
				}
				m_welcomeData[l_priority].Add(l_data);

				// Count - 1 is the index of the banner just added, so the coroutine writes its
				// sprite back to the right slot.
				StartCoroutine(DownloadImage(l_data.ImageURL, l_priority, m_welcomeData[l_priority].Count - 1));
			}

			// With no banners there is nothing to download, so HasLoadedOne is set here rather
			// than by DownloadImage.
			if(p_ret.GetItems().Count == 0)
			{
				HasLoadedOne = true;
			}
		}
	}

	// get the current welcome data based on session id
	public List<WelcomeData> GetCurrentWelcome()
	{
		List<WelcomeData> l_ret = new List<WelcomeData>();
		// Only keys from 0 up to the number of priority groups are tried; with groups at
		// priorities 1 and 2, i runs 0..2 and one banner is taken from each. Within a group the
		// session picks the index, so session 3 with two banners picks index 1.
		for(int i = 0; i <= m_welcomeData.Count; i++)
		{
			if(m_welcomeData.ContainsKey(i))
				l_ret.Add(m_welcomeData[i][m_currentSession % m_welcomeData[i].Count]);
		}

		// Advancing and saving the counter on every call makes the next call, or the next launch,
		// show the following banner in each group.
		m_currentSession++;
		PlayerPrefs.SetInt(SessionKey, m_currentSession);

		return l_ret;
	}

	//download image from banner URL
	IEnumerator DownloadImage(string p_url, int p_priority, int p_position)
	{
		Debug.Log("Downloading Welcome: " +p_url);

		WWW www = new WWW(p_url);
        yield return www;
        if (www.error == null)
        {
        	Sprite l_dImage = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
			m_welcomeData[p_priority][p_position].Image = l_dImage;
        }

		Debug.Log("Done Downloading Welcome: " +p_url);

        // HasLoadedOne ends true only if every banner in this priority group has an image, and
        // other groups are not checked. A failed download leaves Image null and keeps it false.
        HasLoadedOne = true; 
		foreach(WelcomeData data in m_welcomeData[p_priority])
		{
			if(data.Image == null)
			{
				HasLoadedOne = false;
			}
		}  

		if(HasLoadedOne)
		{
			// The first ready group after Start only marks the banner as shown. Later ones, after
			// Init clears showfirstbanner, ask for server time first.
			if (initial_show == false)
            {
				if (showfirstbanner == false)
				{
					showfirstbanner = true;
					initial_show = true;
				}
			}
			else
			{
				if (showfirstbanner == false)
				{
					CompareTime();
					showfirstbanner = true;
				}
			}
		}
		yield return null;
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.R))
		{
			Init();
		}
	}

	public void GetResetTimer(System.DateTime Now)
	{
		ResetTime = Now.AddMinutes(ResetMin);
	}


	public void CompareTime()
	{
		Falcon.Setting.LoadServerTime(CompareServerTimeCallback);
	}

	private void CompareServerTimeCallback(FalconCallbackReturn p_ret)
	{
		if(p_ret.GetCallbackType() == eReturnType.Success)
		{
			foreach(FalconCallbackReturn l_item in p_ret.GetItems())
			{
				// DateTime.Parse throws if "now" is missing or not a date. For example, with
				// ResetMin 30, a server time of 10:00 past a ResetTime of 9:45 gives a new
				// ResetTime of 10:30.
				System.DateTime time = System.DateTime.Parse(l_item.Get<string>(("now")));
				if(time > ResetTime)
				{
					GetResetTimer(time);
				}
			}
		}
		else
		{
			Debug.LogError("CompareServerTime fail");
		}
	}


}
