/*
 * Shows or hides the button from p_active alone.
 */
using UnityEngine;

public class MansionRoomCollectButton : MonoBehaviour
{
	[SerializeField]
	private Animator m_animator;

	public void Init(bool p_active, bool p_isFull)
	{
		base.gameObject.SetActive(p_active);
	}
}
