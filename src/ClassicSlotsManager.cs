/*
 * Loads classic slots tables from JSON text assets in Resources, chosen by a line number: the
 * payout table comes from Classic/ClassicPay plus that number, and the probability tables from
 * Classic/ClassicProb plus that number.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClassicSlotsManager : MonoManager<ClassicSlotsManager>
{


	public ClassicPayoutTable GetPayoutTable (int p_lineNumber)
	{
		TextAsset l_json = Resources.Load<TextAsset> ("Classic/ClassicPay" + p_lineNumber + string.Empty);
		Debug.LogError (l_json.text);
		return ClassicPayoutTable.JsonDeserialize (l_json.text);
	}

	public ClassicProbabilityTable[] GetProbabilityTable (int p_lineNumber)
	{
		TextAsset l_json = Resources.Load<TextAsset> ("Classic/ClassicProb" + p_lineNumber + string.Empty);
		Debug.LogError (l_json.text);
		// The root must be an object with a MainGame list; each entry is turned into a string and
		// parsed on its own, giving one table per entry in file order.
		Dictionary<string,object> l_tableDict = MiniJSON.Json.Deserialize (l_json.text) as Dictionary<string,object>;

		List<object> l_list = l_tableDict ["MainGame"] as List<object>;

		ClassicProbabilityTable[] l_table = new ClassicProbabilityTable[l_list.Count];
		for (int i = 0; i < l_list.Count; i++) {
			l_table [i] = ClassicProbabilityTable.JsonDeserialize (l_list [i].ToString ());
		}
		return l_table;
	}
}
