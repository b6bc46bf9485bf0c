using System;
using System.Collections.Generic;
using UnityEngine;

namespace FalconClient
{
    /// <summary>
    /// The game's client for its server: one shared caller per area (Ban, Banner, User, UserSetting,
    /// ...) and the logged-in user, whose token the requests marked RequireUser send.
    /// </summary>
    public static class Falcon
    {
        #region Private members
        private static readonly FalconBan s_ban = new FalconBan();
        private static readonly FalconBanner s_banner = new FalconBanner();
        private static readonly FalconFriendship s_friendship = new FalconFriendship();
        private static readonly FalconGLinks s_gLinks = new FalconGLinks();
        private static readonly FalconInbox s_inbox = new FalconInbox();
        private static readonly FalconJackpot s_jackpot = new FalconJackpot();
        private static readonly FalconPurchase s_purchase = new FalconPurchase();
        private static readonly FalconQuests s_quests = new FalconQuests();
        private static readonly FalconSetting s_setting = new FalconSetting();
        private static readonly FalconSlotBanner s_slotBanner = new FalconSlotBanner();
        private static readonly FalconUser s_user = new FalconUser();
        private static readonly FalconUserSetting s_userSetting = new FalconUserSetting();

        private static FalconCurrentUser s_currentUser = null;
        #endregion

        #region Callers
        public static FalconBan Ban { get { return s_ban; } }
        public static FalconBanner Banner { get { return s_banner; } }
        public static FalconFriendship Friendship { get { return s_friendship; } }
        public static FalconGLinks GLinks { get { return s_gLinks; } }
        public static FalconInbox Inbox { get { return s_inbox; } }
        public static FalconJackpot Jackpot { get { return s_jackpot; } }
        public static FalconPurchase Purchase { get { return s_purchase; } }
        public static FalconQuests Quests { get { return s_quests; } }
        public static FalconSetting Setting { get { return s_setting; } }
        public static FalconSlotBanner SlotBanner { get { return s_slotBanner; } }
        public static FalconUser User { get { return s_user; } }
        public static FalconUserSetting UserSetting { get { return s_userSetting; } }
        #endregion

        #region Current user
        /// <summary>
        /// The logged-in user, or null before a login and after DestroyCurrentUser.
        /// </summary>
        public static FalconCurrentUser CurrentUser { get { return s_currentUser; } }

        /// <summary>
        /// Replaces the current user with a new one without fields or token.
        /// </summary>
        public static void CreateCurrentUser(FalconCurrentUserType p_userType)
        {
            s_currentUser = new FalconCurrentUser(p_userType);
        }

        public static void DestroyCurrentUser()
        {
            s_currentUser = null;
        }
        #endregion

        public static void Log(string p_message)
        {
            Debug.Log("Falcon: " + p_message);
        }

        #region Fire-and-forget calls
        /// <summary>
        /// The jackpot and inbox updates the game sends without waiting for an answer: the same
        /// requests as the callers' classes send, with no callback.
        /// </summary>
        public static void UpdateWinner(this FalconJackpot p_jackpot, string p_name, string p_gamemode, string p_submode, string p_prizetype)
        {
            p_jackpot.UpdateWinner(p_name, p_gamemode, p_submode, p_prizetype, null);
        }

        public static void UpdateWinnerByTier(this FalconJackpot p_jackpot, string p_name, string p_gamemode, string p_submode, string p_tier)
        {
            p_jackpot.UpdateWinnerByTier(p_name, p_gamemode, p_submode, p_tier, null);
        }

        public static void UpdateStatus(this FalconInbox p_inbox, int p_userId, int p_inboxId, string p_status)
        {
            p_inbox.UpdateStatus(p_userId, p_inboxId, p_status, null);
        }
        #endregion

        #region Nested callers
        /// <summary>
        /// The logged-in user: the token the server gave at login and the fields the game keeps about
        /// the user (id, names, email ...).
        /// </summary>
        public class FalconCurrentUser
        {
            private readonly FalconCurrentUserType m_userType;
            private readonly Dictionary<string, object> m_fields = new Dictionary<string, object>();
            private string m_token = string.Empty;

            public FalconCurrentUser(FalconCurrentUserType p_userType)
            {
                m_userType = p_userType;
            }

            /// <summary>
            /// How the user logged in: GUEST or FACEBOOK.
            /// </summary>
            public FalconCurrentUserType UserType { get { return m_userType; } }

            internal string Token { get { return m_token; } }

            public void SetToken(string p_token)
            {
                m_token = p_token;
            }

            public void SetField(string p_key, object p_value)
            {
                m_fields[p_key] = p_value;
            }

            /// <summary>
            /// The field converted to T, e.g. the id kept as a number read as int or as string. A field
            /// never set throws KeyNotFoundException.
            /// </summary>
            public T GetField<T>(string p_key)
            {
                return FalconCallbackReturn.ConvertValue<T>(m_fields[p_key]);
            }

            public bool HasKey(string p_key)
            {
                return m_fields.ContainsKey(p_key);
            }

            /// <summary>
            /// Saves a user setting of this user on the server.
            /// </summary>
            public void SaveSetting(string p_key, string p_value)
            {
                s_userSetting.Save(p_key, p_value);
            }
        }

        /// <summary>
        /// Logins and the user record on the server.
        /// </summary>
        public class FalconUser
        {
            private const string USER_ID_KEY = "user_id";
            private const string NAME_KEY = "name";
            private const string ID_KEY = "id";
            private const string FIRST_NAME_KEY = "first_name";

            /// <summary>
            /// Logs in as the guest of this device: the server answers the same user for the same
            /// device each time.
            /// </summary>
            public void LoginAsGuest(Action<FalconCallbackReturn> p_callback)
            {
                PostRequest request = new PostRequest("user/login");
                request.AddData("device_id", SystemInfo.deviceUniqueIdentifier);
                request.AddData("guest", 1);
                request.SetCallback(p_reply => OnLoginReply(p_reply, p_callback));
                request.Send();
            }

            /// <summary>
            /// Logs in as the Facebook user p_facebookId, created on the server the first time.
            /// </summary>
            public void LoginUsingFacebook(ulong p_appId, ulong p_facebookId, string p_firstName, string p_lastName,
                string p_accessToken, string p_expirationTime, Action<FalconCallbackReturn> p_callback)
            {
                PostRequest request = new PostRequest("user/login_facebook");
                request.AddData("fb_id", p_facebookId);
                request.AddData("name", p_firstName);
                request.AddData("device_id", SystemInfo.deviceUniqueIdentifier);
                request.AddData("last_name", p_lastName);
                request.AddData("app_id", p_appId);
                request.AddData("access_token", p_accessToken);
                request.AddData("expires", p_expirationTime);
                request.SetCallback(p_reply => OnLoginReply(p_reply, p_callback));
                request.Send();
            }

            /// <summary>
            /// Saves one field (e.g. email) on the logged-in user's record.
            /// </summary>
            public void SaveField(string p_key, string p_value)
            {
                PostRequest request = new PostRequest("user/save_field");
                request.RequireUser();
                request.AddData("key", p_key);
                request.AddData("value", p_value);
                request.Send();
            }

            /// <summary>
            /// Fetches another player by Facebook id; the reply holds that player's coins.
            /// </summary>
            public void LoadByFacebook(string p_facebookId, Action<FalconCallbackReturn> p_callback)
            {
                GetRequest request = new GetRequest("user/fetch_by_facebook");
                request.AddData("fb_id", p_facebookId);
                request.SetCallback(p_callback);
                request.Send();
            }

            /// <summary>
            /// The server names the user "user_id" and "name"; the login callers read "id" and
            /// "first_name", so a successful reply also holds them under those keys.
            /// </summary>
            private static void OnLoginReply(FalconCallbackReturn p_reply, Action<FalconCallbackReturn> p_callback)
            {
                if (p_reply.GetCallbackType() == CallbackType.SUCCESS && !p_reply.HasError())
                {
                    if (p_reply.ContainsKey(USER_ID_KEY))
                    {
                        p_reply.Set(ID_KEY, p_reply[USER_ID_KEY]);
                    }
                    if (p_reply.ContainsKey(NAME_KEY))
                    {
                        p_reply.Set(FIRST_NAME_KEY, p_reply[NAME_KEY]);
                    }
                }
                p_callback(p_reply);
            }
        }

        /// <summary>
        /// The logged-in user's saved settings (the player's progress), each a text value under a
        /// key.
        /// </summary>
        public class FalconUserSetting
        {
            private const string SAVE_ROUTE = "usersettings/save";
            private const string FETCH_ROUTE = "usersettings/fetch";
            private const string DATA_VERSION_KEY = "data_version_value";
            private const string FB_LOGIN_BONUS_KEY = "fb_login";
            private const string FB_SHARE_KEY = "fbsharereward";

            /// <summary>
            /// Saves p_value under p_key through the route the caller names (usersettings/add_...).
            /// p_category, when given, goes along as the setting's category.
            /// </summary>
            public void SaveData(string p_key, object p_value, string p_route, Action<FalconCallbackReturn> p_callback = null, string p_category = "")
            {
                PostRequest request = new PostRequest(p_route);
                request.RequireUser();
                request.AddData("key", p_key);
                request.AddData("value", p_value);
                if (!string.IsNullOrEmpty(p_category))
                {
                    request.AddData("category", p_category);
                }
                request.SetCallback(p_callback);
                request.Send();
            }

            public void Save(string p_key, string p_value, Action<FalconCallbackReturn> p_callback = null)
            {
                SaveData(p_key, p_value, SAVE_ROUTE, p_callback);
            }

            /// <summary>
            /// Every saved setting of the user, as one object of key and value.
            /// </summary>
            public void Load(Action<FalconCallbackReturn> p_callback)
            {
                GetRequest request = new GetRequest(FETCH_ROUTE);
                request.RequireUser();
                request.SetCallback(p_callback);
                request.Send();
            }

            /// <summary>
            /// Only the setting p_key: the reply holds that key when it was ever saved.
            /// </summary>
            public void Load(string p_key, Action<FalconCallbackReturn> p_callback)
            {
                GetRequest request = new GetRequest(FETCH_ROUTE);
                request.RequireUser();
                request.AddData("key", p_key);
                request.SetCallback(p_callback);
                request.Send();
            }

            public void LoadDataVersion(Action<FalconCallbackReturn> p_callback)
            {
                Load(DATA_VERSION_KEY, p_callback);
            }

            public void LoadFBLoginBonus(Action<FalconCallbackReturn> p_callback)
            {
                Load(FB_LOGIN_BONUS_KEY, p_callback);
            }

            public void LoadFbShare(Action<FalconCallbackReturn> p_callback)
            {
                Load(FB_SHARE_KEY, p_callback);
            }
        }

        /// <summary>
        /// The banners of the main menu's slot slider.
        /// </summary>
        public class FalconSlotBanner
        {
            public void Load(Action<FalconCallbackReturn> p_callback)
            {
                GetRequest request = new GetRequest("banner/get_slot_banners");
                request.SetCallback(p_callback);
                request.Send();
            }
        }
        #endregion
    }
}
