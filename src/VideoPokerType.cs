/// <summary>
/// Video poker variants: JacksOrBetter 0, DeucesWild 1, TripleDouble 2.
/// </summary>
public enum VideoPokerType
{
    JacksOrBetter,
    DeucesWild,
    TripleDouble

}
