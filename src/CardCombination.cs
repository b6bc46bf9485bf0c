/// <summary>
/// Video poker hand results, in the order of Constants.cardCombinationTitles so a value indexes its
/// title; None, last, is a hand that pays nothing.
/// </summary>
public enum CardCombination
{
    JacksOrBetter,
    TwoPairs,
    ThreeOfAKind,
    Straight,
    Flush,
    FullHouse,
    FourOfAKind,
    FourFiveToKings,
    FourTwoToTen,
    FourTwosThreesFours,
    FourTwoThreeFourWithAce,
    FourJacksQueensKings,
    FourAces,
    FourAcesWithTwoToFour,
    StraightFlush,
    FiveOfAKind,
    WildRoyalFlush,
    FourDeuces,
    RoyalFlush,
    None
}
