/*
 * Runs a two-hour free-spin cooldown for a button. FreeSpin works out the remaining wait from the
 * player's claim and login times and starts a once-a-second DecreaseTime countdown that refreshes
 * the label and re-checks availability. A tap opens the free-spin overlay and asks the server for
 * the current time, and ServerTimeCallback stores that time as the new claim and restarts the
 * countdown at two hours. m_span is the shared state that every tick, check and availability query
 * reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DeltaDNA;
using FalconClient;
using UnityEngine;
using UnityEngine.UI;

public class FreeSpinButton : MonoBehaviour
{
    [SerializeField]
    private Text m_countdownText = null;

    [SerializeField]
    private GameObject m_activeParticles = null;

    [SerializeField]
    private GameObject m_activeFreeSpin = null;

    [SerializeField]
    private GameObject m_inactivePopupButton = null;

    private Button m_freeSpinButton = null;

    /// <summary>
    /// Remaining cooldown; zero or negative means a spin is available. It stays a zero TimeSpan
    /// until FreeSpin or ServerTimeCallback sets it, so IsSpinAvailable returns true before then.
    /// </summary>
    public TimeSpan m_span;

    private void Start()
    {
        // Cached here because CheckTime and OnTapFreeSpin toggle its interactable flag.
        m_freeSpinButton = GetComponent<Button>();
        m_inactivePopupButton.SetActive(true);
    }

    public void UpdateFreeSpin()
    {
        Debug.LogError("UpdateFreeSpin");
        StartCoroutine(FreeSpin());
    }

    private IEnumerator FreeSpin()
    {
        Debug.LogError(MonoManager<PlayerDataManager>.Instance.FreeSpinClaimed + " " + MonoManager<PlayerDataManager>.Instance.LastLoginDate);
        // Remaining wait is claim time plus two hours minus last login; a claim at 10:00 and
        // login at 10:01 gives 01:59:00, and a negative result unlocks at once.
        m_span = MonoManager<PlayerDataManager>.Instance.FreeSpinClaimed.AddHours(2) - MonoManager<PlayerDataManager>.Instance.LastLoginDate;
        // Stops any running DecreaseTime repetition so repeated UpdateFreeSpin calls do not stack
        // several countdowns.
        CancelInvoke();
        // The first delay is the span's Milliseconds component (0 to 999), read as milliseconds,
        // then it repeats every second.
        InvokeRepeating("DecreaseTime", m_span.Milliseconds / 1000f, 1);
        UpdateText();

        // Waits one frame before driving the main menu overlay.
        yield return null;
        BaseBundledOverlay<MainMenuOverlay>.Instance.OpenChecksLogin();
        BaseBundledOverlay<MainMenuOverlay>.Instance.UpdateAvatar(MonoManager<PlayerDataManager>.Instance.Avatar, true);
        BaseBundledOverlay<MainMenuOverlay>.Instance.UpdateUserUI();

        // On a first login, CheckTime(true) opens the free-spin overlay right away through
        // OnTapFreeSpin; on other logins the Facebook app-link handling runs instead.
        if (MonoManager<PlayerDataManager>.Instance.FirstLogin == true)
        {
            CheckTime(true);

        }
        else
        {
            BaseBundledOverlay<MainMenuOverlay>.Instance.FBApplink();
        }
    }

    /// <summary>
    /// Called once a second by InvokeRepeating. Nothing here stops the repetition at zero, so the
    /// span keeps falling below zero; CheckTime treats any such value as available.
    /// </summary>
    private void DecreaseTime()
    {
        m_span = m_span.Subtract(new TimeSpan(0, 0, 1));

        UpdateText();
        CheckTime();
    }

    /// <summary>
    /// Sets the button to available when the span is at or below zero and to locked otherwise. When
    /// p_isFirst is true it first flags the overlay's welcome mode and runs the tap flow, which
    /// resets the countdown.
    /// </summary>
    private void CheckTime(bool p_isFirst = false)
    {
        if (p_isFirst == true)
        {
            BaseBundledOverlay<FreeSpinOverlay>.Instance.m_openWelcome = true;
            OnTapFreeSpin();
        }

        if (m_span.TotalSeconds <= 0d)
        {
            m_inactivePopupButton.SetActive(false);
            m_freeSpinButton.interactable = true;
        }
        else
        {
            m_inactivePopupButton.SetActive(true);
            m_freeSpinButton.interactable = false;
            m_activeFreeSpin.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the Hours, Minutes and Seconds components as two-digit fields, so 1h59m05s reads
    /// "01:59:05". Any Days component is left out.
    /// </summary>
    private void UpdateText()
    {
        m_countdownText.text = m_span.Hours.ToString("D2") + ":" + m_span.Minutes.ToString("D2") + ":" + m_span.Seconds.ToString("D2");
    }

    public void OnTapFreeSpin()
    {
        // Locks the button before the server answers, so a second tap cannot start another claim
        // while the request is pending.
        CancelInvoke();
        m_inactivePopupButton.SetActive(true);
        m_freeSpinButton.interactable = false;
        m_activeFreeSpin.SetActive(false);

        BaseBundledOverlay<FreeSpinOverlay>.Instance.Open();

        // The claim time comes from the server clock rather than the device clock;
        // ServerTimeCallback receives the result.
        Falcon.Setting.LoadServerTime(ServerTimeCallback);
    }

    private void ServerTimeCallback(FalconCallbackReturn p_ret)
    {
        // Stays at the default DateTime if the response holds no items, and the tracking event
        // below still sends that value.
        DateTime dt = new DateTime();

        foreach (FalconCallbackReturn vRet in p_ret.GetItems())
        {
            // DateTime.Parse throws on a string it cannot read, which would skip the tracking
            // event.
            DateTime now = DateTime.Parse(vRet.Get<string>("now"));
            dt = now;
            MonoManager<PlayerDataManager>.Instance.FreeSpinClaimed = now;

            // After a claim the wait is two hours, as in FreeSpin.
            m_span = new TimeSpan(2, 0, 0);
            // The two-hour span has a Milliseconds component of 0, so the first tick comes with no
            // delay. After that it repeats every second.
            InvokeRepeating("DecreaseTime", m_span.Milliseconds, 1);
            UpdateText();
            CheckTime();
        }

        // Sent once per callback, after the loop, with the last parsed server time.
        var eventParams = new Dictionary<string, string>();
        eventParams.Add("Going", "FreeSpin");
        eventParams.Add("TIme Claimed", dt.ToString());

        AppsFlyer.trackRichEvent("Location: FreeSpin", eventParams);
    }

    public void InactiveButton()
    {
        BaseCanvas<FreeSpinCooldownOverlay>.Instance.Open();
    }

    /// <summary>
    /// Uses the same at-or-below-zero test as CheckTime.
    /// </summary>
    public bool IsSpinAvailable()
    {
        return m_span.TotalSeconds <= 0d;
    }
}
