// Stand-in for the Unity engine's MonoBehaviour: coroutines and Invoke on top of the life cycle that
// EngineLoop runs (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator p_routine)
        {
            if (p_routine == null) return null;
            if (m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, p_routine, null);
        }

        public Coroutine StartCoroutine(string p_methodName) { return StartCoroutine(p_methodName, null); }

        public Coroutine StartCoroutine(string p_methodName, object p_value)
        {
            MethodInfo method = EngineLoop.FindMethod(GetType(), p_methodName);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + p_methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { p_value };
            var routine = (IEnumerator)method.Invoke(this, args);
            if (m_gameObject == null || !m_gameObject.activeInHierarchy) return StartCoroutine(routine);
            return EngineLoop.StartCoroutine(this, routine, p_methodName);
        }

        public void StopCoroutine(Coroutine p_routine) { EngineLoop.StopCoroutine(this, p_routine); }
        public void StopCoroutine(IEnumerator p_routine) { EngineLoop.StopCoroutine(this, p_routine); }
        public void StopCoroutine(string p_methodName) { EngineLoop.StopCoroutine(this, p_methodName); }
        public void StopAllCoroutines() { EngineLoop.StopAllCoroutines(this); }

        public void Invoke(string p_methodName, float p_time) { EngineLoop.AddInvoke(this, p_methodName, p_time, -1f); }
        public void InvokeRepeating(string p_methodName, float p_time, float p_repeatRate) { EngineLoop.AddInvoke(this, p_methodName, p_time, p_repeatRate); }
        public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string p_methodName) { EngineLoop.CancelInvoke(this, p_methodName); }
        public bool IsInvoking(string p_methodName) { return EngineLoop.IsInvoking(this, p_methodName); }
        public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }

        public static void print(object p_message) { Debug.Log(p_message); }
    }
}
