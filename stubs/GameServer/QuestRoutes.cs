// Stands in for the game's server: the quests/* routes and the day's three daily quests and the
// week's three weekly quests (setting/get_3dq, setting/get_3wq), taken in turn from the seeded
// quests of each mode.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>The seeded quests and their daily and weekly rotation.</summary>
    public static class QuestRoutes
    {
        private const int c_questsPerList = 3;
        /// <summary>A Monday, where the weeks are counted from.</summary>
        private static readonly DateTime s_firstMonday = new DateTime(2000, 1, 3);

        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.Add("quests/fetch_daily_quests", false, r => ServerReply.Ok(SettingRoutes.Copy(OfMode(p_state, "daily"))));
            p_table.Add("quests/fetch_mansion_quests", false, r => ServerReply.Ok(SettingRoutes.Copy(OfMode(p_state, "mansion"))));
            p_table.Add("quests/fetch_id_quests", false, r => FetchById(p_state, r));
            p_table.Add("setting/get_3dq", false, r => Rotation(p_state, "daily", p_state.Now.Date, 1));
            p_table.Add("setting/get_3wq", false, r => Rotation(p_state, "weekly", ThisMonday(p_state.Now), 7));
        }

        private static List<JObject> OfMode(ServerState p_state, string p_mode)
        {
            return p_state.Quests.Where(q => (string)q["quest_mode"] == p_mode).OrderBy(q => (long)q["id"]).ToList();
        }

        /// <summary>id: an array holding that quest, or empty when there is none.</summary>
        private static ServerReply FetchById(ServerState p_state, ServerRequest p_request)
        {
            long id;
            if (!p_request.TryGetLong("id", out id)) return ServerReply.Fail("id required");
            return ServerReply.Ok(SettingRoutes.Copy(p_state.Quests.Where(q => (long)q["id"] == id)));
        }

        /// <summary>
        /// One row: value, the comma-separated ids of the period's three quests, and updated_at, when
        /// the period began. Each period takes the next three quests of the mode, wrapping around.
        /// </summary>
        private static ServerReply Rotation(ServerState p_state, string p_mode, DateTime p_periodStart, int p_daysPerPeriod)
        {
            List<JObject> pool = OfMode(p_state, p_mode);
            if (pool.Count == 0) return ServerReply.Ok(new JArray());

            long period = (long)(p_periodStart - s_firstMonday).TotalDays / p_daysPerPeriod;
            int count = Math.Min(c_questsPerList, pool.Count);
            var ids = new List<string>();
            for (int i = 0; i < count; i++)
            {
                ids.Add(((long)pool[(int)((period * count + i) % pool.Count)]["id"]).ToString());
            }
            return ServerReply.Ok(new JArray(new JObject
            {
                ["value"] = string.Join(",", ids),
                ["updated_at"] = p_state.FormatTime(p_periodStart),
            }));
        }

        private static DateTime ThisMonday(DateTime p_now)
        {
            int sinceMonday = ((int)p_now.DayOfWeek + 6) % 7;
            return p_now.Date.AddDays(-sinceMonday);
        }
    }
}
