// Stands in for the game's server: one banned device.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A device the server refuses (ban/checkban answers "1" for it).</summary>
    public sealed class BanEntry
    {
        public int Id { get; }
        public string DeviceId { get; }
        public string Reason { get; }
        public string CreatedAt { get; }

        public BanEntry(int p_id, string p_deviceId, string p_reason, string p_createdAt)
        {
            Id = p_id;
            DeviceId = p_deviceId;
            Reason = p_reason ?? string.Empty;
            CreatedAt = p_createdAt;
        }

        public JObject ToJson()
        {
            return new JObject
            {
                ["id"] = Id,
                ["device_id"] = DeviceId,
                ["reason"] = Reason,
                ["created_at"] = CreatedAt,
            };
        }
    }
}
