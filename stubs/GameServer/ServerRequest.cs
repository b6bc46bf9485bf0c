// Stands in for the game's server: one request as the client sends it (GET fields in the query
// string, POST fields as an x-www-form-urlencoded body, the user's token in X-User-Token).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace GameServer
{
    /// <summary>The route, the sent fields and the token of one request.</summary>
    public sealed class ServerRequest
    {
        public const string TokenHeader = "X-User-Token";

        public string Method { get; private set; }
        public string Route { get; private set; }
        public string Token { get; private set; }
        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>(StringComparer.Ordinal);

        /// <summary>The user the token names; set by the route table once the token is checked.</summary>
        public User User { get; internal set; }

        public static ServerRequest Read(HttpListenerRequest p_request)
        {
            var request = new ServerRequest
            {
                Method = p_request.HttpMethod,
                Route = NormalizeRoute(p_request.Url.AbsolutePath),
                Token = p_request.Headers[TokenHeader],
            };
            request.AddFields(HttpUtility.ParseQueryString(p_request.Url.Query));
            if (p_request.HasEntityBody)
            {
                string body;
                using (var reader = new StreamReader(p_request.InputStream, p_request.ContentEncoding ?? Encoding.UTF8))
                    body = reader.ReadToEnd();
                string type = p_request.ContentType ?? string.Empty;
                if (body.Length > 0 && !type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
                    request.AddFields(HttpUtility.ParseQueryString(body));
            }
            return request;
        }

        /// <summary>
        /// "usersettings/add_coins", "/usersettings/add_quests" and "usersettings//fetch" all name
        /// their route without the slashes around and between the parts.
        /// </summary>
        public static string NormalizeRoute(string p_path)
        {
            string path = Uri.UnescapeDataString(p_path ?? string.Empty);
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Join("/", parts);
        }

        private void AddFields(NameValueCollection p_values)
        {
            foreach (string key in p_values.AllKeys)
            {
                if (key == null) continue;
                Fields[key] = p_values[key];
            }
        }

        public bool Has(string p_key)
        {
            return Fields.ContainsKey(p_key);
        }

        /// <summary>The field's text, or null when it was not sent.</summary>
        public string Get(string p_key)
        {
            string value;
            return Fields.TryGetValue(p_key, out value) ? value : null;
        }

        /// <summary>The field's text, or null when it was not sent, is empty or is the text "null".</summary>
        public string GetText(string p_key)
        {
            string value = Get(p_key);
            return string.IsNullOrEmpty(value) || value == "null" ? null : value;
        }

        public bool TryGetLong(string p_key, out long p_value)
        {
            return long.TryParse(Get(p_key), NumberStyles.Integer, CultureInfo.InvariantCulture, out p_value);
        }
    }
}
