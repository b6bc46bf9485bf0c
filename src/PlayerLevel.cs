/// <summary>
/// Player levels that send their own level-up event; each value is the level number itself,
/// compared with the player's level.
/// </summary>
public enum PlayerLevel
{
    Level_3 = 3,
    Level_5 = 5,
    Level_10 = 10,
    Level_50 = 50
}
