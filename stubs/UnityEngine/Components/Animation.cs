// Stand-in for the Unity engine's Animator, AnimatorStateInfo, StateMachineBehaviour and
// RuntimeAnimatorController: the played state and the parameters are kept, nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        protected RuntimeAnimatorController() { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;

        /// <summary>
        /// Stays at the value Play set; in Unity it advances as the state plays.
        /// </summary>
        public float normalizedTime { get; internal set; }

        /// <summary>True for the state's name or its "Layer.State" path.</summary>
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(m_name) || string.IsNullOrEmpty(name)) return false;
            return name == m_name || name.EndsWith("." + m_name) || m_name.EndsWith("." + name);
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private Dictionary<int, AnimatorStateInfo> m_states = new Dictionary<int, AnimatorStateInfo>();
        private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        private Dictionary<string, int> m_ints = new Dictionary<string, int>();
        private Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private HashSet<string> m_triggers = new HashSet<string>();

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        /// <summary>Records the state as the layer's current one (layer -1 is the first layer).</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_states[layer < 0 ? 0 : layer] = new AnimatorStateInfo
            {
                m_name = stateName,
                normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime,
            };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // A layer that was never played gives an empty state, whose IsName is false for every
            // name; Unity reports the controller's default state instead.
            return m_states.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : default(AnimatorStateInfo);
        }

        /// <summary>
        /// Any name is stored, whereas Unity only sets parameters that the controller defines.
        /// </summary>
        public void SetBool(string name, bool value) { m_bools[name] = value; }
        public bool GetBool(string name) { return m_triggers.Contains(name) || (m_bools.TryGetValue(name, out bool value) && value); }

        public void SetInteger(string name, int value) { m_ints[name] = value; }
        public int GetInteger(string name) { return m_ints.TryGetValue(name, out int value) ? value : 0; }

        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { return m_floats.TryGetValue(name, out float value) ? value : 0f; }

        /// <summary>A trigger stays set until ResetTrigger (no transition consumes it here).</summary>
        public void SetTrigger(string name) { m_triggers.Add(name); }
        public void ResetTrigger(string name) { m_triggers.Remove(name); }

        internal override void OnCloned()
        {
            m_states = new Dictionary<int, AnimatorStateInfo>(m_states);
            m_bools = new Dictionary<string, bool>(m_bools);
            m_ints = new Dictionary<string, int>(m_ints);
            m_floats = new Dictionary<string, float>(m_floats);
            m_triggers = new HashSet<string>(m_triggers);
        }
    }
}
