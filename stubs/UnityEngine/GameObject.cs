// Stand-in for the Unity engine's GameObject: a named node holding a Transform and components,
// with its own active flag; the scene's life cycle runs through EngineLoop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_dontDestroyOnLoad;
        private readonly HashSet<Type> m_adding = new HashSet<Type>();
        private readonly Transform m_transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string p_name, params Type[] p_components) : this(p_name, EngineLoop.s_creatingAsset)
        {
            foreach (Type type in p_components) AddComponent(type);
        }

        internal GameObject(string p_name, bool p_isAsset)
        {
            name = p_name;
            m_isAsset = p_isAsset;
            // Every object here starts with a RectTransform, unlike Unity, which gives a new
            // GameObject a plain Transform and swaps in a RectTransform only when a UI component
            // needs one.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!m_isAsset) EngineLoop.SceneObjects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf || m_isAsset) return false;
                Transform parent = m_transform.m_parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool p_value)
        {
            if (m_activeSelf == p_value) return;
            bool wasActive = activeInHierarchy;
            m_activeSelf = p_value;
            EngineLoop.ActiveChanged(this, wasActive);
        }

        public bool CompareTag(string p_tag) { return tag == p_tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type p_type)
        {
            if (typeof(Transform).IsAssignableFrom(p_type)) return m_transform;
            m_adding.Add(p_type);
            try
            {
                foreach (RequireComponent required in p_type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type requiredType in new[] { required.m_Type0, required.m_Type1 })
                        if (requiredType != null && !m_adding.Contains(requiredType) && GetComponent(requiredType) == null) AddComponent(requiredType);
            }
            finally
            {
                m_adding.Remove(p_type);
            }
            var component = (Component)Activator.CreateInstance(p_type, true);
            component.m_gameObject = this;
            m_components.Add(component);
            EngineLoop.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type p_type)
        {
            foreach (Component component in m_components)
                if (p_type.IsInstanceOfType(component) && !component.m_destroyed) return component;
            return null;
        }

        public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool p_includeInactive) { return GetComponentsInChildren<T>(p_includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool p_includeInactive)
        {
            var found = new List<T>();
            CollectInChildren(this, p_includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject p_go, bool p_includeInactive, List<T> p_found)
        {
            if (!p_includeInactive && !p_go.activeInHierarchy && !p_go.m_isAsset) return;
            p_found.AddRange(p_go.GetComponents<T>());
            foreach (Transform child in p_go.m_transform.m_children.ToArray())
                CollectInChildren(child.gameObject, p_includeInactive, p_found);
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, unlike Unity, whose GetComponentInParent without
            // includeInactive returns components only from active GameObjects.
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string p_methodName) { SendMessage(p_methodName, null); }

        public void SendMessage(string p_methodName, object p_value)
        {
            foreach (Component component in m_components.ToArray())
                if (component is MonoBehaviour behaviour)
                    EngineLoop.SendMessage(behaviour, p_methodName, p_value);
        }

        /// <summary>The active object of that name, or of that path ("Parent/Child").</summary>
        public static GameObject Find(string p_name)
        {
            string[] path = p_name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.SceneObjects.ToArray())
            {
                if (go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                bool matches = true;
                for (int i = path.Length - 2; i >= 0 && matches; i--)
                {
                    t = t.m_parent;
                    matches = t != null && t.name == path[i];
                }
                if (matches) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string p_tag) { return FindGameObjectsWithTag(p_tag).FirstOrDefault(); }

        public static GameObject FindGameObjectWithTag(string p_tag) { return FindWithTag(p_tag); }

        public static GameObject[] FindGameObjectsWithTag(string p_tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws a UnityException for it; FindWithTag and FindGameObjectWithTag get null from
            // this.
            return EngineLoop.SceneObjects.Where(go => go.activeInHierarchy && go.tag == p_tag).ToArray();
        }
    }
}
