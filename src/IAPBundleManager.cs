/*
 * Handles purchases of bundle and promo products. OnClickBuyBundle stores the caller's parameter
 * dictionary and product ID, hooks IAPManager's success and failure events and starts the
 * purchase. OnPurchaseSucceeded then reads coins, diamonds, booster days and type, and briefcase
 * type from that same dictionary to grant rewards, while OnPurchaseFailed only shows an error.
 * Both handlers unhook both events before acting. A briefcase reward goes through a prompt whose
 * confirm callback opens the gacha overlay for the chosen tier.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class IAPBundleManager : MonoManager<IAPBundleManager> {

    public const string STARTER_BUNDLE_ID = "com.meldazo.glamourcasinohd.starterbundle";

    /// <summary>
    /// Parameters of the current purchase; each OnClickBuyBundle call replaces them and the success
    /// handler reads them again.
    /// </summary>
    Dictionary<string, object> m_parameters = new Dictionary<string, object>();

    public long coinsRewarded;
    public int diamondsRewarded;

    string productID;
    int index;
    DateTime dateToExpire;
    TimeSpan boosterTime;
    int boosterDays;
    public BoosterType boosterType;
    public string briefcaseType;

    readonly string[] bundlesProductIds = new string[]{
        "com.meldazo.glamourcasinohd.bundle1",
        "com.meldazo.glamourcasinohd.bundle2",
        "com.meldazo.glamourcasinohd.bundle3",
        "com.meldazo.glamourcasinohd.bundle4",
        "com.meldazo.glamourcasinohd.bundle5"
    };

    readonly string[] promosProductIds = new string[]{
        "com.meldazo.glamourcasinohd.promo0.99",
        "com.meldazo.glamourcasinohd.promo2.99",
        "com.meldazo.glamourcasinohd.promo4.99",
        "com.meldazo.glamourcasinohd.promo9.99",
        "com.meldazo.glamourcasinohd.promo19.99"
    };

    /// <summary>
    /// Multiplier for bundle and promo coins and diamonds; it keeps its last value when a later
    /// purchase has no bannerMultiplier.
    /// </summary>
    public int bannerMultipler = 1;

    /// <summary>
    /// Returns the given ID when it matches one of the five bundle IDs, and an empty string
    /// otherwise.
    /// </summary>
    public string CheckProductId(string productID)
    {
        for(int i=0; i<bundlesProductIds.Length;i++)
        {
            if (productID == bundlesProductIds[i])
                return productID;
        }
        return "";
    }

    /// <summary>
    /// Same match test against the five promo IDs.
    /// </summary>
    public string CheckPromoProductId(string productID)
    {
        for (int i = 0; i < promosProductIds.Length; i++)
        {
            if (productID == promosProductIds[i])
                return productID;
        }
        return "";
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// When the parameters have no "productID", the ID from the previous purchase is used again.
    /// </summary>
    public void OnClickBuyBundle(Dictionary<string, object> parameters)
    {
        m_parameters = parameters;
        if (m_parameters.ContainsKey("productID"))
        {
            productID = m_parameters["productID"].ToString();
        }

        // The handlers are added on every click, so each one removes both of them first when a
        // result arrives.
        IAPManager.OnPurchaseSucceed += OnPurchaseSucceeded;
        IAPManager.OnPurchaseBad += OnPurchaseFailed;

        MonoManager<IAPManager>.Instance.Purchase(productID);
    }


    public void OnPurchaseSucceeded()
    {
        IAPManager.OnPurchaseSucceed -= OnPurchaseSucceeded;
        IAPManager.OnPurchaseBad -= OnPurchaseFailed;
        MonoManager<IAPManager>.Instance.didUserBuy = true;
        IAPManager.isWelcome = true;

        // The tier multiplier is read before the switch so that the bundle and promo branches use
        // the same value.
        float shopTierMultiplier = NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier;

        switch (productID)
        {
            case IAPBundleManager.STARTER_BUNDLE_ID:

                if (m_parameters.ContainsKey("coinsAwarded"))
                {
                    // The boxed value is unboxed directly, so "coinsAwarded" must hold a long; a
                    // boxed int throws InvalidCastException.
                    coinsRewarded = (long)m_parameters["coinsAwarded"];
                    MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)coinsRewarded,"starter_pack");
                    PlayerPrefs.SetInt("Starterbundle", 1);
                }
                if (m_parameters.ContainsKey("boosterDays"))
                {
                    boosterDays = int.Parse(m_parameters["boosterDays"].ToString());
                    // Booster length goes from days to hours through a date difference, so 3 days
                    // gives a TotalHours of about 72.
                    dateToExpire = DateTime.Now;
                    dateToExpire = dateToExpire.AddDays((double)boosterDays);
                    boosterTime = dateToExpire - DateTime.Now;

                    if (m_parameters.ContainsKey("boosterType"))
                    {
                        boosterType = (BoosterType)Enum.Parse(typeof(BoosterType), m_parameters["boosterType"].ToString());
                        switch (boosterType)
                        {
                            // The starter bundle grants only the ALL booster; other parsed types
                            // give nothing in this branch.
                            case BoosterType.ALL:
                                NonMonoManager<BoosterManager>.Instance.GoldVipPurchase(boosterTime.TotalHours);
                                break;
                        }
                    }
                }

                break;
            case "com.meldazo.glamourcasinohd.bundle1":
            case "com.meldazo.glamourcasinohd.bundle2":
            case "com.meldazo.glamourcasinohd.bundle3":
            case "com.meldazo.glamourcasinohd.bundle4":
            case "com.meldazo.glamourcasinohd.bundle5":
            case "com.meldazo.glamourcasinohd.promo0.99":
            case "com.meldazo.glamourcasinohd.promo2.99":
            case "com.meldazo.glamourcasinohd.promo4.99":
            case "com.meldazo.glamourcasinohd.promo9.99":
            case "com.meldazo.glamourcasinohd.promo19.99":

                if (m_parameters.ContainsKey("bannerMultiplier"))
                {
                    bannerMultipler = int.Parse(m_parameters["bannerMultiplier"].ToString());
                }

                if (m_parameters.ContainsKey("coinsAwarded"))
                {
                    // The float tier multiplier is truncated to a whole number first. For example,
                    // 10,000 coins with tier 1.5 and banner 2 gives 10,000 × 1 × 2 = 20,000.
                    coinsRewarded = (long)m_parameters["coinsAwarded"] * (long)shopTierMultiplier * bannerMultipler;
                    MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)coinsRewarded, "bundle_pack_coins");
                }
                if (m_parameters.ContainsKey("diamondsAwarded"))
                {
                    diamondsRewarded = int.Parse(m_parameters["diamondsAwarded"].ToString());
                    // Diamonds use the same truncation: 50 diamonds with tier 2.0 and banner 3
                    // gives 300.
                    diamondsRewarded = diamondsRewarded * (int)shopTierMultiplier * bannerMultipler;
                    MonoManager<PlayerDataManager>.Instance.AddPlayerDiamonds(diamondsRewarded);
                }
                if (m_parameters.ContainsKey("boosterDays"))
                {
                    boosterDays = int.Parse(m_parameters["boosterDays"].ToString());
                    dateToExpire = DateTime.Now;
                    dateToExpire = dateToExpire.AddDays((double)boosterDays);
                    boosterTime = dateToExpire - DateTime.Now;

                    if (m_parameters.ContainsKey("boosterType"))
                    {
                        boosterType = (BoosterType)Enum.Parse(typeof(BoosterType), m_parameters["boosterType"].ToString());
                        switch (boosterType)
                        {
                            // Only the EXP, diamond and drop boosters are reported through
                            // BoosterTracking; ALL only grants the gold VIP hours.
                            case BoosterType.ALL:
                                NonMonoManager<BoosterManager>.Instance.GoldVipPurchase(boosterTime.TotalHours);
                                break;
                            case BoosterType.EXP:
                                NonMonoManager<BoosterManager>.Instance.AddExpBoosterHours(boosterTime.TotalHours);
                                MonoManager<DeltaDNAManager>.Instance.BoosterTracking("2x EXP", boosterTime.TotalHours.ToString(), "Welcome Screen Banner");
                                break;
                            case BoosterType.DIAMOND:
                                NonMonoManager<BoosterManager>.Instance.AddDiamondBoosterHours(boosterTime.TotalHours);
                                MonoManager<DeltaDNAManager>.Instance.BoosterTracking("2x Diamond", boosterTime.TotalHours.ToString(), "Welcome Screen Banner");
                                break;
                            case BoosterType.DROP:
                                NonMonoManager<BoosterManager>.Instance.AddDropBoosterHours(boosterTime.TotalHours);
                                MonoManager<DeltaDNAManager>.Instance.BoosterTracking("2x Drop", boosterTime.TotalHours.ToString(), "Welcome Screen Banner");
                                break;
                        }
                    }
                }
                break;
        }

        // Checked after every product, including IDs that match neither case; confirming the
        // prompt opens the briefcase reward.
        if (m_parameters.ContainsKey("briefcaseType"))
        {
            briefcaseType = m_parameters["briefcaseType"].ToString();


            BaseCanvas<PromptOverlay>.Instance.Open("Success", "Purchase Complete", OpenBriefcaseReward);
        }
    }

    public void OnPurchaseFailed()
    {
        IAPManager.OnPurchaseSucceed -= OnPurchaseSucceeded;
        IAPManager.OnPurchaseBad -= OnPurchaseFailed;
        BaseCanvas<PromptOverlay>.Instance.Open("Error!", "Purchase Failed.");
    }

    /// <summary>
    /// Maps BRONZE, SILVER and GOLD to gacha types 0, 1 and 2. Any other value keeps the index from
    /// the previous call, which starts at 0.
    /// </summary>
    public void OpenBriefcaseReward()
    {
        switch (briefcaseType)
        {
            case "BRONZE":
                index = 0;
                break;
            case "SILVER":
                index = 1;
                break;
            case "GOLD":
                index = 2;
                break;
        }

        var gatchaType = (GatchaType)index;
        BaseBundledOverlay<GachaOverlay>.Instance.OpenGatcha(gatchaType);
    }

}
