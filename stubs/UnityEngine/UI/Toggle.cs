// Stand-in for UnityEngine.UI.Toggle and ToggleGroup: isOn with onValueChanged, and one-on-at-a-time groups.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public enum ToggleTransition
        {
            None = 0,
            Fade = 1
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public Graphic graphic;
        private ToggleGroup m_Group;
        private bool m_IsOn;
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group == value) return;
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null)
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn && IsActive()) m_Group.NotifyToggleOn(this);
                }
            }
        }

        /// <summary>Setting a new value invokes onValueChanged with it. In a group, turning one on
        /// turns the others off; the last one on stays on unless the group allows switching off.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        private void Set(bool p_value, bool p_sendCallback)
        {
            if (m_IsOn == p_value) return;
            m_IsOn = p_value;
            if (m_Group != null && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, p_sendCallback);
                }
            }
            if (m_IsOn != p_value) return;   // refused: the group keeps its last toggle on
            if (p_sendCallback) m_OnValueChanged.Invoke(m_IsOn);
        }

        /// <summary>A click flips the toggle when it is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            m_OnValueChanged = new ToggleEvent { m_persistentCalls = m_OnValueChanged.m_persistentCalls };
            if (m_Group != null) m_Group.RegisterToggle(this);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        private bool m_AllowSwitchOff;
        // Toggles register themselves through Toggle.group; a copy's toggles register again.
        [NonSerialized] private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        internal void RegisterToggle(Toggle p_toggle)
        {
            if (!m_Toggles.Contains(p_toggle)) m_Toggles.Add(p_toggle);
        }

        internal void UnregisterToggle(Toggle p_toggle) { m_Toggles.Remove(p_toggle); }

        // The group's live members: registered, not destroyed, on an active object (as in Unity,
        // a toggle on an inactive object is out of its group until it is enabled again).
        private IEnumerable<Toggle> Members()
        {
            m_Toggles.RemoveAll(t => t == null || t.group != this);
            return m_Toggles.Where(t => t.IsActive()).ToArray();
        }

        public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle other in Members())
            {
                if (other == toggle) continue;
                if (sendCallback) other.isOn = false;
                else other.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() { return Members().Any(t => t.isOn); }

        public IEnumerable<Toggle> ActiveToggles() { return Members().Where(t => t.isOn); }

        public void SetAllTogglesOff() { SetAllTogglesOff(true); }

        public void SetAllTogglesOff(bool sendCallback)
        {
            bool oldAllowSwitchOff = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle toggle in Members())
            {
                if (sendCallback) toggle.isOn = false;
                else toggle.SetIsOnWithoutNotify(false);
            }
            m_AllowSwitchOff = oldAllowSwitchOff;
        }
    }
}
