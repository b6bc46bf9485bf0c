/// <summary>
/// What a daily challenge pays: chips or VIP points. The names are lower case as the challenge
/// data spells them.
/// </summary>
public enum DailyRewardType
{
    chips,
    vip
}
