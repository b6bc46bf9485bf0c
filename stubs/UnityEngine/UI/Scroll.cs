// Stand-in for UnityEngine.UI.Scrollbar and ScrollRect: scroll positions kept and read back (nothing laid out or dragged).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        private float m_Value;
        private float m_Size = 0.2f;
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        /// <summary>Clamped to 0..1; a new value invokes onValueChanged.</summary>
        public float value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        public void SetValueWithoutNotify(float input) { Set(input, false); }

        private void Set(float p_input, bool p_sendCallback)
        {
            float clamped = Mathf.Clamp01(p_input);
            if (clamped == m_Value) return;
            m_Value = clamped;
            if (p_sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
        public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        internal override void OnCloned()
        {
            base.OnCloned();
            m_OnValueChanged = new ScrollEvent();
        }
    }

    public class ScrollRect : EventSystems.UIBehaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        /// <summary>
        /// Only stored: setting it moves no content, and reading it gives back what was set, while
        /// Unity works it out from where the content sits and moves the content to match.
        /// </summary>
        private Vector2 m_NormalizedPosition = Vector2.zero;
        private Vector2 m_Velocity;

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        /// <summary>(0, 0) is the bottom-left end of the content, (1, 1) the top-right.</summary>
        public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; } }

        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { m_NormalizedPosition = new Vector2(value, m_NormalizedPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { m_NormalizedPosition = new Vector2(m_NormalizedPosition.x, value); }
        }

        public void StopMovement() { m_Velocity = Vector2.zero; }
    }
}
