// Stands in for the game's server: one coupon (a code, its prize, an expiry and a count of claims
// left) and the users who used it.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A coupon kept in memory; claims count down its remaining uses.</summary>
    public sealed class Coupon
    {
        public long Id { get; }
        public string Code { get; }
        public string PrizeType { get; }
        public string PrizeValue { get; }
        /// <summary>Null when the coupon never expires.</summary>
        public DateTime? ExpiresAt { get; }
        /// <summary>Claims left; null when unlimited.</summary>
        public int? Remaining { get; set; }
        public HashSet<long> UsedBy { get; } = new HashSet<long>();

        public Coupon(JObject p_seed)
        {
            Id = (long)p_seed["id"];
            Code = (string)p_seed["coupon"] ?? string.Empty;
            PrizeType = (string)p_seed["prize_type"] ?? string.Empty;
            PrizeValue = (string)p_seed["prize_value"] ?? string.Empty;
            string expiry = (string)p_seed["expires_at"];
            if (!string.IsNullOrEmpty(expiry))
                ExpiresAt = DateTime.ParseExact(expiry, ServerState.TimeFormat, CultureInfo.InvariantCulture);
            Remaining = (int?)p_seed["remaining"];
        }

        public bool IsExpired(DateTime p_now)
        {
            return ExpiresAt.HasValue && p_now > ExpiresAt.Value;
        }

        public JObject ToJson(ServerState p_state)
        {
            var json = new JObject
            {
                ["id"] = Id,
                ["coupon"] = Code,
                ["prize_type"] = PrizeType,
                ["prize_value"] = PrizeValue,
            };
            // A coupon without an expiry or a limit leaves the key out.
            if (ExpiresAt.HasValue) json["expires_at"] = p_state.FormatTime(ExpiresAt.Value);
            if (Remaining.HasValue) json["remaining"] = Remaining.Value;
            return json;
        }
    }
}
