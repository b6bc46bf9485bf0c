// Stand-in for the Facebook SDK's AccessToken: the token of the local test profile, set by FB's login
// and cleared by FB.LogOut (kept in memory only).
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        /// <summary>The token of the logged-in profile; null while logged out.</summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public DateTime ExpirationTime { get; internal set; }
        public IEnumerable<string> Permissions { get; private set; }
        public string UserId { get; private set; }

        internal AccessToken(string p_tokenString, string p_userId, DateTime p_expirationTime, IEnumerable<string> p_permissions)
        {
            TokenString = p_tokenString;
            UserId = p_userId;
            ExpirationTime = p_expirationTime;
            Permissions = new List<string>(p_permissions);
        }

        /// <summary>The token as the login and refresh results' JSON carries it.</summary>
        internal Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>
            {
                { "access_token", TokenString },
                { "user_id", UserId },
                { "expiration_timestamp", new DateTimeOffset(ExpirationTime).ToUnixTimeSeconds() },
                { "permissions", new List<string>(Permissions) },
            };
        }
    }
}
