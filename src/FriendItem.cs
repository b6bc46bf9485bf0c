/*
 * Fills one friend row with a name, avatar and chip count. Init sets the name at once and starts
 * two independent loads: a Falcon lookup by Facebook id whose callback writes the formatted chip
 * count, and an avatar download. If the lookup fails or returns an error, the row destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using DeltaDNA;
using FalconClient;
using UnityEngine;
using UnityEngine.UI;

public class FriendItem : MonoBehaviour
{
	[SerializeField]
	private Image avatarImage = null;

	[SerializeField]
	private Text nameText = null;

    [SerializeField]
    private Text chipsText = null;

	private string m_id = null;

    private string m_url = null;

	public string Id
	{
		get { return m_id; }
	}

	public void Init(string p_id, string p_name, string p_url)
	{
		nameText.text = p_name;
		m_id = p_id;

		// The reply arrives later in FacebookUserCallback, which may destroy this row while the
		// avatar download is still running.
		Falcon.User.LoadByFacebook(p_id, FacebookUserCallback);

        m_url = p_url;
        StartCoroutine(LoadAvatar(m_url));
	}

	private void DelayedLoadAvatar()
    {
    }

	private IEnumerator LoadAvatar(string p_url)
	{
        WWW www = new WWW(p_url);
        yield return www;
        // Skips the sprite assignment when the row has been hidden while the download was under
        // way.
        if (this.gameObject.activeInHierarchy) {
        avatarImage.sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        }
	}

	private void FacebookUserCallback(FalconCallbackReturn dict)
	{
		// Both the error case and a non-success callback destroy the row, so only friends whose
		// data loads stay in the list.
		if (dict.GetCallbackType() == CallbackType.SUCCESS)
		{
			if (dict.HasError())
			{
                Debug.Log(dict.GetError());
                Destroy(gameObject);
			}
			else
			{
                // The "coins" field comes back as a string. ulong.Parse throws on a value it
                // cannot read or on a negative number.
                chipsText.text = Tools.ConvertChips(ulong.Parse(dict.Get<string>("coins")));
			}
		}
		else
		{
            Destroy(gameObject);
		}
	}
}
