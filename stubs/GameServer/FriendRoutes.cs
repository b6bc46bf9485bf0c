// Stands in for the game's server: the friend/* routes. A friendship is a row from a user to a
// friend with a tag ("invited", "gifted", "claimed", ...) and a status: friend/add makes a pending
// request that the friend approves or declines; friend/addFriend and friend/ChangeFriendTag make
// approved rows directly.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Friend lists per user, requests, and tags.</summary>
    public static class FriendRoutes
    {
        private const string c_pending = "pending";
        private const string c_approved = "approved";

        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.Add("friend/list", true, r => ServerReply.Ok(Answer(p_state, p_state.Friends.Where(f => f.UserId == r.User.Id && f.Status == c_approved))));
            p_table.Add("friend/status", true, r => Status(p_state, r));
            p_table.Add("friend/add", true, r => Request(p_state, r));
            p_table.Add("friend/approve", true, r => Approve(p_state, r));
            p_table.Add("friend/decline", true, r => Decline(p_state, r));
            p_table.Add("friend/delete", true, r => Delete(p_state, r));
            p_table.Add("friend/addFriend", true, r => AddFriend(p_state, r));
            p_table.Add("friend/ChangeFriendTag", true, r => ChangeTag(p_state, r));
            p_table.Add("friend/update_tag_from_id", true, r => UpdateTagFromId(p_state, r));
            p_table.Add("friend/CheckFriendtag", true, r => CheckTag(p_state, r));
            p_table.Add("friend/fetch_friends_with_tag", true, r => WithTag(p_state, r, true));
            p_table.Add("friend/fetch_friends_with_tag_not_equal", true, r => WithTag(p_state, r, false));
        }

        private static JArray Answer(ServerState p_state, IEnumerable<FriendLink> p_links)
        {
            return new JArray(p_links.Select(l => l.ToJson(p_state)));
        }

        private static FriendLink Link(ServerState p_state, long p_userId, long p_friendId)
        {
            return p_state.Friends.FirstOrDefault(f => f.UserId == p_userId && f.FriendId == p_friendId);
        }

        private static FriendLink NewLink(ServerState p_state, long p_userId, long p_friendId, string p_tag, string p_status)
        {
            var link = new FriendLink(p_state.NextFriendLinkId++, p_userId, p_friendId, p_tag ?? string.Empty, p_status);
            p_state.Friends.Add(link);
            return link;
        }

        /// <summary>friend_id: the caller's row to that friend: {friend_id, status ("none" without a row), tag}.</summary>
        private static ServerReply Status(ServerState p_state, ServerRequest p_request)
        {
            long friendId;
            if (!p_request.TryGetLong("friend_id", out friendId)) return ServerReply.Fail("friend_id required");
            FriendLink link = Link(p_state, p_request.User.Id, friendId);
            return ServerReply.Ok(new JObject
            {
                ["friend_id"] = friendId,
                ["status"] = link != null ? link.Status : "none",
                ["tag"] = link != null ? link.Tag : string.Empty,
            });
        }

        /// <summary>friend_id: a pending request from the caller to that user.</summary>
        private static ServerReply Request(ServerState p_state, ServerRequest p_request)
        {
            long friendId;
            if (!p_request.TryGetLong("friend_id", out friendId) || p_state.FindById(friendId) == null) return ServerReply.Fail("user not found");
            if (friendId == p_request.User.Id) return ServerReply.Fail("cannot befriend yourself");
            FriendLink link = Link(p_state, p_request.User.Id, friendId) ?? NewLink(p_state, p_request.User.Id, friendId, string.Empty, c_pending);
            return ServerReply.Ok(link.ToJson(p_state));
        }

        /// <summary>friend_id: the caller accepts that user's request; both rows become approved.</summary>
        private static ServerReply Approve(ServerState p_state, ServerRequest p_request)
        {
            long friendId;
            p_request.TryGetLong("friend_id", out friendId);
            FriendLink request = Link(p_state, friendId, p_request.User.Id);
            if (request == null || request.Status != c_pending) return ServerReply.Fail("no friend request");
            request.Status = c_approved;
            FriendLink own = Link(p_state, p_request.User.Id, friendId) ?? NewLink(p_state, p_request.User.Id, friendId, string.Empty, c_approved);
            own.Status = c_approved;
            return ServerReply.Ok(own.ToJson(p_state));
        }

        /// <summary>friend_id: the caller turns that user's request down; the request is removed.</summary>
        private static ServerReply Decline(ServerState p_state, ServerRequest p_request)
        {
            long friendId;
            p_request.TryGetLong("friend_id", out friendId);
            FriendLink request = Link(p_state, friendId, p_request.User.Id);
            if (request == null || request.Status != c_pending) return ServerReply.Fail("no friend request");
            p_state.Friends.Remove(request);
            return ServerReply.Ok(new JObject { ["friend_id"] = friendId, ["status"] = "declined" });
        }

        /// <summary>friend_id: the friendship is removed both ways.</summary>
        private static ServerReply Delete(ServerState p_state, ServerRequest p_request)
        {
            long friendId;
            p_request.TryGetLong("friend_id", out friendId);
            long userId = p_request.User.Id;
            int removed = p_state.Friends.RemoveAll(f => (f.UserId == userId && f.FriendId == friendId) || (f.UserId == friendId && f.FriendId == userId));
            if (removed == 0) return ServerReply.Fail("not friends");
            return ServerReply.Ok(new JObject { ["friend_id"] = friendId, ["status"] = "deleted" });
        }

        /// <summary>user_id, friend_id, tag: an approved row from user to friend with the tag.</summary>
        private static ServerReply AddFriend(ServerState p_state, ServerRequest p_request)
        {
            long userId, friendId;
            if (!p_request.TryGetLong("user_id", out userId) || p_state.FindById(userId) == null) return ServerReply.Fail("user not found");
            if (!p_request.TryGetLong("friend_id", out friendId) || p_state.FindById(friendId) == null) return ServerReply.Fail("friend not found");
            string tag = p_request.GetText("tag") ?? string.Empty;
            FriendLink link = Link(p_state, userId, friendId);
            if (link == null) link = NewLink(p_state, userId, friendId, tag, c_approved);
            else link.Tag = tag;
            return ServerReply.Ok(link.ToJson(p_state));
        }

        /// <summary>user_id, [friend_id], tag: the tag of the row to that friend (made when missing),
        /// or of every row of the user when friend_id is not sent.</summary>
        private static ServerReply ChangeTag(ServerState p_state, ServerRequest p_request)
        {
            long userId, friendId;
            if (!p_request.TryGetLong("user_id", out userId) || p_state.FindById(userId) == null) return ServerReply.Fail("user not found");
            string tag = p_request.GetText("tag") ?? string.Empty;
            List<FriendLink> links;
            if (p_request.TryGetLong("friend_id", out friendId))
            {
                if (p_state.FindById(friendId) == null) return ServerReply.Fail("friend not found");
                links = new List<FriendLink> { Link(p_state, userId, friendId) ?? NewLink(p_state, userId, friendId, tag, c_approved) };
            }
            else
            {
                links = p_state.Friends.Where(f => f.UserId == userId).ToList();
            }
            foreach (FriendLink link in links) link.Tag = tag;
            return ServerReply.Ok(Answer(p_state, links));
        }

        /// <summary>id, tag: the tag of that row.</summary>
        private static ServerReply UpdateTagFromId(ServerState p_state, ServerRequest p_request)
        {
            long id;
            p_request.TryGetLong("id", out id);
            FriendLink link = p_state.Friends.FirstOrDefault(f => f.Id == id);
            if (link == null) return ServerReply.Fail("no such friend row");
            link.Tag = p_request.GetText("tag") ?? string.Empty;
            return ServerReply.Ok(link.ToJson(p_state));
        }

        /// <summary>user_id, friend_id: an array holding their row (with its tag), or empty.</summary>
        private static ServerReply CheckTag(ServerState p_state, ServerRequest p_request)
        {
            long userId, friendId;
            p_request.TryGetLong("user_id", out userId);
            p_request.TryGetLong("friend_id", out friendId);
            FriendLink link = Link(p_state, userId, friendId);
            return ServerReply.Ok(Answer(p_state, link == null ? Enumerable.Empty<FriendLink>() : new[] { link }));
        }

        /// <summary>user_id, tag: the user's rows with (or without) that tag.</summary>
        private static ServerReply WithTag(ServerState p_state, ServerRequest p_request, bool p_equal)
        {
            long userId;
            p_request.TryGetLong("user_id", out userId);
            string tag = p_request.GetText("tag") ?? string.Empty;
            return ServerReply.Ok(Answer(p_state, p_state.Friends.Where(f => f.UserId == userId && (f.Tag == tag) == p_equal)));
        }
    }
}
