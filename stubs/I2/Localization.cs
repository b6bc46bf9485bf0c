// Stand-in for the I2 Localization package (I2.Loc): there is one language, whose text for a term is the
// term's key, the part after its "Category/" (the game writes its English text as the key). Parameters
// "{[NAME]}" are filled from the LocalizationParamsManager components under the root object given.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>The term's text, with its parameters filled in when p_applyParameters is set. The RTL
        /// and language arguments change nothing.</summary>
        public static string GetTranslation(string p_term, bool p_fixForRTL = true, int p_maxLineLengthForRTL = 0,
            bool p_ignoreRTLNumbers = true, bool p_applyParameters = false, GameObject p_localParametersRoot = null,
            string p_overrideLanguage = null)
        {
            string translation;
            TryGetTranslation(p_term, out translation);
            if (p_applyParameters && translation != null && p_localParametersRoot != null)
                foreach (LocalizationParamsManager parameters in p_localParametersRoot.GetComponentsInChildren<LocalizationParamsManager>(true))
                    translation = parameters.Apply(translation);
            return translation;
        }

        /// <summary>False (and null) only for an empty term. The callers pass null for both trailing
        /// strings; they and the RTL arguments change nothing.</summary>
        public static bool TryGetTranslation(string p_term, out string p_translation, bool p_fixForRTL = true,
            int p_maxLineLengthForRTL = 0, bool p_ignoreRTLNumbers = true, bool p_applyParameters = false,
            string p_localParametersRoot = null, string p_overrideLanguage = null)
        {
            if (string.IsNullOrEmpty(p_term))
            {
                p_translation = null;
                return false;
            }
            int slash = p_term.IndexOf('/');
            p_translation = slash < 0 ? p_term : p_term.Substring(slash + 1);
            return true;
        }
    }

    /// <summary>Keeps the parameter values that fill "{[NAME]}" in the texts of its object.</summary>
    public class LocalizationParamsManager : MonoBehaviour
    {
        private List<string> m_names = new List<string>();
        private List<string> m_values = new List<string>();

        /// <summary>p_localize (whether the value is itself a term) changes nothing: the value is used as given.</summary>
        public void SetParameterValue(string p_name, string p_value, bool p_localize = true)
        {
            int index = m_names.IndexOf(p_name);
            if (index < 0)
            {
                m_names.Add(p_name);
                m_values.Add(p_value);
            }
            else m_values[index] = p_value;
        }

        internal string Apply(string p_text)
        {
            for (int i = 0; i < m_names.Count; i++) p_text = p_text.Replace("{[" + m_names[i] + "]}", m_values[i] ?? string.Empty);
            return p_text;
        }
    }
}
