/*
 * Offers a coin pack that covers a needed amount and handles its purchase. Open does nothing while
 * a burn-out canvas or banner exists. Otherwise it picks the product, shows its chips and price,
 * and subscribes to the IAP success and failure events. It also sets flags on the slots
 * controllers, pauses the roulette tween and scales time down. The 2xOffer preference moves
 * between 1 (offered), 2 (bought under the offer) and 0 (used) across BuyCoins and the two
 * handlers. Close unsubscribes, clears the flags and restores timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class GetGoldOverlay : BaseBundledOverlay<GetGoldOverlay>
{
    [SerializeField] private Text priceText;
    [SerializeField] private Text m_spinTitle;
    [SerializeField] private Text m_chipsText;
    [SerializeField] private Button m_freeSpinBtn;
    [SerializeField] private GameObject tick2x;

    private List<string> productID;
    /// <summary>
    /// Index into productID, picked by Open and used by BuyCoins and the success handler.
    /// </summary>
    private int productIndex;

    void Start()
    {
        productID = MonoManager<IAPManager>.Instance.GetProductIds();
    }

    public void Open(ulong amount)
    {
        if (BaseCanvas<BurnOutCanvas>.Exist() || BaseCanvas<BurnOutBannerOffer>.Exist())
        {
            return;
        }
        gameObject.SetActive(true);
        productID = MonoManager<IAPManager>.Instance.GetProductIds();

        IAPManager.OnPurchaseSucceed += OnPurchaseSucceed;
        IAPManager.OnPurchaseBad += OnPurchaseFailed;

        // The scan starts at 1, so product 0 is never offered, and the first product whose chip
        // count reaches amount wins. For example, with chips of 50000, 100000 and 250000 at
        // indices 1 to 3, an amount of 120000 picks index 3.
        for (int i = 1; i < productID.Count; i++)
        {
            if (amount <= MonoManager<IAPManager>.Instance.GetChips(productID[i]))
            {
                productIndex = i;

                if (PlayerPrefs.GetInt("2xOffer") == 1)
                {
                    tick2x.SetActive(true);
                    // While the offer is active, the shown chips are chips times the tier
                    // multiplier times 2; for example, 100000 times 1.5 times 2 shows 300,000.
                    m_chipsText.text = ((double)MonoManager<IAPManager>.Instance.GetChips(productID[i]) * NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier * 2).ToString("N0");
                }
                else
                {
                    tick2x.SetActive(false);
                    m_chipsText.text = ((double)MonoManager<IAPManager>.Instance.GetChips(productID[i]) * NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier).ToString("N0");
                }

                priceText.text = MonoManager<IAPManager>.Instance.GetPrice(productID[i]);
                break;
            }
        }
        if (MonoManager<SlotsGameController>.Instance != null) 
        {
            MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = true;
        }
        if(BaseBundledOverlay<RouletteHUD>.Exist())
        {
            if (BaseBundledOverlay<RouletteHUD>.Instance != null)
            {
                BaseBundledOverlay<RouletteHUD>.Instance.PauseTween();
            }
        }
        if (MonoManager<ClassicSlotsGameController>.Instance != null)
        {
            MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = true;
        }

        // Game time is slowed almost to a stop while the offer is up; Close sets it back to 1.
        Time.timeScale = 1e-08f;
    }

    public void BuyCoins()
    {
        if (PlayerPrefs.GetInt("2xOffer") == 1)
        {
            // Marks this purchase as made under the doubled offer, which the success and failure
            // handlers then read.
            PlayerPrefs.SetInt("2xOffer", 2);
        }
        
        MonoManager<IAPManager>.Instance.Purchase(productID[productIndex].ToString());
    }

    public override void Close()
    {
        base.Close();

        IAPManager.OnPurchaseSucceed -= OnPurchaseSucceed;
        IAPManager.OnPurchaseBad -= OnPurchaseFailed;
        if (MonoManager<SlotsGameController>.Instance != null)
        {
            MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;
        }else if (BaseBundledOverlay<RouletteHUD>.Exist())
        {
            if (BaseBundledOverlay<RouletteHUD>.Instance != null)
            {
                BaseBundledOverlay<RouletteHUD>.Instance.ResumeTween();
            }
        }
        if (MonoManager<ClassicSlotsGameController>.Instance != null)
        {
            MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = false;
        }

        Time.timeScale = 1;
    }

    public void OnPurchaseSucceed()
    {
        Debug.LogError("GetGoldOverlay  -  OnPurchaseSucceed" + PlayerPrefs.GetInt("2xOffer"));
        if (PlayerPrefs.GetInt("2xOffer") == 2)
        {
            // Under the doubled offer, a second batch of chips times the multiplier is added with
            // the reason "Not enough x2".
            MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)((double)MonoManager<IAPManager>.Instance.GetChips(productID[productIndex]) * NonMonoManager<SettingsManager>.Instance.GetShopTierData(MonoManager<PlayerDataManager>.Instance.ShopTier).Multiplier), "Not enough x2");
        }

        // Reset to 0 after any success, so the next Open shows no 2x tick.
        PlayerPrefs.SetInt("2xOffer", 0);

        base.Close();
        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();

        IAPManager.OnPurchaseSucceed -= OnPurchaseSucceed;
        IAPManager.OnPurchaseBad -= OnPurchaseFailed;
    }

    public void OnPurchaseFailed()
    {
        if (PlayerPrefs.GetInt("2xOffer") == 2)
        {
            // A failed purchase under the doubled offer goes back to 1, so the offer stays
            // available.
            PlayerPrefs.SetInt("2xOffer", 1);
        }

        IAPManager.OnPurchaseSucceed -= OnPurchaseSucceed;
        IAPManager.OnPurchaseBad -= OnPurchaseFailed;

        BaseCanvas<PromptOverlay>.Instance.Open("Error!", "Purchase Failed.");
    }

}
