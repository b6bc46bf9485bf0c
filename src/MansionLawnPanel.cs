/*
 * Shows the mansion lawn screen. Open sets the game mode, refreshes the top bar, initialises each
 * room button, then shows the locked notice if the player's level is below the receiving area's
 * requirement, and otherwise fills the progress bar from the room levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class MansionLawnPanel : MonoBehaviour {
	[SerializeField] private GameObject m_unavailableGameObject = null;

	[SerializeField] private MansionLawnRoomButton[] m_roomButtons = null;

	[SerializeField] private GameObject m_progressParent = null;
	[SerializeField] private RectTransform m_progressBar = null;
	[SerializeField] private GameObject[] m_progressIcons = null;
	[SerializeField] private float m_progressWidth = 0;

	public void Open() {
		Profile.SetGameMode(GameMode.MansionLawn);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();
		BaseCanvas<TopBarHUD>.Instance.HideFooter(true);
		this.gameObject.SetActive(true);

		for (int i = 0; i < m_roomButtons.Length; i++) {
			m_roomButtons[i].Init();
		}

		if (MonoManager<PlayerDataManager>.Instance.Level < MonoManager<MansionManager>.Instance.GetRoomLevelRequirement(MansionRooms.ReceivingArea)) {
			m_unavailableGameObject.SetActive(true);

			m_progressParent.SetActive(false);
		} else {
			m_unavailableGameObject.SetActive(false);
			m_progressParent.SetActive(true);

			int minRoomLevel = 0;
			// Hides icons in room order and stops at the first room at level 0; with rooms 0 and 1
			// built and room 2 at level 0, minRoomLevel ends at 2.
			for (int i = 0; i < m_progressIcons.Length; i++) {
				minRoomLevel = i;
				m_progressIcons[i].SetActive(false);

				if (MonoManager<MansionManager>.Instance.GetRoomLevel((MansionRooms)i) == 0) {
					break;
				}
			}

			if (minRoomLevel >= 5) {
				m_progressParent.SetActive(false);
			} else {
				// Icons from that room onward are shown again, while earlier ones stay hidden.
				for (int i = minRoomLevel; i < m_progressIcons.Length; i++) {
					m_progressIcons[i].SetActive(true);
				}

				Debug.LogError("Progress: " + minRoomLevel);
				// The bar fills in sixths of m_progressWidth, so a minRoomLevel of 2 gives a
				// third.
				m_progressBar.sizeDelta = new Vector2(m_progressWidth / 6 * minRoomLevel, m_progressBar.sizeDelta.y);
			}
		}
	}

	private void EnableRooms(bool p_isActive) {
		for (int i = 0; i < m_roomButtons.Length; i++) {
			m_roomButtons[i].EnableRoom(p_isActive);
		}
	}

	public void Close() {
		this.gameObject.SetActive(false);
	}
}
