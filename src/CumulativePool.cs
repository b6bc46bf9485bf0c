using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The collected cumulative symbols: each flies from its reel cell to the head of the cumulative
/// overlay's meter.
/// </summary>
public class CumulativePool : BasePool<CumulativeObject>
{
    private void Awake()
    {
        // A pool saved without items starts from an empty list.
        if (m_pool == null)
        {
            m_pool = new List<CumulativeObject>();
        }
    }

    /// <summary>
    /// Starts a collected symbol at p_position, the world position of its cell. A new pool item
    /// first takes the theme's symbol animation.
    /// </summary>
    public void PlaceObject(Vector3 p_position)
    {
        bool isNew = m_currentActive >= m_pool.Count;
        CumulativeObject collected = GetFromPool();
        if (isNew)
        {
            collected.Init();
        }

        collected.gameObject.SetActive(true);
        collected.PlacePosition(p_position);
        collected.AnimateMovement();
    }
}
