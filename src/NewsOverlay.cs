/*
 * Overlay holding a five-panel news carousel. The scrollbar value encodes the carousel position,
 * with 0.5 as the rest position. Previous and Next tween it toward 0 or 1 through iTween.
 * UpdateScroll applies each step and EndUpdateScroll advances m_currentNews with wraparound, then
 * re-centres the scrollbar. ScrollNews moves the panels along five anchor points according to that
 * value. Panel taps go through Link, which runs fixed actions or tokens from the remote news-link
 * setting. News images come from TopBarHUD.news, which LoadWelcomeScreensCallback fills before
 * NewsIMage downloads the sprites.
 */
using System.Collections;
using System.Collections.Generic;
using DeltaDNA;
using FalconClient;
using UnityEngine;
using UnityEngine.UI;

public class NewsOverlay : BaseBundledOverlay<NewsOverlay>
{
    [SerializeField]
    private Image m_newsBorderDesignContainer = null;

    [SerializeField]
    private Image m_newsBorderDesign = null;

    [SerializeField]
    private GameObject m_newsBorderNormal = null;

    [Header("Scroll Functionality")]
    [SerializeField]
    private RectTransform[] m_news = null;

    [SerializeField]
    private RectTransform[] m_points = null;

    [SerializeField]
    private Toggle[] m_toggles = null;

    [SerializeField]
    private Scrollbar m_scroll = null;

    [SerializeField]
    private Image[] newsImg = null;

    [SerializeField]
    private GameObject m_defaultLoadingImage = null;

    [SerializeField]
    private ScrollRect m_newsScrollRect = null;

    [Header("Buttons")]
    [SerializeField]
    private Button m_next = null;
    [SerializeField]
    private Button m_prev = null;

    /// <summary>
    /// Index of the centred panel. It wraps within 0..4 in EndUpdateScroll, which assumes exactly
    /// five panels.
    /// </summary>
    private int m_currentNews = 0;

    private bool m_isAnimating = false;

    /// <summary>
    /// True moves toward the previous panel and sends the scrollbar toward 0.
    /// </summary>
    private bool m_goingRight = false;

    /// <summary>
    /// Set when a link must keep the overlay open (the FB link while logged in). Link reads it once
    /// and resets it.
    /// </summary>
    private bool m_checkToNotClose = false;

    private float m_division = 1.0f;

    private float m_duration = 0.3f;

    public Sprite[] news;

    public float m_speed = 2.0f;

    List<string> newsImageUrl;

    private bool m_boolScroll = false;

    private bool isAllNewsOn = false;

    private void Start()
    {
        // Starts centred so the first tween has a full half-range to travel in either direction.
        m_scroll.value = 0.5f;
        m_currentNews = 0;
        m_toggles[m_currentNews].isOn = true;

        //REMOTE SETTINGS - NEWS
        if(!RemoteSettingsManager.GameTheme.Equals("none") && !RemoteSettingsManager.GameTheme.Equals(""))
        {
            Debug.Log("<color=green> [REMOTE SETTINGS] NEWS </color>");
            m_newsBorderNormal.SetActive(false);
            m_newsBorderDesign.gameObject.SetActive(true);

            m_newsBorderDesign.sprite = MonoManager<GameThemeManager>.Instance.newsBorder;
            m_newsBorderDesignContainer.sprite = MonoManager<GameThemeManager>.Instance.newsBorder;
        }
    }

    public override void Open()
    {
        base.Open();
        gameObject.SetActive(true);

        // Copies one sprite per image slot from TopBarHUD.news by index, so that list must hold at
        // least newsImg.Length entries once NewsImage is set. Otherwise the loading placeholder
        // stays up.
        if(BaseCanvas<TopBarHUD>.Instance.NewsImage)
        {
            LoadingNews(false);
            for (int i = 0; i < newsImg.Length; i++)
            {
                newsImg[i].sprite = BaseCanvas<TopBarHUD>.Instance.news[i].image;
            }
        }
        else
        {
            LoadingNews(true);
        }
    }

    /// <summary>
    /// Only plays the tap sound and hides the object. The base Close is not called.
    /// </summary>
    public override void Close()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        gameObject.SetActive(false);
    }

    public void OnChangeScroll(Vector2 value)
    {
    }

    private void UpdateScroll(float p_value)
    {
        m_scroll.value = p_value;
    }

    /// <summary>
    /// Runs when the tween finishes. A value within 0.499..0.501 keeps the previous direction.
    /// Going right from panel 0 wraps to 4, and going left from 4 wraps to 0.
    /// </summary>
    public void EndUpdateScroll()
    {
        Debug.LogError("====EndUpdateScroll");

        if (m_scroll.value <= 0.499f)
        {
            m_goingRight = true;
        } 
        else if (m_scroll.value >= 0.501f)
        {
            m_goingRight = false;
        }

        if(m_goingRight)
        {
            if(m_currentNews > 0)
            {
                m_currentNews--;
            }
            else
            {
                m_currentNews = 4;
            }
        }
        else
        {
            if (m_currentNews < 4)
            {
                m_currentNews++;
            }
            else
            {
                m_currentNews = 0;
            }
        }

        // The toggle only follows the new index while the images are shown, meaning not in the
        // loading state.
        if (newsImg[0].gameObject.activeInHierarchy)
        {
            m_toggles[m_currentNews].isOn = true;
        }

        // Snaps back to centre so that ScrollNews lays the panels out around the new
        // m_currentNews.
        m_scroll.value = 0.5f;
    }

    public void ScrollNews()
    {
        if(m_isAnimating)
        {
            return;
        }
        
        // Picks the two panels before and after the current one with wraparound. With 5 panels and
        // current 0 the order is 3, 4, 0, 1, 2.
        int ind1 = m_currentNews - 2;
        int ind2 = m_currentNews - 1;
        int ind3 = m_currentNews;
        int ind4 = (m_currentNews + 1) % m_news.Length;
        int ind5 = (m_currentNews + 2) % m_news.Length;

        if(ind1 < 0)
        {
            ind1 = m_news.Length + ind1;
        }

        if(ind2 < 0)
        {
            ind2 = m_news.Length + ind2;
        }

        // Maps the scrollbar to a step: 0.5 gives 0 (panels on their points), 0 gives 1 (each
        // panel one point further on), and 1 gives -1.
        float t = (0.5f - m_scroll.value) * 2f;

        Debug.LogError("====AnimateCity" + m_scroll.value);

        m_news[ind1].position = m_points[0].position + (m_points[1].position - m_points[0].position) * t;
        m_news[ind2].position = m_points[1].position + (m_points[2].position - m_points[1].position) * t;
        m_news[ind3].position = m_points[2].position + (m_points[3].position - m_points[2].position) * t;
        m_news[ind4].position = m_points[3].position + (m_points[4].position - m_points[3].position) * t;
        // The last panel has no point beyond index 4, so it continues past point 4 along the last
        // segment's direction.
        m_news[ind5].position = m_points[4].position + (m_points[4].position - m_points[3].position) * t;
    }

    private void AnimateScroll()
    {
        float value = 1f;
        if(m_goingRight)
        {
            value = 0f;
        }

        // While loading, the images are inactive, so Previous and Next only play their sound.
        if (newsImg[0].gameObject.activeInHierarchy)
        {
            // Moves at a fixed speed, not a fixed time, so a drag that has already moved the
            // scrollbar shortens the tween.
            iTween.ValueTo(gameObject, iTween.Hash("from", m_scroll.value, "to", value, "speed", m_speed, "onupdate", "UpdateScroll", "oncomplete", "EndUpdateScroll"));
        }
    }

    public void Previous()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        m_goingRight = true;
        AnimateScroll();
    }

    public void Next()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        m_goingRight = false;
        AnimateScroll();
    }

    private void DisableOtherNews()
    {
        Debug.LogError("DIS ABLE OTHER NEWSs");
        for (int i = 0; i < m_news.Length; i++)
        {
            m_news[i].gameObject.SetActive(false);
        }

        m_news[m_currentNews].gameObject.SetActive(true);
        isAllNewsOn = false;
    }

    private void EnableAllNews()
    {
        for (int i = 0; i < m_news.Length; i++)
        {
            m_news[i].gameObject.SetActive(true);
        }
        isAllNewsOn = true;
    }

    public void Link(int index)
    {
        // The "default" setting uses fixed actions per panel index, 0 to 4. Any other setting is
        // read as tokens joined by '_'.
        if(RemoteSettingsManager.NewsLink.Equals("default"))
        {
            switch (index) {
                case 0:
                    BackToMainLobby();
                    BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickFairyNews();
                    MonoManager<DeltaDNAManager>.Instance.NewsTracking(1);
                    break;
                case 1:
                    if (!Facebook.Unity.FB.IsLoggedIn)
                    {
                        BaseBundledOverlay<GuestOverlay>.Instance.OnClickLogin();
                    }
                    else
                    {
                        // Already logged in: the overlay stays open instead of going to the login
                        // screen.
                        m_checkToNotClose = true;
                    }
                    MonoManager<DeltaDNAManager>.Instance.NewsTracking(2);
                    break;
                case 2:
                    BackToMainLobby();
                    BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
                    MonoManager<DeltaDNAManager>.Instance.NewsTracking(3);
                    break;
                case 3:
                    BackToMainLobby();
                    BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSushiNews();
                    MonoManager<DeltaDNAManager>.Instance.NewsTracking(4);
                    break;
                case 4:
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.meldazo.glamourcasinohd");
                    MonoManager<DeltaDNAManager>.Instance.NewsTracking(5);
                    break;
            }
        }
        else
        {
            // Token order matches panel order. For "Shop_FB_NONE", index 1 picks "FB", and the
            // tracking number sent is 2.
            string[] words = RemoteSettingsManager.NewsLink.Split('_');
            GetCorrespondingLink(words[index]);
            MonoManager<DeltaDNAManager>.Instance.NewsTracking(index + 1);
        }

        if (!m_checkToNotClose)
        {
            Close();
        }
        else
        {
            m_checkToNotClose = false;
        }

    }

    /// <summary>
    /// Checks run in order, and the first match returns. Fixed tokens come first, then a "LINK-"
    /// token opens the rest of the text as an address, then "Social".
    /// </summary>
    public void GetCorrespondingLink(string p_link)
    {
        if (p_link == "NONE")
        {
            return;
        }

        if (p_link == "FB")
        {
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                BaseBundledOverlay<GuestOverlay>.Instance.OnClickLogin();
            }
            else
            {
                m_checkToNotClose = true;
            }
            return;
        }

        if (p_link == "Shop")
        {
            BaseCanvas<TopBarHUD>.Instance.OnClickBuy();
            return;
        }
        if (p_link == "Briefcase")
        {
            BaseCanvas<TopBarHUD>.Instance.OnClickGiftCase();
            return;
        }
        if (p_link == "Boosters")
        {
            BaseCanvas<TopBarHUD>.Instance.OnClickBoosters();
            return;
        }
        if (p_link == "Store")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.meldazo.glamourcasinohd");
            return;
        }
        if (p_link.Contains("LINK-"))
        {
            Application.OpenURL(p_link.Replace("LINK-", ""));
            return;
        }
        if (p_link == "Social")
        {
            BaseCanvas<TopBarHUD>.Instance.OnClickGifts();
            return;
        }    
        // Returns when the player is already in the target mode. For example, token "Slots" during
        // SlotsMenu matches "slots" + "menu".
        if (Profile.GetGameMode().ToString().ToLower() == (p_link.ToLower() + "menu") ||
            Profile.GetGameMode().ToString().ToLower() == (p_link.ToLower() + "sublobby") ||
            Profile.GetGameMode().ToString().ToLower() == (p_link.ToLower() + "lobby") ||
            (Profile.GetGameMode() == GameMode.ClassicSlotMenu && p_link == "ClassicSlots")) {
            return;
        }
        if(p_link.Contains("THEME-"))
        {
            BackToMainLobby();
            BaseBundledOverlay<MainMenuOverlay>.Instance.SlotsThemeRedirect(p_link.Replace("THEME-", ""));
        }
        else
        {
            // Presses back until the mode reaches Standby. Each OnClickBack must move the mode
            // toward Standby for this loop to end.
            while (Profile.GetGameMode() != GameMode.Standby)
            {
                BaseCanvas<TopBarHUD>.Instance.OnClickBack();
            }

            // Other tokens are passed on with a "Redirect" prefix, so "Poker" becomes
            // "RedirectPoker".
            BaseBundledOverlay<MainMenuOverlay>.Instance.NewsRedirection("Redirect" + p_link);
        }
    }

    /// <summary>
    /// Returns at once in Standby and in SlotsMenu, so links that call this from the slots menu
    /// stay there.
    /// </summary>
    public void BackToMainLobby()
    {
        if (Profile.GetGameMode() == GameMode.Standby)
        {
            return;
        }
        if (Profile.GetGameMode() == GameMode.SlotsMenu)
        {
            return;
        }

        while (Profile.GetGameMode() != GameMode.Standby)
        {
            BaseCanvas<TopBarHUD>.Instance.OnClickBack();
        }
    }

    /// <summary>
    /// Downloads one image at a time, each yield waiting for the previous download. Sprites use a
    /// bottom-left pivot. Only the first newsImg.Length sprites are assigned to the slots.
    /// </summary>
    IEnumerator NewsIMage()
    {
        news = new Sprite[newsImageUrl.Count];

        for (int j = 0; j < newsImageUrl.Count; j++)
        {
            WWW www = new WWW(newsImageUrl[j]);
            yield return www;
            Debug.LogError("IMAGE");
            news[j] = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0f, 0f));
        }

        for (int i = 0; i < newsImg.Length; i++)
        {
            newsImg[i].sprite = news[i];
        }
    }

    /// <summary>
    /// Each returned item adds one RedirectionNews with its url and redirection token to
    /// TopBarHUD.news. The image sprites are then fetched by NewsIMage.
    /// </summary>
    private void LoadWelcomeScreensCallback(FalconCallbackReturn p_ret)
    {
        Debug.LogWarning("Lumo");
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            Debug.LogWarning("Tavi SUccess" + p_ret);
            foreach (FalconCallbackReturn vRet in p_ret.GetItems())
            {
                Debug.LogWarning("Tavi Start: ");
                string URL = vRet.Get<string>("url");
                string redirection = vRet.Get<string>("redirection");
                RedirectionNews rn = new RedirectionNews();
                rn.name = redirection;
                rn.imageURL = URL;
                BaseCanvas<TopBarHUD>.Instance.news.Add(rn);
            }

            StartCoroutine(NewsIMage());
        }
    }

    /// <summary>
    /// True shows the placeholder and disables the five image slots, both buttons and the scroll
    /// rect. False reverses all of these.
    /// </summary>
    public void LoadingNews(bool condition)
    {
        m_defaultLoadingImage.SetActive(condition);
        m_boolScroll = !condition;
        newsImg[0].gameObject.SetActive(!condition);
        newsImg[1].gameObject.SetActive(!condition);
        newsImg[2].gameObject.SetActive(!condition);
        newsImg[3].gameObject.SetActive(!condition);
        newsImg[4].gameObject.SetActive(!condition);
        m_next.interactable = !condition;
        m_prev.interactable = !condition;
        m_newsScrollRect.enabled = !condition;
    }
}

/// <summary>
/// One news entry: the redirection token in name, the image address, and the sprite that Open
/// copies into the carousel.
/// </summary>
[System.Serializable]
public class RedirectionNews
{
    public string name;
    public string imageURL;
    public Sprite image;
}
