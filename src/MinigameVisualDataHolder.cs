/*
 * Asset holding a list of per-theme minigame texts and symbols, one MinigameVisualData entry per
 * theme.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;


public class MinigameVisualDataHolder : SerializedScriptableObject
{
	public List<MinigameVisualData> m_themeData;
}
[System.Serializable]
public class MinigameVisualData
{
	public string theme;
	public string firstSubtitle;
	public string secondSubtitle;
	public SlotSymbol[] initialSymbols;
	public SlotSymbol itemSymbol;
}
