/// <summary>
/// Quest goals: spins, won rounds, won coins, plays, bonuses and free spins.
/// </summary>
public enum QuestType
{
    spin,
    winRounds,
    winCoins,
    play,
    bonus,
    freespin
}
