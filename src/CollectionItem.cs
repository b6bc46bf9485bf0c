/*
 * Shows how many of one collectible the player holds, identified by its type and its index within
 * the collection, as text such as " x3". The count is read from CollectiblesManager on each
 * refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CollectionItem : MonoBehaviour
{
    [SerializeField] private Text m_collectionText;

    private CollectiblesType m_collectibleType;
	private int m_Index;
    
    void Awake()
    {
    }

    public void Init(CollectiblesType p_type, int index)
    {
		m_collectibleType = p_type;
		m_Index = index;
        UpdateUI();
    }

    public void UpdateUI()
    {
		m_collectionText.text = " x" + MonoManager<CollectiblesManager>.Instance.GetCollectible(m_collectibleType, m_Index).ToString();
    }

    public void AddCollectibles()
    {
		// Integer Random.Range excludes its upper bound, so this adds 1 to 4 items.
		MonoManager<CollectiblesManager>.Instance.AddCollectible(m_collectibleType, m_Index, UnityEngine.Random.Range(1, 5));
        UpdateUI();
    }
	
}
