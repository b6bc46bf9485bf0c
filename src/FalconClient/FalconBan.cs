/*
 * Wraps ban lookups as GET requests. Load fetches from ban/fetch, either unfiltered or with an id,
 * and CheckIfBanned queries ban/checkban.
 */
using UnityEngine;

namespace FalconClient
{
    public class FalconBan
    {
        public FalconBan()
        {
        }

        public void Load(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("ban/fetch");
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Same endpoint as the parameterless Load, with the id added as a field.
        /// </summary>
        public void Load(int id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("ban/fetch");
            request.AddData("id", id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Sends the device id under the field device_id.
        /// </summary>
        public void CheckIfBanned(string device_id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("ban/checkban");
            request.AddData("device_id", device_id);
            request.SetCallback(callback);
            request.Send();
        }
    }
}
