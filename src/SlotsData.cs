using System.Collections.Generic;

/// <summary>
/// One theme's slot settings from the server: the weighted symbols of each reel, the theme's
/// feature type, and the feature's extra data (the wild multiplier table for WildMultiplier).
/// </summary>
public class SlotsData
{
    private readonly ProbabilityTable[] m_probabilityTables;
    private readonly ThemeType m_themeType;
    private readonly string m_extraData;

    /// <summary>
    /// p_symbolTargets holds one list per reel, reel 1 first.
    /// </summary>
    public SlotsData(List<SymbolProbability>[] p_symbolTargets, ThemeType p_themeType, string p_extraData)
    {
        m_probabilityTables = new ProbabilityTable[p_symbolTargets.Length];
        for (int i = 0; i < p_symbolTargets.Length; i++)
        {
            m_probabilityTables[i] = new ProbabilityTable { Table = p_symbolTargets[i] };
        }

        m_themeType = p_themeType;
        m_extraData = p_extraData;
    }

    /// <summary>
    /// The reels' weighted symbols, reel 1 at index 0.
    /// </summary>
    public ProbabilityTable[] ProbabilityTables
    {
        get { return m_probabilityTables; }
    }

    public ThemeType SlotsThemeType
    {
        get { return m_themeType; }
    }

    /// <summary>
    /// Empty for every theme type but WildMultiplier.
    /// </summary>
    public string ExtraData
    {
        get { return m_extraData; }
    }
}
