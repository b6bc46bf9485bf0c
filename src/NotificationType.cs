/// <summary>
/// Kinds of notification, with Normal as the zero default.
/// </summary>
public enum NotificationType
{
    Normal,
    FreeCoins,
    FreeSpin,
    Returnee

}
