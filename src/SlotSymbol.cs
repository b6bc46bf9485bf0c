/// <summary>
/// Slot symbols stored as short, valued Diamond 0 through EmptyWild 17.
/// </summary>
public enum SlotSymbol : short
{
    Diamond,
    Seven,
    Star,
    Lemon,
    Apple,
    A,
    K,
    Q,
    J,
    Ten,
    Bonus,
    Wild,
    Scatter,
    Cumulative,
    Mega,
    Major,
    Minor,
    EmptyWild
}
