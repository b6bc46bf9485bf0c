/*
 * Shows one received gift request and lets the player accept it or send chips back over Facebook.
 * Init stores the request id, avatar URL and sender's Facebook id, then schedules avatar loading
 * one second later. Accept passes the id to the gifts overlay, and send back issues an app request
 * whose result is reported through the prompt overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class ReceivedGiftItem : MonoBehaviour
{

    [SerializeField] private Image avatarImage;
    [SerializeField] private Text nameText;

    private string m_id;
    private string m_url;
    private string m_fbId;

    public string Id { get { return m_id; } }

    public void Init(string p_id, string p_name, string p_url, string p_fbId)
    {
        nameText.text = p_name;
        m_id = p_id;
        m_url = p_url;
        m_fbId = p_fbId;
        // Invoke looks the method up by name, so renaming DelayedLoadAvatar breaks this call
        // without any compile error.
        Invoke("DelayedLoadAvatar", 1f);
    }

    private void DelayedLoadAvatar()
    {
        StartCoroutine(LoadAvatar(m_url));
    }

    private IEnumerator LoadAvatar(string p_url)
    {
        WWW www = new WWW(p_url);
        yield return www;
        // The sprite is not assigned if the item was hidden while the download ran.
        if (gameObject.activeInHierarchy)
        {
            // The sprite covers the whole downloaded texture and has its pivot at the center.
            avatarImage.sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        }
    }

    public void OnTapAccept()
    {
        GiftsOverlay.Instance.QueryDeleteAppRequest(Id);
    }

    public void OnTapSendBack()
    {
        string[] to = new string[] { m_fbId };
        Debug.LogError("Send Back");
        FB.AppRequest("You have received chips!",
            OGActionType.SEND, "YOUR_FACEBOOK_OBJECT_ID",
            to, string.Empty, "Send Chips", AppRequestCallback);
    }

    private void AppRequestCallback(IAppRequestResult result)
    {
        // Success is shown only when there is no error and the request was not cancelled; a cancel
        // shows nothing.
        if (string.IsNullOrEmpty(result.Error))
        {
            if (!result.Cancelled)
            {
                PromptOverlay.Instance.Open("SUCCESS", "Gifts have been sent to your friends.");
            }
        }
        else
        {
            // The parameters are set before Open, whose message carries a {[PARAM]} marker.
            PromptOverlay.Instance.UpdateMessageParams(result.Error, string.Empty);
            PromptOverlay.Instance.Open("Error", "There's a problem sending your gifts\n{[PARAM]}");
        }
    }
}
