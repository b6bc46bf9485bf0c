/*
 * Builds and fills a footer row with one decorate item per FurnitureType. Open shows the footer
 * with its nothing-selected object and, on the first call, grows m_items from the single template
 * item to one entry per enum value. SetSelectedFurniture then indexes that list by enum ordinal,
 * so Open must run before it or the lookup runs past the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DesignHomeDecorateFooter : MonoBehaviour
{
    [SerializeField]
    private GameObject m_noSelectedObject;
    [SerializeField]
    private DesignHomeDecorateItem m_item;
    [SerializeField]
    private Animator m_openAnimator;
    [SerializeField]
    private List<DesignHomeDecorateItem> m_items = new List<DesignHomeDecorateItem>();

    public void Open()
    {
        gameObject.SetActive(true);
        m_noSelectedObject.SetActive(true);
        // Example: with four FurnitureType values, the template plus three clones gives four
        // items, and later calls to Open find the count matching and add nothing.
        if (m_items.Count != Enum.GetNames(typeof(FurnitureType)).Length)
        {
            m_items.Add(m_item);
            for (int i = 0; i < Enum.GetNames(typeof(FurnitureType)).Length - 1; i++)
            {
                // Clones are parented under the animator's transform, so they sit beside the
                // template in the animated panel.
                m_items.Add(Instantiate(m_item, m_openAnimator.transform));
            }
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void SetSelectedFurniture(FurnitureClass p_class)
    {
        m_noSelectedObject.SetActive(false);
        AnimateOpen();
        // The index is cast to FurnitureType and also used to pick from m_items, so item i shows
        // type i.
        for (int i = 0; i < Enum.GetNames(typeof(FurnitureType)).Length; i++)
        {
            int furCount = BundledManager<DesignHomeManager>.Instance.GetFurnitureCount((FurnitureType)i, p_class);
            m_items[i].SetFurniture((FurnitureType)i, p_class, furCount);
        }
    }

    public void AnimateOpen()
    {
        m_openAnimator.SetTrigger("Open");
    }
}
