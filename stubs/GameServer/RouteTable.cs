// Stands in for the game's server: which handler answers which route, and the token check. A
// request that sends X-User-Token with a token the server does not know is answered FAIL
// "invalid token"; one that calls a route needing a user without a token, FAIL "no user".
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>The routes the server answers, each with whether it needs the caller's user.</summary>
    public sealed class RouteTable
    {
        private sealed class Route
        {
            public bool NeedsUser;
            public bool IsLogin;
            public Func<ServerRequest, ServerReply> Handler;
        }

        private readonly ServerState m_state;
        private readonly Dictionary<string, Route> m_exact = new Dictionary<string, Route>(StringComparer.OrdinalIgnoreCase);
        private readonly List<KeyValuePair<string, Route>> m_prefixes = new List<KeyValuePair<string, Route>>();

        public RouteTable(ServerState p_state, Func<string> p_baseUrl)
        {
            m_state = p_state;
            UserRoutes.Register(this, p_state);
            UserSettingRoutes.Register(this, p_state);
            SettingRoutes.Register(this, p_state);
            QuestRoutes.Register(this, p_state);
            BannerRoutes.Register(this, p_state, p_baseUrl);
            InboxRoutes.Register(this, p_state);
            FriendRoutes.Register(this, p_state);
            JackpotRoutes.Register(this, p_state);
            BanRoutes.Register(this, p_state);
            PurchaseRoutes.Register(this, p_state);
            CouponRoutes.Register(this, p_state);
            LeaderboardRoutes.Register(this, p_state);
            RewardRoutes.Register(this, p_state);
        }

        public void Add(string p_route, bool p_needsUser, Func<ServerRequest, ServerReply> p_handler)
        {
            m_exact[p_route] = new Route { NeedsUser = p_needsUser, Handler = p_handler };
        }

        /// <summary>A login route: any token sent along is not checked.</summary>
        public void AddLogin(string p_route, Func<ServerRequest, ServerReply> p_handler)
        {
            m_exact[p_route] = new Route { IsLogin = true, Handler = p_handler };
        }

        /// <summary>Every route starting with the prefix (such as "usersettings/add_").</summary>
        public void AddPrefix(string p_prefix, bool p_needsUser, Func<ServerRequest, ServerReply> p_handler)
        {
            m_prefixes.Add(new KeyValuePair<string, Route>(p_prefix, new Route { NeedsUser = p_needsUser, Handler = p_handler }));
        }

        public ServerReply Answer(ServerRequest p_request)
        {
            Route route = Find(p_request.Route);
            if (route == null) return ServerReply.Fail("unknown route: " + p_request.Route);

            lock (m_state.Lock)
            {
                if (!route.IsLogin)
                {
                    bool sentToken = !string.IsNullOrEmpty(p_request.Token);
                    p_request.User = m_state.FindByToken(p_request.Token);
                    if (sentToken && p_request.User == null) return ServerReply.Fail("invalid token");
                    if (route.NeedsUser && p_request.User == null) return ServerReply.Fail("no user");
                }
                try
                {
                    return route.Handler(p_request);
                }
                catch (Exception e)
                {
                    return ServerReply.Fail("server error: " + e.Message);
                }
            }
        }

        private Route Find(string p_route)
        {
            Route route;
            if (m_exact.TryGetValue(p_route, out route)) return route;
            foreach (KeyValuePair<string, Route> prefix in m_prefixes)
            {
                if (p_route.StartsWith(prefix.Key, StringComparison.OrdinalIgnoreCase) && p_route.Length > prefix.Key.Length)
                    return prefix.Value;
            }
            return null;
        }
    }
}
