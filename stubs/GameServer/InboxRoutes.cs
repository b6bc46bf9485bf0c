// Stands in for the game's server: the inbox/* routes. The seeded messages are gifts (item_type and
// Data, e.g. coins and their value) or news, addressed to one user or (user_id 0) to everyone; each
// user's status of each message ("unread" at first, then what inbox/status sets) is kept apart.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Gifts and news for a user, and their read/claimed states.</summary>
    public static class InboxRoutes
    {
        private const string c_unread = "unread";
        private const string c_read = "read";
        private const string c_claimed = "claimed";

        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.Add("inbox/get_gifts", true, r => WithUser(p_state, r, u => ServerReply.Ok(new JArray(Gifts(p_state, u)))));
            p_table.Add("inbox/count_gifts", true, r => WithUser(p_state, r, u => ServerReply.Ok(new JObject { ["count"] = Gifts(p_state, u).Count() })));
            p_table.Add("inbox/get_news", true, r => WithUser(p_state, r, u => ServerReply.Ok(new JArray(Messages(p_state, u, "news")))));
            p_table.Add("inbox/count_news", true, r => WithUser(p_state, r, u => ServerReply.Ok(new JObject { ["count"] = Messages(p_state, u, "news").Count(m => (string)m["status"] != c_read) })));
            p_table.Add("inbox/status", true, r => WithUser(p_state, r, u => UpdateStatus(p_state, r, u)));
        }

        /// <summary>The user named by user_id, or the caller when it is not sent.</summary>
        private static ServerReply WithUser(ServerState p_state, ServerRequest p_request, System.Func<User, ServerReply> p_answer)
        {
            long id;
            User user = p_request.TryGetLong("user_id", out id) ? p_state.FindById(id) : p_request.User;
            return user == null ? ServerReply.Fail("user not found") : p_answer(user);
        }

        /// <summary>The user's messages of a kind, each with the user's status of it.</summary>
        private static IEnumerable<JObject> Messages(ServerState p_state, User p_user, string p_kind)
        {
            foreach (JObject message in p_state.Inbox)
            {
                long to = (long?)message["user_id"] ?? 0;
                if ((string)message["kind"] != p_kind || (to != 0 && to != p_user.Id)) continue;
                JObject copy = (JObject)message.DeepClone();
                string status;
                copy["status"] = p_user.InboxStatus.TryGetValue((long)message["id"], out status) ? status : c_unread;
                yield return copy;
            }
        }

        /// <summary>Gifts not claimed yet.</summary>
        private static IEnumerable<JObject> Gifts(ServerState p_state, User p_user)
        {
            return Messages(p_state, p_user, "gift").Where(g => (string)g["status"] != c_claimed);
        }

        /// <summary>inbox_id, status: that message's status for the user.</summary>
        private static ServerReply UpdateStatus(ServerState p_state, ServerRequest p_request, User p_user)
        {
            long inboxId;
            if (!p_request.TryGetLong("inbox_id", out inboxId)) return ServerReply.Fail("inbox_id required");
            string status = p_request.GetText("status");
            if (status == null) return ServerReply.Fail("status required");
            bool known = p_state.Inbox.Any(m => (long)m["id"] == inboxId && (((long?)m["user_id"] ?? 0) == 0 || (long)m["user_id"] == p_user.Id));
            if (!known) return ServerReply.Fail("no such message");

            p_user.InboxStatus[inboxId] = status;
            return ServerReply.Ok(new JObject { ["inbox_id"] = inboxId, ["user_id"] = p_user.Id, ["status"] = status });
        }
    }
}
