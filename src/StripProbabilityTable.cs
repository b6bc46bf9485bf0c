using System;

/// <summary>
/// One reel's symbol strip. A spin starts at a random index and shows the next three symbols, so
/// each symbol's chance is its share of the strip.
/// </summary>
[Serializable]
public class StripProbabilityTable
{
    public SlotSymbol[] Table = new SlotSymbol[0];
}
