/// <summary>
/// The symbols of the classic (three-reel) slots; Blank is 0, so an unset cell shows nothing.
/// Payout tables store them by name.
/// </summary>
public enum ClassicSlotSymbol
{
    Blank,
    Low0,
    Low1,
    Low2,
    High0,
    High1,
    High2,
    High3,
    Seven,
    Jackpot,
    Wild1,
    Wild2,
    Wild3
}
