/*
 * Wraps coupon calls. Each method builds a request for one coupon/ endpoint, adds its id fields,
 * attaches the callback and sends it. Lookups and claims use GET, while UpdateCoupon and
 * AddUserCoupon use POST.
 */
using UnityEngine;

namespace FalconClient
{
    public class FalconCoupon
    {
        public FalconCoupon()
        {
        }

        /// <summary>
        /// Looks up a coupon by its code, sent under the field coupon.
        /// </summary>
        public void GetCoupon(string coupon, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("coupon/get_goupon");
            request.AddData("coupon", coupon);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// The three claim methods send the same single id field and differ only in their endpoint.
        /// </summary>
        public void ClaimCouponWithLimitedTime(int id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("coupon/claim_with_limited_time");
            request.AddData("id", id);
            request.SetCallback(callback);
            request.Send();
        }

        public void ClaimCouponWithLimitedCoupon(int id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("coupon/claim_with_limited_coupon");
            request.AddData("id", id);
            request.SetCallback(callback);
            request.Send();
        }

        public void ClaimCoupon(int id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("coupon/claim_coupon");
            request.AddData("id", id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// POST with the coupon id.
        /// </summary>
        public void UpdateCoupon(int id, System.Action<FalconCallbackReturn> callback)
        {
            PostRequest request = new PostRequest("coupon/update_coupon");
            request.AddData("id", id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Sends both the user id and the coupon id, which lets the server check that pair.
        /// </summary>
        public void CheckUserCoupon(int user_id, int coupon_id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("coupon/check_user_coupon");
            request.AddData("user_id", user_id);
            request.AddData("coupon_id", coupon_id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// POSTs the same user and coupon id pair that CheckUserCoupon queries.
        /// </summary>
        public void AddUserCoupon(int user_id, int coupon_id, System.Action<FalconCallbackReturn> callback)
        {
            PostRequest request = new PostRequest("coupon/add_user_coupon");
            request.AddData("user_id", user_id);
            request.AddData("coupon_id", coupon_id);
            request.SetCallback(callback);
            request.Send();
        }
    }
}
