using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop, in four pages: coin packs (one IAPItem row a store product), briefcases, boosters
/// and VIP. Only one purchase runs at a time (IsPurchasing); the store's result ends it (a failure with the failure prompt). Leaving
/// the shop shows the exit offer once a session while the one-time offer is not bought.
/// </summary>
public class ShopOverlay : BaseBundledOverlay<ShopOverlay>
{
    #region Fields
    /// <summary>
    /// Row containers by tag, as IAPItem picks them: 0 hot or limited time, 1 best deal, 2 free
    /// coins, 3 free coins cooling down.
    /// </summary>
    public Sprite[] containerTag = new Sprite[4];

    /// <summary>
    /// Set by a row when its purchase starts; cleared when the store answers.
    /// </summary>
    public bool IsPurchasing;

    [SerializeField] private GameObject m_coinsPage;
    [SerializeField] private GameObject m_briefcasePage;
    [SerializeField] private GameObject m_boosterPage;
    [SerializeField] private GameObject m_vipPage;
    [SerializeField] private VIPShop m_vipShop;

    [SerializeField] private IAPItem m_iapItemTemplate;
    [SerializeField] private RectTransform m_iapHolder;
    [SerializeField] private GameObject m_oneTimeIAP;

    [SerializeField] private Button m_xpBoosterButton;
    [SerializeField] private Button m_dropBoosterButton;
    [SerializeField] private Button m_diamondBoosterButton;

    private List<IAPItem> m_iapItems = new List<IAPItem>();
    #endregion

    #region Life cycle
    protected override void Awake()
    {
        base.Awake();
        // The template only serves as the model of the product rows.
        m_iapItemTemplate.gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        IAPManager.OnPurchaseSucceed -= OnPurchaseFinished;
        IAPManager.OnPurchaseBad -= OnPurchaseFailed;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Opens on the coin packs.
    /// </summary>
    public override void Open()
    {
        OpenPage(m_coinsPage);
    }

    public void OpenBriefCase()
    {
        OpenPage(m_briefcasePage);
    }

    public void OpenBooster()
    {
        OpenPage(m_boosterPage);
    }

    public void OpenVIP()
    {
        OpenPage(m_vipPage);
    }

    public void XPButtonInteractble(bool p_interactable)
    {
        m_xpBoosterButton.interactable = p_interactable;
    }

    public void DropButtonInteractble(bool p_interactable)
    {
        m_dropBoosterButton.interactable = p_interactable;
    }

    public void DiamondButtonInteractble(bool p_interactable)
    {
        m_diamondBoosterButton.interactable = p_interactable;
    }

    /// <summary>
    /// Hides the one-time offer row, for when another row carries the hot tag.
    /// </summary>
    public void HideOneTimeIAP()
    {
        m_oneTimeIAP.SetActive(false);
    }

    /// <summary>
    /// The first time in a session the exit offer shows instead (its own close closes the shop),
    /// unless the one-time offer is already bought.
    /// </summary>
    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        if (!PlayerDataManager.isLeavingOpened && !MonoManager<PlayerDataManager>.Instance.OneTimeOfferBought)
        {
            BaseBundledOverlay<ExitOfferOverlay>.Instance.Open();
            return;
        }
        Close();
    }

    public override void Close()
    {
        IAPManager.OnPurchaseSucceed -= OnPurchaseFinished;
        IAPManager.OnPurchaseBad -= OnPurchaseFailed;
        IsPurchasing = false;
        base.Close();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Shows p_page, opening the shop first when it is not up.
    /// </summary>
    private void OpenPage(GameObject p_page)
    {
        if (!gameObject.activeInHierarchy)
        {
            base.Open();
            IAPManager.OnPurchaseSucceed += OnPurchaseFinished;
            IAPManager.OnPurchaseBad += OnPurchaseFailed;
            // Rows are built while the shop is active, since each one starts loading its tag.
            BuildProductRows();
        }

        m_coinsPage.SetActive(p_page == m_coinsPage);
        m_briefcasePage.SetActive(p_page == m_briefcasePage);
        m_boosterPage.SetActive(p_page == m_boosterPage);
        m_vipPage.SetActive(p_page == m_vipPage);
        m_vipShop.infoWindow.SetActive(false);
    }

    /// <summary>
    /// One row a product of the store, in the store's order; built once for this shop.
    /// </summary>
    private void BuildProductRows()
    {
        if (m_iapItems.Count > 0)
        {
            return;
        }

        foreach (string productId in MonoManager<IAPManager>.Instance.GetProductIds())
        {
            IAPItem item = Instantiate(m_iapItemTemplate, m_iapHolder);
            item.gameObject.SetActive(true);
            item.Initialize(productId);
            m_iapItems.Add(item);
        }
    }

    private void OnPurchaseFinished()
    {
        IsPurchasing = false;
        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
    }

    /// <summary>
    /// A row's purchase not paid: the failure prompt.
    /// </summary>
    private void OnPurchaseFailed()
    {
        if (IsPurchasing)
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Error!", "Purchase Failed.");
        }
        OnPurchaseFinished();
    }
    #endregion
}
