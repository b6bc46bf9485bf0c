// Stands in for the game's server: the banner/* routes (the news banners, the welcome screens by
// monetization tag and session) and the banner images the server hosts under images/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Seeded banners; an image url without a scheme is one of the server's own images.</summary>
    public static class BannerRoutes
    {
        public static void Register(RouteTable p_table, ServerState p_state, Func<string> p_baseUrl)
        {
            p_table.Add("banner/get_banners", false, r => ServerReply.Ok(Answer(p_state, p_state.Banners.Where(b => IsShowing(p_state, b)), p_baseUrl())));
            p_table.Add("banner/get_slot_banners", false, r => ServerReply.Ok(Answer(p_state, p_state.SlotBanners.Where(b => IsShowing(p_state, b)), p_baseUrl())));
            p_table.Add("banner/get_lastSession_new", false, r => FinalSession(p_state, r));
            p_table.Add("banner/get_WSbanners", false, r => WelcomeScreens(p_state, r, p_baseUrl()));
            p_table.AddPrefix("images/", false, r => Image(p_state, r));
        }

        /// <summary>MTag: one row whose session is the last session of that tag's welcome screens
        /// (empty when the tag has none).</summary>
        private static ServerReply FinalSession(ServerState p_state, ServerRequest p_request)
        {
            string tag = p_request.Get("MTag") ?? string.Empty;
            List<long> sessions = p_state.WelcomeScreens.Where(w => (string)w["tags"] == tag).Select(w => (long)w["session"]).ToList();
            var items = new JArray();
            if (sessions.Count > 0) items.Add(new JObject { ["session"] = sessions.Max() });
            return ServerReply.Ok(items);
        }

        /// <summary>
        /// MTag, BTag, shop_level, session: the showing welcome screens of that tag and session whose
        /// btag is empty or BTag and whose shop_level is 0 (any) or shop_level.
        /// </summary>
        private static ServerReply WelcomeScreens(ServerState p_state, ServerRequest p_request, string p_baseUrl)
        {
            string tag = p_request.Get("MTag") ?? string.Empty;
            string behaviourTag = p_request.Get("BTag") ?? string.Empty;
            long shopLevel, session;
            bool hasShopLevel = p_request.TryGetLong("shop_level", out shopLevel);
            bool hasSession = p_request.TryGetLong("session", out session);

            IEnumerable<JObject> rows = p_state.WelcomeScreens.Where(w =>
                (string)w["tags"] == tag
                && (string.IsNullOrEmpty((string)w["btag"]) || (string)w["btag"] == behaviourTag)
                && (!hasSession || (long)w["session"] == session)
                && (!hasShopLevel || (long)w["shop_level"] == 0 || (long)w["shop_level"] == shopLevel)
                && IsShowing(p_state, w));
            return ServerReply.Ok(Answer(p_state, rows, p_baseUrl));
        }

        /// <summary>Started (start_date passed) and, when it counts down, not yet ended.</summary>
        private static bool IsShowing(ServerState p_state, JObject p_banner)
        {
            DateTime now = p_state.Now;
            DateTime start;
            if (TryParseTime((string)p_banner["start_date"], out start) && start > now) return false;
            DateTime end;
            if ((string)p_banner["countdownIsOn"] == "1" && TryParseTime((string)p_banner["end_date"], out end) && end <= now) return false;
            return true;
        }

        private static bool TryParseTime(string p_text, out DateTime p_time)
        {
            return DateTime.TryParseExact(p_text, ServerState.TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out p_time);
        }

        private static JArray Answer(ServerState p_state, IEnumerable<JObject> p_rows, string p_baseUrl)
        {
            var items = new JArray();
            foreach (JObject row in p_rows)
            {
                JObject copy = (JObject)row.DeepClone();
                string url = (string)copy["url"];
                if (url != null && !url.Contains("://")) copy["url"] = p_baseUrl + url;
                items.Add(copy);
            }
            return items;
        }

        /// <summary>images/&lt;name&gt;: the seeded image of that name, a blank PNG of its size.</summary>
        private static ServerReply Image(ServerState p_state, ServerRequest p_request)
        {
            string name = p_request.Route.Substring("images/".Length);
            int[] size;
            if (!p_state.Images.TryGetValue(name, out size)) return ServerReply.NotFound();
            return ServerReply.File(BlankPng.Encode(size[0], size[1]), "image/png");
        }
    }
}
