// Stands in for the game's server: the leaderboard/* routes, ranking the players by what they saved
// through usersettings (a number under a key, or a game's stats object under the game's key).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Top players by a saved number.</summary>
    public static class LeaderboardRoutes
    {
        private const int c_top = 10;

        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.Add("leaderboard/top_usersetting", false, r => TopUserSetting(p_state, r));
            p_table.Add("leaderboard/top_game", false, r => TopGame(p_state, r));
        }

        /// <summary>key: the ten players with the highest number saved under key: [{rank, user_id, name, value}].</summary>
        private static ServerReply TopUserSetting(ServerState p_state, ServerRequest p_request)
        {
            string key = p_request.GetText("key");
            if (key == null) return ServerReply.Fail("key required");
            return ServerReply.Ok(Rank(p_state, u =>
            {
                string text;
                return u.Settings.TryGetValue(key, out text) ? Number(text) : null;
            }));
        }

        /// <summary>key, sortby: the ten players with the highest sortby field (game_played,
        /// games_won or game_bet) in the stats object saved under the game's key.</summary>
        private static ServerReply TopGame(ServerState p_state, ServerRequest p_request)
        {
            string key = p_request.GetText("key");
            string sortBy = p_request.GetText("sortby");
            if (key == null || sortBy == null) return ServerReply.Fail("key and sortby required");
            return ServerReply.Ok(Rank(p_state, u =>
            {
                string text;
                if (!u.Settings.TryGetValue(key, out text)) return null;
                JObject stats;
                try { stats = JObject.Parse(text); }
                catch (JsonReaderException) { return null; }
                return stats[sortBy] == null ? null : Number(stats[sortBy].ToString());
            }));
        }

        private static JArray Rank(ServerState p_state, System.Func<User, decimal?> p_score)
        {
            var scored = new List<KeyValuePair<User, decimal>>();
            foreach (User user in p_state.Users)
            {
                decimal? score = p_score(user);
                if (score.HasValue) scored.Add(new KeyValuePair<User, decimal>(user, score.Value));
            }
            var items = new JArray();
            int rank = 1;
            foreach (KeyValuePair<User, decimal> entry in scored.OrderByDescending(s => s.Value).ThenBy(s => s.Key.Id).Take(c_top))
            {
                items.Add(new JObject
                {
                    ["rank"] = rank++,
                    ["user_id"] = entry.Key.Id,
                    ["name"] = entry.Key.Name,
                    ["fb_id"] = entry.Key.FacebookId ?? string.Empty,
                    ["value"] = entry.Value.ToString(CultureInfo.InvariantCulture),
                });
            }
            return items;
        }

        private static decimal? Number(string p_text)
        {
            decimal value;
            return decimal.TryParse(p_text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (decimal?)null;
        }
    }
}
