/*
 * Holds a weighted list of slot symbols plus a middle-blank probability, saves and loads it as
 * JSON through MiniJSON, and draws random symbols by cumulative weight. The "table" value is
 * itself a JSON string nested inside the outer object, so JsonSerialize serializes twice and
 * JsonDeserialize parses twice.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class ClassicProbabilityTable
{
	public float m_middleBlankProbability = 0.5f;
	public List<ClassicProbabilitySymbol> Table = new List<ClassicProbabilitySymbol>();

	public static ClassicProbabilityTable JsonDeserialize(string p_json)
	{
		ClassicProbabilityTable table=  new ClassicProbabilityTable();

		var dict = MiniJSON.Json.Deserialize(p_json) as Dictionary<string, object>;

		table. m_middleBlankProbability = float.Parse(dict["middleProb"].ToString());

		// Second parse, needed because "table" was stored as a serialized string rather than as a
		// list.
		var inner = MiniJSON.Json.Deserialize(dict["table"].ToString()) as List<object>;

		foreach(object o in inner)
		{
			Dictionary<string, object> innerDict = o as Dictionary<string, object>;
			table.Table.Add(ClassicProbabilitySymbol.FromDictionary(innerDict));
		}

		return table;
	}

	public string JsonSerialize()
	{
		Dictionary<string, object> jsonObject = new Dictionary<string, object> ();

		//------ Add Middle Prob
		jsonObject.Add ("middleProb", m_middleBlankProbability);

		List<object> inner = new List<object>();

		for (int i = 0; i < Table.Count; i++) {
			inner.Add(Table [i].ConvertToDictionary());
		}

		jsonObject.Add ("table", MiniJSON.Json.Serialize (inner));

		return MiniJSON.Json.Serialize (jsonObject);
	}

	public ClassicSlotSymbol GetRandomSymbol()
	{
		// The pick walks cumulative sums. With weights 0.2, 0.3 and 0.5 and r = 0.45, the total
		// first reaches r at 0.5 on the second entry, so that entry's symbol is returned.
		float r = UnityEngine.Random.Range (0f,1f);
		float total = 0.0f;

		for (int i = 0; i < Table.Count; i++) {
			total+= Table [i].Probability;

			if (r <= total) {
				return Table [i].Symbol;
			}
		}

		// This is reached when the weights sum below r, for example when they total under 1 or the
		// table is empty.
		return ClassicSlotSymbol.High0;
	}

	public float GetSymbolProbability(ClassicSlotSymbol p_symbol)
	{
		// The first matching entry's weight is returned, or 0 when the symbol is absent.
		if (this.Table.Exists (x=> x.Symbol == p_symbol))
			return this.Table.Find (x => x.Symbol == p_symbol).Probability;

		return 0;
	}

	public new string ToString()
	{
		string toString = string.Empty;
		toString += "MiddleBlankProbability: " + m_middleBlankProbability;
		for (int i = 0; i < Table.Count; i++) {
			toString += this.Table[i].Symbol.ToString() + " " + this.Table[i].Probability.ToString() + "\n";
		}

		return toString;
	}

	public ClassicSlotSymbol[] GetAllSymbols()
	{
		ClassicSlotSymbol[] symbols = new ClassicSlotSymbol[this.Table.Count];

		for (int i = 0; i < this.Table.Count; i++) {
			symbols [i] = this.Table [i].Symbol;
		}

		return symbols;
	}
}
