/// <summary>
/// VIP tiers BRONZE, SILVER and GOLD, valued 0 to 2.
/// </summary>
public enum VIPType
{
    BRONZE,
    SILVER,
    GOLD
}
