using System;
using System.Collections.Generic;

/// <summary>
/// Line payouts of a five-reel machine, one row per paying symbol, saved in the machine's data
/// asset.
/// </summary>
[Serializable]
public class PayoutTable
{
    public List<SymbolPayout> Table = new List<SymbolPayout>();

    /// <summary>
    /// The row of p_symbol. A symbol without a row (bonus, scatter, jackpot symbols) gets an empty
    /// row, so every count pays 0.
    /// </summary>
    public SymbolPayout GetPayout(SlotSymbol p_symbol)
    {
        for (int i = 0; i < Table.Count; i++)
        {
            if (Table[i].Symbol == p_symbol)
            {
                return Table[i];
            }
        }

        return new SymbolPayout { Symbol = p_symbol };
    }
}
