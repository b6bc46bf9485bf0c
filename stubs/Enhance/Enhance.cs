// Stand-in for the Enhance ads SDK: a rewarded ad is always ready and, when shown, grants its reward
// at once (one ITEM); the offerwall is always ready and shows nothing; notification permission is
// granted at once and local notifications are not scheduled.
using System;

public static class Enhance
{
    public enum RewardType
    {
        ITEM,
        COINS
    }

    public static void RequestLocalNotificationPermission(Action p_onGranted, Action p_onRefused)
    {
        if (p_onGranted != null) p_onGranted();
    }

    public static void EnableLocalNotification(string p_title, string p_message, int p_delaySeconds) { }
    public static void DisableLocalNotification() { }

    public static bool IsRewardedAdReady(string p_placement) { return true; }

    public static void ShowRewardedAd(Action<RewardType, int> p_onRewardGranted, Action p_onRewardDeclined, Action p_onRewardUnavailable)
    {
        if (p_onRewardGranted != null) p_onRewardGranted(RewardType.ITEM, 1);
    }

    public static bool IsOfferwallReady() { return true; }
    public static void ShowOfferwall() { }
}
