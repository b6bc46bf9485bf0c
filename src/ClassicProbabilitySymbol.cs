/*
 * Converts one weighted symbol entry to and from a string-keyed dictionary for JSON, storing the
 * enum by name under "SlotSymbol".
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ClassicProbabilitySymbol
{
	public float Probability ;
	public ClassicSlotSymbol Symbol;
	
    public Dictionary<string, object> ConvertToDictionary()
    {
        return new Dictionary<string, object> () {
                { "Probability", Probability },
                { "SlotSymbol", Symbol.ToString() },
            };
    }

    /// <summary>
    /// Both keys must be present, and each value is read through ToString, so a stored number and a
    /// numeric string parse the same way.
    /// </summary>
    public static ClassicProbabilitySymbol FromDictionary(Dictionary<string, object> p_dict)
    {
        return new ClassicProbabilitySymbol()
        {
			Probability = float.Parse(p_dict["Probability"].ToString()),
			Symbol = (ClassicSlotSymbol) System.Enum.Parse(typeof(ClassicSlotSymbol), p_dict["SlotSymbol"].ToString())
        };
    }
}
