// Stands in for the game's server: shared-link rewards (glink/fetch_linkReward) and the
// achievements list (achievement/fetch), both seeded.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Link rewards and achievements.</summary>
    public static class RewardRoutes
    {
        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.Add("glink/fetch_linkReward", false, r => LinkReward(p_state, r));
            p_table.Add("achievement/fetch", false, r => ServerReply.Ok(SettingRoutes.Copy(p_state.Achievements)));
        }

        /// <summary>prize_id: an array holding that link's prize (prize_type, prize_value,
        /// multiplier), or empty when there is none or it has expired.</summary>
        private static ServerReply LinkReward(ServerState p_state, ServerRequest p_request)
        {
            string prizeId = p_request.GetText("prize_id");
            if (prizeId == null) return ServerReply.Fail("prize_id required");
            return ServerReply.Ok(SettingRoutes.Copy(p_state.LinkRewards.Where(l => (string)l["prize_id"] == prizeId && !Expired(p_state, l))));
        }

        private static bool Expired(ServerState p_state, JObject p_reward)
        {
            DateTime expiry;
            return DateTime.TryParseExact((string)p_reward["expires_at"], ServerState.TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out expiry)
                && expiry < p_state.Now;
        }
    }
}
