// Stands in for the game's server: the setting/* routes (the server's clock, the welcome screens'
// reset timer, and the setting rows seeded by category: shop tiers, ranking titles, slot machines
// with their reel probabilities).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Read-only game settings and the server time.</summary>
    public static class SettingRoutes
    {
        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.Add("setting/fetch_server_time", false, r => ServerReply.Ok(new JArray(new JObject { ["now"] = p_state.FormatTime(p_state.Now) })));
            p_table.Add("setting/fetch_reset_timer", false, r => ServerReply.Ok(new JArray(new JObject { ["Reset"] = p_state.WelcomeResetMinutes.ToString(CultureInfo.InvariantCulture) })));
            p_table.Add("setting/fetch_by_category", false, r => FetchByCategory(p_state, r));
            p_table.Add("setting/fetch", false, r => Fetch(p_state, r));
        }

        /// <summary>category: that category's rows (empty when the category has none).</summary>
        private static ServerReply FetchByCategory(ServerState p_state, ServerRequest p_request)
        {
            string category = p_request.GetText("category");
            if (category == null) return ServerReply.Fail("category required");
            List<JObject> rows;
            return ServerReply.Ok(Answer(p_state, p_state.Settings.TryGetValue(category, out rows) ? rows : Enumerable.Empty<JObject>()));
        }

        /// <summary>setting_key, or category [and subcategory], or nothing for every row.</summary>
        private static ServerReply Fetch(ServerState p_state, ServerRequest p_request)
        {
            string key = p_request.GetText("setting_key");
            string category = p_request.GetText("category");
            string subcategory = p_request.GetText("subcategory");

            IEnumerable<JObject> rows;
            if (key != null)
            {
                rows = p_state.Settings.Values.SelectMany(r => r).Where(r => (string)r["setting_key"] == key);
            }
            else if (category != null)
            {
                List<JObject> categoryRows;
                rows = p_state.Settings.TryGetValue(category, out categoryRows) ? categoryRows : Enumerable.Empty<JObject>();
                if (subcategory != null) rows = rows.Where(r => (string)r["subcategory"] == subcategory);
            }
            else
            {
                rows = p_state.Settings.Values.SelectMany(r => r);
            }
            return ServerReply.Ok(Answer(p_state, rows));
        }

        /// <summary>
        /// Setting rows as the client reads them: a value that is a list or an object is answered as
        /// its JSON text, and a slot row's "reels" (a reel set's name) becomes probability1 to
        /// probabilityN, each the JSON text of that reel's list of {probability, symbol}.
        /// </summary>
        private static JArray Answer(ServerState p_state, IEnumerable<JObject> p_rows)
        {
            var items = new JArray();
            foreach (JObject row in p_rows)
            {
                var item = new JObject();
                foreach (JProperty field in row.Properties())
                {
                    JArray reels;
                    if (field.Name == "reels" && p_state.SlotReels.TryGetValue((string)field.Value, out reels))
                    {
                        for (int i = 0; i < reels.Count; i++)
                            item["probability" + (i + 1)] = reels[i].ToString(Formatting.None);
                    }
                    else if (field.Value is JContainer)
                    {
                        item[field.Name] = field.Value.ToString(Formatting.None);
                    }
                    else
                    {
                        item[field.Name] = field.Value.DeepClone();
                    }
                }
                items.Add(item);
            }
            return items;
        }

        public static JArray Copy(IEnumerable<JObject> p_rows)
        {
            return new JArray(p_rows.Select(r => r.DeepClone()));
        }
    }
}
