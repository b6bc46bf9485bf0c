/// <summary>
/// None is 0, so an unset field updates no video poker challenge.
/// </summary>
public enum VideoPokerChallenges
{
    None,/**<   Will not update to any challenges */

    Jack,//!< Got 4 Jack with the card sign
    TwoPair,//!< Got 2 pairs with the card sign
    ThreeOfKind,//!< Got 3 ofKind with the card sign
    Straight,//!<   Got straight with the card sign

    TotalChips//!<  It shows the number of chips the player has even when lost the bet
}
