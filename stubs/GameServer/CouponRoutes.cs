// Stands in for the game's server: the coupon/* routes. Seeded coupons have a code, a prize, an
// optional expiry and an optional count of uses left; the claim routes check them, update_coupon
// counts one use, and the user routes record which user used which coupon.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Coupons and their uses.</summary>
    public static class CouponRoutes
    {
        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.Add("coupon/get_goupon", false, r => ByCode(p_state, r));
            p_table.Add("coupon/claim_with_limited_time", false, r => WithCoupon(p_state, r, "id", c => c.IsExpired(p_state.Now) ? ServerReply.Fail("coupon expired") : ServerReply.Ok(c.ToJson(p_state))));
            p_table.Add("coupon/claim_with_limited_coupon", false, r => WithCoupon(p_state, r, "id", c => c.Remaining.HasValue && c.Remaining.Value <= 0 ? ServerReply.Fail("no coupons left") : ServerReply.Ok(c.ToJson(p_state))));
            p_table.Add("coupon/claim_coupon", false, r => WithCoupon(p_state, r, "id", c => ServerReply.Ok(c.ToJson(p_state))));
            p_table.Add("coupon/update_coupon", false, r => WithCoupon(p_state, r, "id", c => CountUse(p_state, c)));
            p_table.Add("coupon/check_user_coupon", false, r => WithCoupon(p_state, r, "coupon_id", c => CheckUser(p_state, r, c)));
            p_table.Add("coupon/add_user_coupon", false, r => WithCoupon(p_state, r, "coupon_id", c => AddUser(p_state, r, c)));
        }

        /// <summary>coupon: an array holding the coupon with that code, or empty.</summary>
        private static ServerReply ByCode(ServerState p_state, ServerRequest p_request)
        {
            string code = p_request.GetText("coupon");
            return ServerReply.Ok(new JArray(p_state.Coupons.Where(c => c.Code == code).Select(c => c.ToJson(p_state))));
        }

        private static ServerReply WithCoupon(ServerState p_state, ServerRequest p_request, string p_field, System.Func<Coupon, ServerReply> p_answer)
        {
            long id;
            p_request.TryGetLong(p_field, out id);
            Coupon coupon = p_state.Coupons.FirstOrDefault(c => c.Id == id);
            return coupon == null ? ServerReply.Fail("no such coupon") : p_answer(coupon);
        }

        /// <summary>id: one use of a limited coupon is counted.</summary>
        private static ServerReply CountUse(ServerState p_state, Coupon p_coupon)
        {
            if (p_coupon.Remaining.HasValue)
            {
                if (p_coupon.Remaining.Value <= 0) return ServerReply.Fail("no coupons left");
                p_coupon.Remaining = p_coupon.Remaining.Value - 1;
            }
            return ServerReply.Ok(p_coupon.ToJson(p_state));
        }

        /// <summary>user_id, coupon_id: an array holding the use when that user used the coupon, or empty.</summary>
        private static ServerReply CheckUser(ServerState p_state, ServerRequest p_request, Coupon p_coupon)
        {
            long userId;
            p_request.TryGetLong("user_id", out userId);
            var items = new JArray();
            if (p_coupon.UsedBy.Contains(userId)) items.Add(new JObject { ["user_id"] = userId, ["coupon_id"] = p_coupon.Id });
            return ServerReply.Ok(items);
        }

        /// <summary>user_id, coupon_id: records that the user used the coupon (once).</summary>
        private static ServerReply AddUser(ServerState p_state, ServerRequest p_request, Coupon p_coupon)
        {
            long userId;
            if (!p_request.TryGetLong("user_id", out userId) || p_state.FindById(userId) == null) return ServerReply.Fail("user not found");
            if (!p_coupon.UsedBy.Add(userId)) return ServerReply.Fail("coupon already used");
            return ServerReply.Ok(new JObject { ["user_id"] = userId, ["coupon_id"] = p_coupon.Id });
        }
    }
}
