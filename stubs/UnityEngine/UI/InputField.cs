// Stand-in for UnityEngine.UI.InputField: text (cut to characterLimit), onValueChanged and onEndEdit; no keyboard.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        public Text textComponent;
        private string m_Text = string.Empty;
        private int m_CharacterLimit;
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        /// <summary>Null reads back as empty; longer than characterLimit (when above 0) is cut. A new
        /// value invokes onValueChanged and shows in textComponent.</summary>
        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input) { SetText(input, false); }

        private void SetText(string p_value, bool p_sendCallback)
        {
            string value = p_value ?? string.Empty;
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (value == m_Text) return;
            m_Text = value;
            if (textComponent != null) textComponent.text = m_Text;
            if (p_sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) SetText(m_Text, true);
            }
        }

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        /// <summary>
        /// Nothing here ever invokes it, since no editing session ends, while Unity invokes it when
        /// the user finishes editing.
        /// </summary>
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        internal override void OnCloned()
        {
            base.OnCloned();
            m_OnValueChanged = new OnChangeEvent();
            m_OnEndEdit = new SubmitEvent();
        }
    }
}
