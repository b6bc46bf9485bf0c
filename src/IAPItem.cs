/*
 * Drives one shop row for an in-app product. Initialize reads the chip amount and price from
 * IAPManager, works out the bonus multiplier and total, wires the claim button and starts LoadTag.
 * LoadTag downloads the product's tag image and picks the row's container sprite from
 * ShopOverlay.containerTag by matching the tag path. Purchases go through OnTapPurchase, which
 * uses ShopOverlay.IsPurchasing to ignore taps while a purchase is in progress. The free-coin
 * methods reuse the same row layout with fixed text and containerTag sprites 2 and 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DeltaDNA;
using FalconClient;
using System;
using JsonFx.Json;

public class IAPItem : MonoBehaviour
{
    [SerializeField]
    private Image tagImage = null;
    [SerializeField]
    private Text chipsText = null;
    [SerializeField]
    private Text mulText = null;
    [SerializeField]
    private Text priceText = null;
    [SerializeField]
    private Text vipText = null;
    [SerializeField]
    private Text totalText = null;
    [SerializeField]
    private Image vipImage = null;
    [SerializeField]
    private Image alternateColorImage = null;
    [SerializeField]
    private Image containerTag = null;

    private string m_productId;
    public Button claimBtn;
    public Text claimTxt;

    /// <summary>
    /// Tag paths compared in LoadTag. Each one is also matched against a second spelling written
    /// inline there.
    /// </summary>
    private string bestTag = "public/poker/products/shops/iap_tag_best_deal.png";
    private string hotTag = "public/poker/products/shops/iap_tag_hot.png";
    private string oneTimeTag = "public/poker/products/shops/scr_iap_row_tag_limited_time.png";
    public string ProductId
    {
        get { return m_productId; }
    }

    public void Initialize(string p_productId)
    {
        m_productId = p_productId;

        // "N0" adds thousands separators and no decimals, so 5000000 shows as "5,000,000".
        chipsText.text = MonoManager<IAPManager>.Instance.GetChips(m_productId).ToString("N0");
        // This one product always shows a fixed x10. All other products take the multiplier of the
        // player's current shop tier.
        if (p_productId == "com.meldazo.glamourcasinohd.5000000")
        {
            mulText.text = "x10";
            totalText.text = (MonoManager<IAPManager>.Instance.GetChips(m_productId) * 10).ToString("N0");
        }
        else
        {
            mulText.text = "x" + NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier;
            // Total is chips times the tier multiplier. For example, 200,000 chips at multiplier 3
            // shows "600,000".
            totalText.text = (MonoManager<IAPManager>.Instance.GetChips(m_productId) * NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier).ToString("N0");
        }
        priceText.text = MonoManager<IAPManager>.Instance.GetPrice(m_productId);
        // Each call to Initialize adds one more listener to the button.
        claimBtn.onClick.AddListener(delegate { OnTapPurchase(); });
        StartCoroutine(LoadTag());
        // Resets the scale to 1 after the row is created.
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void InitializeFreeChip()
    {
        chipsText.text = "<size=48>100,000</size>";
        chipsText.color = Color.yellow;
        mulText.text = "FREE COINS!";
        mulText.color = Color.yellow;
        totalText.text = string.Empty;
        transform.localScale = new Vector3(1f, 1f, 1f);
        containerTag.sprite = BaseBundledOverlay<ShopOverlay>.Instance.containerTag[2];
    }

    public void LoadTagAfterOneTimeIAP()
    {
        StartCoroutine(LoadTag());
    }

    private IEnumerator LoadTag()
    {
        String tag = MonoManager<IAPManager>.Instance.GetTag(m_productId);

        // The tag path from IAPManager is added to a fixed base address. The container choice
        // below depends on that same path string.
        WWW www = new WWW("https://fb.syvavia.com/glamour_casino/" + tag);
        yield return www;

        Sprite spr = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        tagImage.sprite = spr;
        tagImage.enabled = true;

        // set container based on tag

        if (tag == hotTag || tag == "public/poker/products/shops/scr_iap_row_hot.png")
        {
            containerTag.sprite = BaseBundledOverlay<ShopOverlay>.Instance.containerTag[0];
            BaseBundledOverlay<ShopOverlay>.Instance.HideOneTimeIAP();
        }
        else if (tag == bestTag || tag == "public/poker/products/shops/scr_iap_row_best_deal.png")
        {
            containerTag.sprite = BaseBundledOverlay<ShopOverlay>.Instance.containerTag[1];
        }
        else if (tag == oneTimeTag || tag == "public/poker/products/shops/scr_iap_row_tag_limited_time.png")
        {
            containerTag.sprite = BaseBundledOverlay<ShopOverlay>.Instance.containerTag[0];
            containerTag.color = new Color(190, 255, 0, 1);
        }
    }

    public void OnTapPurchase()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        Debug.LogError("ON PURCHASE TAP" + BaseBundledOverlay<ShopOverlay>.Instance.IsPurchasing);
        // While a purchase is flagged on the shop overlay, further taps only play the sound. The
        // flag is set before Purchase so a second tap in the same frame is also refused.
        if(!BaseBundledOverlay<ShopOverlay>.Instance.IsPurchasing)
        {
        BaseBundledOverlay<ShopOverlay>.Instance.IsPurchasing = true;
        // Marks this purchase as coming from the shop rather than the welcome offer.
        IAPManager.isWelcome = false;
        MonoManager<IAPManager>.Instance.Purchase(m_productId);

        }
    }

    public void AlternateColor()
    {
        Color thecolor = new Color();
        ColorUtility.TryParseHtmlString("#525DCA96", out thecolor);
    }

    /// <summary>
    /// Shows the cooldown state with containerTag[3]. ActiveFreeCoins switches back to [2].
    /// </summary>
    public void CooldownFreeCoins()
    {
        totalText.text = "claim again in";
        mulText.text = string.Empty;
        containerTag.sprite = BaseBundledOverlay<ShopOverlay>.Instance.containerTag[3];
    }

    public void ActiveFreeCoins()
    {
        totalText.text = string.Empty;
        mulText.text = "FREE COINS";
        containerTag.sprite = BaseBundledOverlay<ShopOverlay>.Instance.containerTag[2];
    }
}
