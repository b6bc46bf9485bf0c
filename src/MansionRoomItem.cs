/*
 * Shows one room's materials and collect buttons, reading all state from MansionManager for the
 * inspector-set room type. A tap collects through the manager only once, spawns coins at that
 * button, then refreshes.
 */
using UnityEngine;

public class MansionRoomItem : MonoBehaviour
{
    [SerializeField] MansionRooms m_roomType;

    [Header("Unique Materials")]
    [SerializeField] MansionRoomUnique[] m_uniqueMaterials;

    [Header("CollectButtons")]
    [SerializeField] MansionRoomCollectButton[] m_collectButtons;

    public void Open()
    {
        gameObject.SetActive(true);
        UpdateUI();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public MansionRooms GetRoomType()
    {
        return m_roomType;
    }

    /// <summary>
    /// p_item indexes m_collectButtons and is also the item id passed to the manager.
    /// </summary>
    public void OnTapCollectButton(int p_item)
    {
        if (!MansionManager.Instance.CheckRoomCollected(m_roomType, p_item))
        {
            MansionManager.Instance.CollectRoom(m_roomType, p_item);
            TopBarHUD.Instance.SpawnCoins((Vector2)m_collectButtons[p_item].transform.position, 10, null, 2f);
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        for (int i=0; i < m_uniqueMaterials.Length; ++i)
            m_uniqueMaterials[i].Init(MansionManager.Instance.GetRoomLevel(m_roomType));

        for (int i=0; i < m_collectButtons.Length; ++i)
        {
            // Enabled only when the room level is above zero and this item is uncollected;
            // collectable once GetRoomTimeCollected returns zero or negative seconds.
            bool _isEnable = MansionManager.Instance.GetRoomLevel(m_roomType) > 0
                && !MansionManager.Instance.CheckRoomCollected(m_roomType, i);
            bool _canCollect = MansionManager.Instance.GetRoomTimeCollected(m_roomType, i).TotalSeconds <= 0;

            m_collectButtons[i].Init(_isEnable, _canCollect);
        }
    }
}
