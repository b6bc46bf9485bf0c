// Stands in for the game's server: one player account (a guest per device, or a Facebook user)
// with its profile fields, its saved settings and its inbox states.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A player account kept in memory.</summary>
    public sealed class User
    {
        /// <summary>Profile fields that user/save_field may not change.</summary>
        public static readonly HashSet<string> ReadOnlyFields = new HashSet<string> { "id", "user_id", "token", "guest", "device_id" };

        public int Id { get; }
        public string Token { get; }
        public bool Guest { get; }
        public string DeviceId { get; set; }
        public string FacebookId { get; set; }

        /// <summary>Profile: first_name, last_name, name, email and what user/save_field adds.</summary>
        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();

        /// <summary>What usersettings/add_* and usersettings/save saved, by key.</summary>
        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        /// <summary>Inbox message id to its status for this user ("read", "claimed", ...).</summary>
        public Dictionary<long, string> InboxStatus { get; } = new Dictionary<long, string>();

        public User(int p_id, string p_token, bool p_guest)
        {
            Id = p_id;
            Token = p_token;
            Guest = p_guest;
        }

        public string Name
        {
            get
            {
                string name;
                return Fields.TryGetValue("name", out name) ? name : string.Empty;
            }
        }

        /// <summary>The login reply: the token and the profile.</summary>
        public JObject ToLoginJson()
        {
            JObject json = ToPublicJson();
            json["token"] = Token;
            return json;
        }

        /// <summary>The profile as other players may see it (no token); a field never set is left out.</summary>
        public JObject ToPublicJson()
        {
            var json = new JObject
            {
                ["id"] = Id,
                ["user_id"] = Id,
                ["guest"] = Guest ? 1 : 0,
                ["name"] = Name,
            };
            if (!string.IsNullOrEmpty(FacebookId))
            {
                json["facebook_id"] = FacebookId;
                json["fb_id"] = FacebookId;
            }
            foreach (KeyValuePair<string, string> field in Fields)
            {
                json[field.Key] = field.Value;
            }
            return json;
        }
    }
}
