/*
 * Builds GET requests for quest lists. Load, GetQuestbyId and GetMansionQuests use quests/
 * endpoints, while GetDailyQuests and GetWeeklyQuests read from setting/ endpoints.
 */
using UnityEngine;

namespace FalconClient
{
    public class FalconQuests
    {
        public FalconQuests()
        {
        }

        public void Load(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("quests/fetch_daily_quests");
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Sends the quest id under the field id.
        /// </summary>
        public void GetQuestbyId(int id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("quests/fetch_id_quests");
            request.AddData("id", id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Daily and weekly quests come from setting/get_3dq and setting/get_3wq, not from a
        /// quests/ endpoint.
        /// </summary>
        public void GetDailyQuests(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("setting/get_3dq");
            request.SetCallback(callback);
            request.Send();
        }

        public void GetWeeklyQuests(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("setting/get_3wq");
            request.SetCallback(callback);
            request.Send();
        }

        public void GetMansionQuests(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("quests/fetch_mansion_quests");
            request.SetCallback(callback);
            request.Send();
        }
    }
}
