/// <summary>
/// The booster a bundle grants, parsed by name from the bundle's "boosterType" parameter: double
/// experience, diamonds or drops, or ALL of them (the gold VIP boost).
/// </summary>
public enum BoosterType
{
    EXP,
    DIAMOND,
    DROP,
    ALL
}
