// Stands in for the game's server: everything it keeps, in memory, seeded from seed.json (settings
// by category and the slot machines' reel sets, quests, banners, inbox messages, jackpots, banned devices, the shop catalogue,
// coupons, link rewards, achievements, bot avatars).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>The server's data. Routes read and change it while holding Lock.</summary>
    public sealed class ServerState
    {
        public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public readonly object Lock = new object();
        public readonly Random Random = new Random();

        public List<User> Users { get; } = new List<User>();
        public int NextUserId { get; set; } = 1001;

        /// <summary>Setting rows by category (setting/fetch_by_category, setting/fetch).</summary>
        public Dictionary<string, List<JObject>> Settings { get; } = new Dictionary<string, List<JObject>>();
        /// <summary>Reel sets by name: one probability list per reel, named by slot rows' "reels".</summary>
        public Dictionary<string, JArray> SlotReels { get; } = new Dictionary<string, JArray>();
        public int WelcomeResetMinutes { get; private set; }

        public List<JObject> Quests { get; } = new List<JObject>();
        public List<JObject> WelcomeScreens { get; } = new List<JObject>();
        public List<JObject> Banners { get; } = new List<JObject>();
        public List<JObject> SlotBanners { get; } = new List<JObject>();
        /// <summary>Hosted image name to its width and height.</summary>
        public Dictionary<string, int[]> Images { get; } = new Dictionary<string, int[]>();

        public List<JObject> Inbox { get; } = new List<JObject>();
        public List<Jackpot> Jackpots { get; } = new List<Jackpot>();
        public List<BanEntry> Bans { get; } = new List<BanEntry>();
        public int NextBanId { get; set; } = 1;
        public List<JObject> Avatars { get; } = new List<JObject>();

        /// <summary>The shop catalogue by category (purchase/fetch).</summary>
        public Dictionary<string, List<JObject>> Catalogue { get; } = new Dictionary<string, List<JObject>>();
        public List<PurchaseRecord> PurchaseRecords { get; } = new List<PurchaseRecord>();
        public int NextPurchaseId { get; set; } = 1;

        public List<Coupon> Coupons { get; } = new List<Coupon>();
        public List<JObject> LinkRewards { get; } = new List<JObject>();
        public List<JObject> Achievements { get; } = new List<JObject>();

        public List<FriendLink> Friends { get; } = new List<FriendLink>();
        public int NextFriendLinkId { get; set; } = 1;

        /// <summary>The server's clock: local time, as the client compares it with DateTime.Now.</summary>
        public DateTime Now { get { return DateTime.Now; } }

        public static ServerState FromSeed(string p_json)
        {
            JObject seed = JObject.Parse(p_json);
            var state = new ServerState();

            foreach (JProperty category in Objects(seed, "settings"))
                state.Settings[category.Name] = Rows(category.Value);
            foreach (JProperty reels in Objects(seed, "slot_reels"))
                state.SlotReels[reels.Name] = (JArray)reels.Value;
            state.WelcomeResetMinutes = (int?)seed["welcome_reset_minutes"] ?? 0;

            state.Quests.AddRange(Rows(seed["quests"]));
            state.WelcomeScreens.AddRange(Rows(seed["welcome_screens"]));
            state.Banners.AddRange(Rows(seed["banners"]));
            state.SlotBanners.AddRange(Rows(seed["slot_banners"]));
            foreach (JObject image in Rows(seed["images"]))
                state.Images[(string)image["name"]] = new[] { (int)image["width"], (int)image["height"] };

            state.Inbox.AddRange(Rows(seed["inbox"]));
            // Accounts that exist before any login (a Facebook player and the friends it invited).
            foreach (JObject user in Rows(seed["users"]))
            {
                var account = new User((int)user["id"], Guid.NewGuid().ToString("N"), false) { FacebookId = (string)user["facebook_id"] };
                account.Fields["name"] = account.Fields["first_name"] = (string)user["name"];
                state.Users.Add(account);
            }
            foreach (JObject link in Rows(seed["friends"]))
                state.Friends.Add(new FriendLink(state.NextFriendLinkId++, (long)link["user_id"], (long)link["friend_id"], (string)link["tag"], (string)link["status"]));
            foreach (JObject jackpot in Rows(seed["jackpots"]))
                state.Jackpots.Add(new Jackpot(state.Jackpots.Count + 1, jackpot));
            foreach (JObject ban in Rows(seed["banned_devices"]))
                state.BanDevice((string)ban["device_id"], (string)ban["reason"] ?? string.Empty);
            state.Avatars.AddRange(Rows(seed["avatars"]));

            foreach (JProperty category in Objects(seed, "catalogue"))
                state.Catalogue[category.Name] = Rows(category.Value);
            foreach (JObject coupon in Rows(seed["coupons"]))
                state.Coupons.Add(new Coupon(coupon));
            state.LinkRewards.AddRange(Rows(seed["link_rewards"]));
            state.Achievements.AddRange(Rows(seed["achievements"]));
            return state;
        }

        private static IEnumerable<JProperty> Objects(JObject p_seed, string p_key)
        {
            JObject section = p_seed[p_key] as JObject;
            return section == null ? Enumerable.Empty<JProperty>() : section.Properties();
        }

        private static List<JObject> Rows(JToken p_token)
        {
            JArray array = p_token as JArray;
            return array == null ? new List<JObject>() : array.OfType<JObject>().ToList();
        }

        public string FormatTime(DateTime p_time)
        {
            return p_time.ToString(TimeFormat, System.Globalization.CultureInfo.InvariantCulture);
        }

        public User FindByToken(string p_token)
        {
            return string.IsNullOrEmpty(p_token) ? null : Users.FirstOrDefault(u => u.Token == p_token);
        }

        public User FindById(long p_id)
        {
            return Users.FirstOrDefault(u => u.Id == p_id);
        }

        public User FindByFacebookId(string p_facebookId)
        {
            return string.IsNullOrEmpty(p_facebookId) ? null : Users.FirstOrDefault(u => u.FacebookId == p_facebookId);
        }

        public User CreateUser(bool p_guest)
        {
            var user = new User(NextUserId++, Guid.NewGuid().ToString("N"), p_guest);
            Users.Add(user);
            return user;
        }

        public void BanDevice(string p_deviceId, string p_reason)
        {
            lock (Lock)
            {
                if (string.IsNullOrEmpty(p_deviceId) || IsBanned(p_deviceId)) return;
                Bans.Add(new BanEntry(NextBanId++, p_deviceId, p_reason, FormatTime(Now)));
            }
        }

        public void UnbanDevice(string p_deviceId)
        {
            lock (Lock) Bans.RemoveAll(b => b.DeviceId == p_deviceId);
        }

        public bool IsBanned(string p_deviceId)
        {
            return Bans.Any(b => b.DeviceId == p_deviceId);
        }
    }
}
