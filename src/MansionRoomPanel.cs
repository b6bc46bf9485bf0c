/*
 * Shows the inside of one mansion room and its build screen, keyed on m_selectedRoom, which every
 * method reads. Open sets the game mode and HUD, picks the room view or the build screen from the
 * room level, and redraws. UpdateUI rebuilds the visible state from MansionManager and
 * PlayerDataManager instead of tracking changes, so methods that alter data call it afterwards.
 * The arrow buttons cycle through six rooms in a fixed ring. The build button checks materials,
 * then coins, before paying and upgrading.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MansionRoomPanel : MonoBehaviour
{
	[SerializeField]
	private MansionRoomItem[] m_rooms;

	[SerializeField]
	private MansionRoomSelection[] m_roomSelections;

	[SerializeField]
	private GameObject m_upgradeButton;

	[SerializeField]
	private Button m_leftButton;

	[SerializeField]
	private Button m_rightButton;

	[Header("Build Screen")]
	[SerializeField]
	private GameObject m_buildScreen;
	[SerializeField]
	private Image m_titleImage;
	[SerializeField]
	private MansionRoomMaterialItem[] m_roomMaterialsItems;
	[SerializeField]
	private Button m_buildButton;
	[SerializeField]
	private Text m_buildAmountText;
	[SerializeField]
	private Button m_inAppButton;
	[SerializeField]
	private Text m_inAppText; 

	[SerializeField]
	private Sprite[] m_titleSprites;

	[SerializeField]
	private GameObject m_completeParent;
	[SerializeField]
	private GameObject m_notCompleteParent;

	private MansionRooms m_selectedRoom;

	public void Open(MansionRooms p_room, bool p_fromOutside = true)
	{
		Profile.SetGameMode(GameMode.MansionRoom);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();
		BaseCanvas<TopBarHUD>.Instance.HideFooter(true);
		this.gameObject.SetActive(true);
		m_selectedRoom = p_room;
		// Only an entry from outside updates the selection strip here; UpdateUI runs
		// UpdateRoomSelection again in either case.
		if (p_fromOutside)
		{
			UpdateRoomSelection();
		}
		// An unbuilt room (level 0) opens straight on the build screen. Both branches already call
		// UpdateUI, which then runs once more below.
		if (MonoManager<MansionManager>.Instance.GetRoomLevel(m_selectedRoom) > 0)
		{
			CloseBuildScreen();
		}
		else
		{
			OpenBuildScreen();
		}
		UpdateUI();
	}

	public void Close()
	{
		// Clearing the inside-room flag stops MansionRoomSelection.OnToggleChange from opening the
		// overlay while the panel is closed.
		for (int i = 0; i < m_roomSelections.Length; i++)
		{
			m_roomSelections[i].SetInsideRoom(false);
		}
		this.gameObject.SetActive(false);
	}

	public void OnTapBuildButton()
	{
		// Completeness comes from counts each material item cached at its last Init, so this
		// depends on UpdateUI having run since those counts changed.
		bool isComplete = true;
		for (int i = 0; i < m_roomMaterialsItems.Length; i++)
		{
			if (!m_roomMaterialsItems[i].IsComplete())
			{
				isComplete = false;
				break;
			}
		}

		if (isComplete)
		{
			long neededCoins = MonoManager<MansionManager>.Instance.GetCost(m_selectedRoom);
			// Only materials and coins are checked here; the active-upgrade and level-10
			// conditions are enforced by UpdateUI leaving the build button non-interactable.
			if ((long)MonoManager<PlayerDataManager>.Instance.Coins >= neededCoins)
			{
				MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins((ulong)neededCoins, "Mansion Upgrade");
				MonoManager<MansionManager>.Instance.UpgradeRoom(m_selectedRoom);
				// Each required material is charged its full target count after the room is
				// upgraded.
				for (int i = 0; i < m_roomMaterialsItems.Length; i++)
				{
					MonoManager<MansionManager>.Instance.DeductMaterial(m_roomMaterialsItems[i].GetMaterialType(), m_roomMaterialsItems[i].GetTargetCount());
				}
			}
			else
			{
				BaseBundledOverlay<GetGoldOverlay>.Instance.Open();
			}
		}
		UpdateUI();
	}

	public void OnTapInAppButton()
	{
		if (MonoManager<MansionManager>.Instance.GetRoomLevel(m_selectedRoom) > 0)
		{
			// The product bought depends on whether the room is already built.
			MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.upgrademansion");
		}
		else
		{
			MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.buildmansion");
		}
	}

	public void OnTapQuestButton()
	{
		BaseBundledOverlay<QuestOverlay>.Instance.Open();
	}

	public void OnTapBriefcaseButton()
	{
		BaseBundledOverlay<ShopOverlay>.Instance.OpenBriefCase();
	}

	public void UpdateUI()
	{
		for (int i = 0; i < m_rooms.Length; i++)
		{
			if (m_rooms[i].GetRoomType() == m_selectedRoom)
			{
				m_rooms[i].Open();
			}
			else
			{
				m_rooms[i].Close();
			}
		}

		// The upgrade button appears only for the active upgrade room, and only once that room is
		// built.
		if (MonoManager<MansionManager>.Instance.GetCurrentActiveUpgrade() == m_selectedRoom && MonoManager<MansionManager>.Instance.GetRoomLevel(m_selectedRoom) > 0)
		{
			m_upgradeButton.SetActive(true);
		}
		else
		{
			m_upgradeButton.SetActive(false);
		}

		if (m_selectedRoom.Equals(MansionRooms.ReceivingArea))
		{
			// Left from ReceivingArea wraps to Garage, so the arrow shows only when the player
			// level meets Garage's requirement.
			if (MonoManager<PlayerDataManager>.Instance.Level >= MonoManager<MansionManager>.Instance.GetRoomLevelRequirement(MansionRooms.Garage))
			{
				m_leftButton.gameObject.SetActive(true);
			}
			else
			{
				m_leftButton.gameObject.SetActive(false);
			}
		}
		else
		{
			m_leftButton.gameObject.SetActive(true);
		}
		if (m_selectedRoom.Equals(MansionRooms.Garage))
		{
			m_rightButton.gameObject.SetActive(true);
		}
		else
		{
			// m_selectedRoom + 1 is the next enum value, which must match the room
			// OnTapRightButton opens; from Garage the right arrow wraps to ReceivingArea and is
			// always shown.
			if (MonoManager<PlayerDataManager>.Instance.Level >= MonoManager<MansionManager>.Instance.GetRoomLevelRequirement(m_selectedRoom + 1))
			{
				m_rightButton.gameObject.SetActive(true);
			}
			else
			{
				m_rightButton.gameObject.SetActive(false);
			}
		}

		UpdateRoomSelection();
		MaterialsInit();

		// m_titleSprites is indexed by the room's enum value, so it needs one sprite per room in
		// enum order.
		m_titleImage.sprite = m_titleSprites[(int)m_selectedRoom];

		bool isComplete = true;
		for (int i = 0; i < m_roomMaterialsItems.Length; i++)
		{
			isComplete &= m_roomMaterialsItems[i].IsComplete();
		}
		// Build is enabled only when every material item is complete, the room is the active
		// upgrade and its level is not 10.
		if (MonoManager<MansionManager>.Instance.GetCurrentActiveUpgrade() == m_selectedRoom && MonoManager<MansionManager>.Instance.GetRoomLevel(m_selectedRoom) != 10 && isComplete)
		{
			m_buildButton.interactable = true;
		}
		else
		{
			m_buildButton.interactable = false;
		}

		// Level 0 means unbuilt, so the labels switch between build and upgrade wording over the
		// same cost lookup; the in-app prices are fixed text.
		if (MonoManager<MansionManager>.Instance.GetRoomLevel(m_selectedRoom) == 0)
		{
			m_buildAmountText.text = "BUILD\n" + Tools.ConvertChips((ulong)MonoManager<MansionManager>.Instance.GetCost(m_selectedRoom));
			m_inAppText.text = "Build Now\n$29.99";
		}
		else
		{
			m_buildAmountText.text = "UPGRADE\n" + Tools.ConvertChips((ulong)MonoManager<MansionManager>.Instance.GetCost(m_selectedRoom));
			m_inAppText.text = "Upgrade Now\n$49.99";
		}

		// For every room except ReceivingArea, the not-complete view shows while the previous room
		// (m_selectedRoom - 1) is still unbuilt.
		if (!m_selectedRoom.Equals(MansionRooms.ReceivingArea) && MonoManager<MansionManager>.Instance.GetRoomLevel(m_selectedRoom - 1) == 0)
		{
			m_notCompleteParent.SetActive(true);
			m_completeParent.SetActive(false);
		}
		else
		{
			m_notCompleteParent.SetActive(false);
			m_completeParent.SetActive(true);
		}
	}

	private void MaterialsInit()
	{
		// m_roomMaterialsItems needs at least as many entries as the returned materials, since
		// items are matched by index.
		MansionMaterials[] materials = MonoManager<MansionManager>.Instance.GetRequiredMaterials(m_selectedRoom);

		for (int i = 0; i < materials.Length; i++)
		{
			m_roomMaterialsItems[i].Init(materials[i], m_selectedRoom);
		}
	}

	private void UpdateRoomSelection()
	{
		for (int i = 0; i < m_roomSelections.Length; i++)
		{
			if (m_roomSelections[i].GetRoomTarget().Equals(m_selectedRoom))
			{
				m_roomSelections[i].TurnOnToggle();
			}
			// Rooms whose level requirement the player has not met are locked with no progress;
			// unlocked rooms show progress only while unbuilt.
			if (MonoManager<PlayerDataManager>.Instance.Level >= MonoManager<MansionManager>.Instance.GetRoomLevelRequirement(m_roomSelections[i].GetRoomTarget()))
			{
				m_roomSelections[i].SetLock(false);
				if (MonoManager<MansionManager>.Instance.GetRoomLevel(m_roomSelections[i].GetRoomTarget()) == 0)
				{
					m_roomSelections[i].SetProgress(true);
				}
				else
				{
					m_roomSelections[i].SetProgress(false);
				}
			}
			else
			{
				m_roomSelections[i].SetLock(true);
				m_roomSelections[i].SetProgress(false);
			}
			m_roomSelections[i].SetInsideRoom(true);
		}
	}

	public void OpenBuildScreen()
	{
		// Only built rooms switch to MansionUpgrade mode; an unbuilt room keeps the mode Open
		// already set.
		if (MonoManager<MansionManager>.Instance.GetRoomLevel(m_selectedRoom) > 0)
		{
			Profile.SetGameMode(GameMode.MansionUpgrade);
		}
		m_buildScreen.SetActive(true);
		UpdateUI();
	}

	public void CloseBuildScreen()
	{
		Profile.SetGameMode(GameMode.MansionRoom);
		m_buildScreen.SetActive(false);
		UpdateUI();
	}

	public void OnTapRightButton()
	{
		// The ring order is ReceivingArea, LivingRoom, Bedroom, GameRoom, Garden, Garage, then
		// back to the start; values outside the ring do nothing.
		switch (m_selectedRoom)
		{
			case MansionRooms.ReceivingArea:
				Open(MansionRooms.LivingRoom);
				break;
			case MansionRooms.LivingRoom:
				Open(MansionRooms.Bedroom);
				break;
			case MansionRooms.Bedroom:
				Open(MansionRooms.GameRoom);
				break;
			case MansionRooms.GameRoom:
				Open(MansionRooms.Garden);
				break;
			case MansionRooms.Garden:
				Open(MansionRooms.Garage);
				break;
			case MansionRooms.Garage:
				Open(MansionRooms.ReceivingArea);
				break;
			default:
				break;
		}
	}

	public void OnTapLeftButton()
	{
		// Walks the same ring backwards, with ReceivingArea wrapping to Garage.
		switch (m_selectedRoom)
		{
			case MansionRooms.ReceivingArea:
				Open(MansionRooms.Garage);
				break;
			case MansionRooms.LivingRoom:
				Open(MansionRooms.ReceivingArea);
				break;
			case MansionRooms.Bedroom:
				Open(MansionRooms.LivingRoom);
				break;
			case MansionRooms.GameRoom:
				Open(MansionRooms.Bedroom);
				break;
			case MansionRooms.Garden:
				Open(MansionRooms.GameRoom);
				break;
			case MansionRooms.Garage:
				Open(MansionRooms.Garden);
				break;
			default:
				break;
		}
	}

	public void CollectAll()
	{
		// Collects Donut, Pizza and HotDog from every room item whose type matches the selected
		// room.
		for (int i = 0; i < m_rooms.Length; i++)
		{
			if (m_rooms[i].GetRoomType() == m_selectedRoom)
			{
				m_rooms[i].OnTapCollectButton(FoodCategories.Donut);
				m_rooms[i].OnTapCollectButton(FoodCategories.Pizza);
				m_rooms[i].OnTapCollectButton(FoodCategories.HotDog);
			}
		}
	}
}
