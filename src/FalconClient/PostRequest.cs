using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FalconClient
{
    /// <summary>
    /// An HTTP POST to the server: the fields go in the body as a url-encoded form.
    /// </summary>
    public class PostRequest : FalconRequest
    {
        private const string CONTENT_TYPE_HEADER = "Content-Type";
        private const string FORM_CONTENT_TYPE = "application/x-www-form-urlencoded";

        public PostRequest(string p_route)
            : base(p_route)
        {
        }

        protected override WWW CreateWWW(string p_url, string p_data, Dictionary<string, string> p_headers)
        {
            p_headers[CONTENT_TYPE_HEADER] = FORM_CONTENT_TYPE;
            return new WWW(p_url, Encoding.UTF8.GetBytes(p_data), p_headers);
        }
    }
}
