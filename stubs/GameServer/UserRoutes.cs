// Stands in for the game's server: the user/* routes (guest and Facebook login, profile fields,
// looking players up by Facebook id or user id).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Accounts: one guest per device, one user per Facebook id.</summary>
    public static class UserRoutes
    {
        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.AddLogin("user/login", r => LoginAsGuest(p_state, r));
            p_table.AddLogin("user/login_facebook", r => LoginWithFacebook(p_state, r));
            p_table.Add("user/save_field", true, r => SaveField(r));
            p_table.Add("user/fetch_by_facebook", false, r => FetchByFacebook(p_state, r));
            p_table.Add("user/fetch_user_id_with_fb_id", true, r => Lookup(p_state.FindByFacebookId(r.GetText("user_FBid"))));
            p_table.Add("user/fetch_fb_id_with_user_id", true, r => FetchByUserId(p_state, r));
        }

        /// <summary>device_id (guest=1): a new guest the first time for a device, the same user after.</summary>
        private static ServerReply LoginAsGuest(ServerState p_state, ServerRequest p_request)
        {
            string deviceId = p_request.GetText("device_id");
            if (deviceId == null) return ServerReply.Fail("device_id required");

            User user = p_state.Users.FirstOrDefault(u => u.Guest && u.DeviceId == deviceId);
            if (user == null)
            {
                user = p_state.CreateUser(true);
                user.DeviceId = deviceId;
                string name = "Guest" + user.Id;
                user.Fields["name"] = name;
                user.Fields["first_name"] = name;
            }
            return ServerReply.Ok(user.ToLoginJson());
        }

        /// <summary>fb_id, name (or first_name), last_name, email, device_id: the Facebook id's user.</summary>
        private static ServerReply LoginWithFacebook(ServerState p_state, ServerRequest p_request)
        {
            string facebookId = p_request.GetText("fb_id") ?? p_request.GetText("facebook_id");
            if (facebookId == null) return ServerReply.Fail("fb_id required");

            User user = p_state.FindByFacebookId(facebookId);
            if (user == null)
            {
                user = p_state.CreateUser(false);
                user.FacebookId = facebookId;
            }
            string firstName = p_request.GetText("first_name") ?? p_request.GetText("name");
            string name = p_request.GetText("name") ?? firstName;
            if (firstName != null) user.Fields["first_name"] = firstName;
            if (name != null) user.Fields["name"] = name;
            foreach (string field in new[] { "last_name", "email" })
            {
                string value = p_request.GetText(field);
                if (value != null) user.Fields[field] = value;
            }
            user.DeviceId = p_request.GetText("device_id") ?? user.DeviceId;
            return ServerReply.Ok(user.ToLoginJson());
        }

        /// <summary>key, value: one profile field of the caller.</summary>
        private static ServerReply SaveField(ServerRequest p_request)
        {
            string key = p_request.GetText("key");
            if (key == null) return ServerReply.Fail("key required");
            if (User.ReadOnlyFields.Contains(key)) return ServerReply.Fail("field " + key + " cannot be changed");

            string value = p_request.Get("value") ?? string.Empty;
            if (key == "facebook_id" || key == "fb_id") p_request.User.FacebookId = value;
            else p_request.User.Fields[key] = value;
            return ServerReply.Ok(new JObject { [key] = value });
        }

        /// <summary>fb_id: that player's profile and saved settings (coins "0" when none are saved).</summary>
        private static ServerReply FetchByFacebook(ServerState p_state, ServerRequest p_request)
        {
            User user = p_state.FindByFacebookId(p_request.GetText("fb_id"));
            if (user == null) return ServerReply.Fail("user not found");

            var data = new JObject();
            foreach (KeyValuePair<string, string> setting in user.Settings)
                data[setting.Key] = setting.Value;
            foreach (JProperty field in user.ToPublicJson().Properties())
                data[field.Name] = field.Value;
            if (data["coins"] == null) data["coins"] = "0";
            return ServerReply.Ok(data);
        }

        private static ServerReply FetchByUserId(ServerState p_state, ServerRequest p_request)
        {
            long id;
            return Lookup(p_request.TryGetLong("user_id", out id) ? p_state.FindById(id) : null);
        }

        /// <summary>An array holding the player's id, Facebook id and name, or empty when unknown.</summary>
        private static ServerReply Lookup(User p_user)
        {
            var items = new JArray();
            if (p_user != null)
            {
                items.Add(new JObject
                {
                    ["id"] = p_user.Id,
                    ["user_id"] = p_user.Id,
                    ["fb_id"] = p_user.FacebookId ?? string.Empty,
                    ["facebook_id"] = p_user.FacebookId ?? string.Empty,
                    ["name"] = p_user.Name,
                });
            }
            return ServerReply.Ok(items);
        }
    }
}
