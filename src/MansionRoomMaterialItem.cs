/*
 * Shows one material a room needs. The owned and target counts are read from MansionManager at
 * Init and cached, and the item switches between a complete state and a get state.
 * MansionRoomPanel reads IsComplete, GetMaterialType and GetTargetCount to check and charge the
 * build, so these cached counts stay unchanged until the next Init.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MansionRoomMaterialItem : MonoBehaviour
{
	[SerializeField]
	private Image m_materialImage;
	[SerializeField]
	private Text m_materialText;
	[SerializeField]
	private bool m_isUnique;
	[SerializeField]
	private GameObject m_getObject;
	[SerializeField]
	private GameObject m_completeObject;

	private MansionMaterials m_materialType;
	private int m_targetCount;
	private int m_currentCount;

	public void Init(MansionMaterials p_material, MansionRooms p_room)
	{
		m_materialType = p_material;
		m_targetCount = MonoManager<MansionManager>.Instance.GetUpgradeCount(p_room, m_isUnique);
		m_currentCount = MonoManager<MansionManager>.Instance.GetMaterialCount(p_material);

		UpdateUI();
	}

	public void OnTapGetButton()
	{
		// Unique materials lead to the quest overlay; all others lead to the shop briefcase.
		if (m_isUnique)
		{
			BaseBundledOverlay<QuestOverlay>.Instance.Open();
		}
		else
		{
			BaseBundledOverlay<ShopOverlay>.Instance.OpenBriefCase();
		}
	}

	public bool IsComplete()
	{
		// Example: 3 owned against a target of 5 is incomplete; 5 or more is complete.
		return m_currentCount >= m_targetCount;
	}

	public int GetTargetCount()
	{
		return m_targetCount;
	}

	public MansionMaterials GetMaterialType()
	{
		return m_materialType;
	}

	private void UpdateUI()
	{
		m_materialImage.sprite = MonoManager<MansionManager>.Instance.GetSpriteMaterial(m_materialType);
		// The counts shown are the cached ones from Init, not live values.
		m_materialText.text = m_currentCount + "/" + m_targetCount;

		if (IsComplete())
		{
			m_completeObject.SetActive(true);
			m_getObject.SetActive(false);
		}
		else
		{
			m_completeObject.SetActive(false);
			m_getObject.SetActive(true);
		}
	}
}
