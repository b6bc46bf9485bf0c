/*
 * Reads server settings through GET requests. The convenience loaders funnel into Load(category,
 * subcategory, key, callback), which sends only the most specific filter given. Both Save
 * overloads send nothing and only log. Separate calls fetch the server time and a reset timer.
 */
namespace FalconClient
{
	public class FalconSetting
	{
		public FalconSetting ()
		{
		}
		
		public void Load(System.Action<FalconCallbackReturn> callback)
		{
			// All filters null, so setting/fetch is sent with no fields.
			Load(null, null, null, callback);
		}
		
		public void LoadByKey(string key, System.Action<FalconCallbackReturn> callback)
		{
			Load(null, null, key, callback);
		}
		
		/// <summary>
		/// Uses the dedicated setting/fetch_by_category endpoint rather than setting/fetch with a
		/// category field.
		/// </summary>
		public void LoadByCategory(string category, System.Action<FalconCallbackReturn> callback)
		{
			GetRequest request = new GetRequest("setting/fetch_by_category");
			request.AddData("category", category);
			request.SetCallback(callback);
			request.Send();
		}
		
		public void LoadBySubcategory(string category, string subcategory, System.Action<FalconCallbackReturn> callback)
		{
			Load(category, subcategory, null, callback);
		}
		
		public void Load(string category, string subcategory, string key, System.Action<FalconCallbackReturn> callback)
		{
			GetRequest request = new GetRequest("setting/fetch");
			// A non-null key wins: category and subcategory are then dropped. Subcategory is sent
			// only together with a non-null category, so LoadBySubcategory(null, "x") sends no
			// fields.
			if (key != null)
			{
				request.AddData("setting_key", key);
			}
			else
			{
				if (category != null)
				{
					request.AddData("category", category);
					if (subcategory != null)
					{
						request.AddData("subcategory", subcategory);
					}
				}
			}
			request.SetCallback(callback);
			request.Send();
		}
		
		public void Save(string key, object value, System.Action<FalconCallbackReturn> callback)
		{
			Save(null, null, key, value, callback);
		}

		/// <summary>
		/// Logs that saving is not allowed. No request is sent, and the callback is never invoked.
		/// </summary>
		public void Save(string category, string subcategory, string key, object value, System.Action<FalconCallbackReturn> callback)
		{
			Falcon.Log("FalconSetting.Save - Setting save NOT ALLOWED");
		}

		/// <summary>
		/// GET to setting/fetch_server_time with no fields.
		/// </summary>
		public void LoadServerTime(System.Action<FalconCallbackReturn> callback)
		{
			GetRequest request = new GetRequest("setting/fetch_server_time");
			request.SetCallback(callback);
			request.Send();
		}

        /// <summary>
        /// GET to setting/fetch_reset_timer with no fields.
        /// </summary>
        public void LoadWelcomeResetTimer(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("setting/fetch_reset_timer");
            request.SetCallback(callback);
            request.Send();
        }
	}
}
