using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wild animations played on the cells a WildConverter theme turns into wilds.
/// </summary>
public class WildConverterPool : BasePool<SlotsCellAnimation>
{
    private void Awake()
    {
        // A pool saved without items starts from an empty list.
        if (m_pool == null)
        {
            m_pool = new List<SlotsCellAnimation>();
        }
    }

    /// <summary>
    /// Plays the theme's wild animation at p_position, the world position of a converted cell.
    /// </summary>
    public void PlaceObject(Vector3 p_position)
    {
        bool isNew = m_currentActive >= m_pool.Count;
        SlotsCellAnimation converted = GetFromPool();
        if (isNew)
        {
            converted.Init();
        }

        converted.transform.position = p_position;
        converted.gameObject.SetActive(true);
        converted.PlayWild(1);
    }
}
