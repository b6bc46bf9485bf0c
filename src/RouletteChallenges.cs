/// <summary>
/// None is 0, so an unset field of this type updates no challenge.
/// </summary>
public enum RouletteChallenges
{
    None, /**< Will not update to any challenges */
    Red, /**< Red outcome has been achieved or loss */
    Black, /**< Black outcome has been achieved or loss */
    BetWin, /**< Will only update to this outcome when won your bet */
    TotalChips /**< Will always update even when lost the bet */
}
