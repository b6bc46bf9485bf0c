using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's purchase manager: the store products (chips, price and shop tag of each product id,
/// from Resources/IAPProducts), the VIP coin rewards, and the purchase flow through the store. A
/// paid purchase credits the product's chips times the shop tier multiplier and raises
/// OnPurchaseSucceed; an unpaid one raises OnPurchaseBad.
/// </summary>
public class IAPManager : MonoManager<IAPManager>, IStoreListener
{
    #region Events
    /// <summary>
    /// Raised when the store confirms that a purchase was paid.
    /// </summary>
    public static event Action OnPurchaseSucceed;

    /// <summary>
    /// Raised when the store answers a purchase as failed, cancelled or not paid.
    /// </summary>
    public static event Action OnPurchaseBad;
    #endregion

    #region Public fields
    /// <summary>
    /// True while the purchase in progress was started from a welcome banner.
    /// </summary>
    public static bool isWelcome;

    /// <summary>
    /// The coins the welcome banner promises for its purchase.
    /// </summary>
    public static long coinsReward;

    /// <summary>
    /// Set by the purchase screens: true once a purchase of theirs went through, false after a
    /// failed one.
    /// </summary>
    public bool didUserBuy;
    #endregion

    #region Private members
    private const string PRODUCTS_PATH = "IAPProducts";
    private const string PRODUCTS_TAG = "products";
    private const string PRODUCT_ID_TAG = "product_id";
    private const string CHIPS_TAG = "chips";
    private const string PRICE_TAG = "price";
    private const string SHOP_TAG_TAG = "tag";
    private const string COIN_PACK_TAG = "coin_pack";
    private const string VIP_DAILY_COINS_TAG = "vip_daily_coins";
    private const string VIP_DAYS_TAG = "vip_days";
    private const string VIP_GOLD_PRODUCT_ID = "com.meldazo.glamourcasinohd.vipgold";

    private class ProductData
    {
        public ulong Chips;
        public string Price;
        public string Tag;
    }

    private Dictionary<string, ProductData> m_products = new Dictionary<string, ProductData>();
    private List<string> m_coinPacks = new List<string>();
    private Dictionary<VIPType, ulong> m_vipDailyCoins = new Dictionary<VIPType, ulong>();
    private int m_vipDays;
    private IStoreController m_storeController;
    #endregion

    protected override void Awake()
    {
        base.Awake();
        LoadProducts();
        UnityPurchasing.Initialize(this);
    }

    #region Products
    /// <summary>
    /// Reads the product table. Coin packs are kept in chip order, smallest first.
    /// </summary>
    private void LoadProducts()
    {
        TextAsset table = Resources.Load<TextAsset>(PRODUCTS_PATH);
        Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(table.text);

        foreach (object row in (List<object>)data[PRODUCTS_TAG])
        {
            Dictionary<string, object> product = (Dictionary<string, object>)row;
            string productId = product[PRODUCT_ID_TAG].ToString();

            ProductData productData = new ProductData();
            productData.Chips = Convert.ToUInt64(product[CHIPS_TAG]);
            productData.Price = product[PRICE_TAG].ToString();
            productData.Tag = product[SHOP_TAG_TAG].ToString();
            m_products[productId] = productData;

            if ((bool)product[COIN_PACK_TAG])
            {
                m_coinPacks.Add(productId);
            }
        }
        m_coinPacks.Sort((p_a, p_b) => m_products[p_a].Chips.CompareTo(m_products[p_b].Chips));

        foreach (KeyValuePair<string, object> vip in (Dictionary<string, object>)data[VIP_DAILY_COINS_TAG])
        {
            m_vipDailyCoins[(VIPType)Enum.Parse(typeof(VIPType), vip.Key)] = Convert.ToUInt64(vip.Value);
        }
        m_vipDays = Convert.ToInt32(data[VIP_DAYS_TAG]);
    }

    /// <summary>
    /// The coin packs sold in the shop, ordered by chip amount.
    /// </summary>
    public List<string> GetProductIds()
    {
        return new List<string>(m_coinPacks);
    }

    /// <summary>
    /// The base chips of a product, before the shop tier multiplier; 0 for a product that gives no
    /// chips.
    /// </summary>
    public ulong GetChips(string p_productId)
    {
        ProductData product;
        return m_products.TryGetValue(p_productId, out product) ? product.Chips : 0;
    }

    /// <summary>
    /// The price text of a product; empty when the store has no price for it.
    /// </summary>
    public string GetPrice(string p_productId)
    {
        ProductData product;
        return m_products.TryGetValue(p_productId, out product) ? product.Price : string.Empty;
    }

    /// <summary>
    /// The path of the product's shop row tag image (best deal, limited time); empty for none.
    /// </summary>
    public string GetTag(string p_productId)
    {
        ProductData product;
        return m_products.TryGetValue(p_productId, out product) ? product.Tag : string.Empty;
    }

    /// <summary>
    /// The player's shop tier, which scales the chips of every pack (tier 1 is the lowest).
    /// </summary>
    public static int GetTier()
    {
        return MonoManager<PlayerDataManager>.Instance.ShopTier;
    }
    #endregion

    #region VIP
    /// <summary>
    /// The coins a VIP membership of that type gives each day.
    /// </summary>
    public ulong GetVIPCoinReward(VIPType p_vipType)
    {
        return m_vipDailyCoins[p_vipType];
    }

    /// <summary>
    /// The coins of a whole membership: the daily reward over every day of it.
    /// </summary>
    public ulong GetTotalVIPCoinRewards(VIPType p_vipType)
    {
        return GetVIPCoinReward(p_vipType) * (ulong)m_vipDays;
    }
    #endregion

    #region Purchase
    /// <summary>
    /// Asks the store to buy the product; the store answers on a later frame.
    /// </summary>
    public void Purchase(string p_productId)
    {
        StartCoroutine(PurchaseCoroutine(p_productId));
    }

    private IEnumerator PurchaseCoroutine(string p_productId)
    {
        yield return null;

        m_storeController.InitiatePurchase(p_productId);
    }

    public void OnInitialized(IStoreController p_controller)
    {
        m_storeController = p_controller;
    }

    /// <summary>
    /// A paid purchase: its chips times the shop tier multiplier are credited (and saved) before the
    /// purchase screens hear of it; a bought respin spins the wheel again with its bonus, and the
    /// gold VIP membership (the welcome banner's annuity) starts.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs p_args)
    {
        string productId = p_args.purchasedProduct.definition.id;
        ulong chips = GetChips(productId);
        if (chips > 0)
        {
            float multiplier = NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier;
            MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)(chips * multiplier), "iap");
        }
        if (productId == FreeSpinOverlay.RESPIN_PRODUCT_ID)
        {
            BaseBundledOverlay<FreeSpinOverlay>.Instance.HasRespin = true;
            BaseBundledOverlay<FreeSpinOverlay>.Instance.Open();
        }
        else if (productId == VIP_GOLD_PRODUCT_ID)
        {
            MonoManager<PlayerVipManager>.Instance.ActivateVIP(VIPType.GOLD);
        }

        if (OnPurchaseSucceed != null)
        {
            OnPurchaseSucceed();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product p_product, PurchaseFailureReason p_reason)
    {
        if (OnPurchaseBad != null)
        {
            OnPurchaseBad();
        }
    }
    #endregion
}
