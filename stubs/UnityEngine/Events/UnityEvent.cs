// Stand-in for UnityEngine.Events: UnityAction delegates, UnityEventBase, UnityEvent and UnityEvent<T0>
// (runtime listeners, and the persistent ones a scene or prefab holds, which prefab data adds).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_calls = new List<Delegate>();
        // The calls the scene or prefab set up: RemoveAllListeners leaves them, as in Unity.
        [NonSerialized] internal List<PersistentCall> m_persistentCalls = new List<PersistentCall>();

        protected void AddCall(Delegate p_call)
        {
            if (p_call != null) m_calls.Add(p_call);
        }

        protected void RemoveCall(Delegate p_call)
        {
            if (p_call != null) m_calls.RemoveAll(c => c.Equals(p_call));
        }

        public void RemoveAllListeners() { m_calls.Clear(); }

        public int GetPersistentEventCount() { return m_persistentCalls.Count; }

        /// <summary>Calls each listener added before the call began, in order; one that throws is
        /// reported (logged) and the others still run.</summary>
        protected void InvokeAll(Action<Delegate> p_call, params object[] p_args)
        {
            foreach (PersistentCall call in m_persistentCalls.ToArray())
            {
                try
                {
                    EngineLoop.InvokePersistentCall(call, p_args);
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e is System.Reflection.TargetInvocationException ? e.InnerException : e);
                }
            }
            Delegate[] calls = m_calls.ToArray();
            foreach (Delegate call in calls)
            {
                try
                {
                    p_call(call);
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e);
                }
            }
        }
    }

    /// <summary>A call the scene or prefab set up: the handler ("Method" on Owner, or "Type.Method"
    /// on the element's row or the live object of that type), its fixed argument, and the component it
    /// was set on.</summary>
    internal sealed class PersistentCall
    {
        internal Component Owner;
        internal Component Element;
        internal string Handler;
        internal Newtonsoft.Json.Linq.JToken Argument;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { InvokeAll(c => ((UnityAction)c)()); }
    }

    // Abstract in Unity 2019; concrete here so other stand-ins may use it directly (the game only
    // reaches it through Toggle.onValueChanged and the like).
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { InvokeAll(c => ((UnityAction<T0>)c)(arg0), arg0); }
    }
}
