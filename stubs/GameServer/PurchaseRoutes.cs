// Stands in for the game's server: the shop catalogue (purchase/fetch) and the in-app purchase
// records (user_item_purchase/*). Nothing is paid through the stand-in, so verify never verifies and
// sync never has a granted purchase to deliver.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>The catalogue by category and each user's enrolled purchases.</summary>
    public static class PurchaseRoutes
    {
        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.Add("purchase/fetch", false, r => Catalogue(p_state, r));
            p_table.Add("user_item_purchase/enroll", true, r => Enroll(p_state, r));
            p_table.Add("user_item_purchase/verify", true, r => Verify(p_state, r));
            p_table.Add("user_item_purchase/sync", true, r => Sync(p_state, r));
        }

        /// <summary>category: that category's items (product_id, title, description, price,
        /// currency, content).</summary>
        private static ServerReply Catalogue(ServerState p_state, ServerRequest p_request)
        {
            string category = p_request.GetText("category");
            if (category == null) return ServerReply.Fail("category required");
            List<JObject> items;
            return ServerReply.Ok(SettingRoutes.Copy(p_state.Catalogue.TryGetValue(category, out items) ? items : Enumerable.Empty<JObject>()));
        }

        /// <summary>item_id, purchase_price, platform: a pending purchase of the caller.</summary>
        private static ServerReply Enroll(ServerState p_state, ServerRequest p_request)
        {
            string itemId = p_request.GetText("item_id");
            if (itemId == null) return ServerReply.Fail("item_id required");
            var record = new PurchaseRecord(p_state.NextPurchaseId++, p_request.User.Id, itemId,
                p_request.Get("purchase_price") ?? string.Empty, p_request.Get("platform") ?? string.Empty, p_state.FormatTime(p_state.Now));
            p_state.PurchaseRecords.Add(record);
            return ServerReply.Ok(record.ToJson());
        }

        /// <summary>signed_request, payment_id, request_id: FAIL "purchase not verified", as no
        /// payment exists to check the purchase against.</summary>
        private static ServerReply Verify(ServerState p_state, ServerRequest p_request)
        {
            long requestId;
            p_request.TryGetLong("request_id", out requestId);
            PurchaseRecord record = p_state.PurchaseRecords.FirstOrDefault(p => p.Id == requestId && p.UserId == p_request.User.Id);
            if (record == null) return ServerReply.Fail("no such purchase");
            return ServerReply.Fail("purchase not verified");
        }

        /// <summary>{data: []}: the caller's granted purchases to add to the balance. A purchase is
        /// granted only once verified, and none ever is, so the list is always empty.</summary>
        private static ServerReply Sync(ServerState p_state, ServerRequest p_request)
        {
            return ServerReply.Ok(new JObject { ["data"] = new JArray() });
        }
    }
}
