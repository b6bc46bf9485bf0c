// Stands in for the game's server: a purchase a user enrolled (user_item_purchase/enroll). Nothing
// is paid here, so no record is ever verified and none is granted.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>An enrolled in-app purchase and its state ("pending" until verified).</summary>
    public sealed class PurchaseRecord
    {
        public int Id { get; }
        public int UserId { get; }
        public string ItemId { get; }
        public string Price { get; }
        public string Platform { get; }
        public string Status { get; set; }
        public string CreatedAt { get; }

        public PurchaseRecord(int p_id, int p_userId, string p_itemId, string p_price, string p_platform, string p_createdAt)
        {
            Id = p_id;
            UserId = p_userId;
            ItemId = p_itemId;
            Price = p_price;
            Platform = p_platform;
            Status = "pending";
            CreatedAt = p_createdAt;
        }

        public JObject ToJson()
        {
            return new JObject
            {
                ["id"] = Id,
                ["request_id"] = Id,
                ["user_id"] = UserId,
                ["item_id"] = ItemId,
                ["purchase_price"] = Price,
                ["platform"] = Platform,
                ["status"] = Status,
                ["created_at"] = CreatedAt,
            };
        }
    }
}
