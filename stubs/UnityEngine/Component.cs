// Stand-in for the Unity engine's Component and Behaviour: a part of a GameObject, and one that can
// be enabled and disabled.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        /// <summary>
        /// Without a game object, the stub keeps the component's own name. In Unity, every
        /// component belongs to a game object and always reports that object's name.
        /// </summary>
        public override string name
        {
            get { return m_gameObject == null ? base.name : m_gameObject.name; }
            set { if (m_gameObject == null) base.name = value; else m_gameObject.name = value; }
        }

        public bool CompareTag(string p_tag) { return m_gameObject.CompareTag(p_tag); }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(System.Type p_type) { return m_gameObject.GetComponent(p_type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool p_includeInactive) { return m_gameObject.GetComponentInChildren<T>(p_includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool p_includeInactive) { return m_gameObject.GetComponentsInChildren<T>(p_includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string p_methodName) { m_gameObject.SendMessage(p_methodName); }
        public void SendMessage(string p_methodName, object p_value) { m_gameObject.SendMessage(p_methodName, p_value); }

        /// <summary>Called on a fresh copy made by Instantiate, for state that must not be shared.</summary>
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_onEnableCalled;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                EngineLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
    }
}
