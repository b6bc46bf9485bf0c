/// <summary>
/// Shareable events: jackpot tiers, big wins, minigames and free spins, then poker hands from
/// RoyalFlush at 6 to FourFiveKing at 19.
/// </summary>
public enum ShareType
{
    MegaJackpot,
    MajorJackpot,
    MinorJackpot,
    BigWin,
    Minigame,
    FreeSpin,
    RoyalFlush,
    StraightFlush,
    FourOfAKind,
    FullHouse,
    Flush,
    Straight,
    FourDeuces,
    WildRoyalFlush,
    FiveOfAKind,
    FourAcesTwoFour,
    FourTwoFourAce,
    FourAces,
    FourTwoFours,
    FourFiveKing,
}
