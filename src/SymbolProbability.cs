/*
 * Pairs a slot symbol with a float weight, serializable for the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class SymbolProbability {

	public SlotSymbol Symbol;
	public float Probabilty;

}
