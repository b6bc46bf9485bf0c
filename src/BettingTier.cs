/// <summary>
/// The slot machine's bet category, 0 to 2 as Profile.GetBetCategory() returns it (analytics call
/// them "Beginner", "High Limit" and "High Roller"). The server's jackpot rows name the tier, which
/// is parsed back into this enum.
/// </summary>
public enum BettingTier
{
    Beginner,
    HighLimit,
    HighRoller
}
