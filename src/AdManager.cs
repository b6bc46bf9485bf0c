using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rewarded video ads through Enhance. Each game mode may take one rewarded ad per session; the
/// static events tell the screen that asked whether the ad was watched to the end.
/// </summary>
public class AdManager : MonoManager<AdManager>
{
    #region Events
    /// <summary>
    /// Raised when a rewarded ad was watched and its reward granted.
    /// </summary>
    public static event Action OnRewardedAdSuccess;

    /// <summary>
    /// Raised when a rewarded ad was declined, unavailable or not shown.
    /// </summary>
    public static event Action OnRewardedAdFail;
    #endregion

    private const string PLACEMENT = "NEUTRAL";

    private Dictionary<GameMode, int> m_rewardedAds = new Dictionary<GameMode, int>();
    private Action m_onRewardGranted;
    private int m_viewAdCount;

    #region Availability
    public bool AdAvailable()
    {
        return Enhance.IsRewardedAdReady(PLACEMENT);
    }

    /// <summary>
    /// True once the game mode has taken its rewarded ad this session.
    /// </summary>
    public bool RewardedAdClicked(GameMode p_mode)
    {
        int value;
        return m_rewardedAds.TryGetValue(p_mode, out value) && value > 0;
    }

    /// <summary>
    /// Records the game mode's rewarded ad state (1 taken, 0 available again).
    /// </summary>
    public void SetRewardedAd(GameMode p_mode, int p_value)
    {
        m_rewardedAds[p_mode] = p_value;
    }

    /// <summary>
    /// Makes the rewarded ad available again in every game mode (a new session).
    /// </summary>
    public void RewardedAdClear()
    {
        m_rewardedAds.Clear();
    }
    #endregion

    #region Showing
    /// <summary>
    /// Shows a rewarded ad. When it completes OnRewardedAdSuccess is raised (and p_onRewardGranted
    /// called); when it is declined or no ad is ready, OnRewardedAdFail.
    /// </summary>
    public void RequestRewardedAd(Action p_onRewardGranted = null)
    {
        if (!AdAvailable())
        {
            RewardDeclined();
            return;
        }

        m_onRewardGranted = p_onRewardGranted;
        m_viewAdCount++;
        MonoManager<DeltaDNAManager>.Instance.RewardedVideoAds(m_viewAdCount);

        Enhance.ShowRewardedAd(RewardGranted, RewardDeclined, RewardDeclined);
    }

    private void RewardGranted(Enhance.RewardType p_rewardType, int p_rewardValue)
    {
        Action onRewardGranted = m_onRewardGranted;
        m_onRewardGranted = null;

        if (onRewardGranted != null)
        {
            onRewardGranted();
        }
        if (OnRewardedAdSuccess != null)
        {
            OnRewardedAdSuccess();
        }
    }

    private void RewardDeclined()
    {
        m_onRewardGranted = null;

        if (OnRewardedAdFail != null)
        {
            OnRewardedAdFail();
        }
    }
    #endregion
}
