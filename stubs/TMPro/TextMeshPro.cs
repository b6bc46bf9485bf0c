// Stand-in for TextMeshPro's UI text (TMPro.TMP_Text and TextMeshProUGUI): a graphic that keeps the text
// set on it; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        protected string m_text = string.Empty;

        /// <summary>Setting null reads back as an empty string.</summary>
        public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
