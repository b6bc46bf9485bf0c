/// <summary>
/// None is 0, so an unset field of this type updates no challenge.
/// </summary>
public enum BlackJackChallenges
{
    None /**< Will not update to any challenges */
}
