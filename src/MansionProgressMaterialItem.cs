/*
 * Writes the owned count over the needed count for its serialized material, such as 3 / 5; the
 * needed count depends on the room and m_isUnique.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MansionProgressMaterialItem : MonoBehaviour
{
	[SerializeField]
	private Text m_amountText;
	[SerializeField]
	private MansionMaterials m_material;
	[SerializeField]
	private bool m_isUnique;

	public void Init(MansionRooms p_room)
	{
		m_amountText.text = "" + MonoManager<MansionManager>.Instance.GetMaterialCount(m_material) + " / " + MonoManager<MansionManager>.Instance.GetUpgradeCount(p_room, m_isUnique);
	}
}
