/*
 * Builds GET requests for banner data: a plain banner list, the last session for a tag, and a
 * tagged banner list.
 */
using UnityEngine;

namespace FalconClient
{
    public class FalconBanner
    {
        public FalconBanner()
        {
        }

        public void Load(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("banner/get_banners");
            request.SetCallback(callback);
            request.Send();
        }

        public void FetchFinalSession(string MTag, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("banner/get_lastSession_new");

            request.AddData("MTag", MTag);
            request.SetCallback(callback);
            request.Send();
        }

        public void Load(string MTag, string BTag, int session, System.Action<FalconCallbackReturn> callback = null)
        {
            GetRequest request = new GetRequest("banner/get_WSbanners");

            // A null or empty BTag is sent as an empty string, so the field is always present.
            if (string.IsNullOrEmpty(BTag))
            {
                BTag = "";
            }
            request.AddData("MTag", MTag);
            request.AddData("BTag", BTag);
            // The shop tier comes from IAPManager.GetTier at the moment the request is built.
            request.AddData("shop_level", IAPManager.GetTier());
            request.AddData("session", session);
            request.SetCallback(callback);
            request.Send();
        }
    }
}
