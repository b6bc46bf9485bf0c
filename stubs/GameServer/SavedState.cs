// Stands in for the game's server's database: what the routes change (accounts with their profile,
// saved settings and inbox states, friend rows, jackpot prizes and winners, coupon uses, enrolled
// purchases, banned devices), written to a file and read back over the seed at the next start.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>The server's changing data as JSON, kept in a file.</summary>
    public static class SavedState
    {
        /// <summary>Writes the state to the file when it differs from what was last written; gives
        /// back the text now in the file.</summary>
        public static string Write(ServerState p_state, string p_file, string p_written)
        {
            string text;
            lock (p_state.Lock) text = ToJson(p_state).ToString(Formatting.Indented);
            if (text == p_written) return p_written;
            File.WriteAllText(p_file + ".tmp", text);
            File.Move(p_file + ".tmp", p_file, true);
            return text;
        }

        /// <summary>Reads the file, when there is one, over the seeded state.</summary>
        public static void Read(ServerState p_state, string p_file)
        {
            if (!File.Exists(p_file)) return;
            JObject saved = JObject.Parse(File.ReadAllText(p_file));
            p_state.NextUserId = (int)saved["next_user_id"];
            p_state.Users.Clear();
            foreach (JObject row in saved["users"])
            {
                var user = new User((int)row["id"], (string)row["token"], (bool)row["guest"])
                {
                    DeviceId = (string)row["device_id"],
                    FacebookId = (string)row["facebook_id"],
                };
                foreach (JProperty field in ((JObject)row["fields"]).Properties()) user.Fields[field.Name] = (string)field.Value;
                foreach (JProperty setting in ((JObject)row["settings"]).Properties()) user.Settings[setting.Name] = (string)setting.Value;
                foreach (JProperty status in ((JObject)row["inbox_status"]).Properties()) user.InboxStatus[long.Parse(status.Name)] = (string)status.Value;
                p_state.Users.Add(user);
            }
            p_state.NextFriendLinkId = (int)saved["next_friend_link_id"];
            p_state.Friends.Clear();
            foreach (JObject row in saved["friends"])
                p_state.Friends.Add(new FriendLink((int)row["id"], (long)row["user_id"], (long)row["friend_id"], (string)row["tag"], (string)row["status"]));
            foreach (JObject row in saved["jackpots"])
            {
                Jackpot jackpot = p_state.Jackpots.FirstOrDefault(j => j.Id == (int)row["id"]);
                if (jackpot == null) continue;
                jackpot.CurrentPrize = (long)row["current_prize"];
                jackpot.WinnerName = (string)row["winner_name"];
            }
            foreach (JObject row in saved["coupons"])
            {
                Coupon coupon = p_state.Coupons.FirstOrDefault(c => c.Id == (long)row["id"]);
                if (coupon == null) continue;
                coupon.Remaining = (int?)row["remaining"];
                coupon.UsedBy.UnionWith(row["used_by"].Values<long>());
            }
            p_state.NextPurchaseId = (int)saved["next_purchase_id"];
            foreach (JObject row in saved["purchases"])
            {
                p_state.PurchaseRecords.Add(new PurchaseRecord((int)row["id"], (int)row["user_id"], (string)row["item_id"],
                    (string)row["purchase_price"], (string)row["platform"], (string)row["created_at"]) { Status = (string)row["status"] });
            }
            p_state.Bans.Clear();
            p_state.NextBanId = (int)saved["next_ban_id"];
            foreach (JObject row in saved["banned_devices"])
                p_state.Bans.Add(new BanEntry((int)row["id"], (string)row["device_id"], (string)row["reason"], (string)row["created_at"]));
        }

        private static JObject ToJson(ServerState p_state)
        {
            return new JObject
            {
                ["next_user_id"] = p_state.NextUserId,
                ["users"] = new JArray(p_state.Users.Select(u => new JObject
                {
                    ["id"] = u.Id,
                    ["token"] = u.Token,
                    ["guest"] = u.Guest,
                    ["device_id"] = u.DeviceId,
                    ["facebook_id"] = u.FacebookId,
                    ["fields"] = JObject.FromObject(u.Fields),
                    ["settings"] = JObject.FromObject(u.Settings),
                    ["inbox_status"] = JObject.FromObject(u.InboxStatus),
                })),
                ["next_friend_link_id"] = p_state.NextFriendLinkId,
                ["friends"] = new JArray(p_state.Friends.Select(f => new JObject
                {
                    ["id"] = f.Id,
                    ["user_id"] = f.UserId,
                    ["friend_id"] = f.FriendId,
                    ["tag"] = f.Tag,
                    ["status"] = f.Status,
                })),
                ["jackpots"] = new JArray(p_state.Jackpots.Select(j => j.ToJson())),
                ["coupons"] = new JArray(p_state.Coupons.Select(c => new JObject
                {
                    ["id"] = c.Id,
                    ["remaining"] = c.Remaining,
                    ["used_by"] = new JArray(c.UsedBy),
                })),
                ["next_purchase_id"] = p_state.NextPurchaseId,
                ["purchases"] = new JArray(p_state.PurchaseRecords.Select(p => p.ToJson())),
                ["next_ban_id"] = p_state.NextBanId,
                ["banned_devices"] = new JArray(p_state.Bans.Select(b => b.ToJson())),
            };
        }
    }
}
