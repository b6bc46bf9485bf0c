/// <summary>
/// Normal is last at 6, so the default value is ProgressiveJackpot, not Normal.
/// </summary>
public enum ThemeType
{
    ProgressiveJackpot,
    Cumulative,
    ExpandedWild,
    WildConverter,
    WildMultiplier,
    StickyWild,
    Normal
}
