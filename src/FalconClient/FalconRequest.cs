using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace FalconClient
{
    /// <summary>
    /// What GetRequest and PostRequest share: the route, the fields, the user token and the
    /// callback. Send starts the web request and waits for its reply in a coroutine on the
    /// FalconRequestRunner; the callback then gets SUCCESS or FAIL from the reply, FAIL on a
    /// transport error, or TIMEOUT when no reply came within the timeout setting.
    /// </summary>
    public abstract class FalconRequest
    {
        #region Constants
        private const string SERVER_URL_SETTING = "CASINO_SERVER_URL";
        private const string DEFAULT_SERVER_URL = "http://127.0.0.1:8087/";
        private const string TIMEOUT_SETTING = "CASINO_SERVER_TIMEOUT";
        private const float DEFAULT_TIMEOUT = 10f;
        private const string USER_TOKEN_HEADER = "X-User-Token";
        #endregion

        #region Private members
        private readonly string m_route;
        private readonly List<KeyValuePair<string, string>> m_data = new List<KeyValuePair<string, string>>();
        private bool m_requireUser = false;
        private Action<FalconCallbackReturn> m_callback = null;
        #endregion

        protected FalconRequest(string p_route)
        {
            m_route = p_route;
        }

        #region Public methods
        /// <summary>
        /// Adds a field. Values go out as invariant-culture text; null goes out as an empty value.
        /// </summary>
        public void AddData(string p_key, object p_value)
        {
            m_data.Add(new KeyValuePair<string, string>(p_key, Convert.ToString(p_value, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Sends the logged-in user's token with the request, so the server knows whose data it is.
        /// </summary>
        public void RequireUser()
        {
            m_requireUser = true;
        }

        public void SetCallback(Action<FalconCallbackReturn> p_callback)
        {
            m_callback = p_callback;
        }

        public void Send()
        {
            Dictionary<string, string> l_headers = new Dictionary<string, string>();
            if (m_requireUser && Falcon.CurrentUser != null && !string.IsNullOrEmpty(Falcon.CurrentUser.Token))
            {
                l_headers[USER_TOKEN_HEADER] = Falcon.CurrentUser.Token;
            }

            WWW l_www = CreateWWW(GetServerUrl() + m_route.TrimStart('/'), EncodeData(), l_headers);
            MonoManager<FalconRequestRunner>.Instance.StartCoroutine(WaitForReply(l_www));
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Starts the web request for p_url with the url-encoded fields p_data.
        /// </summary>
        protected abstract WWW CreateWWW(string p_url, string p_data, Dictionary<string, string> p_headers);
        #endregion

        #region Private methods
        private IEnumerator WaitForReply(WWW p_www)
        {
            float l_deadline = Time.realtimeSinceStartup + GetTimeout();
            while (!p_www.isDone && Time.realtimeSinceStartup < l_deadline)
            {
                yield return null;
            }

            FalconCallbackReturn l_reply;
            if (!p_www.isDone)
            {
                l_reply = new FalconCallbackReturn(CallbackType.TIMEOUT, "Request timeout: " + m_route);
            }
            else if (!string.IsNullOrEmpty(p_www.error))
            {
                l_reply = new FalconCallbackReturn(CallbackType.FAIL, p_www.error);
            }
            else
            {
                l_reply = FalconCallbackReturn.FromJson(p_www.text);
            }

            if (m_callback != null)
            {
                m_callback(l_reply);
            }
        }

        private string EncodeData()
        {
            StringBuilder l_builder = new StringBuilder();
            foreach (KeyValuePair<string, string> l_field in m_data)
            {
                if (l_builder.Length > 0)
                {
                    l_builder.Append('&');
                }
                l_builder.Append(Uri.EscapeDataString(l_field.Key)).Append('=').Append(Uri.EscapeDataString(l_field.Value));
            }
            return l_builder.ToString();
        }

        /// <summary>
        /// The base URL setting, always ending with one slash.
        /// </summary>
        private static string GetServerUrl()
        {
            string l_url = Environment.GetEnvironmentVariable(SERVER_URL_SETTING);
            if (string.IsNullOrEmpty(l_url))
            {
                l_url = DEFAULT_SERVER_URL;
            }
            return l_url.TrimEnd('/') + "/";
        }

        private static float GetTimeout()
        {
            string l_timeout = Environment.GetEnvironmentVariable(TIMEOUT_SETTING);
            if (string.IsNullOrEmpty(l_timeout))
            {
                return DEFAULT_TIMEOUT;
            }
            return float.Parse(l_timeout, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
