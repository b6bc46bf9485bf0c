/*
 * Sends a GET request to achievement/fetch and registers the caller's callback on it.
 */
using UnityEngine;

namespace FalconClient
{
    public class FalconAchievement
    {
        public FalconAchievement()
        {
        }

        
        public void Load(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("achievement/fetch");
            request.SetCallback(callback);
            request.Send();
        }
    }
}
