/*
 * A thumbnail of one full room design, built on a dictionary set in the inspector through Odin
 * serialization that maps each furniture class to its piece. Init hides every piece, then shows
 * and types only those in the given setting, and keeps that setting for GetSetting. InitCatalogue
 * shows every piece in one type. Both lookups index the dictionary directly, so a class missing
 * from m_furnitures throws KeyNotFoundException.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class DesignHomeHistoryItem : SerializedMonoBehaviour
{
    [SerializeField]
    private Dictionary<FurnitureClass, DesignHomeFurniture> m_furnitures;
    
    /// <summary>
    /// This holds the dictionary passed to Init itself, and it stays null if only InitCatalogue has
    /// run.
    /// </summary>
    private Dictionary<FurnitureClass, FurnitureType> m_settingUsed;

    public void Init(Dictionary<FurnitureClass, FurnitureType> p_setting)
    {
        m_settingUsed = p_setting;
        // Hiding every piece first clears pieces left from an earlier design that this setting
        // lacks.
        foreach (KeyValuePair<FurnitureClass, DesignHomeFurniture> pair in m_furnitures)
        {
            SetFurnitureActive(pair.Key, false);
        }

        foreach (KeyValuePair<FurnitureClass, FurnitureType> pair in m_settingUsed)
        {
            SetFurnitureActive(pair.Key, true);
            SetFurniture(pair.Key, pair.Value);
        }
    }

    public void InitCatalogue(int p_type)
    {
        foreach (KeyValuePair<FurnitureClass, DesignHomeFurniture> pair in m_furnitures)
        {
            SetFurnitureActive(pair.Key, true);
            SetFurniture(pair.Key, (FurnitureType)p_type);
        }
    }

    public void SetFurniture(FurnitureClass p_class, FurnitureType p_type)
    {
        m_furnitures[p_class].ChangeType(p_type);
    }

    public void SetFurnitureActive(FurnitureClass p_class, bool p_isActive)
    {
        m_furnitures[p_class].SetActive(p_isActive);
    }

    public Dictionary<FurnitureClass, FurnitureType> GetSetting()
    {
        return m_settingUsed;
    }
    
    public void SetActive(bool p_isActive)
    {
        gameObject.SetActive(p_isActive);
    }
}
