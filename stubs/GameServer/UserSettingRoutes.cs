// Stands in for the game's server: the usersettings/* routes. Every usersettings/add_* route (and
// the client's usersetting/add_* spelling) and usersettings/save keep `value` under `key` for the
// token's user, whatever the route's suffix; usersettings/fetch answers them back.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Per-user saved key/values, and the random bot avatars.</summary>
    public static class UserSettingRoutes
    {
        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.AddPrefix("usersettings/add_", true, Save);
            p_table.AddPrefix("usersetting/add_", true, Save);
            p_table.Add("usersettings/save", true, Save);
            p_table.Add("usersettings/fetch", true, Fetch);
            p_table.Add("usersettings/fetch_Aimg", false, r => RandomAvatar(p_state));
        }

        /// <summary>key, value: saved for the caller; answers {key: value}.</summary>
        private static ServerReply Save(ServerRequest p_request)
        {
            string key = p_request.GetText("key");
            if (key == null) return ServerReply.Fail("key required");
            string value = p_request.Get("value") ?? string.Empty;
            p_request.User.Settings[key] = value;
            return ServerReply.Ok(new JObject { [key] = value });
        }

        /// <summary>[key]: every saved key/value of the caller as one object, or only that key (an
        /// empty object when it was never saved).</summary>
        private static ServerReply Fetch(ServerRequest p_request)
        {
            string key = p_request.GetText("key");
            var data = new JObject();
            foreach (KeyValuePair<string, string> setting in p_request.User.Settings)
            {
                if (key == null || setting.Key == key) data[setting.Key] = setting.Value;
            }
            return ServerReply.Ok(data);
        }

        /// <summary>One of the seeded avatars at random: {url, name}.</summary>
        private static ServerReply RandomAvatar(ServerState p_state)
        {
            if (p_state.Avatars.Count == 0) return ServerReply.Fail("no avatars");
            return ServerReply.Ok(p_state.Avatars[p_state.Random.Next(p_state.Avatars.Count)].DeepClone());
        }
    }
}
