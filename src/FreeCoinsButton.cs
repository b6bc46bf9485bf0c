using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's free coins button: counts down from the last claim and, once the wait is over,
/// lets the player collect the free coins (scaled by the shop tier).
/// </summary>
public class FreeCoinsButton : MonoBehaviour
{
    [SerializeField] private Button m_button;
    [SerializeField] private Text m_countdownText;
    [SerializeField] private GameObject m_readyObject;

    /// <summary>
    /// Coins per claim at shop tier 1.
    /// </summary>
    private const ulong FREE_COINS = 100000;
    private static readonly TimeSpan COOLDOWN = TimeSpan.FromHours(1);
    private static readonly TimeSpan ONE_SECOND = TimeSpan.FromSeconds(1);

    private TimeSpan m_span;

    /// <summary>
    /// Restarts the countdown from the last claim saved for the player.
    /// </summary>
    public void UpdateFreeCoins()
    {
        m_span = MonoManager<PlayerDataManager>.Instance.FreeCoinLobbyClaimed + COOLDOWN - DateTime.Now;

        CancelInvoke("DecreaseTime");
        if (m_span.TotalSeconds > 0)
        {
            InvokeRepeating("DecreaseTime", 1f, 1f);
        }
        UpdateState();
    }

    private void DecreaseTime()
    {
        m_span = m_span.Subtract(ONE_SECOND);
        if (m_span.TotalSeconds <= 0)
        {
            CancelInvoke("DecreaseTime");
        }
        UpdateState();
    }

    private void UpdateState()
    {
        bool isReady = m_span.TotalSeconds <= 0;

        m_button.interactable = isReady;
        m_readyObject.SetActive(isReady);
        m_countdownText.text = isReady ? "COLLECT" : m_span.Hours.ToString("D2") + ":" + m_span.Minutes.ToString("D2") + ":" + m_span.Seconds.ToString("D2");
    }

    public void OnTapFreeCoins()
    {
        if (m_span.TotalSeconds > 0)
        {
            return;
        }

        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        MonoManager<PlayerDataManager>.Instance.FreeCoinLobbyClaimed = DateTime.Now;
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(FREE_COINS * (ulong)IAPManager.GetTier(), "Lobby Free Coins");
        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
        BaseCanvas<TopBarHUD>.Instance.SpawnCoins(transform.position, 10);

        UpdateFreeCoins();
    }
}
