/*
 * Holds a classic slot pay table as rows of symbol sets with payouts, plus three wild multipliers.
 * It converts the table to and from MiniJSON text and finds the best-paying row for the symbols on
 * a line. The Table value is stored as a JSON string nested inside the outer object, so
 * JsonSerialize and JsonDeserialize must stay paired.
 */
using System.Collections.Generic;
using MiniJSON;

[System.Serializable] 
public class ClassicPayoutTable
{
    public List<ClassicSymbolPayout> Table = new List<ClassicSymbolPayout>();
    
    public long m_wild1Multiplier = 1;
    public long m_wild2Multiplier = 1;
    public long m_wild3Multiplier = 1;

    public static ClassicPayoutTable JsonDeserialize(string p_json)
    {
        ClassicPayoutTable payoutTable = new ClassicPayoutTable();

        Dictionary<string, object> JsonInfo = Json.Deserialize(p_json) as Dictionary<string, object>;
        // The "Table" value is itself a JSON string, so it is parsed a second time to get the row
        // list. A missing "Table", "wild1", "wild2" or "wild3" key throws.
        List<object> jsonTable = Json.Deserialize(JsonInfo["Table"].ToString()) as List<object>;
        for (int j = 0; j < jsonTable.Count; j++)
        {
            Dictionary<string, object> info = jsonTable[j] as Dictionary<string, object>;
            payoutTable.Table.Add(ClassicSymbolPayout.FromDictionary(info));
        }
        payoutTable.m_wild1Multiplier = long.Parse(JsonInfo["wild1"].ToString());
        payoutTable.m_wild2Multiplier = long.Parse(JsonInfo["wild2"].ToString());
        payoutTable.m_wild3Multiplier = long.Parse(JsonInfo["wild3"].ToString());
        return payoutTable;
    }

    public string JsonSerialize()
    {
        Dictionary<string, object> info = new Dictionary<string, object>();
        List<object> jsonTable = new List<object>();
        for (int j = 0; j < Table.Count; j++)
        {
            jsonTable.Add(Table[j].ConvertToDictionary());
        }
        // Serializing the rows to a string first produces the nested form that JsonDeserialize
        // parses twice.
        info["Table"] = MiniJSON.Json.Serialize(jsonTable);
        info["wild1"] = m_wild1Multiplier;
        info["wild2"] = m_wild2Multiplier;
        info["wild3"] = m_wild3Multiplier;
        return Json.Serialize(info);
    }

    /// <summary>
    /// A row counts when every given symbol is either in the row's list or is Wild1 or Wild2; Wild3
    /// gets no such pass here. Among the rows that count, the highest Payout wins and a tie keeps
    /// the earlier row, so rows paying 10 and 50 that both match return the 50 row. A row with an
    /// empty symbol list skips every check and counts for any input. With no match, a new empty
    /// payout is returned.
    /// </summary>
    public ClassicSymbolPayout GetPayout(ClassicSlotSymbol[] p_symbol)
    {
        ClassicSymbolPayout payout = new ClassicSymbolPayout();
        for (int i = 0; i < Table.Count; i++)
        {
            bool isSame = true;

            for (int k = 0; k < Table[i].Symbol.Count; k++)
            {
                bool match = true;
                for (int j = 0; j < p_symbol.Length; j++)
                {
                    if (!Table[i].Symbol.Contains(p_symbol[j]) && p_symbol[j] != ClassicSlotSymbol.Wild1 && p_symbol[j] != ClassicSlotSymbol.Wild2)
                    {
                        match = false;
                        break;
                    }
                }
                if (!match)
                {
                    isSame = false;
                    break;
                }
            }

            if (isSame)
            {
                if (payout.Payout < Table[i].Payout)
                    payout = Table[i];
            }
        }
        return payout;
    }

    public string ToString()
    {
        string str = string.Empty;
        for(int i = 0; i < Table.Count; i++)
        {
            for (int j = 0; j < Table[i].Symbol.Count; j++)
                str += Table[i].Symbol[j].ToString() + " ";
            str += Table[i].Payout + "\n";
        }
        return str;
    }
}
