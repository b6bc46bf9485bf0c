/*
 * Wraps the Enhance SDK calls for rewarded video ads, the offerwall and a daily local
 * notification, and exposes the last-awakened instance through a static property. Rewarded ads run
 * as a pair of calls: OnShowRewardedAd stores the caller's success and fail callbacks, and the
 * SDK's grant or decline handlers call them back later. View and click counts are kept in memory
 * and sent to DeltaDNA each time an ad or offerwall is opened.
 */
using UnityEngine;

public class EnhanceManager : MonoBehaviour
{
    static EnhanceManager _instance;

    System.Action OnRewardedAdSuccess;
    System.Action OnRewardedAdFail;

    int offerwallClickCount;
    int viewAdCount;

    /// <summary>
    /// Starts false, so Awake always asks for permission; the permission callbacks then set it.
    /// </summary>
    bool _hasLocalNotificationPermission;

    public static EnhanceManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;

        if (!_hasLocalNotificationPermission)
        {
            Enhance.RequestLocalNotificationPermission(OnPermissionGranted, OnPermissionRefused);
        }
    }


    private void OnPermissionGranted()
    {
        _hasLocalNotificationPermission = true;
    }

    private void OnPermissionRefused()
    {
        _hasLocalNotificationPermission = false;
    }

    /// <summary>
    /// When no ad is ready this only logs and returns, so neither callback is ever called for that
    /// request.
    /// </summary>
    public void OnShowRewardedAd(System.Action OnSuccess, System.Action OnFail)
    {
        if (!Enhance.IsRewardedAdReady("NEUTRAL"))
        {
            Debug.Log("[ENHANCE VIDEO AD] NOT READY");
            return;
        }

        OnRewardedAdSuccess = OnSuccess;
        OnRewardedAdFail = OnFail;

        // The count is increased and reported before the ad is shown, so it counts attempts, not
        // completed views.
        viewAdCount++;
        MonoManager<DeltaDNAManager>.Instance.RewardedVideoAds(viewAdCount);

        // Both the second and third SDK callbacks go to OnRewardDeclined, so either one reaches
        // the caller's fail action.
        Enhance.ShowRewardedAd(OnRewardGranted, OnRewardDeclined, OnRewardDeclined);
    }

    private void OnRewardGranted(Enhance.RewardType rewardType, int rewardValue)
    {
        Debug.Log("[ENHANCE VIDEO AD] SUCCESS");
        if (OnRewardedAdSuccess != null)
            OnRewardedAdSuccess();
    }

    private void OnRewardDeclined()
    {
        Debug.Log("[ENHANCE VIDEO AD] FAIL");
        if (OnRewardedAdFail != null)
            OnRewardedAdFail();
    }

    public void OnShowOfferwall()
    {
        if (!Enhance.IsOfferwallReady()) return;

        offerwallClickCount++;
        MonoManager<DeltaDNAManager>.Instance.OfferwallTracking(offerwallClickCount);

        Enhance.ShowOfferwall();
    }

    /// <summary>
    /// Credits the offerwall amount as coins, refreshes the HUD total and plays a five-coin spawn
    /// effect from the free-coin position.
    /// </summary>
    private void onCurrencyReceived(int amount)
    {
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(System.Convert.ToUInt64(amount), "Offerwall Coin Reward");

        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
        BaseCanvas<TopBarHUD>.Instance.SpawnCoins((Vector2)BaseCanvas<TopBarHUD>.Instance.freeCoinPositionHolder.transform.position, 5, null, 2f);
    }

    /// <summary>
    /// Does nothing until permission has been granted; 86400 seconds schedules the reminder one day
    /// ahead.
    /// </summary>
    public void OnEnableLocalNotification()
    {
        if (!_hasLocalNotificationPermission) return;

        Enhance.EnableLocalNotification("Glamour Casino", "Your Daily Spin is Ready!", 86400);
    }

    public void OnDisableLocalNotification()
    {
        Enhance.DisableLocalNotification();
    }
}
