using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stuck wilds of a StickyWild theme. A wild landing on a visible reel cell places one here
/// (SlotsCell.SetSymbol); the controller shows them over the reels while they spin, hides them
/// when the reels stop, and empties the pool on each paid spin, so wilds stay for the free spins.
/// </summary>
public class StickyPool : BasePool<SlotsCellAnimation>
{
    /// <summary>
    /// How close a cell must be to a stuck wild to sit under it.
    /// </summary>
    private const float SAME_CELL_DISTANCE = 0.01f;

    private void Awake()
    {
        // A pool saved without items starts from an empty list.
        if (m_pool == null)
        {
            m_pool = new List<SlotsCellAnimation>();
        }
    }

    /// <summary>
    /// Sticks a wild at p_position, showing the theme's wild animation there.
    /// </summary>
    public void PlaceObject(Vector3 p_position)
    {
        bool isNew = m_currentActive >= m_pool.Count;
        SlotsCellAnimation sticky = GetFromPool();
        if (isNew)
        {
            sticky.Init();
        }

        sticky.transform.position = p_position;
        sticky.gameObject.SetActive(true);
        sticky.PlayWild(1);
    }

    /// <summary>
    /// True when a wild is stuck at p_position, shown or not.
    /// </summary>
    public bool HasObjectAt(Vector3 p_position)
    {
        for (int i = 0; i < m_currentActive; i++)
        {
            if (Vector3.Distance(m_pool[i].transform.position, p_position) < SAME_CELL_DISTANCE)
            {
                return true;
            }
        }
        return false;
    }
}
