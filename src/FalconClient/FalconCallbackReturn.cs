using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;

namespace FalconClient
{
    /// <summary>
    /// One server reply as its callback receives it: the result type, the error text and the data.
    /// An object data is read by key; an array data is the list GetItems returns, each item again
    /// read by key. An object data is also a list of that one object.
    /// </summary>
    public class FalconCallbackReturn : IEnumerable<KeyValuePair<string, object>>
    {
        #region Constants
        private const string STATUS_KEY = "status";
        private const string ERROR_KEY = "error";
        private const string DATA_KEY = "data";
        private const string SUCCESS_STATUS = "SUCCESS";
        #endregion

        #region Private members
        private readonly CallbackType m_callbackType;
        private readonly string m_error;
        private readonly Dictionary<string, object> m_data;
        private readonly List<FalconCallbackReturn> m_items = new List<FalconCallbackReturn>();
        #endregion

        #region Construction
        /// <summary>
        /// A reply without data: a transport failure or a timeout.
        /// </summary>
        internal FalconCallbackReturn(CallbackType p_callbackType, string p_error)
            : this(p_callbackType, p_error, null)
        {
        }

        private FalconCallbackReturn(CallbackType p_callbackType, string p_error, object p_data)
        {
            m_callbackType = p_callbackType;
            m_error = p_error;
            m_data = p_data as Dictionary<string, object> ?? new Dictionary<string, object>();

            List<object> l_list = p_data as List<object>;
            if (l_list != null)
            {
                foreach (object l_item in l_list)
                {
                    m_items.Add(new FalconCallbackReturn(CallbackType.SUCCESS, null, l_item));
                }
            }
            else if (m_data.Count > 0)
            {
                m_items.Add(this);
            }
        }

        /// <summary>
        /// Reads the server's JSON envelope {"status", "error", "data"}. Any status other than
        /// SUCCESS is a FAIL, and a FAIL always carries an error text.
        /// </summary>
        internal static FalconCallbackReturn FromJson(string p_json)
        {
            Dictionary<string, object> l_reply = Json.Deserialize(p_json) as Dictionary<string, object>;
            if (l_reply == null)
            {
                return new FalconCallbackReturn(CallbackType.FAIL, "Unreadable reply: " + p_json);
            }

            object l_status;
            object l_error;
            object l_data;
            l_reply.TryGetValue(STATUS_KEY, out l_status);
            l_reply.TryGetValue(ERROR_KEY, out l_error);
            l_reply.TryGetValue(DATA_KEY, out l_data);

            string l_errorText = l_error == null ? null : l_error.ToString();
            if (SUCCESS_STATUS.Equals(l_status))
            {
                return new FalconCallbackReturn(CallbackType.SUCCESS, l_errorText, l_data);
            }
            return new FalconCallbackReturn(CallbackType.FAIL, l_errorText ?? "Status " + l_status, l_data);
        }
        #endregion

        #region Result
        public CallbackType GetCallbackType()
        {
            return m_callbackType;
        }

        public bool HasError()
        {
            return !string.IsNullOrEmpty(m_error);
        }

        public string GetError()
        {
            return m_error;
        }
        #endregion

        #region Data
        /// <summary>
        /// The raw value under p_key. A missing key throws KeyNotFoundException.
        /// </summary>
        public object this[string p_key]
        {
            get { return m_data[p_key]; }
        }

        public bool ContainsKey(string p_key)
        {
            return m_data.ContainsKey(p_key);
        }

        /// <summary>
        /// The value under p_key converted to T (a null value gives default(T)). A missing key throws
        /// KeyNotFoundException, and a value that does not convert throws FormatException.
        /// </summary>
        public T Get<T>(string p_key)
        {
            return ConvertValue<T>(m_data[p_key]);
        }

        /// <summary>
        /// The value under p_key as text, or p_default when the key is missing or its value is null.
        /// </summary>
        public bool TryGetValue(string p_key, out string p_value, string p_default)
        {
            object l_value;
            if (m_data.TryGetValue(p_key, out l_value) && l_value != null)
            {
                p_value = ConvertValue<string>(l_value);
                return true;
            }
            p_value = p_default;
            return false;
        }

        public List<FalconCallbackReturn> GetItems()
        {
            return m_items;
        }

        /// <summary>
        /// True when the reply carries at least one item.
        /// </summary>
        public bool Any()
        {
            return m_items.Count > 0;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return m_data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Stores p_value under p_key, for a reply the client reads under the caller's key names.
        /// </summary>
        internal void Set(string p_key, object p_value)
        {
            m_data[p_key] = p_value;
        }
        #endregion

        #region Conversion
        /// <summary>
        /// JSON values arrive as string, long, double, bool, List&lt;object&gt; or
        /// Dictionary&lt;string, object&gt;. Text is read in the invariant culture; a list or object asked
        /// for as text gives its JSON.
        /// </summary>
        internal static T ConvertValue<T>(object p_value)
        {
            if (p_value == null)
            {
                return default(T);
            }
            if (p_value is T)
            {
                return (T)p_value;
            }
            if (typeof(T) == typeof(string))
            {
                string l_text = p_value is IList || p_value is IDictionary
                    ? Json.Serialize(p_value)
                    : Convert.ToString(p_value, CultureInfo.InvariantCulture);
                return (T)(object)l_text;
            }
            if (typeof(T) == typeof(DateTime))
            {
                return (T)(object)DateTime.Parse(Convert.ToString(p_value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
            return (T)Convert.ChangeType(p_value, typeof(T), CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
