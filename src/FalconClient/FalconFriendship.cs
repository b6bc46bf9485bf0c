/*
 * Wraps friend-related server calls. Every method builds a GET or POST request for one endpoint,
 * adds its fields, attaches the optional callback and sends it. All methods apart from the two
 * Load overloads call RequireUser before sending. Numeric overloads take a long friend_id, while
 * the tag-based methods pass user and friend ids as strings.
 */
using UnityEngine;

namespace FalconClient
{
    public class FalconFriendship
    {
        public FalconFriendship()
        {
        }

        public void Load(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("ban/fetch");
            request.SetCallback(callback);
            request.Send();
        }

        public void Load(int id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("ban/fetch");
            request.AddData("id", id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Friend list fetch with no extra fields beyond RequireUser.
        /// </summary>
        public void GetList(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("friend/list");
            request.RequireUser();
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// GETs friend/status for one long friend_id.
        /// </summary>
        public void GetStatus(long friend_id, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("friend/status");
            request.RequireUser();
            request.AddData("friend_id", friend_id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Approve, Decline, Add(long) and Delete share one shape: a POST with a single long
        /// friend_id to their own endpoint.
        /// </summary>
        public void Approve(long friend_id, System.Action<FalconCallbackReturn> callback)
        {
            PostRequest request = new PostRequest("friend/approve");
            request.RequireUser();
            request.AddData("friend_id", friend_id);
            request.SetCallback(callback);
            request.Send();
        }

        public void Decline(long friend_id, System.Action<FalconCallbackReturn> callback)
        {
            PostRequest request = new PostRequest("friend/decline");
            request.RequireUser();
            request.AddData("friend_id", friend_id);
            request.SetCallback(callback);
            request.Send();
        }

        public void Add(long friend_id, System.Action<FalconCallbackReturn> callback)
        {
            PostRequest request = new PostRequest("friend/add");
            request.RequireUser();
            request.AddData("friend_id", friend_id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Posts to friend/addFriend rather than friend/add. tag defaults to the literal text
        /// "null", not a null reference.
        /// </summary>
        public void Add(string user_id, string friend_id, string tag = "null", System.Action<FalconCallbackReturn> callback = null)
        {
            PostRequest request = new PostRequest("friend/addFriend");
            request.RequireUser();
            request.AddData("user_id", user_id);
            request.AddData("friend_id", friend_id);
            request.AddData("tag", tag);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Sends the Facebook id under the field user_FBid to get a user id back.
        /// </summary>
        public void GetFriendId(string fb_id, System.Action<FalconCallbackReturn> callback = null)
        {
            GetRequest request = new GetRequest("user/fetch_user_id_with_fb_id");
            request.RequireUser();
            request.AddData("user_FBid", fb_id);
            request.SetCallback(callback);
            request.Send();
        }
        /// <summary>
        /// The reverse of GetFriendId: sends a user id to fetch the matching Facebook id.
        /// </summary>
        public void GetFriendFbID(string user_id, System.Action<FalconCallbackReturn> callback = null)
        {
            GetRequest request = new GetRequest("user/fetch_fb_id_with_user_id");
            request.RequireUser();
            request.AddData("user_id", user_id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// friend_id is left out of the request when null. tag is passed to AddData even when null.
        /// </summary>
        public void ChangeFriendTag(string user_id, string friend_id = null, string tag = null, System.Action<FalconCallbackReturn> callback = null)
        {
            PostRequest request = new PostRequest("friend/ChangeFriendTag");
            request.RequireUser();
            request.AddData("user_id", user_id);
            if (friend_id != null)
                request.AddData("friend_id", friend_id);
            request.AddData("tag", tag);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Updates a tag by a record id instead of by a user and friend pair.
        /// </summary>
        public void UpdateTagFromId(string id, string tag, System.Action<FalconCallbackReturn> callback = null)
        {
            PostRequest request = new  PostRequest("friend/update_tag_from_id");
            request.RequireUser();
            request.AddData("id", id);
            request.AddData("tag", tag);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// GET to friend/CheckFriendtag with both ids as strings.
        /// </summary>
        public void CheckTag(string user_id, string friend_id, System.Action<FalconCallbackReturn> callback = null)
        {
            GetRequest request = new GetRequest("friend/CheckFriendtag");
            request.RequireUser();
            request.AddData("user_id", user_id);
            request.AddData("friend_id", friend_id);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// GetAllwithTag and GetAllwithTagNotEqual take the same user_id and tag fields. They
        /// differ only in the endpoint, which selects friends whose tag equals, or does not equal,
        /// the given value.
        /// </summary>
        public void GetAllwithTag(string user_id, string tag, System.Action<FalconCallbackReturn> callback = null)
        {
            GetRequest request = new GetRequest("friend/fetch_friends_with_tag");
            request.RequireUser();
            request.AddData("user_id", user_id);
            request.AddData("tag", tag);
            request.SetCallback(callback);
            request.Send();
        }

        public void GetAllwithTagNotEqual(string user_id, string tag, System.Action<FalconCallbackReturn> callback = null)
        {
            GetRequest request = new GetRequest("friend/fetch_friends_with_tag_not_equal");
            request.RequireUser();
            request.AddData("user_id", user_id);
            request.AddData("tag", tag);
            request.SetCallback(callback);
            request.Send();
        }

        public void Delete(long friend_id, System.Action<FalconCallbackReturn> callback)
        {
            PostRequest request = new PostRequest("friend/delete");
            request.RequireUser();
            request.AddData("friend_id", friend_id);
            request.SetCallback(callback);
            request.Send();
        }
    }
}
