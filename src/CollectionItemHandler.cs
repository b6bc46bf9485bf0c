/*
 * Runs one collection row. It initializes each item with the collection type and its index, shows
 * how many times the collection was completed, and handles the claim that exchanges a set. The
 * claim button is only ever disabled by ClaimButtonActivator and is re-enabled by AddCollectibles.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CollectionItemHandler : MonoBehaviour
{
    [SerializeField] private Text m_CompletedText;
	[SerializeField] private Button m_claimButton;
	[SerializeField] private GameObject m_activeFreeSpin;

	[SerializeField] private I2.Loc.LocalizationParamsManager paramsManager;

    [SerializeField] private CollectionItem[] m_items = new CollectionItem[5];

    CollectiblesType m_collectibleType;

    public void Init(CollectiblesType p_type)
    {
        m_collectibleType = p_type;

        for(int i = 0; i < m_items.Length; i++)
        {
            m_items[i].Init(m_collectibleType, i);
        }
		ClaimButtonActivator();
        UIUpdate();
    }

	void UIUpdate()
	{
		// The parameter is set before the translation is fetched, so the placeholder in the string
		// gets the current count.
		paramsManager.SetParameterValue("TIMES COMPLETED", MonoManager<CollectiblesManager>.Instance.GetCollectionCompleted(m_collectibleType).ToString(), true);
		m_CompletedText.text = I2.Loc.LocalizationManager.GetTranslation("CollectionOverlay/TIMES COMPLETED: {[TIMES COMPLETED]}", true, 0, true, true, gameObject, null).ToUpper();
	}

	public void ExchangeCollectibles()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
		BaseCanvas<TopBarHUD>.Instance.SpawnCoins(m_claimButton.transform.position, 10, null, 2f);
		// The exchange runs first so that the item labels refreshed below show the reduced counts.
		// The completion count is raised afterwards and then redrawn.
		MonoManager<CollectiblesManager>.Instance.ExchangeCollectibles(m_collectibleType, 1, false);
		MonoManager<DeltaDNAManager>.Instance.CollectionTracking(m_collectibleType.ToString());

		// Loops to ITEMS_PER_COLLECTION regardless of m_items.Length, so m_items must hold at least 5
		// entries.
		for(int i = 0; i < CollectiblesManager.ITEMS_PER_COLLECTION; i++)
		{
			m_items[i].UpdateUI();
		}

		ClaimButtonActivator();

        //count exchanges
        MonoManager<CollectiblesManager>.Instance.AddCollectionCompleted(m_collectibleType, 1);
		UIUpdate();
	}

    public void AddCollectibles()
    {
        for(int i = 0; i < CollectiblesManager.ITEMS_PER_COLLECTION; i++)
        {
            m_items[i].AddCollectibles();
        }

		// Enabled unconditionally after adding, without checking whether an exchange is now
		// possible.
		m_claimButton.interactable = true;
    }

	/// <summary>
	/// Writes interactable only when no exchange is possible, so it can only turn the button off.
	/// </summary>
	void ClaimButtonActivator()
	{
		if(!MonoManager<CollectiblesManager>.Instance.CheckExchangable(m_collectibleType, 1))
		{
			m_claimButton.interactable = MonoManager<CollectiblesManager>.Instance.CheckExchangable(m_collectibleType, 1);
		}
	}
}
