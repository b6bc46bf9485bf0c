/// <summary>
/// None is 0, so a field of this type defaults to no challenge; Line is 5 and Chips is 6.
/// </summary>
public enum SlotsChallenges
{
    None,/**< Will not update to any challenges */
    Spin,/**< When the player spins a slot game machine then it will update to this challenge */

    Win,/**<   When the player spins and win any ammount of coins then it will update to this challenge */

    BigWin, /**<  Depends on the big win rule eg (Big:x3 , Mega: x10 , Epic:x25) */

    TotalChips, /**<   It shows the number of chips the player has */

    Line,/**<   Will only update to this challenge if the won coins was not multiplied by an expanded wild bonus */
    Chips /**<   It will update to this challenge when the number of coins was multiplied by an expanded wild bonus */
}
