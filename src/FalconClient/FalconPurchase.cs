/*
 * Wraps purchase calls. Catalogue items are read by category, and a purchase is enrolled, verified
 * or synced for the current user. The enroll, verify and sync requests call RequireUser before
 * sending.
 */
using UnityEngine;

namespace FalconClient
{
	public class FalconPurchase
	{
		private string requestId = "";
		
		public FalconPurchase ()
		{
		}

		public void LoadByCategory(string category, System.Action<FalconCallbackReturn> callback)
		{
			GetRequest request = new GetRequest("purchase/fetch");
			request.AddData("category", category);
			request.SetCallback(callback);
			request.Send();
		}

		/// <summary>
		/// Enrolls a purchase with the item id, price and a platform field.
		/// </summary>
		public void EnrollPurchase(string itemId, string price, System.Action<FalconCallbackReturn> callback)
		{
            Debug.LogError(itemId + " " + price);
			PostRequest request = new PostRequest("user_item_purchase/enroll");
			request.AddData("item_id", itemId);
			request.AddData("purchase_price", price);
			// The platform value is always Android.
			string platform = "";
			platform = "Android";
			request.AddData("platform", platform);
			request.SetCallback(callback);
			request.RequireUser();
			request.Send();
		}

		/// <summary>
		/// Sends the signed request, payment id and request id. The request_id field takes the
		/// requestId parameter, which hides the field of the same name.
		/// </summary>
		public void VerifyPurchase(string signedRequest, string paymentId, string requestId, System.Action<FalconCallbackReturn> callback)
		{
			PostRequest request = new PostRequest("user_item_purchase/verify");
			request.AddData("signed_request", signedRequest);
			request.AddData("payment_id", paymentId);
			request.AddData("request_id", requestId);
			string platform = "";
			platform = "Android";
			request.SetCallback(callback);
			request.RequireUser();
			request.Send();
		}

		/// <summary>
		/// GET to user_item_purchase/sync with no fields.
		/// </summary>
		public void SyncPurchases(System.Action<FalconCallbackReturn> callback)
		{
			GetRequest request = new GetRequest("user_item_purchase/sync");
			request.SetCallback(callback);
			request.RequireUser();
			request.Send();
		}
	}
}
