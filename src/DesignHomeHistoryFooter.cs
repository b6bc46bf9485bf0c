/*
 * Shows a fixed set of history thumbnails. Open fills the slots in order from the manager's saved
 * designs, one design per slot, and hides slots beyond the history count. OpenCatalogue instead
 * shows every slot, with all of its furniture set to the type matching the slot's index.
 */
using System.Collections.Generic;
using UnityEngine;

public class DesignHomeHistoryFooter : MonoBehaviour
{
    [SerializeField]
    private DesignHomeHistoryItem[] m_items;

    public void Open()
    {
        gameObject.SetActive(true);
        List<Dictionary<FurnitureClass, FurnitureType>> designHistory = BundledManager<DesignHomeManager>.Instance.GetFurnitureHistory();
        for (int i = 0; i < m_items.Length; i++)
        {
            // Example: with 5 slots and 2 saved designs, slots 0 and 1 show designs and slots 2 to
            // 4 are hidden.
            if (i < designHistory.Count)
            {
                m_items[i].SetActive(true);
                m_items[i].Init(designHistory[i]);
            }
            else
            {
                m_items[i].SetActive(false);
            }
        }
    }

    public void OpenCatalogue()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < m_items.Length; i++)
        {
            if (i < m_items.Length)
            {
                m_items[i].SetActive(true);
                // The slot index is passed on as a FurnitureType value, so slot i shows type i.
                m_items[i].InitCatalogue(i);
            }
            else
            {
                m_items[i].SetActive(false);
            }
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
