/*
 * One invite-list row showing a friend's name and avatar. Invite hands the stored id to the
 * friends overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendItem : MonoBehaviour
{
    [SerializeField]
    private Image avatarImage = null;

    [SerializeField]
    private Text nameText = null;

    [SerializeField]
    private GameObject highlight = null;

    private string m_id = null;

    public string Id
    {
        get { return m_id; }
    }

    public void Init(string p_id, string p_name, string p_url)
    {
        nameText.text = p_name;
        m_id = p_id;

        // A coroutine cannot start on an inactive object, so a row set up while hidden removes
        // itself and loads no avatar.
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(LoadAvatar(p_url));
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private IEnumerator LoadAvatar(string p_url)
    {
        WWW www = new WWW(p_url);
        yield return www;
        avatarImage.sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
    }

    public void Invite()
    {
        // Sends the stored id, not the name, to the overlay.
        FriendsOverlay.instance.OnTapSendInvite(m_id);
    }
}
