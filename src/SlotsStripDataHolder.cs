/*
 * Asset holding one level's reel strips for main and free games, paylines, symbols, minigame data
 * and free-spin rewards.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System.Collections.Generic;

public class SlotsStripDataHolder : SerializedScriptableObject
{
    public int m_level;

    public PayoutTable m_payoutTable;

    [TabGroup("Main Game")]
    [ListDrawerSettings(NumberOfItemsPerPage = 1)]
    public StripProbabilityTable[] m_mainSymbolStrip;

    [TabGroup("Free Game")]
    [ListDrawerSettings(NumberOfItemsPerPage = 1)]
    public StripProbabilityTable[] m_freeSymbolStrip;

    /// <summary>
    /// Rows are line numbers and columns hold target indices 0 to 2, as the table drawer titles
    /// show.
    /// </summary>
    [TableMatrix(HorizontalTitle = "TargetIndex (0,1,2)", VerticalTitle = "Line Number")]
    public int[,] m_paylines;

    public List<SlotSymbol> m_slotSymbols;

    public MinigameData m_minigameData;

    public List<int> m_freeSpinRewards;
}
