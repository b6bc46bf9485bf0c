/*
 * Controls one room tab in the selection strip. MansionRoomPanel locks the tab, turns it on, sets
 * its progress badge and marks whether the panel is inside a room.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MansionRoomSelection : MonoBehaviour
{
	[SerializeField]
	private MansionRooms m_roomTarget;
	[SerializeField]
	private Toggle m_toggle;
	[SerializeField]
	private Image m_lockImage;
	[SerializeField]
	private MansionLawnRoomButton m_lawnRoomButton;

	[SerializeField]
	private Image m_progressImage;
	[SerializeField]
	private Text m_progressText;

	private bool m_isInsideRoom;

	public void OnToggleChange(bool p_isOn)
	{
		// Acts only when switched on while inside a room: it opens MansionOverlay, then taps the
		// linked lawn button.
		if (p_isOn && m_isInsideRoom)
		{
			BaseBundledOverlay<MansionOverlay>.Instance.Open();
			m_lawnRoomButton.OnTapButton();
		}
	}

	public void TurnOnToggle()
	{
		m_toggle.isOn = true;
		m_toggle.Select();
	}

	public void SetLock(bool p_isOn)
	{
		// A locked tab shows its lock image and cannot be toggled.
		m_lockImage.gameObject.SetActive(p_isOn);
		m_toggle.interactable = !p_isOn;
	}

	public MansionRooms GetRoomTarget()
	{
		return m_roomTarget;
	}

	public void SetInsideRoom(bool p_isInside)
	{
		m_isInsideRoom = p_isInside;
	}

	public void SetProgress(bool p_isOn)
	{
		m_progressImage.gameObject.SetActive(p_isOn);
		if (p_isOn)
		{
			// Shows the room's progress out of 5, such as 2/5.
			m_progressText.text = MonoManager<MansionManager>.Instance.GetRoomProgress(m_roomTarget)+"/5";
		}
	}
}
