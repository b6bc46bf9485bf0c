/*
 * Drives one room button on the mansion lawn. Init tints the room image grey while the room's
 * level is zero or below and white otherwise. It then shows the lock and hides the image while the
 * player's level is under MansionManager's level requirement for the room. A tap instead compares
 * the player's level with the serialized m_levelRequired: at or above it the mansion overlay opens
 * the room, and below it a prompt shows the needed level.
 */
using UnityEngine;
using UnityEngine.UI;

public class MansionLawnRoomButton : MonoBehaviour {

    [SerializeField] private MansionRooms m_roomType;
    [SerializeField] private int m_levelRequired = 0;
    [SerializeField] private MansionRooms m_roomRequired;

    [SerializeField] private Image m_image = null;
    [SerializeField] private GameObject m_lock = null;

    /// <summary>
    /// Half-intensity grey that Init uses for rooms whose level is zero or below.
    /// </summary>
    private Color INACTIVE_COLOR = new Color(0.5f, 0.5f, 0.5f);
    private Color ACTIVE_COLOR = new Color(1f, 1f, 1f);

    public void Init()
    {
        if(MonoManager<MansionManager>.Instance.GetRoomLevel(m_roomType) <= 0)
            m_image.color = INACTIVE_COLOR;
        else
            m_image.color = ACTIVE_COLOR;

        if(MonoManager<PlayerDataManager>.Instance.Level >= MonoManager<MansionManager>.Instance.GetRoomLevelRequirement(m_roomType))
        {
            m_lock.SetActive(false);
            EnableRoom(true);
        }
        else
        {
            m_lock.SetActive(true);
            EnableRoom(false);
        }

    }

    public void EnableRoom(bool p_isActive)
    {
        m_image.enabled = p_isActive;
    }

    public void OnTapButton()
    {
        if(MonoManager<PlayerDataManager>.Instance.Level >= m_levelRequired)
        {
            BaseBundledOverlay<MansionOverlay>.Instance.OpenRoom(m_roomType, true);
        }
        else
        {
            ShowLevelRequired();
        }
    }

    private void ShowLevelRequired()
    {
        // Both parameters are set before Open, in the order of the {[PARAM]} and {[PARAM2]}
        // placeholders in the message text; for m_levelRequired 5 the first placeholder reads 5.
        BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams(m_levelRequired.ToString(),
            MonoManager<MansionManager>.Instance.GetRoomName(m_roomType));

        BaseCanvas<PromptOverlay>.Instance.Open("AREA LOCKED", "You have to be level {[PARAM]} or higher to unlock {[PARAM2]}");
    }

    private void ShowRoomRequired()
    {
        BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams(MonoManager<MansionManager>.Instance.GetRoomName(m_roomRequired), 
            MonoManager<MansionManager>.Instance.GetRoomName(m_roomType));

        BaseCanvas<PromptOverlay>.Instance.Open("AREA LOCKED", "You have to unlock {[PARAM]} to unlock {[PARAM2]}");
    }

}
