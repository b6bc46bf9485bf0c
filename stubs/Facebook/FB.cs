// Stand-in for the Facebook SDK's FB class. There is no Facebook: Init always succeeds, login gives a
// local test profile (settings CASINO_FB_USER_ID and CASINO_FB_USER_NAME, defaults "10000001" and
// "Test Player"), Graph calls are answered from that profile (its friends are the setting
// CASINO_FB_FRIENDS, "id:name,id:name", none by default; the app requests it received are the setting
// CASINO_FB_REQUESTS, see Requests; a Graph DELETE of one removes it), and dialogs (app requests,
// shares) report success and change nothing else (an app request sent is logged). The app was opened
// from the link the setting CASINO_FB_APP_LINK names, else from none.
// Every callback runs at the start of the next frame, as the SDK answers later than the call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>How long a new or refreshed token lasts.</summary>
        private static readonly TimeSpan TokenLifetime = TimeSpan.FromDays(60);
        private static long s_nextId = 1;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Initializes on the next frame, then calls p_onInitComplete.</summary>
        public static void Init(Action p_onInitComplete = null, Action<bool> p_onHideUnity = null)
        {
            EngineLoop.NextFrame(() =>
            {
                IsInitialized = true;
                if (p_onInitComplete != null) p_onInitComplete();
            });
        }

        public static void ActivateApp() { }

        public static void LogAppEvent(string p_logEvent, float? p_valueToSum = null, Dictionary<string, object> p_parameters = null) { }

        public static void LogInWithReadPermissions(IEnumerable<string> p_permissions = null, FacebookDelegate<ILoginResult> p_callback = null)
        {
            LogIn(p_permissions, p_callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> p_permissions = null, FacebookDelegate<ILoginResult> p_callback = null)
        {
            LogIn(p_permissions, p_callback);
        }

        /// <summary>Logs the test profile in (on the next frame), with the permissions it already had
        /// and the ones asked for.</summary>
        private static void LogIn(IEnumerable<string> p_permissions, FacebookDelegate<ILoginResult> p_callback)
        {
            var permissions = new List<string>(p_permissions ?? Enumerable.Empty<string>());
            Answer(p_callback, () =>
            {
                Profile profile = Profile.Current();
                AccessToken old = AccessToken.CurrentAccessToken;
                var granted = new List<string>();
                if (old != null && old.UserId == profile.Id) granted.AddRange(old.Permissions);
                foreach (string permission in permissions)
                    if (!granted.Contains(permission)) granted.Add(permission);
                var token = new AccessToken("TEST-TOKEN-" + profile.Id, profile.Id, DateTime.UtcNow + TokenLifetime, granted);
                AccessToken.CurrentAccessToken = token;
                FacebookResult result = FacebookResult.Success(token.ToDictionary());
                result.AccessToken = token;
                return result;
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>A Graph call, answered from the test profile on the next frame: "me" (or the
        /// profile's id) gives the profile, its friends / invitable_friends / apprequests edges their
        /// data list, a DELETE of a received request's id removes it, anything else an empty object.</summary>
        public static void API(string p_query, HttpMethod p_method, FacebookDelegate<IGraphResult> p_callback = null, IDictionary<string, string> p_formData = null)
        {
            Answer(p_callback, () => Graph(p_query, p_method));
        }

        public static void API(string p_query, HttpMethod p_method, FacebookDelegate<IGraphResult> p_callback, WWWForm p_formData)
        {
            Answer(p_callback, () => Graph(p_query, p_method));
        }

        private static FacebookResult Graph(string p_query, HttpMethod p_method)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            if (token == null) return FacebookResult.Failure("Not logged in to Facebook");
            string path = (p_query ?? string.Empty).Split('?')[0].Trim('/');
            string[] parts = path.Split('/');
            bool ofUser = parts[0] == "me" || parts[0] == token.UserId;
            if (p_method == HttpMethod.GET && ofUser && parts.Length == 1)
            {
                Profile profile = Profile.Current();
                profile.Id = token.UserId;
                return FacebookResult.Success(profile.ToDictionary());
            }
            if (p_method == HttpMethod.GET && ofUser && parts.Length == 2 && (parts[1] == "friends" || parts[1] == "invitable_friends"))
                return FacebookResult.Success(new Dictionary<string, object> { { "data", Profile.Friends().Select(f => (object)f.ToDictionary()).ToList() } });
            if (p_method == HttpMethod.GET && ofUser && parts.Length == 2 && parts[1] == "apprequests")
                return FacebookResult.Success(new Dictionary<string, object> { { "data", Requests.Received(token.UserId) } });
            if (p_method == HttpMethod.DELETE && parts.Length == 1)
                return Requests.Delete(parts[0]) ? FacebookResult.Success(new Dictionary<string, object> { { "success", true } })
                    : FacebookResult.Failure("Unknown object " + parts[0]);
            return FacebookResult.Success(new Dictionary<string, object>());
        }

        /// <summary>An app request dialog that the player sends: a new request id for these recipients,
        /// logged.</summary>
        public static void AppRequest(string p_message, OGActionType? p_actionType, string p_objectId, IEnumerable<string> p_to,
            string p_data = "", string p_title = "", FacebookDelegate<IAppRequestResult> p_callback = null)
        {
            var to = new List<string>(p_to ?? Enumerable.Empty<string>());
            Answer(p_callback, () =>
            {
                if (!IsLoggedIn) return FacebookResult.Failure("Not logged in to Facebook");
                string id = NewId();
                Debug.Log("FB.AppRequest " + id + " to " + string.Join(",", to) + ": " + p_message);
                FacebookResult result = FacebookResult.Success(new Dictionary<string, object> { { "request", id }, { "to", to } });
                result.RequestID = id;
                result.To = to;
                return result;
            });
        }

        /// <summary>A share dialog that the player posts: a new post id.</summary>
        public static void ShareLink(Uri p_contentURL = null, string p_contentTitle = "", string p_contentDescription = "",
            Uri p_photoURL = null, FacebookDelegate<IShareResult> p_callback = null)
        {
            Answer(p_callback, Share);
        }

        public static void FeedShare(string p_toId = "", Uri p_link = null, string p_linkName = "", string p_linkCaption = "",
            string p_linkDescription = "", Uri p_picture = null, string p_mediaSource = "", FacebookDelegate<IShareResult> p_callback = null)
        {
            Answer(p_callback, Share);
        }

        private static FacebookResult Share()
        {
            if (!IsLoggedIn) return FacebookResult.Failure("Not logged in to Facebook");
            string id = AccessToken.CurrentAccessToken.UserId + "_" + NewId();
            FacebookResult result = FacebookResult.Success(new Dictionary<string, object> { { "postId", id } });
            result.PostId = id;
            return result;
        }

        /// <summary>The link the app was opened from (the setting CASINO_FB_APP_LINK), else none:
        /// Url, TargetUrl and Ref are empty.</summary>
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> p_callback)
        {
            Answer(p_callback, () =>
            {
                FacebookResult result = NoAppLink();
                result.Url = Environment.GetEnvironmentVariable("CASINO_FB_APP_LINK") ?? string.Empty;
                return result;
            });
        }

        internal static FacebookResult NoAppLink()
        {
            FacebookResult result = FacebookResult.Success(new Dictionary<string, object>());
            result.Url = string.Empty;
            result.TargetUrl = string.Empty;
            result.Ref = string.Empty;
            result.Extras = new Dictionary<string, object>();
            return result;
        }

        public static class Mobile
        {
            /// <summary>Extends the current token; an error when logged out.</summary>
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> p_callback = null)
            {
                Answer(p_callback, () =>
                {
                    AccessToken token = AccessToken.CurrentAccessToken;
                    if (token == null) return FacebookResult.Failure("No access token to refresh");
                    token.ExpirationTime = DateTime.UtcNow + TokenLifetime;
                    FacebookResult result = FacebookResult.Success(token.ToDictionary());
                    result.AccessToken = token;
                    return result;
                });
            }

            /// <summary>There is no deferred link: Url, TargetUrl and Ref are empty.</summary>
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> p_callback = null)
            {
                Answer(p_callback, NoAppLink);
            }
        }

        /// <summary>Works out the answer at the start of the next frame and hands it to the callback.</summary>
        private static void Answer<T>(FacebookDelegate<T> p_callback, Func<FacebookResult> p_answer) where T : class, IResult
        {
            EngineLoop.NextFrame(() =>
            {
                FacebookResult result = p_answer();
                if (p_callback != null) p_callback(result as T);
            });
        }

        private static string NewId()
        {
            return (100000000000000L + s_nextId++).ToString();
        }

        /// <summary>The app requests the profile received: the setting CASINO_FB_REQUESTS,
        /// "from:object,from:object" (the sender's id, named as in CASINO_FB_FRIENDS, and the id of the
        /// object sent); the n-th is the request "n_&lt;profile id&gt;". When each first arrived and which
        /// were deleted is kept in facebook.json in the data folder, so a deleted one stays deleted.</summary>
        private static class Requests
        {
            private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "facebook.json"); } }

            /// <summary>Each request id seen: its created_time, or null once deleted.</summary>
            private static Dictionary<string, object> Load()
            {
                return (File.Exists(FilePath) ? global::MiniJSON.JsonCodec.Decode(File.ReadAllText(FilePath)) as Dictionary<string, object> : null)
                    ?? new Dictionary<string, object>();
            }

            public static List<object> Received(string p_userId)
            {
                Dictionary<string, object> kept = Load();
                string[] sends = (Environment.GetEnvironmentVariable("CASINO_FB_REQUESTS") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
                var data = new List<object>();
                for (int i = 0; i < sends.Length; i++)
                {
                    string[] send = sends[i].Split(':');
                    string id = (i + 1) + "_" + p_userId;
                    if (!kept.ContainsKey(id)) kept[id] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'");
                    if (kept[id] == null) continue;
                    string fromId = send[0].Trim();
                    Profile from = Profile.Friends().FirstOrDefault(f => f.Id == fromId) ?? new Profile { Id = fromId, Name = fromId };
                    data.Add(new Dictionary<string, object>
                    {
                        { "id", id },
                        { "from", new Dictionary<string, object> { { "id", from.Id }, { "name", from.Name }, { "picture", from.ToDictionary()["picture"] } } },
                        { "object", new Dictionary<string, object> { { "id", send.Length > 1 ? send[1].Trim() : string.Empty } } },
                        { "data", string.Empty },
                        { "message", string.Empty },
                        { "created_time", kept[id] },
                    });
                }
                File.WriteAllText(FilePath, global::MiniJSON.JsonCodec.Encode(kept));
                return data;
            }

            /// <summary>False when no such request is held.</summary>
            public static bool Delete(string p_id)
            {
                Dictionary<string, object> kept = Load();
                if (!kept.ContainsKey(p_id) || kept[p_id] == null) return false;
                kept[p_id] = null;
                File.WriteAllText(FilePath, global::MiniJSON.JsonCodec.Encode(kept));
                return true;
            }
        }

        /// <summary>The local test profile, read from the settings at each use.</summary>
        private sealed class Profile
        {
            public string Id;
            public string Name;

            /// <summary>The profile's friends: the setting CASINO_FB_FRIENDS, "id:name,id:name".</summary>
            public static List<Profile> Friends()
            {
                string friends = Environment.GetEnvironmentVariable("CASINO_FB_FRIENDS") ?? string.Empty;
                return friends.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split(':'))
                    .Select(f => new Profile { Id = f[0].Trim(), Name = f.Length > 1 ? f[1].Trim() : f[0].Trim() }).ToList();
            }

            public static Profile Current()
            {
                string id = Environment.GetEnvironmentVariable("CASINO_FB_USER_ID");
                string name = Environment.GetEnvironmentVariable("CASINO_FB_USER_NAME");
                return new Profile
                {
                    Id = string.IsNullOrEmpty(id) ? "10000001" : id,
                    Name = string.IsNullOrEmpty(name) ? "Test Player" : name,
                };
            }

            public Dictionary<string, object> ToDictionary()
            {
                string trimmed = Name.Trim();
                int space = trimmed.IndexOf(' ');
                string first = space < 0 ? trimmed : trimmed.Substring(0, space);
                string last = space < 0 ? string.Empty : trimmed.Substring(space + 1).Trim();
                var picture = new Dictionary<string, object>
                {
                    { "url", "https://graph.facebook.com/" + Id + "/picture?type=large" },
                    { "is_silhouette", true },
                    { "width", 200 },
                    { "height", 200 },
                };
                return new Dictionary<string, object>
                {
                    { "id", Id },
                    { "name", Name },
                    { "first_name", first },
                    { "last_name", last },
                    { "gender", string.Empty },
                    { "email", Id + "@example.com" },
                    { "picture", new Dictionary<string, object> { { "data", picture } } },
                };
            }
        }
    }
}
