/*
 * Lists the player's invitable Facebook friends in the inbox and sends app-request invites to one
 * friend or to all of them. LoadInviteFriend clears the container and the inbox items, then asks
 * the Graph API for up to 30 friends. InvitableFriendsCallback parses the JSON reply, sizes the
 * inbox holder and builds one InviteFriendItem per friend into m_inviteItems. The send buttons
 * pass either a single id or every loaded id to FB.AppRequest; GetAllIDs collects the loaded ids
 * into m_activeIds. AppRequestCallback reports the outcome through PromptOverlay. Loading state,
 * clearing and scroll sizing all go through InboxOverlay.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;

public class FriendsOverlay : MonoBehaviour
{
    /// <summary>
    /// Cloned once per friend. It must carry an InviteFriendItem component, because both Init and
    /// the item list read that component.
    /// </summary>
    [SerializeField] private GameObject inviteFriendItemPrefab;
    [SerializeField] private RectTransform inviteContainer;

    /// <summary>
    /// Pixel width and height requested for the square profile picture. It is concatenated into the
    /// query, so it appears there as width(128).height(128).
    /// </summary>
    const float PROFILE_PIC_SIZE = 128;

    const string SEND_INVITE_TITLE = "Join Glamour Casino!";
    const string SEND_INVITE_MESSAGE = "Let's play in the best casino ever!";
    const string SEND_INVITE_ID = "YOUR_FACEBOOK_OBJECT_ID";

    /// <summary>
    /// Replaced by a new list on every successful callback, and null until the first one.
    /// </summary>
    private List<InviteFriendItem> m_inviteItems;
    /// <summary>
    /// Recipient list for the send-all button, rebuilt by GetAllIDs from the loaded items.
    /// </summary>
    private List<string> m_activeIds;

    public static FriendsOverlay instance;

    // Use this for initialization
    void Start ()
    {
        // A second copy destroys itself and returns, so the static keeps pointing at the first
        // instance.
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    #region InviteFriend Overlay
    /// <summary>
    /// Loads a list of invitable friends.
    /// </summary>
    void InvitableFriendsCallback(IGraphResult p_result)
    {
        // Expects the Graph response shape {"data":[{id,name,picture:{data:{url}}}]}; an error
        // body or a missing data key turns loading off and stops here.
        Dictionary<string, object> resultJson = Json.Deserialize(p_result.RawResult) as Dictionary<string, object>;
        if (resultJson == null || !resultJson.ContainsKey("data"))
        {
            InboxOverlay.Instance.OffLoading();
            return;
        }

        List<object> data = resultJson["data"] as List<object>;
        AdjustContent(data.Count);

        m_inviteItems = new List<InviteFriendItem>();
        foreach (object response in data)
        {
            // The picture url sits two dictionaries deep, under picture and then data, matching
            // the picture field requested in the query.
            Dictionary<string, object> responseData = (Dictionary<string, object>)response;

            GameObject inviteFriendItem = Instantiate(inviteFriendItemPrefab);
            inviteFriendItem.transform.SetParent(inviteContainer);
            inviteFriendItem.GetComponent<InviteFriendItem>().Init(
                responseData["id"].ToString(),
                responseData["name"].ToString(),
                ((responseData["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>)["url"].ToString()
                );
            // SetParent keeps the world transform by default, so the local scale is set back to 1
            // after the item is reparented under the container.
            inviteFriendItem.transform.localScale = new Vector3(1f, 1f, 1f);

            m_inviteItems.Add(inviteFriendItem.GetComponent<InviteFriendItem>());
        }
        // Loading is turned off here once the items are built; an exception while building them
        // leaves the inbox in its loading state.
        InboxOverlay.Instance.OffLoading();
    }

    void AppRequestCallback(IAppRequestResult result)
    {
        if (string.IsNullOrEmpty(result.Error))
        {
            if (!result.Cancelled)
            {
                PromptOverlay.Instance.Open("SUCCESS", "Invites have been sent to your friends.");
            }
        }
        else
        {
            PromptOverlay.Instance.UpdateMessageParams(result.Error);
            PromptOverlay.Instance.Open("Error", "There's a problem sending your invites");            
        }
    }

    public void LoadInviteFriend()
    {
        // The limit of 30 caps how many friends one response returns, and so how many items
        // AdjustContent sizes the holder for.
        string query = "me/invitable_friends?fields=id,name,picture.type(square).width(" + PROFILE_PIC_SIZE + ").height(" + PROFILE_PIC_SIZE + ")&limit=30";
        FB.API(query, HttpMethod.GET, InvitableFriendsCallback);
        // The request is asynchronous, so the old items are cleared right after it is sent and
        // before the callback builds the new ones.
        DestroyChildren(inviteContainer);
    }

    private void GetActiveIds()
    {
        if (m_inviteItems.Count <= 0) return;

        m_activeIds = new List<string>();
        foreach (InviteFriendItem invite in m_inviteItems)
        {
        }
    }

    private void GetAllIDs()
    {
        if (m_inviteItems == null || m_inviteItems.Count <= 0) return;

        m_activeIds = new List<string>();
        foreach (InviteFriendItem invite in m_inviteItems)
        {
            m_activeIds.Add(invite.Id);
        }
    }

    private void DestroyChildren(Transform p_parent)
    {
        InboxOverlay.Instance.ClearItems();

        // Destroy only takes effect at the end of the frame, so the children stay in the transform
        // while this loop walks them.
        foreach (Transform child in p_parent)
        {
            Destroy(child.gameObject);
        }

        Debug.LogError("Destroyed");
    }

    private void AdjustContent(int p_count)
    {
        InboxOverlay.Instance.AdjustHolder(p_count);
        InboxOverlay.Instance.EnableScrollRect(p_count);
    }

    #region Buttons

    public void OnTapSendInvite(string id)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        List<string> productIds = new List<string>();
        productIds.Add(id);
        Debug.Log("Test inside loop!");

        // The arguments are the message, a SEND action, the object id, the recipient list, an
        // empty data string, the title and the result callback.
        FB.AppRequest(SEND_INVITE_MESSAGE, OGActionType.SEND, SEND_INVITE_ID, productIds, string.Empty, SEND_INVITE_TITLE, AppRequestCallback);
    }

    public void OnTapSendAllInvite()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        // When no items are loaded, GetAllIDs returns without touching m_activeIds.
        GetAllIDs();
        // Nothing is sent if no ids have been collected yet.
        if (m_activeIds != null && m_activeIds.Count > 0)
        {
            FB.AppRequest(SEND_INVITE_MESSAGE, OGActionType.SEND, SEND_INVITE_ID, m_activeIds, string.Empty, SEND_INVITE_TITLE, AppRequestCallback);
        }
    }

    public void OnTapClear()
    {
        if (m_inviteItems == null || m_inviteItems.Count <= 0) return;

        foreach (InviteFriendItem invite in m_inviteItems)
        {
        }
    }
    #endregion
    #endregion


}
