using System.Collections.Generic;
using UnityEngine;

namespace FalconClient
{
    /// <summary>
    /// An HTTP GET to the server: the fields go in the query string.
    /// </summary>
    public class GetRequest : FalconRequest
    {
        public GetRequest(string p_route)
            : base(p_route)
        {
        }

        protected override WWW CreateWWW(string p_url, string p_data, Dictionary<string, string> p_headers)
        {
            if (p_data.Length > 0)
            {
                p_url += (p_url.Contains("?") ? "&" : "?") + p_data;
            }
            return new WWW(p_url, (byte[])null, p_headers);
        }
    }
}
