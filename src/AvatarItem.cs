using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the avatar overlay's grid: the avatar's picture, and its price or whether the
/// player owns or wears it. Tapping it opens the confirm window to buy or wear the avatar.
/// </summary>
public class AvatarItem : MonoBehaviour
{
    [SerializeField] private Image m_avatarImage;
    [SerializeField] private Text m_priceText;
    [SerializeField] private GameObject m_ownedObject;
    [SerializeField] private GameObject m_selectedObject;

    private const string DEFAULT_AVATAR = "default";
    private const string OWNED_VALUE = "1";
    private const string USD_CURRENCY = "usd";

    private AvatarModel m_model;
    private AvatarType m_type;

    public void BindData(AvatarModel p_model, AvatarType p_type)
    {
        m_model = p_model;
        m_type = p_type;

        StopAllCoroutines();
        StartCoroutine(LoadImage(m_model.AvatarString));
        UpdateData();
    }

    /// <summary>
    /// Shows whether the bound avatar is owned or worn, or its price; a cell with no avatar bound
    /// shows nothing.
    /// </summary>
    public void UpdateData()
    {
        if (m_model == null)
        {
            return;
        }

        bool isOwned = IsOwned(m_model);
        bool isSelected = MonoManager<PlayerDataManager>.Instance.CurrentAvatar == m_model.Title;

        m_ownedObject.SetActive(isOwned);
        m_selectedObject.SetActive(isSelected);
        if (isSelected)
        {
            m_priceText.text = "IN USE";
        }
        else if (isOwned)
        {
            m_priceText.text = "OWNED";
        }
        else
        {
            m_priceText.text = PriceLabel(m_model);
        }
    }

    public void OnTapItem()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        BaseBundledOverlay<AvatarOverlay>.Instance.ConfirmWindow.Open(m_model, m_type, m_avatarImage.sprite);
    }

    private IEnumerator LoadImage(string p_url)
    {
        m_avatarImage.sprite = BaseBundledOverlay<AvatarOverlay>.Instance.placeholder;

        WWW www = new WWW(p_url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            m_avatarImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        }
    }

    #region Ownership
    /// <summary>
    /// The default (Facebook) avatar and free ones are always owned; the others once bought, as
    /// saved in the player's avatars under the avatar's title.
    /// </summary>
    public static bool IsOwned(AvatarModel p_model)
    {
        string owned;
        return p_model.Title == DEFAULT_AVATAR
            || IsFree(p_model)
            || (MonoManager<PlayerDataManager>.Instance.PlayerAvatars.TryGetValue(p_model.Title, out owned) && owned == OWNED_VALUE);
    }

    public static bool IsFree(AvatarModel p_model)
    {
        float price;
        return !float.TryParse(p_model.Price.TrimStart('$'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out price) || price <= 0f;
    }

    /// <summary>
    /// True for avatars bought with money through the store; the others cost diamonds.
    /// </summary>
    public static bool IsStoreProduct(AvatarModel p_model)
    {
        return p_model.Currency == USD_CURRENCY;
    }

    public static string PriceLabel(AvatarModel p_model)
    {
        if (IsStoreProduct(p_model))
        {
            return p_model.Price.StartsWith("$") ? p_model.Price : "$" + p_model.Price;
        }
        return p_model.Price + " DIAMONDS";
    }
    #endregion
}
