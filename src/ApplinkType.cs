/// <summary>
/// What an app link turned out to be. REWARD is the same value as ApplinkReward: MainMenuOverlay
/// pays the coins of a link reward under that name, while Applinking hands the result over as
/// ApplinkReward.
/// </summary>
public enum ApplinkType
{
    ApplinkReward,
    InstallReward,
    Redirection,
    RECEIVED,
    EXPIRED,
    FAIL,
    REWARD = ApplinkReward
}
