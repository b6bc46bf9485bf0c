// Stands in for the game's server: one friendship row (a user, a friend, the row's tag such as
// "invited", "gifted" or "claimed", and its status: "pending" until approved).
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A user's link to another user, kept in memory.</summary>
    public sealed class FriendLink
    {
        public int Id { get; }
        public long UserId { get; }
        public long FriendId { get; }
        public string Tag { get; set; }
        public string Status { get; set; }

        public FriendLink(int p_id, long p_userId, long p_friendId, string p_tag, string p_status)
        {
            Id = p_id;
            UserId = p_userId;
            FriendId = p_friendId;
            Tag = p_tag;
            Status = p_status;
        }

        public JObject ToJson(ServerState p_state)
        {
            User friend = p_state.FindById(FriendId);
            return new JObject
            {
                ["id"] = Id,
                ["user_id"] = UserId,
                ["friend_id"] = FriendId,
                ["tag"] = Tag ?? string.Empty,
                ["status"] = Status,
                ["name"] = friend != null ? friend.Name : string.Empty,
                ["fb_id"] = friend != null ? friend.FacebookId ?? string.Empty : string.Empty,
            };
        }
    }
}
