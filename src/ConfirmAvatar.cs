/*
 * Confirm window for one avatar that either wears it or buys it first. Open stores the avatar and
 * asks "Use" or "Buy" depending on whether it is owned. OnTapConfirm takes one of three paths. An
 * owned avatar is worn at once. A store product starts an IAPManager purchase and waits for its
 * success or failure event. Any other avatar is paid in diamonds on the spot. Buying adds the
 * avatar to PlayerAvatars before UseAvatar saves it as current and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

/// <summary>
/// The avatar overlay's confirm window: asks whether to wear an owned avatar or buy one (with
/// diamonds, or through the store for a priced product), and on confirming makes it the player's
/// avatar.
/// </summary>
public class ConfirmAvatar : MonoBehaviour
{
    [SerializeField] private Image m_avatarImage;
    [SerializeField] private Text m_titleText;
    [SerializeField] private Text m_messageText;

    /// <summary>
    /// Value stored under the avatar's title in PlayerAvatars to mark it as owned.
    /// </summary>
    private const string OWNED_VALUE = "1";

    private AvatarModel m_model;
    private AvatarType m_type;

    public void Open(AvatarModel p_model, AvatarType p_type, Sprite p_sprite)
    {
        m_model = p_model;
        m_type = p_type;

        gameObject.SetActive(true);
        m_avatarImage.sprite = p_sprite;
        // Flag avatars show their Description as the title; every other type shows its Title.
        m_titleText.text = m_type == AvatarType.Flag ? m_model.Description : m_model.Title;
        if (AvatarItem.IsOwned(m_model))
        {
            m_messageText.text = "Use this avatar?";
        }
        else
        {
            m_messageText.text = "Buy this avatar for " + AvatarItem.PriceLabel(m_model) + "?";
        }
    }

    public void Close()
    {
        // Detaching here means a purchase result that arrives after the window closes neither adds
        // nor equips the avatar.
        IAPManager.OnPurchaseSucceed -= OnPurchaseSucceed;
        IAPManager.OnPurchaseBad -= OnPurchaseFailed;
        gameObject.SetActive(false);
    }

    public void OnTapConfirm()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

        if (AvatarItem.IsOwned(m_model))
        {
            UseAvatar();
        }
        else if (AvatarItem.IsStoreProduct(m_model))
        {
            // Both handlers are attached just before the purchase starts, and each handler
            // detaches both, so one purchase result is acted on once.
            IAPManager.OnPurchaseSucceed += OnPurchaseSucceed;
            IAPManager.OnPurchaseBad += OnPurchaseFailed;
            MonoManager<IAPManager>.Instance.Purchase(m_model.ProductId);
        }
        else
        {
            // For a non-store avatar, Price is read as a whole number of diamonds, e.g. "50" costs
            // 50 diamonds.
            int price = int.Parse(m_model.Price);
            if (MonoManager<PlayerDataManager>.Instance.Diamonds >= price)
            {
                // The diamonds are paid before the avatar is saved as owned; with too few diamonds
                // nothing changes and a prompt opens.
                MonoManager<PlayerDataManager>.Instance.DeductPlayerDiamonds(price);
                BaseCanvas<TopBarHUD>.Instance.UpdateDiamonds();
                AddOwned();
                UseAvatar();
            }
            else
            {
                BaseCanvas<PromptOverlay>.Instance.Open("Not enough diamonds", "You need " + price + " diamonds for this avatar.");
            }
        }
    }

    private void OnPurchaseSucceed()
    {
        IAPManager.OnPurchaseSucceed -= OnPurchaseSucceed;
        IAPManager.OnPurchaseBad -= OnPurchaseFailed;
        AddOwned();
        UseAvatar();
    }

    private void OnPurchaseFailed()
    {
        IAPManager.OnPurchaseSucceed -= OnPurchaseSucceed;
        IAPManager.OnPurchaseBad -= OnPurchaseFailed;
        BaseCanvas<PromptOverlay>.Instance.Open("Error!", "Purchase Failed.");
    }

    /// <summary>
    /// Saves the avatar among the player's owned avatars.
    /// </summary>
    private void AddOwned()
    {
        var avatars = MonoManager<PlayerDataManager>.Instance.PlayerAvatars;
        avatars[m_model.Title] = OWNED_VALUE;
        MonoManager<PlayerDataManager>.Instance.PlayerAvatars = avatars;
    }

    /// <summary>
    /// Makes it the player's avatar, shows it in the top bar and the grid, and closes the window.
    /// </summary>
    private void UseAvatar()
    {
        MonoManager<PlayerDataManager>.Instance.CurrentAvatar = m_model.Title;
        // CurrentAvatar keeps the title and Avatar keeps AvatarString, which the top bar also
        // receives along with the Facebook login state.
        MonoManager<PlayerDataManager>.Instance.Avatar = m_model.AvatarString;
        BaseCanvas<TopBarHUD>.Instance.UpdateAvatar(m_model.AvatarString, FB.IsLoggedIn);
        BaseBundledOverlay<AvatarOverlay>.Instance.UpdateItems();
        Close();
    }
}
