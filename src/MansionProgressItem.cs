/*
 * Shows one room's build progress. Init hands the room to each material item. It shows the paid
 * build button only when this room is MansionManager's current active upgrade and its level is
 * under 10, with build text at level 0 and upgrade text otherwise. A tap buys the matching in-app
 * product through IAPManager, chosen by the same level-0 test.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;



public class MansionProgressItem : MonoBehaviour {

    [SerializeField] private MansionRooms m_room;

    [SerializeField] private MansionProgressMaterialItem[] m_materials = null;

    [SerializeField] Button m_buildButton = null;
    [SerializeField] Text m_buildText = null;

    public void Init()
    {
        for (int a = 0; a < m_materials.Length; a++)
        {
            m_materials[a].Init(m_room);
        }

        if(MonoManager<MansionManager>.Instance.GetCurrentActiveUpgrade() == m_room &&
            MonoManager<MansionManager>.Instance.GetRoomLevel(m_room) < 10)
        {
            m_buildButton.gameObject.SetActive(true);
            if (MonoManager<MansionManager>.Instance.GetRoomLevel(m_room) == 0)
                m_buildText.text = "Build Now\n$29.99";
            else
                m_buildText.text = "Upgrade Now\n$49.99";
        }
        else
        {
            m_buildButton.gameObject.SetActive(false);
        }
    }

    public void OnTapBuildUpgrade()
    {
        if(MonoManager<MansionManager>.Instance.GetRoomLevel(m_room) == 0)

                MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.buildmansion");
        else
                MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.upgrademansion");
    }

}
