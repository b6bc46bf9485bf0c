/*
 * Fetches per-theme slot settings from the remote "slots" settings category, turns each item's
 * five reel probability lists into a SlotsData, and keeps them by theme. It also answers theme
 * questions: unlock levels, ordering, names, and whether a theme has been opened. LoadData must
 * have run and its callback must have succeeded before GetData is called, because GetData only
 * reads the dictionary the callback fills. Unlock levels come from a three-row table indexed by a
 * position the ThemesOverlay supplies. First-opened state lives in PlayerDataManager's
 * FirstSpinSlots list rather than in this class.
 */
using FalconClient;
using MiniJSON;
using System;
using System.Collections.Generic;
using System.Globalization;
public class SlotsDataManager : NonMonoManager<SlotsDataManager>
{
    const string SLOTS_FIRST_OPENED_TAG = "SlotsFirstOpened";
    const string SLOTS_POPUP_SHOWN_TAG = "SlotsPopupShown";
    const string SLOTS_POPUP_INDEX_TAG = "SlotsPopupIndex";


    /// <summary>
    /// Filled only by SlotsDataCallback; each theme keeps the first entry it received.
    /// </summary>
    Dictionary<Themes, SlotsData> m_slotsData = new Dictionary<Themes, SlotsData>();

    /// <summary>
    /// Rows are categories 0 to 2 and columns are 28 theme positions, so GetLevelRequirement(…, 1)
    /// at position 0 yields 32.
    /// </summary>
    int[,] m_unlockValues =
    {
        {6, 4, 1, 1, 8, 1, 9, 1, 1, 10, 1, 3, 5, 2, 7, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23}, //BEGINNER    
        {32, 28, 18, 16, 36, 20, 38, 22, 12, 40, 14, 26, 30, 24, 34, 42, 44, 46, 48, 50, 52, 54, 56, 58, 60, 62, 64, 66}, //HIGH LIMIT 

        {130, 110, 60, 50, 150, 70, 160, 80, 30, 170, 40, 100, 120, 90, 140, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 280, 290, 300} //HIGH ROLLER
    };

    int[] m_beginnerLevelReq =
    { 6, 4, 0, 0, 8, 0, 9, 0, 0, 10, 0, 3, 5, 2, 7, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23};

    int[] m_highLimitLevelReq =
    { 32, 28, 18, 16, 36, 20, 38, 22, 12, 40, 14, 26, 30, 24, 34, 42, 44, 46, 48, 50, 52, 54, 56, 58, 60, 62, 64, 66};

    int[] m_highRollerLevelReq =
    { 130, 110, 60, 50, 150, 70, 160, 80, 30, 170, 40, 100, 120, 90, 140, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 280, 290, 300};
                                                   

    /// <summary>
    /// The request returns straight away; the data is stored later, when Falcon invokes
    /// SlotsDataCallback.
    /// </summary>
    public void LoadData()
    {
        Falcon.Setting.LoadByCategory("slots", SlotsDataCallback);
    }

    void SlotsDataCallback(FalconCallbackReturn p_callback)
    {
        // When the request fails, nothing is stored and only an error is logged, so GetData will
        // later throw for every theme.
        if (!p_callback.HasError())
        {
            //loop items
            foreach (FalconCallbackReturn item in p_callback.GetItems())
            {
                // Theme and theme type names are matched ignoring case, but an unknown name
                // throws. The throw stops the loop, so items already added stay and later items
                // are skipped.
                Themes theme = (Themes)Enum.Parse(typeof(Themes), item.Get<string>(SlotsConstants.THEME_TAG), true);
                ThemeType themeType = (ThemeType)Enum.Parse(typeof(ThemeType), item.Get<string>(SlotsConstants.THEME_TYPE_TAG), true);

                //load slot targets
                List<SymbolProbability>[] symbolTargets = new List<SymbolProbability>[5];
                // Reels are numbered 1 to 5 in the setting keys: the reel number is appended to
                // PROBABILITY_TAG. They are stored at array slots 0 to 4.
                for (int i = 1; i <= 5; i++)
                {
                    List<SymbolProbability> reelTarget = new List<SymbolProbability>();
                    // Each reel setting must hold a JSON array of objects; anything else makes the
                    // cast yield null, and reading Count then throws.
                    List<object> list = Json.Deserialize(item.Get<string>(SlotsConstants.PROBABILITY_TAG + i)) as List<object>;
                    for (int j = 0; j < list.Count; j++)
                    {
                        Dictionary<string, object> json = list[j] as Dictionary<string, object>;
                        SymbolProbability probability = new SymbolProbability();
                        // A JSON number or a string with a decimal point, read the same in every
                        // culture.
                        probability.Probabilty = Convert.ToSingle(json[SlotsConstants.PROBABILITY_TAG], CultureInfo.InvariantCulture);
                        // Unlike the theme names above, symbol names are matched case-sensitively.
                        probability.Symbol = (SlotSymbol)Enum.Parse(typeof(SlotSymbol), json[SlotsConstants.SYMBOL_TAG].ToString());
                        reelTarget.Add(probability);
                    }

                    symbolTargets[i - 1] = reelTarget;
                }

                // Only WildMultiplier themes read the extra setting; every other type gets an
                // empty string.
                string extra = string.Empty;
                if (themeType == ThemeType.WildMultiplier)
                {
                    extra = item.Get<string>(SlotsConstants.EXTRA_TAG);
                }

                // A theme that appears twice keeps its first definition, and the later one is
                // dropped without notice.
                if (!m_slotsData.ContainsKey(theme))
                {
                    m_slotsData.Add(theme, new SlotsData(symbolTargets, themeType, extra));
                }
            }

            
        }
        else
        {
            UnityEngine.Debug.LogError("SlotsDataManager: failed to load slots settings.");
        }

    }

    /// <summary>
    /// Throws KeyNotFoundException for a theme that was never loaded, including every theme when
    /// the load failed or has not finished.
    /// </summary>
    public SlotsData GetData(Themes p_theme)
    {
        return m_slotsData[p_theme];
    }

    /// <summary>
    /// Returns true once SetFirstOpened has recorded this index, and false before that.
    /// </summary>
    public bool CheckIfFirstOpened(int p_index)
    {
        return MonoManager<PlayerDataManager>.Instance.FirstSpinSlots.Contains(p_index);
    }

    public void SetFirstOpened(int p_index)
    {
        List<int> tempList = MonoManager<PlayerDataManager>.Instance.FirstSpinSlots;
        // The check keeps the list free of duplicates. The list is assigned back to the property
        // so its setter runs, not just the in-place Add.
        if (!tempList.Contains(p_index))
        {
            tempList.Add(p_index);
            MonoManager<PlayerDataManager>.Instance.FirstSpinSlots = tempList;
        }
    }

    /// <summary>
    /// p_category selects the row (0 beginner, 1 high limit, 2 high roller). The overlay converts
    /// p_index to a column. Values outside 0–2 or 0–27 throw IndexOutOfRangeException.
    /// </summary>
    public int GetLevelRequirement(int p_index, int p_category)
    {
        return m_unlockValues[p_category, BaseCanvas<ThemesOverlay>.Instance.GetThemePositions(p_index)];
    }
    
    /// <summary>
    /// Reorders theme numbers 0 to 14 (for example, 0 gives 10 and 8 gives 0). Numbers 15 to 27,
    /// and any value outside 0 to 27, come back unchanged.
    /// </summary>
    public int GetThemeIndex(int p_level)
    {
        int themeIndex = p_level;
        switch (p_level)
        {
            case 0:
                themeIndex = 10;
                break;
            case 1:
                themeIndex = 8;
                break;
            case 2:
                themeIndex = 3;
                break;
            case 3:
                themeIndex = 2;
                break;
            case 4:
                themeIndex = 12;
                break;
            case 5:
                themeIndex = 4;
                break;
            case 6:
                themeIndex = 13;
                break;
            case 7:
                themeIndex = 5;
                break;
            case 8:
                themeIndex = 0;
                break;
            case 9:
                themeIndex = 14;
                break;
            case 10:
                themeIndex = 1;
                break;
            case 11:
                themeIndex = 7;
                break;
            case 12:
                themeIndex = 9;
                break;
            case 13:
                themeIndex = 6;
                break;
            case 14:
                themeIndex = 11;
                break;
            case 15:
                themeIndex = 15;
                break;
            case 16:
                themeIndex = 16;
                break;
            case 17:
                themeIndex = 17;
                break;
            case 18:
                themeIndex = 18;
                break;
            case 19:
                themeIndex = 19;
                break;
            case 20:
                themeIndex = 20;
                break;
            case 21:
                themeIndex = 21;
                break;
            case 22:
                themeIndex = 22;
                break;
            case 23:
                themeIndex = 23;
                break;
            case 24:
                themeIndex = 24;
                break;
            case 25:
                themeIndex = 25;
                break;
            case 26:
                themeIndex = 26;
                break;
            case 27:
                themeIndex = 27;
                break;
        }

        return themeIndex;
    }

    /// <summary>
    /// Reverses GetThemeIndex: GetThemeIndex(0) is 10 and GetThemeLevelByIndex(10) is 0, and the
    /// same holds for every pair in 0 to 14. Values from 15 up, and any outside the cases, pass
    /// through unchanged. Change both tables together.
    /// </summary>
    public int GetThemeLevelByIndex(int p_index)
    {
        int themeLevel = p_index;
        switch (p_index)
        {
            case 0:
                themeLevel = 8;
                break;
            case 1:
                themeLevel = 10;
                break;
            case 2:
                themeLevel = 3;
                break;
            case 3:
                themeLevel = 2;
                break;
            case 4:
                themeLevel = 5;
                break;
            case 5:
                themeLevel = 7;
                break;
            case 6:
                themeLevel = 13;
                break;
            case 7:
                themeLevel = 11;
                break;
            case 8:
                themeLevel = 1;
                break;
            case 9:
                themeLevel = 12;
                break;
            case 10:
                themeLevel = 0;
                break;
            case 11:
                themeLevel = 14;
                break;
            case 12:
                themeLevel = 4;
                break;
            case 13:
                themeLevel = 6;
                break;
            case 14:
                themeLevel = 9;
                break;
            case 15:
                themeLevel = 15;
                break;
            case 16:
                themeLevel = 16;
                break;
            case 17:
                themeLevel = 17;
                break;
            case 18:
                themeLevel = 18;
                break;
            case 19:
                themeLevel = 19;
                break;
            case 20:
                themeLevel = 20;
                break;
            case 21:
                themeLevel = 21;
                break;
            case 22:
                themeLevel = 22;
                break;
            case 23:
                themeLevel = 23;
                break;
            case 24:
                themeLevel = 24;
                break;
            case 25:
                themeLevel = 25;
                break;
            case 26:
                themeLevel = 26;
                break;
            case 27:
                themeLevel = 27;
                break;
        }

        return themeLevel;
    }

    public int GetThemeIndexByLevel(int p_level)
    {
        // With the "default" arrangement, themes are offset by four, so level 0 maps to index 4.
        // Any other arrangement asks the overlay.
        if (RemoteSettingsManager.CurrentThemeArrangement.Equals("default"))
        {
            return p_level + 4;
        }
        else
        {
            // The loop walks all 28 table columns, so ThemeButtons needs at least 28 entries or
            // the indexer throws. The loop only tests whether some button sits at sibling position
            // p_level; the returned value comes from p_level alone, not from i.
            for (int i = 0; i < m_unlockValues.GetLength(1); i++)
            {
                if (ThemesOverlay.Instance.ThemeButtons[i].transform.GetSiblingIndex() == p_level)
                {
                    return BaseCanvas<ThemesOverlay>.Instance.GetArrangedPositions(p_level);
                }
            }

            // -1 means no theme button currently sits at that sibling position.
            return -1;
        }
    }

    /// <summary>
    /// Each name ends with a space, so callers get the trailing space too. An index outside 0 to 27
    /// yields an empty string.
    /// </summary>
    public string GetThemeNameByIndex(int p_index)
    {
        string themeName = string.Empty;
        switch (p_index)
        {
            case 0:  themeName = "SUSHI ROLL "; break;
            case 1:  themeName = "FAIRY MAGIC "; break;
            case 2:  themeName = "TREASURES OF EGYPT "; break;
            case 3:  themeName = "BEACH PARTY "; break;
            case 4:  themeName = "PIRATE QUEST "; break;
            case 5:  themeName = "POCKET HEROES "; break;
            case 6:  themeName = "INSPECTOR WILD "; break;
            case 7:  themeName = "VIKING WAR "; break;
            case 8:  themeName = "WILD WEST "; break;
            case 9:  themeName = "ROYAL CLASH "; break;
            case 10: themeName = "WITCH FOREST "; break;
            case 11: themeName = "OCEAN FUN "; break;
            case 12: themeName = "KNIGHT SAGA "; break;
            case 13: themeName = "JEWEL RUSH "; break;
            case 14: themeName = "SUGAR LAND "; break;
            case 15: themeName = "RED HOOD "; break;
            case 16: themeName = "BUNNY TALES "; break;
            case 17: themeName = "VIVA LA PUEBLA "; break;
            case 18: themeName = "GOLF FEVER "; break;
            case 19: themeName = "FRIGHT NIGHT "; break;
            case 20: themeName = "KICKOFF STARS "; break;
            case 21: themeName = "HARVEST COUNTRY "; break;
            case 22: themeName = "ICY SLOPES "; break;
            case 23: themeName = "SPRING CARNIVAL "; break;
            case 24: themeName = "SUMMER CHILL "; break;
            case 25: themeName = "WINDS OF AUTUMN "; break;
            case 26: themeName = "THE GREAT OUTDOORS "; break;
            case 27: themeName = "DINO RAGE "; break;
        }

        return themeName;
    }
}
