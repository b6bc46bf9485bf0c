// Stands in for the game's server: the ban/* routes. A device is banned when the seed lists it or a
// test calls GameServer.BanDevice.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Banned devices.</summary>
    public static class BanRoutes
    {
        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.Add("ban/fetch", false, r => Fetch(p_state, r));
            p_table.Add("ban/checkban", false, r => CheckBan(p_state, r));
        }

        /// <summary>[id]: the bans (or that one) as an array.</summary>
        private static ServerReply Fetch(ServerState p_state, ServerRequest p_request)
        {
            long id;
            bool one = p_request.TryGetLong("id", out id);
            return ServerReply.Ok(new JArray(p_state.Bans.Where(b => !one || b.Id == id).Select(b => b.ToJson())));
        }

        /// <summary>device_id: {success: "1" when banned, "0" when not, device_id}.</summary>
        private static ServerReply CheckBan(ServerState p_state, ServerRequest p_request)
        {
            string deviceId = p_request.GetText("device_id");
            if (deviceId == null) return ServerReply.Fail("device_id required");
            return ServerReply.Ok(new JObject
            {
                ["success"] = p_state.IsBanned(deviceId) ? "1" : "0",
                ["device_id"] = deviceId,
            });
        }
    }
}
