/*
 * Shows remotely chosen welcome banners and acts on taps. Open queues entries in
 * WelcomeScreenManager and dequeues the first one. A banner entry calls Engage with "Bundle" or
 * "Annuity" and opens the overlay with its content hidden. The success event runs ImageReceived,
 * which stores the returned parameters, picks m_type, fills the texts and starts AssignImage;
 * AssignImage then reveals the banner once its image loads, or closes it. Close dequeues the next
 * entry, so the queue advances one item per close, and the static m_model keeps the last coin
 * banner for OpenModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using UnityEngine.UI;
using DeltaDNA;
using Facebook.Unity;

public class WelcomeOverlay : BaseOverlay<WelcomeOverlay>
{
    [SerializeField] private GameObject m_overlay;
    [SerializeField] private Image m_welcomeImage;
    [SerializeField] private Text m_prizeText;
    [SerializeField] private Text m_priceText;
    [SerializeField] private Text m_bundleDiamondText;
    [SerializeField] private Text m_bundleCoinText;
    [SerializeField] private Text m_bundleBriefcaseText;
    [SerializeField] private Text m_bundleBoosterText;
    [SerializeField] private Text m_vipCoinText;
    [SerializeField] private Text m_vipBriefcaseText;
    [SerializeField] private Text m_vipBoosterText;

    /// <summary>
    /// m_type, m_parameters and m_productID are set by ImageReceived and read later by OnTapBanner
    /// and InitializeData. They persist between banners until they are overwritten.
    /// </summary>
    private WelcomeType m_type;
    private Dictionary<string, object> m_parameters = new Dictionary<string, object>();

    private long m_coinsReward = 0;
    private int m_diamondReward = 0;

    private bool m_showLocalPrice = true;
    private string m_productID = string.Empty;
    private string m_briefcaseType = string.Empty;
    private string m_boosterType = string.Empty;

    /// <summary>
    /// Static cache of the last coin-purchase banner. AssignImage sets it and clears it when an
    /// image fails, and OpenModel reads it.
    /// </summary>
    public static WelcomeModel m_model = null;
    public static bool setModel = false;
    /// <summary>
    /// Two anchors for the price text. Index 0 is its resting place, which Close restores; index 1
    /// is where bundle, starter and annuity banners move it.
    /// </summary>
    public Transform[] templatePrice;

    /// <summary>
    /// Scales bundle rewards and the annuity coin total. It is set from the "bannerMultiplier"
    /// parameter and stored as the VIP multiplier when an annuity is bought.
    /// </summary>
    private int bannerMultipler = 1;

    /// <summary>
    /// Hooks the DeltaDNA image events: success hands the engagement to ImageReceived, and failure
    /// closes the overlay so the queue moves on.
    /// </summary>
    public void Awake()
    {
        MonoManager<DeltaDNAManager>.Instance.OnImageMessageSuccess += ImageReceived;
        MonoManager<DeltaDNAManager>.Instance.OnImageMessageFailed += Close;
    }

    /// <summary>
    /// Detaches the same two handlers, so the manager's events stop calling into this overlay.
    /// </summary>
    public void Destroy()
    {
        MonoManager<DeltaDNAManager>.Instance.OnImageMessageSuccess -= ImageReceived;
        MonoManager<DeltaDNAManager>.Instance.OnImageMessageFailed -= Close;
    }

    public override void Open()
    {
        // Runs before the early returns, so it happens even when no banner is queued.
        BaseCanvas<TopBarHUD>.Instance.RewardMinigameTap();

        // open only if the tutorial is not activated
        if (MonoManager<PlayerDataManager>.Instance.TutorialOpened && !RemoteSettingsManager.PostTutorialBanner)
        {
            return;
        }

        // check if already open
        if (isActiveAndEnabled) return;

        try
        {
            // Entries run in the order queued: bundle banner, annuity banner for non-VIPs,
            // Facebook notifier, daily VIP reward, then the VIP expiry prompt. Each banner entry
            // hides m_overlay before base.Open, so nothing shows until AssignImage has an image.
            NonMonoManager<WelcomeScreenManager>.Instance.EnQueue(delegate
                {
                    MonoManager<DeltaDNAManager>.Instance.Engage("Bundle");
                    m_overlay.SetActive(false);
                    base.Open();
                }
            );

            // The annuity banner is queued only when both the VIP manager flag and the stored
            // "isVIP" preference say the player is not a VIP.
            if (!MonoManager<PlayerVipManager>.Instance.isVIP && PlayerPrefs.GetInt("isVIP", 0) == 0)
            {
                NonMonoManager<WelcomeScreenManager>.Instance.EnQueue(delegate
                {
                    MonoManager<DeltaDNAManager>.Instance.Engage("Annuity");
                    m_overlay.SetActive(false);
                    base.Open();
                }
            );
            }

            if (Facebook.Unity.FB.IsLoggedIn)
            {
                NonMonoManager<WelcomeScreenManager>.Instance.EnQueue(delegate 
                    {
                        BaseCanvas<TopBarHUD>.Instance.PopUpNotifier();
                    }
                );
            }

            // Queued only when the "isDailyReward" preference is 1 and the VIP manager has a
            // reward pending.
            if (PlayerPrefs.GetInt("isDailyReward", 0) == 1 && MonoManager<PlayerVipManager>.Instance.hasVIPReward)
            {
                NonMonoManager<WelcomeScreenManager>.Instance.EnQueue(delegate 
                    {
                        MonoManager<PlayerVipManager>.Instance.DailyVIPReward();
                    }
                );
            }

            if (MonoManager<PlayerVipManager>.Instance.isShowExpire)
            {
                NonMonoManager<WelcomeScreenManager>.Instance.EnQueue(delegate 
                    {
                        BaseCanvas<PromptVIPOverlay>.Instance.OpenExpire(MonoManager<PlayerVipManager>.Instance.vipType, BaseCanvas<TopBarHUD>.Instance.OnClickVIP);
                    }
                );
            }
            
            // Starts the first entry; each later entry runs when a Close calls Dequeue.
            NonMonoManager<WelcomeScreenManager>.Instance.Dequeue();
        }
        catch (Exception e)
        {
            // An exception while queueing is logged with its stack trace and not rethrown. Entries
            // queued before it stay queued, and Dequeue is not reached.
            Debug.Log("WelcomeOverlay Exception: \n" + e.StackTrace);
        }
    }

    /// <summary>
    /// Queues only the two banner entries from Open, skipping the tutorial check and the Facebook
    /// and VIP entries.
    /// </summary>
    public void OpenBannersAgain()
    {
        // check if already open
        if (isActiveAndEnabled) return;
        BaseCanvas<TopBarHUD>.Instance.RewardMinigameTap();
        NonMonoManager<WelcomeScreenManager>.Instance.EnQueue(delegate
            {
                MonoManager<DeltaDNAManager>.Instance.Engage("Bundle");
                m_overlay.SetActive(false);
                base.Open();
            }
        );

        if (!MonoManager<PlayerVipManager>.Instance.isVIP && PlayerPrefs.GetInt("isVIP", 0) == 0)
        {
            NonMonoManager<WelcomeScreenManager>.Instance.EnQueue(delegate
            {
                MonoManager<DeltaDNAManager>.Instance.Engage("Annuity");
                m_overlay.SetActive(false);
                base.Open();
            }
            );
        }

        NonMonoManager<WelcomeScreenManager>.Instance.Dequeue();
    }

    /// <summary>
    /// Re-shows the cached coin banner from m_model without a new Engage call. m_parameters is left
    /// as the last ImageReceived set it, and OnTapBanner closes when that is empty.
    /// </summary>
    public void OpenModel()
    {
        // check if already open
        if (isActiveAndEnabled) return;
        if (m_model == null)
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Sorry", "Your promo is now expired.");
            return;
        }

        NonMonoManager<WelcomeScreenManager>.Instance.EnQueue(delegate
            {
                m_overlay.SetActive(true);
                m_productID = m_model.ProductID;
                m_showLocalPrice = m_model.ShowPrice;
                m_coinsReward = m_model.CoinsReward;
                m_type = m_model.Type;
                m_welcomeImage.sprite = m_model.Image;

                m_priceText.gameObject.SetActive(m_showLocalPrice);
                // For example, 10000 coins at a tier multiplier of 1.5 show as 15,000 under comma
                // grouping; N0 rounds to a whole number.
                float multiplier = NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier;
                m_prizeText.text = (m_coinsReward * multiplier).ToString("N0");
                m_prizeText.gameObject.SetActive(true);

                m_bundleCoinText.gameObject.SetActive(false);
                m_bundleDiamondText.gameObject.SetActive(false);
                m_bundleBoosterText.gameObject.SetActive(false);
                m_bundleBriefcaseText.gameObject.SetActive(false);
                m_vipCoinText.gameObject.SetActive(false);
                m_vipBriefcaseText.gameObject.SetActive(false);
                m_vipBoosterText.gameObject.SetActive(false);
                
                base.Open();
            }
        );
        NonMonoManager<WelcomeScreenManager>.Instance.Dequeue();
    }

    /// <summary>
    /// Dispatches on m_type. Coin and spin purchases leave the overlay open, while the other cases
    /// close it, which also dequeues the next entry.
    /// </summary>
    public void OnTapBanner()
    {
        // An empty parameter set, as before any ImageReceived, just closes the overlay.
        if (m_parameters.Count <= 0)
        {
            Close();
            return;
        }

        switch (m_type)
        {
            case WelcomeType.COIN_IAP:
                CoinIAP();
                break;

            case WelcomeType.FREE_COINS:
                FreeCoins();
                break;

            case WelcomeType.REDIRECTION:
                Redirection();
                break;

            case WelcomeType.SPIN_IAP:
                SpinIAP();
                break;

            case WelcomeType.BUNDLE:
            case WelcomeType.STARTER_BUNDLE:
            case WelcomeType.PROMO:
                // Bundle, starter and promo banners hand the raw parameters to the bundle manager
                // for the purchase.
                MonoManager<IAPBundleManager>.Instance.OnClickBuyBundle(m_parameters);
                Close();
                break;
            case WelcomeType.ANNUITY:
                // The multiplier is stored in preferences and on the VIP manager before the
                // purchase starts.
                PlayerPrefs.SetInt("VipMultiplier", bannerMultipler);
                MonoManager<PlayerVipManager>.Instance.multiplier = bannerMultipler;
                MonoManager<IAPManager>.Instance.Purchase(m_productID);
                Close();
                break;
            default:
                Close();
                break;
        }
    }

    private void FreeCoins()
    {
        BaseBundledOverlay<ShopOverlay>.Instance.Open();
        // Clearing before Close drops the remaining welcome entries, so Close's Dequeue finds
        // nothing left after the shop opens.
        NonMonoManager<WelcomeScreenManager>.Instance.ClearQueue();
        Close();
    }

    private void CoinIAP()
    {
        // Static flags on IAPManager record that this buy came from a welcome banner and what coin
        // reward it carries. They are set before Purchase so they are in place when it runs.
        IAPManager.isWelcome = true;
        IAPManager.coinsReward = m_coinsReward;
        MonoManager<IAPManager>.Instance.Purchase(m_productID);
    }

    private void Redirection()
    {
        // A redirect needs "tableType"; without it the overlay just closes and later entries still
        // run.
        if (m_parameters.ContainsKey("tableType"))
        {
            string type = m_parameters["tableType"].ToString();

            // Outside classic mode, the main menu is opened first if it is hidden, so the redirect
            // methods act on a visible menu.
            if (Profile.GetGameMode() != Defs.GAME_MODE.CLASSIC && !BaseBundledOverlay<MainMenuOverlay>.Instance.gameObject.activeSelf)
            {
                BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
            }

            // An unrecognized table name matches no case, but the queue is still cleared and the
            // overlay closed.
            switch (type)
            {
                case "craps":
                    BaseBundledOverlay<MainMenuOverlay>.Instance.RedirectCraps();
                    break;

                case "slots":
                    BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
                    break;

                case "bingo":
                    BaseBundledOverlay<MainMenuOverlay>.Instance.RedirectBingo();
                    break;

                case "blackjack":
                    BaseBundledOverlay<MainMenuOverlay>.Instance.RedirectBlackjack();
                    break;

                case "videopoker":
                    BaseBundledOverlay<MainMenuOverlay>.Instance.RedirectVideoPoker();
                    break;

                case "keno":
                    BaseBundledOverlay<MainMenuOverlay>.Instance.RedirectKeno();
                    break;

                case "dozer":
                    BaseBundledOverlay<MainMenuOverlay>.Instance.RedirectDozer();
                    break;

                case "baccarat":
                    BaseBundledOverlay<MainMenuOverlay>.Instance.RedirectBacarrat();
                    break;
                case "roulette":
                    BaseBundledOverlay<MainMenuOverlay>.Instance.RedirectRoulette();
                    break;
            }

            NonMonoManager<WelcomeScreenManager>.Instance.ClearQueue();
            Close();
        }
        else
        {
            Close();
        }
    }

    private void SpinIAP()
    {
        IAPManager.isWelcome = true;
        // Only marks the welcome origin and triggers the respin; the overlay stays open.
        BaseBundledOverlay<FreeSpinOverlay>.Instance.RespinButton();
    }

    private void ImageReceived(Engagement p_ret)
    {
        // Round-tripping the engagement JSON through MiniJSON yields plain dictionaries and lists
        // for the lookups below.
        string json = Json.Serialize(p_ret.JSON);
        Dictionary<string, object> dictionary = Json.Deserialize(json) as Dictionary<string, object>;

        string parameters = Json.Serialize(dictionary["parameters"]);
        m_parameters = new Dictionary<string, object>();
        m_parameters = Json.Deserialize(parameters) as Dictionary<string, object>;

        // Keys are checked in priority order: "freeCoins", then "tableType", then "productID". A
        // payload with none of them closes the overlay before any image is loaded.
        if (m_parameters.ContainsKey("freeCoins"))
        {
            m_type = WelcomeType.FREE_COINS;
        }
        else if (m_parameters.ContainsKey("tableType"))
        {
            m_type = WelcomeType.REDIRECTION;
        }
        else if (m_parameters.ContainsKey("productID"))
        {
            // Product IDs are tested in order: the SPIN_IAP id, the STARTER_BUNDLE id, then a
            // bundle id (when CheckProductId returns it unchanged), then the ANNUITY id, then a
            // promo id from CheckPromoProductId. Anything else is treated as a coin purchase.
            m_productID = m_parameters["productID"].ToString();

            if (m_productID == "com.meldazo.glamourcasinohd.respin")
            {
                m_type = WelcomeType.SPIN_IAP;
            }
            else if (m_productID == "com.meldazo.glamourcasinohd.starterbundle")
            {
                m_type = WelcomeType.STARTER_BUNDLE;
            }
            else if (m_productID == MonoManager<IAPBundleManager>.Instance.CheckProductId(m_productID))
            {
                m_type = WelcomeType.BUNDLE;
            }
            else if (m_productID == "com.meldazo.glamourcasinohd.vipgold")
            {
                m_type = WelcomeType.ANNUITY;
            }
            else if (m_productID == MonoManager<IAPBundleManager>.Instance.CheckPromoProductId(m_productID))
            {
                m_type = WelcomeType.PROMO;
            }
            else
            {
                m_type = WelcomeType.COIN_IAP;
            }
        }
        else
        {
            Close();
            return;
        }

        string image = Json.Serialize(dictionary["image"]);
        Dictionary<string, object> imageURL = Json.Deserialize(image) as Dictionary<string, object>;

        // The image loads asynchronously while InitializeData fills the texts at once, so the
        // texts are set before the banner becomes visible.
        StartCoroutine(AssignImage(imageURL["url"].ToString()));
        InitializeData();
    }

    private void InitializeData()
    {
        // The shop-tier multiplier scales the coin and diamond amounts shown on the banner.
        float multiplier = NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier;
        switch (m_type)
        {
            case WelcomeType.COIN_IAP:
                if (m_parameters.ContainsKey("coinsAwarded"))
                {
                    // MiniJSON reads JSON integers as long, so this unboxing cast needs
                    // "coinsAwarded" to be a whole number.
                    m_coinsReward = (long)m_parameters["coinsAwarded"];
                    m_prizeText.text = (m_coinsReward * multiplier).ToString("N0");
                    m_prizeText.gameObject.SetActive(true);
                }

                // Only the key's presence matters: any "showLocalPrice" value hides the price.
                // Without the key, the store price for m_productID is shown.
                if (m_parameters.ContainsKey("showLocalPrice"))
                {
                    m_showLocalPrice = false;
                    m_priceText.gameObject.SetActive(false);
                }
                else
                {
                    m_showLocalPrice = true;
                    m_priceText.gameObject.SetActive(true);
                    m_priceText.text = MonoManager<IAPManager>.Instance.GetPrice(m_productID);
                }

                //Reset bundle features
                m_bundleCoinText.gameObject.SetActive(false);
                m_bundleDiamondText.gameObject.SetActive(false);
                m_bundleBoosterText.gameObject.SetActive(false);
                m_bundleBriefcaseText.gameObject.SetActive(false);
                m_vipCoinText.gameObject.SetActive(false);
                m_vipBriefcaseText.gameObject.SetActive(false);
                m_vipBoosterText.gameObject.SetActive(false);
                break;

            case WelcomeType.SPIN_IAP:
            case WelcomeType.FREE_COINS:
            case WelcomeType.REDIRECTION:
                m_showLocalPrice = false;
                m_bundleCoinText.gameObject.SetActive(false);
                m_bundleDiamondText.gameObject.SetActive(false);
                m_priceText.gameObject.SetActive(false);
                m_prizeText.gameObject.SetActive(false);
                m_bundleBoosterText.gameObject.SetActive(false);
                m_bundleBriefcaseText.gameObject.SetActive(false);
                m_vipCoinText.gameObject.SetActive(false);
                m_vipBriefcaseText.gameObject.SetActive(false);
                m_vipBoosterText.gameObject.SetActive(false);
                break;

            case WelcomeType.STARTER_BUNDLE:
                m_bundleCoinText.gameObject.SetActive(false);
                m_bundleDiamondText.gameObject.SetActive(false);
                m_prizeText.gameObject.SetActive(false);
                m_bundleBoosterText.gameObject.SetActive(false);
                m_bundleBriefcaseText.gameObject.SetActive(false);
                m_vipCoinText.gameObject.SetActive(false);
                m_vipBriefcaseText.gameObject.SetActive(false);
                m_vipBoosterText.gameObject.SetActive(false);

                m_showLocalPrice = true;
                // Moves the price to anchor 1; Close moves it back to anchor 0.
                m_priceText.gameObject.transform.SetPositionAndRotation(templatePrice[1].position, templatePrice[1].rotation);
                m_priceText.gameObject.SetActive(true);
                m_priceText.text = MonoManager<IAPManager>.Instance.GetPrice(m_productID);
                break;

            case WelcomeType.BUNDLE:
            case WelcomeType.PROMO:
                // bannerMultipler is not reset for bundle banners, so one without this key keeps
                // the previous banner's value.
                if (m_parameters.ContainsKey("bannerMultiplier"))
                {
                    // int.Parse of the text form accepts only whole numbers; for example, "2"
                    // doubles every bundle amount below.
                    bannerMultipler = int.Parse(m_parameters["bannerMultiplier"].ToString());
                }
                m_prizeText.gameObject.SetActive(false);
                m_vipCoinText.gameObject.SetActive(false);
                m_vipBriefcaseText.gameObject.SetActive(false);
                m_vipBoosterText.gameObject.SetActive(false);
                m_bundleCoinText.gameObject.SetActive(false);
                m_bundleDiamondText.gameObject.SetActive(false);
                m_bundleBriefcaseText.gameObject.SetActive(false);
                m_bundleBoosterText.gameObject.SetActive(false);
                if (m_parameters.ContainsKey("coinsAwarded"))
                {
                    m_coinsReward = (long)m_parameters["coinsAwarded"];

                    m_bundleCoinText.gameObject.SetActive(true);
                    // For example, 5000 coins at tier multiplier 2.0 and banner multiplier 3 give
                    // 30000 before ConvertChips formats it.
                    m_bundleCoinText.text = Tools.ConvertChips((ulong)(m_coinsReward * multiplier * bannerMultipler)) + "\n<size=40>COINS</size>";
                }

                if (m_parameters.ContainsKey("diamondsAwarded"))
                {
                    m_diamondReward = int.Parse(m_parameters["diamondsAwarded"].ToString());

                    m_bundleDiamondText.gameObject.SetActive(true);
                    // The tier multiplier is truncated to int first, so 10 diamonds at 1.5 with
                    // banner multiplier 3 give 10 * 1 * 3 = 30.
                    m_bundleDiamondText.text = Tools.ConvertChips((ulong)(m_diamondReward * (int)multiplier * bannerMultipler)) + "\n<size=40>DIAMONDS</size>";
                }

                if (m_parameters.ContainsKey("briefcaseType"))
                {
                    m_briefcaseType = m_parameters["briefcaseType"].ToString();

                    // Only BRONZE, SILVER and GOLD show a briefcase label; other values are stored
                    // but not shown.
                    switch (m_briefcaseType)
                    {
                        case "BRONZE":
                        case "SILVER":
                        case "GOLD":
                            m_bundleBriefcaseText.gameObject.SetActive(true);
                            m_bundleBriefcaseText.text = m_briefcaseType + "\n<size=40>BRIEFCASE</size>";
                            break;
                    }

                    // Boosters are read only inside the briefcase check, so a "boosterType"
                    // without "briefcaseType" is not shown. "ALL" gets the plural label.
                    if (m_parameters.ContainsKey("boosterType"))
                    {
                        m_boosterType = m_parameters["boosterType"].ToString();

                        m_bundleBoosterText.gameObject.SetActive(true);
                        if (m_boosterType == "ALL")
                        {
                            m_bundleBoosterText.text = m_boosterType + "\n<size=40>BOOSTERS</size>";
                        }
                        else
                        {
                            m_bundleBoosterText.text = m_boosterType + "\n<size=40>BOOSTER</size>";
                        }
                    }
                }

                // Bundle and promo banners always show the store price at anchor 1, even when no
                // reward label is shown.
                m_showLocalPrice = true;
                m_priceText.gameObject.transform.SetPositionAndRotation(templatePrice[1].position, templatePrice[1].rotation);
                m_priceText.gameObject.SetActive(true);
                m_priceText.text = MonoManager<IAPManager>.Instance.GetPrice(m_productID);
                break;

            case WelcomeType.ANNUITY:
                m_bundleCoinText.gameObject.SetActive(false);
                m_bundleDiamondText.gameObject.SetActive(false);
                m_prizeText.gameObject.SetActive(false);
                m_bundleBoosterText.gameObject.SetActive(false);
                m_bundleBriefcaseText.gameObject.SetActive(false);
                m_vipCoinText.gameObject.SetActive(false);
                m_vipBriefcaseText.gameObject.SetActive(false);
                m_vipBoosterText.gameObject.SetActive(false);

                // Unlike bundle banners, annuity banners reset the multiplier to 1 when the key is
                // absent.
                if (m_parameters.ContainsKey("bannerMultiplier"))
                {
                    bannerMultipler = int.Parse(m_parameters["bannerMultiplier"].ToString());
                }
                else
                {
                    bannerMultipler = 1;
                }
                if (m_parameters.ContainsKey("coinsAwarded"))
                {
                    m_coinsReward = (long)m_parameters["coinsAwarded"];
                    m_vipCoinText.gameObject.SetActive(true);
                    // The shown total comes from the gold VIP coin rewards times the banner
                    // multiplier. The "coinsAwarded" value only gates the label and is stored.
                    m_vipCoinText.text = Tools.NumberFormatMillions(MonoManager<IAPManager>.Instance.GetTotalVIPCoinRewards(VIPType.GOLD) * (ulong)bannerMultipler);
                }

                if (m_parameters.ContainsKey("briefcaseType"))
                {
                    m_briefcaseType = m_parameters["briefcaseType"].ToString();

                    switch (m_briefcaseType)
                    {
                        case "BRONZE":
                        case "SILVER":
                        case "GOLD":
                            m_vipBriefcaseText.gameObject.SetActive(true);
                            m_vipBriefcaseText.text = m_briefcaseType + " BRIEFCASE";
                            break;
                    }

                    if (m_parameters.ContainsKey("boosterType"))
                    {
                        m_boosterType = m_parameters["boosterType"].ToString();

                        m_vipBoosterText.gameObject.SetActive(true);
                        m_vipBoosterText.text = m_boosterType + " BOOSTERS";
                    }
                }

                m_showLocalPrice = true;
                m_priceText.gameObject.transform.SetPositionAndRotation(templatePrice[1].position, templatePrice[1].rotation);
                m_priceText.gameObject.SetActive(true);
                m_priceText.text = MonoManager<IAPManager>.Instance.GetPrice(m_productID);
                break;

            default:
                // Unknown types close here, but the sound below still plays.
                Close();
                break;
        }
        MonoManager<AudioManager>.Instance.PlaySound("kenoDrawBall");
    }

    /// <summary>
    /// Downloads the banner image and decides whether to show it. A missing texture, or one no
    /// larger than 10 by 10 pixels, clears m_model and closes the overlay. A redirect banner
    /// outside classic mode also closes; otherwise the overlay and sprite are shown. Only
    /// coin-purchase banners are cached in m_model, with setModel raised.
    /// </summary>
    private IEnumerator AssignImage(string p_url)
    {
        WWW www = new WWW(p_url);
        // Yielding the WWW object suspends the coroutine until the download finishes.
        yield return www;

        if (www.texture != null)
        {
            Sprite sprite;
            sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
            // Both dimensions must be at most 10, as in an 8 by 8 image, to count as no banner; a
            // 10 by 200 image still shows.
            if (www.texture.width <= 10 && www.texture.height <= 10)
            {
                m_model = null;
                Close();
                yield break;
            }
            if (Profile.GetGameMode() != Defs.GAME_MODE.CLASSIC && m_type == WelcomeType.REDIRECTION)
            {
                Close();
            }
            else
            {
                m_overlay.SetActive(true);
                m_welcomeImage.sprite = sprite;
            }
            if (m_type == WelcomeType.COIN_IAP)
            {
                setModel = true;
                m_model = new WelcomeModel(m_productID, m_coinsReward, sprite, m_showLocalPrice);
            }
        }
        else
        {
            m_model = null;
            Close();
        }

        yield return null;
        
    }

    /// <summary>
    /// Hides the overlay and dequeues the next welcome entry, then returns the price text to anchor
    /// 0 so the next banner starts from the resting position.
    /// </summary>
    public override void Close()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        gameObject.SetActive(false);
        NonMonoManager<WelcomeScreenManager>.Instance.Dequeue();
        m_priceText.gameObject.transform.SetPositionAndRotation(templatePrice[0].position,templatePrice[0].rotation);
    }
}
