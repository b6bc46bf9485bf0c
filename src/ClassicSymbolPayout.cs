/*
 * Pairs a list of slot symbols with a long payout and converts the pair to and from a MiniJSON
 * dictionary, keeping the symbol list as a nested JSON string under the SlotSymbol key.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ClassicSymbolPayout
{
    public List<ClassicSlotSymbol> Symbol;
	public long Payout;

    public Dictionary<string, object> ConvertToDictionary()
    {
        return new Dictionary<string, object>
        {
			{"Payout",Payout},
			{"SlotSymbol",MiniJSON.Json.Serialize(Symbol)}
		};
    }

    public static ClassicSymbolPayout FromDictionary(Dictionary<string,object> p_dict)
    {
        ClassicSymbolPayout l_payout = new ClassicSymbolPayout();
        l_payout.Payout = long.Parse (p_dict ["Payout"].ToString());
        List<object> l_symbolList = MiniJSON.Json.Deserialize (p_dict ["SlotSymbol"].ToString ()) as List<object>;
        l_payout.Symbol = new List<ClassicSlotSymbol> ();
        for (int i = 0; i < l_symbolList.Count; i++) {
			// Symbol names go through Enum.Parse, so a name that is not in ClassicSlotSymbol
			// throws.
			l_payout.Symbol.Add ((ClassicSlotSymbol)Enum.Parse (typeof(ClassicSlotSymbol), l_symbolList [i].ToString ()));
		}
        return l_payout;
    }
}
