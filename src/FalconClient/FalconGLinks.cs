/*
 * Asks glink/fetch_linkReward for the reward tied to a link, sending the link id under the field
 * prize_id.
 */
using UnityEngine;

namespace FalconClient
{
    public class FalconGLinks
    {
        public FalconGLinks()
        {
        }

        public void GetLinkReward(string linkid, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("glink/fetch_linkReward");
            request.AddData("prize_id", linkid);
            request.SetCallback(callback);
            request.Send();
        }
    }
}
