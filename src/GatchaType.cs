/// <summary>
/// The briefcase kinds, 0 to 2: the value indexes GachaOverlay's boxes and GachaConfirmOverlay's
/// panels, equals VIPType's number (PlayerVipManager casts one to the other), and IAPBundleManager
/// casts 0, 1, 2 from "BRONZE", "SILVER", "GOLD".
/// </summary>
public enum GatchaType
{
    BRONZE,
    SILVER,
    GOLD
}
