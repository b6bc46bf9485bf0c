/*
 * Wraps inbox calls for one user. Each method sends user_id with RequireUser: GETs list or count
 * gifts and news, and a POST updates one entry's status.
 */
using UnityEngine;

namespace FalconClient
{
	public class FalconInbox
	{
		public FalconInbox ()
		{
		}

		/// <summary>
		/// GetGifts and CountGifts send identical fields, as do GetNews and CountNews. Only the
		/// endpoint decides between the full list and a count.
		/// </summary>
		public void GetGifts(int user_id, System.Action<FalconCallbackReturn> callback)
		{
			GetRequest request = new GetRequest("inbox/get_gifts");
			request.RequireUser();
			request.AddData("user_id", user_id);
			request.SetCallback(callback);
			request.Send();
		}

        public void CountGifts(int user_id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("inbox/count_gifts");
            request.RequireUser();
            request.AddData("user_id", user_id);
            request.SetCallback(callback);
            request.Send();
        }

        public void GetNews(int user_id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("inbox/get_news");
            request.RequireUser();
            request.AddData("user_id", user_id);
            request.SetCallback(callback);
            request.Send();
        }

        public void CountNews(int user_id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("inbox/count_news");
            request.RequireUser();
            request.AddData("user_id", user_id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Identifies the entry by inbox_id along with user_id and sends the new status text as
        /// given.
        /// </summary>
        public void UpdateStatus(int user_id, int inbox_id, string status, System.Action<FalconCallbackReturn> callback)
        {
            PostRequest request = new PostRequest("inbox/status");
            request.RequireUser();
            request.AddData("user_id", user_id);
            request.AddData("inbox_id", inbox_id);
            request.AddData("status", status);
            request.SetCallback(callback);
            request.Send();
        }
	}
}
