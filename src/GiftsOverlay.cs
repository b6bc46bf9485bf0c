using System.Collections.Generic;
using Facebook.Unity;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The chips friends sent through Facebook requests. Accepting one pays its chips and deletes the
/// request on Facebook, which takes it off the list.
/// </summary>
public class GiftsOverlay : BaseOverlay<GiftsOverlay>
{
    [SerializeField] private ReceivedGiftItem m_itemPrefab;
    [SerializeField] private Transform m_holder;
    [SerializeField] private GameObject m_emptyObject;

    /// <summary>
    /// Chips in every gift a friend sends.
    /// </summary>
    private const ulong GIFT_CHIPS = 5000;
    private const string REQUESTS_QUERY = "/me/apprequests?fields=id,object,from.fields(id,name,picture.type(square))";

    private List<ReceivedGiftItem> m_items = new List<ReceivedGiftItem>();

    public override void Open()
    {
        base.Open();
        LoadGifts();
    }

    private void LoadGifts()
    {
        foreach (ReceivedGiftItem item in m_items)
        {
            Destroy(item.gameObject);
        }
        m_items.Clear();
        m_emptyObject.SetActive(false);

        FB.API(REQUESTS_QUERY, HttpMethod.GET, OnRequestsReceived);
    }

    /// <summary>
    /// Lists the chip requests (those sent for the chips object); other requests are left out.
    /// </summary>
    private void OnRequestsReceived(IGraphResult p_result)
    {
        if (string.IsNullOrEmpty(p_result.Error))
        {
            Dictionary<string, object> answer = (Dictionary<string, object>)Json.Deserialize(p_result.RawResult);
            foreach (object request in (List<object>)answer["data"])
            {
                Dictionary<string, object> requestData = (Dictionary<string, object>)request;
                Dictionary<string, object> requestObject = requestData["object"] as Dictionary<string, object>;
                if (requestObject == null || requestObject["id"].ToString() != AcceptGifts.SEND_CHIPS_ID)
                {
                    continue;
                }

                Dictionary<string, object> from = (Dictionary<string, object>)requestData["from"];
                Dictionary<string, object> picture = (Dictionary<string, object>)((Dictionary<string, object>)from["picture"])["data"];

                ReceivedGiftItem item = Instantiate(m_itemPrefab, m_holder, false);
                item.gameObject.SetActive(true);
                item.Init(requestData["id"].ToString(), from["name"].ToString(), picture["url"].ToString(), from["id"].ToString());
                m_items.Add(item);
            }
        }
        m_emptyObject.SetActive(m_items.Count == 0);
    }

    /// <summary>
    /// Accepts the gift of request p_requestId: the request is deleted on Facebook, then its chips
    /// are paid.
    /// </summary>
    public void QueryDeleteAppRequest(string p_requestId)
    {
        FB.API(p_requestId, HttpMethod.DELETE, p_result => OnRequestDeleted(p_requestId, p_result));
    }

    private void OnRequestDeleted(string p_requestId, IGraphResult p_result)
    {
        if (!string.IsNullOrEmpty(p_result.Error))
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Error", "Can't receive your gift");
            return;
        }

        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(GIFT_CHIPS, "Gift");
        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();

        ReceivedGiftItem item = m_items.Find(p_item => p_item.Id == p_requestId);
        if (item != null)
        {
            m_items.Remove(item);
            Destroy(item.gameObject);
        }
        m_emptyObject.SetActive(m_items.Count == 0);

        BaseCanvas<PromptOverlay>.Instance.Open("Success", "You received " + GIFT_CHIPS.ToString("N0") + " chips!");
    }
}
