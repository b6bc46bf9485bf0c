/*
 * Runs a three-slot news carousel driven by a Scrollbar value: 0.5 is rest, and values toward 0 or
 * 1 slide the stories toward the previous or next one. Start centres the bar and schedules Next
 * after three seconds. Next or Previous tweens the value to an end with iTween, which calls
 * UpdateScroll on each update and EndUpdateScroll at the end. EndUpdateScroll steps m_currentNews
 * with wrap-around, ticks the matching toggle, recentres the bar and schedules Next again, so the
 * carousel advances in a loop. ScrollNews places the left, middle and right stories from the bar's
 * value, and Link routes a tap to a destination.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotsScrollButton : MonoBehaviour
{
    [HeaderAttribute("Scroll Functionality")]
    [SerializeField] private RectTransform[] m_news = null;
    /// <summary>
    /// Left, middle and right anchors; ScrollNews reads indices 0 to 2.
    /// </summary>
    [SerializeField] private RectTransform[] m_points = null;
    [SerializeField] private Toggle[] m_toggles = null;
    [SerializeField] private Scrollbar m_scroll = null;
    [SerializeField] private Image[] newsImg = new Image[3];
    /// <summary>
    /// Index of the story in the middle slot; EndUpdateScroll keeps it within 0 to 2.
    /// </summary>
    private int m_currentNews;

    private bool m_isAnimating;

    private bool m_goingRight;

    private bool isAllNewsOn;

    private float m_division = 1;

    private float m_duration = 0.3f;

    public float m_speed = 2;

    // Use this for initialization
    void Start()
    {
        // Centring the bar makes slMul zero in ScrollNews, so story 0 rests exactly on the middle
        // anchor.
        m_scroll.value = 0.5f;
        m_currentNews = 0;
        m_toggles[m_currentNews].isOn = true;
        Debug.LogError("START SCROLLING");
        // Invoke calls Next by name after three seconds, which starts the automatic cycle.
        Invoke ("Next", 3.0f);
    }

    public void ImportImage()
    {
        // Sprites are copied index for index, so MainMenuOverlay's news list needs at least as
        // many entries as newsImg.
        for(int i = 0; i < newsImg.Length; i++)
        {
            newsImg[i].sprite = MainMenuOverlay.Instance.news[i].image;
        }
    }

    public void OnChangeScroll(Vector2 value)
    {

    }

    private void UpdateScroll(float p_value)
    {
        m_scroll.value = p_value;
    }

    public void EndUpdateScroll()
    {
        // The side the bar ended on decides the step; a value inside 0.499 to 0.501 keeps the
        // previous direction.
        if (m_scroll.value <= 0.499f)
        {
            m_goingRight = true;
        }
        else if (m_scroll.value >= 0.501f)
        {
            m_goingRight = false;
        }

        // Going right brings in the previous story, so the index drops; from 0 it wraps to 2, and
        // going left from 2 wraps to 0.
        if (m_goingRight)
        {
            if (m_currentNews > 0)
            {
                m_currentNews--;
            }
            else
            {
                m_currentNews = 2;
            }
        }
        else
        {
            if (m_currentNews < 2)
            {
                m_currentNews++;
            }
            else
            {
                m_currentNews = 0;
            }
        }

        m_toggles[m_currentNews].isOn = true;
        // Recentring puts the new current story on the middle anchor with no offset, and the
        // queued Next restarts the three-second cycle.
        m_scroll.value = 0.5f;
        m_isAnimating = false;
        Invoke ("Next", 3.0f);
    }

    public void ScrollNews()
    {
        if (m_isAnimating)
        {
            return;
        }

        // Neighbours wrap around the list: with three stories and current 0, left is 2 and right
        // is 1.
        int l_left = m_currentNews - 1;
        int l_middle = m_currentNews;
        int l_right = (m_currentNews + 1) % m_news.Length;

        if (l_left < 0)
        {
            l_left = m_news.Length + l_left;
        }

        // slMul turns the bar into an offset factor: 0.5 gives 0, 0 gives 1, 1 gives -1. At 1 the
        // left story reaches the middle anchor and the middle story the right anchor; at -1 the
        // right story reaches the middle anchor.
        float slMul = (0.5f - m_scroll.value) * 2;

        m_news[l_left].position = m_points[0].position + (m_points[1].position - m_points[0].position) * slMul;
        m_news[l_middle].position = m_points[1].position + (m_points[2].position - m_points[1].position) * slMul;
        m_news[l_right].position = m_points[2].position + (m_points[2].position - m_points[1].position) * slMul;
    }

    private void AnimateScroll()
    {
        // Going right tweens the bar to 0, otherwise to 1; with the "speed" key iTween takes
        // longer for a longer distance.
        float l_to = 1;

        if (m_goingRight)
        {
            l_to = 0;
        }

        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from",
                m_scroll.value,
                "to",
                l_to,
                "speed",
                m_speed,
                "onupdate",
                "UpdateScroll",
                "oncomplete",
                "EndUpdateScroll",
                "easetype",
                iTween.EaseType.easeInOutSine
            )
        );
    }

    public void Previous()
    {
        // Runs without the centre check that Next applies.
        m_goingRight = true;
        AnimateScroll();
    }

    public void Next()
    {
        // Acts only while the bar rests near its centre, so an automatic call during a drag or a
        // running tween is skipped; CancelInvoke drops any other queued Next.
        if (m_scroll.value >= 0.48f && m_scroll.value <= 0.51f)
        {
            CancelInvoke();
            m_goingRight = false;
            AnimateScroll();
        }
    }

    private void DisableOtherNews()
    {
        // Hides every story, then shows only the current one, recording the state in isAllNewsOn.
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
        // With the "default" setting, indices map to fixed screens: 0 and 1 open slots, 2 the
        // shop, 3 an external store page, 4 MainMenuOverlay's OnClickSushiNews; other indices do
        // nothing.
        if (RemoteSettingsManager.SideLink.Equals("default"))
        {
            switch (index)
            {
                case 0:
                    MainMenuOverlay.Instance.OnClickSlots();
                    break;
                case 1:
                    MainMenuOverlay.Instance.OnClickSlots();
                    break;
                case 2:
                    ShopOverlay.Instance.Open();
                    break;
                case 3:
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.meldazo.glamourcasinohd");
                    break;
                case 4:
                    MainMenuOverlay.Instance.OnClickSushiNews();
                    break;
            }
        }
        else
        {
            // Otherwise the setting is an underscore-separated list and index picks a part, so
            // "a_b_c" with index 1 passes "b"; index must be below the number of parts.
            string[] links = RemoteSettingsManager.SideLink.Split('_');
            NewsOverlay.Instance.GetCorrespondingLink(links[index]);
        }
    }
}
