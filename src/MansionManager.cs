using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The player's mansion: each room's level (0 unbuilt, up to the table's max level), the building
/// materials held, and when each room's food was last collected. A room is built and upgraded with
/// coins and its five required materials (the common ones and its three unique ones); a built room
/// gives coins from its food slots, each on its own cooldown. The room and food table is
/// Resources/Mansion; the state is saved in PlayerPrefs.
/// </summary>
public class MansionManager : MonoManager<MansionManager>
{
    #region Tags
    private const string TABLE_PATH = "Mansion";
    private const string MAX_LEVEL_TAG = "max_level";
    private const string COMMON_MATERIALS_TAG = "common_materials";
    private const string COMMON_PER_LEVEL_TAG = "common_per_level";
    private const string UNIQUE_PER_LEVEL_TAG = "unique_per_level";
    private const string ROOMS_TAG = "rooms";
    private const string ROOM_TAG = "room";
    private const string NAME_TAG = "name";
    private const string LEVEL_REQUIREMENT_TAG = "level_requirement";
    private const string COST_TAG = "cost";
    private const string UNIQUE_MATERIALS_TAG = "unique_materials";
    private const string FOOD_TAG = "food";
    private const string COINS_PER_LEVEL_TAG = "coins_per_level";
    private const string COOLDOWN_MINUTES_TAG = "cooldown_minutes";

    private const string MANSION_MATERIALS_TAG = "mansionMaterials";
    private const string MANSION_LEVELS_TAG = "mansionLevels";
    private const string MANSION_COLLECTED_TAG = "mansionCollected";
    private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

    private const string MANSION_BUNDLE = "mansion";
    private const string MATERIAL_SPRITE_PATH = "Assets/Sprites/Mansion/Materials/";
    #endregion

    private class RoomData
    {
        public string Name;
        public int LevelRequirement;
        public long Cost;
        public MansionMaterials[] UniqueMaterials;
    }

    private class FoodData
    {
        public long CoinsPerLevel;
        public TimeSpan Cooldown;
    }

    private int m_maxLevel;
    private MansionMaterials[] m_commonMaterials;
    private int m_commonPerLevel;
    private int m_uniquePerLevel;
    private Dictionary<MansionRooms, RoomData> m_rooms = new Dictionary<MansionRooms, RoomData>();
    private List<FoodData> m_food = new List<FoodData>();

    private Dictionary<MansionRooms, int> m_roomLevels = new Dictionary<MansionRooms, int>();
    private Dictionary<MansionMaterials, int> m_materials = new Dictionary<MansionMaterials, int>();
    private Dictionary<MansionRooms, DateTime[]> m_collected = new Dictionary<MansionRooms, DateTime[]>();

    protected override void Awake()
    {
        base.Awake();
        LoadTable();
        LoadState();
    }

    #region Table
    private void LoadTable()
    {
        Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(Resources.Load<TextAsset>(TABLE_PATH).text);

        m_maxLevel = Convert.ToInt32(data[MAX_LEVEL_TAG]);
        m_commonMaterials = ParseMaterials((List<object>)data[COMMON_MATERIALS_TAG]);
        m_commonPerLevel = Convert.ToInt32(data[COMMON_PER_LEVEL_TAG]);
        m_uniquePerLevel = Convert.ToInt32(data[UNIQUE_PER_LEVEL_TAG]);

        foreach (object row in (List<object>)data[ROOMS_TAG])
        {
            Dictionary<string, object> room = (Dictionary<string, object>)row;

            RoomData roomData = new RoomData();
            roomData.Name = room[NAME_TAG].ToString();
            roomData.LevelRequirement = Convert.ToInt32(room[LEVEL_REQUIREMENT_TAG]);
            roomData.Cost = Convert.ToInt64(room[COST_TAG]);
            roomData.UniqueMaterials = ParseMaterials((List<object>)room[UNIQUE_MATERIALS_TAG]);
            m_rooms[(MansionRooms)Enum.Parse(typeof(MansionRooms), room[ROOM_TAG].ToString())] = roomData;
        }

        // Listed in FoodCategories order: a food's index is its collect slot.
        foreach (object row in (List<object>)data[FOOD_TAG])
        {
            Dictionary<string, object> food = (Dictionary<string, object>)row;

            FoodData foodData = new FoodData();
            foodData.CoinsPerLevel = Convert.ToInt64(food[COINS_PER_LEVEL_TAG]);
            foodData.Cooldown = TimeSpan.FromMinutes(Convert.ToDouble(food[COOLDOWN_MINUTES_TAG]));
            m_food.Add(foodData);
        }
    }

    private static MansionMaterials[] ParseMaterials(List<object> p_names)
    {
        MansionMaterials[] materials = new MansionMaterials[p_names.Count];
        for (int i = 0; i < p_names.Count; i++)
        {
            materials[i] = (MansionMaterials)Enum.Parse(typeof(MansionMaterials), p_names[i].ToString());
        }
        return materials;
    }
    #endregion

    #region Saving
    private void LoadState()
    {
        foreach (MansionRooms room in Enum.GetValues(typeof(MansionRooms)))
        {
            m_roomLevels[room] = 0;
            m_collected[room] = new DateTime[m_food.Count];
        }

        Dictionary<string, object> levels = Json.Deserialize(PlayerPrefs.GetString(MANSION_LEVELS_TAG, "{}")) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> level in levels)
        {
            m_roomLevels[(MansionRooms)Enum.Parse(typeof(MansionRooms), level.Key)] = Convert.ToInt32(level.Value);
        }

        Dictionary<string, object> materials = Json.Deserialize(PlayerPrefs.GetString(MANSION_MATERIALS_TAG, "{}")) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> material in materials)
        {
            m_materials[(MansionMaterials)Enum.Parse(typeof(MansionMaterials), material.Key)] = Convert.ToInt32(material.Value);
        }

        Dictionary<string, object> collected = Json.Deserialize(PlayerPrefs.GetString(MANSION_COLLECTED_TAG, "{}")) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> room in collected)
        {
            List<object> times = (List<object>)room.Value;
            DateTime[] roomTimes = m_collected[(MansionRooms)Enum.Parse(typeof(MansionRooms), room.Key)];
            for (int i = 0; i < times.Count && i < roomTimes.Length; i++)
            {
                roomTimes[i] = DateTime.ParseExact(times[i].ToString(), DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    private void SaveState()
    {
        Dictionary<string, object> levels = new Dictionary<string, object>();
        foreach (KeyValuePair<MansionRooms, int> level in m_roomLevels)
        {
            levels[level.Key.ToString()] = level.Value;
        }

        Dictionary<string, object> materials = new Dictionary<string, object>();
        foreach (KeyValuePair<MansionMaterials, int> material in m_materials)
        {
            materials[material.Key.ToString()] = material.Value;
        }

        Dictionary<string, object> collected = new Dictionary<string, object>();
        foreach (KeyValuePair<MansionRooms, DateTime[]> room in m_collected)
        {
            List<object> times = new List<object>();
            foreach (DateTime time in room.Value)
            {
                times.Add(time.ToString(DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture));
            }
            collected[room.Key.ToString()] = times;
        }

        PlayerPrefs.SetString(MANSION_LEVELS_TAG, Json.Serialize(levels));
        PlayerPrefs.SetString(MANSION_MATERIALS_TAG, Json.Serialize(materials));
        PlayerPrefs.SetString(MANSION_COLLECTED_TAG, Json.Serialize(collected));
        PlayerPrefs.Save();
    }
    #endregion

    #region Rooms
    public int GetRoomLevel(MansionRooms p_room)
    {
        return m_roomLevels[p_room];
    }

    /// <summary>
    /// The player level that unlocks the room.
    /// </summary>
    public int GetRoomLevelRequirement(MansionRooms p_room)
    {
        return m_rooms[p_room].LevelRequirement;
    }

    public string GetRoomName(MansionRooms p_room)
    {
        return m_rooms[p_room].Name;
    }

    /// <summary>
    /// Coins for the room's next build or upgrade: the room's cost times the level it goes to.
    /// </summary>
    public long GetCost(MansionRooms p_room)
    {
        return m_rooms[p_room].Cost * (GetRoomLevel(p_room) + 1);
    }

    /// <summary>
    /// The room being worked on: rooms go up one level at a time in build order, so it is the
    /// first room at the lowest level below the maximum (the last room once all are complete).
    /// </summary>
    public MansionRooms GetCurrentActiveUpgrade()
    {
        MansionRooms active = MansionRooms.Garage;
        int lowest = m_maxLevel;
        foreach (MansionRooms room in Enum.GetValues(typeof(MansionRooms)))
        {
            if (GetRoomLevel(room) < lowest)
            {
                lowest = GetRoomLevel(room);
                active = room;
            }
        }
        return active;
    }

    /// <summary>
    /// Builds the room or takes it one level up (the caller pays the coins and materials).
    /// </summary>
    public void UpgradeRoom(MansionRooms p_room)
    {
        m_roomLevels[p_room] = Math.Min(m_maxLevel, GetRoomLevel(p_room) + 1);
        SaveState();

        MonoManager<DeltaDNAManager>.Instance.UpgradeMansionTracking(GetRoomLevel(p_room), p_room.ToString());
    }

    /// <summary>
    /// How many of the room's five required materials are held in the count its next level needs.
    /// </summary>
    public int GetRoomProgress(MansionRooms p_room)
    {
        int progress = 0;
        foreach (MansionMaterials material in GetRequiredMaterials(p_room))
        {
            bool isUnique = Array.IndexOf(m_commonMaterials, material) < 0;
            if (GetMaterialCount(material) >= GetUpgradeCount(p_room, isUnique))
            {
                progress++;
            }
        }
        return progress;
    }
    #endregion

    #region Materials
    /// <summary>
    /// The common materials followed by the room's unique ones.
    /// </summary>
    public MansionMaterials[] GetRequiredMaterials(MansionRooms p_room)
    {
        MansionMaterials[] unique = m_rooms[p_room].UniqueMaterials;
        MansionMaterials[] materials = new MansionMaterials[m_commonMaterials.Length + unique.Length];
        m_commonMaterials.CopyTo(materials, 0);
        unique.CopyTo(materials, m_commonMaterials.Length);
        return materials;
    }

    /// <summary>
    /// How many of one required material the room's next level needs: the per-level count times
    /// the level the room goes to.
    /// </summary>
    public int GetUpgradeCount(MansionRooms p_room, bool p_isUnique)
    {
        return (p_isUnique ? m_uniquePerLevel : m_commonPerLevel) * (GetRoomLevel(p_room) + 1);
    }

    public int GetMaterialCount(MansionMaterials p_material)
    {
        int count;
        return m_materials.TryGetValue(p_material, out count) ? count : 0;
    }

    /// <summary>
    /// Adds materials won from briefcases or quests.
    /// </summary>
    public void AddMaterial(MansionMaterials p_material, int p_count)
    {
        m_materials[p_material] = GetMaterialCount(p_material) + p_count;
        SaveState();
    }

    /// <summary>
    /// Uses up materials spent on a build or upgrade (never below zero).
    /// </summary>
    public void DeductMaterial(MansionMaterials p_material, int p_count)
    {
        m_materials[p_material] = Math.Max(0, GetMaterialCount(p_material) - p_count);
        SaveState();
    }

    public Sprite GetSpriteMaterial(MansionMaterials p_material)
    {
        return AssetBundleMngr.GetSprite(MANSION_BUNDLE, MATERIAL_SPRITE_PATH + p_material.ToString() + ".png");
    }
    #endregion

    #region Food collection
    /// <summary>
    /// The time left before food slot p_item (a FoodCategories value) of the room can be collected
    /// again; zero or less when it is ready.
    /// </summary>
    public TimeSpan GetRoomTimeCollected(MansionRooms p_room, int p_item)
    {
        DateTime lastCollected = m_collected[p_room][p_item];
        if (lastCollected == default(DateTime))
        {
            return TimeSpan.Zero;
        }
        return lastCollected + m_food[p_item].Cooldown - DateTime.Now;
    }

    /// <summary>
    /// True while the food slot is cooling down after its last collection.
    /// </summary>
    public bool CheckRoomCollected(MansionRooms p_room, int p_item)
    {
        return GetRoomTimeCollected(p_room, p_item).TotalSeconds > 0;
    }

    /// <summary>
    /// Pays the food slot's coins (its coins per level times the room's level) and starts its
    /// cooldown.
    /// </summary>
    public void CollectRoom(MansionRooms p_room, int p_item)
    {
        long reward = m_food[p_item].CoinsPerLevel * GetRoomLevel(p_room);
        m_collected[p_room][p_item] = DateTime.Now;
        SaveState();

        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)reward, "Mansion Collect");
        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
        MonoManager<DeltaDNAManager>.Instance.ClaimMansionTracking(reward, p_room.ToString());
    }
    #endregion
}
