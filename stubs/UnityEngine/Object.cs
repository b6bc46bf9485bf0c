// Stand-in for the Unity engine's UnityEngine.Object: names, instance ids, Destroy, Instantiate and
// the engine's null equality (a destroyed object compares equal to null).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        private int m_instanceId = ++s_nextId;
        private string m_name;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public int GetInstanceID() { return m_instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        private static bool IsNull(Object p_object) { return ReferenceEquals(p_object, null) || p_object.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object p_object) { return !IsNull(p_object); }

        public override bool Equals(object p_other)
        {
            if (p_other == null) return IsNull(this);
            return p_other is Object other && this == other;
        }

        public override int GetHashCode() { return m_instanceId; }

        public static void Destroy(Object p_object) { Destroy(p_object, 0f); }

        public static void Destroy(Object p_object, float p_delay)
        {
            if (IsNull(p_object)) return;
            EngineLoop.ScheduleDestroy(p_object, p_delay);
        }

        public static void DestroyImmediate(Object p_object)
        {
            if (IsNull(p_object)) return;
            EngineLoop.DestroyNow(p_object);
        }

        public static void DontDestroyOnLoad(Object p_object)
        {
            GameObject go = p_object as GameObject ?? (p_object as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T p_original) where T : Object
        {
            return (T)EngineLoop.Clone(p_original, null, false, null);
        }

        public static T Instantiate<T>(T p_original, Transform p_parent) where T : Object
        {
            return (T)EngineLoop.Clone(p_original, p_parent, false, null);
        }

        public static T Instantiate<T>(T p_original, Transform p_parent, bool p_worldPositionStays) where T : Object
        {
            return (T)EngineLoop.Clone(p_original, p_parent, p_worldPositionStays, null);
        }

        public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation) where T : Object
        {
            return (T)EngineLoop.Clone(p_original, null, false, Tuple.Create(p_position, p_rotation));
        }

        public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation, Transform p_parent) where T : Object
        {
            return (T)EngineLoop.Clone(p_original, p_parent, false, Tuple.Create(p_position, p_rotation));
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineLoop.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T asT) found.Add(asT);
                foreach (Component component in go.m_components)
                    if (component is T match) found.Add(match);
            }
            return found.ToArray();
        }

        /// <summary>A new instance of the same type with the same field values (assets that are not GameObjects).</summary>
        internal Object ShallowCopy() { var copy = (Object)MemberwiseClone(); copy.m_instanceId = ++s_nextId; return copy; }
    }
}
