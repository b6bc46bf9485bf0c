using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// VIP prompts, both queued as welcome screens: the daily reward of a running membership (the day
/// of the 7-day membership and the coins of the day, granted on collect) and the notice that a
/// membership has ended. Closing either moves the welcome queue on.
/// </summary>
public class PromptVIPOverlay : BaseOverlay<PromptVIPOverlay>
{
    #region Fields
    [SerializeField] private Text m_txtTitle;
    [SerializeField] private Text m_txtVIPType;
    [SerializeField] private Text m_txtCoins;
    [SerializeField] private Text m_txtDay;
    [SerializeField] private GameObject m_rewardPanel;
    [SerializeField] private GameObject m_expirePanel;
    [SerializeField] private Button m_collectButton;

    private ulong m_coinReward;
    private Action m_callback;

    /// <summary>
    /// Set from Close until the fade-out ends, so the welcome queue moves on once.
    /// </summary>
    private bool m_isClosing;
    #endregion

    #region Public methods
    /// <summary>
    /// Daily reward prompt. p_callback runs after the coins are collected; the collect button
    /// turns on after p_delay seconds (at once for 0).
    /// </summary>
    public void Open(string p_title, VIPType p_vipType, ulong p_coinReward, int p_day, Action p_callback, float p_delay)
    {
        m_coinReward = p_coinReward;
        m_callback = p_callback;

        m_txtTitle.text = p_title;
        m_txtVIPType.text = p_vipType.ToString() + " VIP";
        m_txtCoins.text = p_coinReward.ToString("N0");
        m_txtDay.text = "Day " + p_day;
        m_rewardPanel.SetActive(true);
        m_expirePanel.SetActive(false);
        m_isClosing = false;

        Show();
        m_collectButton.interactable = p_delay <= 0f;
        if (p_delay > 0f)
        {
            StartCoroutine(EnableCollectAfter(p_delay));
        }
    }

    /// <summary>
    /// Notice that the p_vipType membership has ended; p_renewCallback runs when the player taps
    /// renew.
    /// </summary>
    public void OpenExpire(VIPType p_vipType, Action p_renewCallback)
    {
        m_coinReward = 0;
        m_callback = p_renewCallback;

        m_txtTitle.text = "VIP Expired";
        m_txtVIPType.text = p_vipType.ToString() + " VIP";
        m_rewardPanel.SetActive(false);
        m_expirePanel.SetActive(true);
        m_isClosing = false;

        Show();
    }

    /// <summary>
    /// Grants the day's coins, closes, then runs the reward callback.
    /// </summary>
    public void OnClickCollect()
    {
        if (m_isClosing)
        {
            return;
        }
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(m_coinReward, "VIP Daily Reward");
        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
        RunCallbackAndClose();
    }

    public void OnClickRenew()
    {
        if (m_isClosing)
        {
            return;
        }
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        RunCallbackAndClose();
    }

    /// <summary>
    /// On the daily reward prompt closing collects, so the day's coins are never lost; on the
    /// expiry notice it closes without renewing.
    /// </summary>
    public void OnClickClose()
    {
        if (m_rewardPanel.activeSelf)
        {
            OnClickCollect();
            return;
        }
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_callback = null;
        Close();
    }

    public override void Close()
    {
        if (!gameObject.activeInHierarchy || m_isClosing)
        {
            return;
        }
        m_isClosing = true;
        base.Close();
        NonMonoManager<WelcomeScreenManager>.Instance.Dequeue();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Opens, or when the next welcome screen comes while this one fades out, fades back in so it
    /// stays up.
    /// </summary>
    private void Show()
    {
        if (gameObject.activeInHierarchy)
        {
            FadeIn();
        }
        else
        {
            base.Open();
        }
    }

    private void RunCallbackAndClose()
    {
        Action callback = m_callback;
        m_callback = null;
        Close();
        if (callback != null)
        {
            callback();
        }
    }

    private IEnumerator EnableCollectAfter(float p_delay)
    {
        yield return new WaitForSeconds(p_delay);
        m_collectButton.interactable = true;
    }
    #endregion
}
