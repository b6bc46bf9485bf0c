/// <summary>
/// The gem a Gem Search pick reveals: the four prize levels in order, then the special gem.
/// </summary>
public enum GemLevel
{
    One,
    Two,
    Three,
    Four,
    Special
}
