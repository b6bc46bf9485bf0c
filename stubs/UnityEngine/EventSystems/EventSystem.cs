// Stand-in for UnityEngine.EventSystems.EventSystem: current and the selected object; there is no
// pointer, so it is never over UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_current;
        private bool m_standIn;
        private GameObject m_currentSelected;
        private bool m_selecting;

        public EventSystem()
        {
            // The first event system created becomes current, as enabling one in a scene does.
            if (s_current == null || s_current.m_standIn) s_current = this;
        }

        /// <summary>The scene's event system; when the scene has none, a bare one stands in (every
        /// scene in the game holds one).</summary>
        public static EventSystem current
        {
            get
            {
                if (s_current == null)
                {
                    var standIn = new EventSystem();
                    standIn.m_standIn = true;
                    standIn.name = "EventSystem";
                    s_current = standIn;
                }
                return s_current;
            }
            set { s_current = value; }
        }

        public GameObject currentSelectedGameObject { get { return m_currentSelected; } }
        public bool alreadySelecting { get { return m_selecting; } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, null); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_selecting) return;
            m_selecting = true;
            m_currentSelected = selected;
            m_selecting = false;
        }

        public bool IsPointerOverGameObject() { return false; }

        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
