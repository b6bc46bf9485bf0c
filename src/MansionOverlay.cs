/*
 * Switches the mansion overlay between a lawn panel and a room panel: opening starts on the lawn,
 * opening a room hides the lawn, and the other calls pass straight to the room panel.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class MansionOverlay : BaseBundledOverlay<MansionOverlay>
{
    [SerializeField]
    private MansionLawnPanel m_lawnPanel;
    [SerializeField]
    private MansionRoomPanel m_roomPanel;

    
    #region public functions
    public override void Open()
    {
        base.Open();
        m_lawnPanel.Open();
        // The room panel is closed on each open, so the overlay starts on the lawn view.
        m_roomPanel.Close();
    }
    
    public void OpenRoom(MansionRooms p_room, bool p_fromOutside = true)
    {
        m_lawnPanel.Close();
        m_roomPanel.Open(p_room, p_fromOutside);
    }

    public override void Close()
    {
        base.Close();
        TopBarHUD.Instance.HideFooter(false);
    }

    public void CloseUpgrade()
    {
        m_roomPanel.CloseBuildScreen();
    }

    public void UpdateUI()
    {
        m_roomPanel.UpdateUI();
    }

    public void CollectCurrentRoom()
    {
        m_roomPanel.CollectAll();
    }
    #endregion
}
