/// <summary>
/// How many coins TopBarHUD.SpawnCoins flies for a reward.
/// </summary>
public static class SpawnAmount
{
    /// <summary>A bingo win's coins, as many as the other games' wins fly.</summary>
    public const int BINGO_GAME_PLAYOVER = 10;
}
