/*
 * Tracks the player's furniture stock and room layouts for the home-design feature, and turns a
 * submitted layout into a coin reward. Stock lives in PlayerDataManager's FurnitureCount, nested
 * as theme (FurnitureType) to piece (FurnitureClass) to count. Layouts live in HistoryFurnitures,
 * newest first. SubmitSetting ties the parts together: it records the layout in history, takes one
 * of each placed piece out of stock, scores the layout by its most common theme and its piece
 * count, and hands the reward to DesignHomeOverlay and the DeltaDNA tracker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class DesignHomeManager : BundledManager<DesignHomeManager>
{
    private const string ASSET_PATH = "Assets/Sprites/DesignHome/";

    /// <summary>
    /// Creates the inner dictionary and a zero entry the first time a theme/piece pair is seen, so
    /// the += never hits a missing key; the dictionary is then assigned back through the
    /// FurnitureCount property.
    /// </summary>
    public void AddFurniture(FurnitureType p_type, FurnitureClass p_class, int p_count = 1)
    {
        var FurnitureCount = MonoManager<PlayerDataManager>.Instance.FurnitureCount;

        if (!FurnitureCount.ContainsKey(p_type))
        {
            FurnitureCount.Add(p_type, new Dictionary<FurnitureClass, int>());
        }

        if (!FurnitureCount[p_type].ContainsKey(p_class))
        {
            FurnitureCount[p_type].Add(p_class, 0);
        }

        FurnitureCount[p_type][p_class] += p_count;

        MonoManager<PlayerDataManager>.Instance.FurnitureCount = FurnitureCount;
    }

    /// <summary>
    /// A pair with no entry is left untouched rather than created; nothing here clamps the result,
    /// so the caller decides whether stock is available.
    /// </summary>
    public void DeductFurniture(FurnitureType p_type, FurnitureClass p_class, int p_count = 1)
    {
        var FurnitureCount = MonoManager<PlayerDataManager>.Instance.FurnitureCount;

        if (FurnitureCount.ContainsKey(p_type) && FurnitureCount[p_type].ContainsKey(p_class))
        {
            FurnitureCount[p_type][p_class] -= p_count;

            MonoManager<PlayerDataManager>.Instance.FurnitureCount = FurnitureCount;
        }
    }

    /// <summary>
    /// Folder and file name both come from the enum names; for example a Modern Chair loads
    /// "Assets/Sprites/DesignHome/Furnitures/Chair/Modern_Chair.png" from the "manager" bundle.
    /// </summary>
    public Sprite GetFurnitureSprite(FurnitureType p_type, FurnitureClass p_class)
    {
        string path = ASSET_PATH + "Furnitures/" + p_class.ToString() + "/" + p_type.ToString() + "_" + p_class.ToString() + ".png";

        return AssetBundleMngr.GetSprite("manager", path);
    }

    /// <summary>
    /// Same naming scheme as GetFurnitureSprite, under the FurnitureIcons folder instead of
    /// Furnitures.
    /// </summary>
    public Sprite GetFurnitureIcon(FurnitureType p_type, FurnitureClass p_class)
    {
        string path = ASSET_PATH + "FurnitureIcons/" + p_class.ToString() + "/" + p_type.ToString() + "_" + p_class.ToString() + ".png";

        return AssetBundleMngr.GetSprite("manager", path);
    }

    /// <summary>
    /// Builds a theme adjective plus the lowercase piece name, such as "Minimalistic chair"; any
    /// theme not listed falls to the holiday lookup in the default case.
    /// </summary>
    public string GetFurnitureFullName(FurnitureType p_type, FurnitureClass p_class)
    {
        string className = GetFurnitureName(p_class);
        string t_name = string.Empty;

        switch (p_type)
        {
            case FurnitureType.Designer:
            t_name = "Posh " + className;
            break;

            case FurnitureType.English:
            t_name = "Classy " + className;
            break;

            case FurnitureType.Italian:
            t_name = "Bourgeois " + className;
            break;

            case FurnitureType.Moroccan:
            t_name = "Intricate " + className;
            break;

            case FurnitureType.Modern:
            t_name = "Minimalistic " + className;
            break;

            default:
            // Holiday themes start at enum value 5, so subtracting 5 gives the HOLIDAY_NAME index.
            // The name comes from p_type, so it matches the item's own holiday.
            t_name = string.Empty + SlotsConstants.HOLIDAY_NAME[((int)p_type) - 5] + " " + className;
            break;
        }

        return t_name;
    }
    /// <summary>
    /// Builds a one-sentence description per theme; holiday themes say "limited edition" and name
    /// their collection.
    /// </summary>
    public string GetFurnitureDescription(FurnitureType p_type, FurnitureClass p_class)
    {
        string className = GetFurnitureName(p_class);
        string t_descript = string.Empty;

        switch (p_type)
        {
            case FurnitureType.Designer:
            t_descript = "A luxurious " + className + ".";
            break;

            case FurnitureType.English:
            t_descript = "A stylish " + className + ".";
            break;

            case FurnitureType.Italian:
            t_descript = "A " + className + " that gives off a elegant feel.";
            break;

            case FurnitureType.Moroccan:
            t_descript = "A " + className + " with an elaborate design.";
            break;

            case FurnitureType.Modern:
            t_descript = "A " + className + " that emphasizes practicality.";
            break;

            default:
            // Same holiday lookup as the full name: it uses p_type minus 5.
            t_descript = "A limited edition " + className + " from the " + SlotsConstants.HOLIDAY_NAME[((int)p_type) - 5] + " collection.";
            break;
        }

        return t_descript;
    }

    /// <summary>
    /// Any class without a case returns an empty string, which leaves the full name and description
    /// with a blank piece name.
    /// </summary>
    public string GetFurnitureName(FurnitureClass p_class)
    {
        string className = string.Empty;

        switch (p_class)
        {
            case FurnitureClass.Carpet:
            className = "carpet";
            break;

            case FurnitureClass.Chair:
            className = "chair";
            break;

            case FurnitureClass.Chandelier:
            className = "chandelier";
            break;

            case FurnitureClass.Clock:
            className = "clock";
            break;

            case FurnitureClass.Curtain:
            className = "curtain";
            break;

            case FurnitureClass.Fireplace:
            className = "fireplace";
            break;

            case FurnitureClass.Lamp:
            className = "lamp";
            break;

            case FurnitureClass.Painting:
            className = "painting";
            break;

            case FurnitureClass.Sofa:
            className = "sofa";
            break;

            case FurnitureClass.Table:
            className = "table";
            break;

            case FurnitureClass.Tiles:
            className = "tiles";
            break;

            case FurnitureClass.Vase:
            className = "vase";
            break;

            case FurnitureClass.Wallpaper:
            className = "wallpaper";
            break;

        }

        return className;
    }

    /// <summary>
    /// Returns 0 for a pair that has never been added, without creating an entry.
    /// </summary>
    public int GetFurnitureCount(FurnitureType p_type, FurnitureClass p_class)
    {
        var FurnitureCount = MonoManager<PlayerDataManager>.Instance.FurnitureCount;

        if (FurnitureCount.ContainsKey(p_type) && FurnitureCount[p_type].ContainsKey(p_class))
        {
            return FurnitureCount[p_type][p_class];
        }

        return 0;
    }

    public FurnitureType GetRandomFurnitureType()
    {
        // Random.Range with ints excludes the upper bound, so with no remote theme this picks 0 to
        // 4; with a theme it picks 0 to 5, each with a one-in-six chance.
        int t_type = RemoteSettingsManager.FurnitureTheme == "none" ? UnityEngine.Random.Range(0, 5) : UnityEngine.Random.Range(0, 6);

        // Result 5 stands for the remote holiday theme, found by parsing the FurnitureTheme string
        // as a FurnitureType name; Enum.Parse throws if the string names no member.
        if (t_type == 5)
        {
            t_type = (int)(FurnitureType)Enum.Parse(typeof(FurnitureType), RemoteSettingsManager.FurnitureTheme);
        }

        return (FurnitureType)t_type;
    }

    public FurnitureClass GetRandomFurnitureClass()
    {
        // Picks 0 to 12, one of thirteen class values.
        int t_class = UnityEngine.Random.Range(0, 13);

        return (FurnitureClass)t_class;
    }

    /// <summary>
    /// A coin flip chooses the lower range 0 to 5 or the upper range 7 to 12, so value 6 is never
    /// returned and each of the other twelve comes up one time in twelve.
    /// </summary>
    public FurnitureClass GetRandomFurnitureClassRig()
    {
        int t_class;

        int random = UnityEngine.Random.Range(0, 2);

        if (random == 0)
        {
            t_class = UnityEngine.Random.Range(0, 6);
        }
        else
        {
            t_class = UnityEngine.Random.Range(7, 13);
        }

        return (FurnitureClass)t_class;
    }

    /// <summary>
    /// The new layout goes in at index 0, which is where GetFurnitureCurrent reads it from.
    /// </summary>
    public void AddFurnitureHistory(Dictionary<FurnitureClass, FurnitureType> p_setting)
    {
        List<Dictionary<FurnitureClass, FurnitureType>> t_furnitureHistory = MonoManager<PlayerDataManager>.Instance.HistoryFurnitures;

        t_furnitureHistory.Insert(0, p_setting);

        // The overlay is told whether the list went over ten before it is trimmed.
        BaseBundledOverlay<DesignHomeOverlay>.Instance.UpdateIsSharedIndex(t_furnitureHistory.Count > 10);

        // Removes one oldest entry, so a history that held ten before the insert stays at ten.
        if (t_furnitureHistory.Count > 10)
        {
            t_furnitureHistory.RemoveAt(10);
        }

        MonoManager<PlayerDataManager>.Instance.HistoryFurnitures = t_furnitureHistory;
    }

    /// <summary>
    /// With no history it returns a fresh empty dictionary that is not stored in player data.
    /// </summary>
    public Dictionary<FurnitureClass, FurnitureType> GetFurnitureCurrent()
    {
        if (MonoManager<PlayerDataManager>.Instance.HistoryFurnitures.Count > 0)
        {
            return MonoManager<PlayerDataManager>.Instance.HistoryFurnitures[0];
        }

        return new Dictionary<FurnitureClass, FurnitureType>();
    }

    public List<Dictionary<FurnitureClass, FurnitureType>> GetFurnitureHistory()
    {
        return MonoManager<PlayerDataManager>.Instance.HistoryFurnitures;
    }

    /// <summary>
    /// Callers pass one theme per placed piece; history is recorded before stock is deducted and
    /// before the reward is worked out.
    /// </summary>
    public void SubmitSetting(Dictionary<FurnitureClass, FurnitureType> p_setting)
    {
        // One counter per FurnitureType name, indexed by the enum's int value.
        int[] numberOfThemes = new int[Enum.GetNames(typeof(FurnitureType)).Length];

        int totalCount = 0;

        AddFurnitureHistory(p_setting);

        foreach (KeyValuePair<FurnitureClass, FurnitureType> t_furniture in p_setting)
        {
            numberOfThemes[(int)t_furniture.Value]++;
            DeductFurniture(t_furniture.Value, t_furniture.Key);
            totalCount++;
        }

        FurnitureType bestTheme = FurnitureType.Designer;
        int count = numberOfThemes[0];

        // Strict < means a tie keeps the earlier theme, so the first theme counted wins an even
        // split.
        for (int i = 1; i < numberOfThemes.Length; i++)
        {
            if (count < numberOfThemes[i])
            {
                count = numberOfThemes[i];
                bestTheme = (FurnitureType)i;
            }
        }

        // Multiplier starts at 10 and is divided by 10 with integer division in the reward, so
        // bonuses only pay out in whole steps of 10.
        ulong multiplier = 10;
        // Theme bonus: 13 pieces all in one theme adds 15, 10 to 12 adds 8, 7 to 9 adds 5, fewer
        // adds nothing.
        if (count == 13)
        {
            multiplier += 15;
        }
        else if (count >= 10)
        {
            multiplier += 8;
        }
        else if (count >= 7)
        {
            multiplier += 5;
        }

        // Piece-count bonus: 10 to 12 pieces adds 8; every other count, including a full 13, adds
        // 5.
        if (totalCount == 13)
        {
            multiplier += 5;
        }
        else if (totalCount >= 10)
        {
            multiplier += 8;
        }
        else if (totalCount >= 7)
        {
            multiplier += 5;
        }
        else if (totalCount < 7)
        {
            multiplier += 5;
        }

        // Example: 13 pieces in one theme gives 10+15+5 = 30, so 100000*13*3 = 3,900,000; 8 pieces
        // with at most 4 sharing a theme gives 10+0+5 = 15, which truncates to 1, so 800,000.
        ulong t_reward = 100000 * (ulong)totalCount * (multiplier / 10);
        BaseBundledOverlay<DesignHomeOverlay>.Instance.OpenRewardScreen(t_reward, totalCount, count, bestTheme);


        // Reports the history length after this layout was added, the best theme's count, the
        // piece count and the reward cast to int.
        MonoManager<DeltaDNAManager>.Instance.ShowRoomTracker(GetFurnitureHistory().Count, count, totalCount, (int)t_reward);
    }

}
