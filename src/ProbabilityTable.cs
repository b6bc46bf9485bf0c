using System;
using System.Collections.Generic;

/// <summary>
/// One reel's weighted symbols. Weights need not add up to 1: a draw is taken over their sum.
/// </summary>
[Serializable]
public class ProbabilityTable
{
    public List<SymbolProbability> Table = new List<SymbolProbability>();

    /// <summary>
    /// Walks the table adding weights until the running sum passes the draw. With weights 0.2, 0.3
    /// and 0.5 a draw of 0.45 returns the second symbol.
    /// </summary>
    public SlotSymbol GetRandomSymbol()
    {
        float total = 0f;
        for (int i = 0; i < Table.Count; i++)
        {
            total += Table[i].Probabilty;
        }

        float draw = UnityEngine.Random.Range(0f, total);
        float sum = 0f;
        for (int i = 0; i < Table.Count; i++)
        {
            sum += Table[i].Probabilty;
            if (draw < sum)
            {
                return Table[i].Symbol;
            }
        }

        // A draw equal to the total lands past the last entry; it belongs to the last symbol.
        return Table[Table.Count - 1].Symbol;
    }
}
