using System;

/// <summary>
/// One row of a five-reel payout table: what a line of 2, 3, 4 or 5 of Symbol pays, in units of
/// the bet per line.
/// </summary>
[Serializable]
public class SymbolPayout
{
    public SlotSymbol Symbol;
    public int Payout2;
    public int Payout3;
    public int Payout4;
    public int Payout5;
}
