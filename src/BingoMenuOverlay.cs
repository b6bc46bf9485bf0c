/*
 * Drives the bingo lobby menu. Opening it shows ticket prices for the current location and the
 * auto-daub count, subscribes to purchase events, and shows or hides the rewarded-ad button.
 * Choosing a ticket option charges the player, shows the loading screen, and then hands over to
 * the bingo HUD. Auto daubs come either from an in-app purchase, allowed only when the player has
 * none, or from a rewarded ad worth 5. Close removes the purchase handlers that Open added.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BingoMenuOverlay : BaseBundledOverlay<BingoMenuOverlay>
{
    [SerializeField]
    private Text[] TicketButtonTxt;
    [SerializeField]
    private Text autoDaubText;
    [SerializeField]
    private Button m_adBtn;
    
    /// <summary>
    /// Open subscribes to the purchase events and Close unsubscribes, so every Open needs a
    /// matching Close.
    /// </summary>
    public override void Open()
    {
        SetPrices();
        base.Open();
        IAPManager.OnPurchaseSucceed += OnPurchaseSuccess;
        IAPManager.OnPurchaseBad += OnPurchaseError;
        CheckIfCanShowAd();
    }

    private void SetPrices()
    {
        for (int i = 0; i < TicketButtonTxt.Length; i++)
        {
            ulong price = 0;
            price = Constants.bingoCardPrice[(int)Profile.GetLocation()];
            // Button i shows the price of i + 1 cards. With a card price of 500, the labels read
            // 500, 1000, 1500 and so on.
            TicketButtonTxt[i].text = Tools.ConvertChips(price * ((ulong)i + 1));
        }
        autoDaubText.text = PlayerDataManager.Instance.AutoDaub.ToString();
    }
    public void OpenBingoGame(int p_cards)
    {
        // p_cards is zero-based, so 0 means one card. With a price of 500 and p_cards 2, the cost
        // is 1500, compared against the coin balance before the same amount is deducted.
        if ((ulong)((long)Constants.bingoCardPrice[(int)Profile.GetLocation()] * (p_cards + 1L)) <= PlayerDataManager.Instance.Coins)
        {
            AudioManager.Instance.PlaySound("tapbt");
            Profile.SetBingoCards((BingoCards)p_cards);
            PlayerDataManager.Instance.DeductPlayerCoins(Constants.bingoCardPrice[(int)Profile.GetLocation()] * ((ulong)p_cards + 1UL), "Pay Ticket " + p_cards);
            StartCoroutine(LoadingCoroutine());
        }
        else
            GetGoldOverlay.Instance.Open();

    }
    private IEnumerator LoadingCoroutine()
    {
        // The loading screen appears first. After 0.1 s the footer is hidden, this menu closes,
        // and the mode is set to Bingo before BingoHUD opens.
        LoadingOverlay.Instance.Play(false, GameMode.Bingo);
        yield return new WaitForSeconds(0.1f);
        TopBarHUD.Instance.HideFooter(true);
        Close();
        Profile.SetGameMode(GameMode.Bingo);
        BingoHUD.Instance.Open();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
    public override void Close()
    {
        base.Close();
        IAPManager.OnPurchaseSucceed -= OnPurchaseSuccess;
        IAPManager.OnPurchaseBad -= OnPurchaseError;
    }
    public void BuyAutoDaub()
    {
        // The purchase is offered only when the auto-daub count is zero. Otherwise a notice is
        // shown.
        if (PlayerDataManager.Instance.AutoDaub == 0)
            IAPManager.Instance.Purchase("com.meldazo.glamourcasinohd.bingoautodaub");
        else
            PromptOverlay.Instance.Open("NOTICE", "You already have an Auto Daub.");
    }
    private void OnPurchaseSuccess()
    {
        autoDaubText.text = PlayerDataManager.Instance.AutoDaub.ToString();
    }
    private void OnPurchaseError()
    {
        PromptOverlay.Instance.Open("ERROR", "There is an error purchasing our product.");
    }
    public void OnTapAdSuccess()
    {
        AudioManager.Instance.PlaySound("tapbt");
        // The handlers are removed before they are added, so repeated taps never attach them
        // twice.
        AdManager.OnRewardedAdSuccess -= AdDaubSuccess;
        AdManager.OnRewardedAdFail -= AdDaubFail;
        AdManager.OnRewardedAdSuccess += AdDaubSuccess;
        AdManager.OnRewardedAdFail += AdDaubFail;
        AdManager.Instance.RequestRewardedAd(null);
    }
    public void AdDaubSuccess()
    {
        // The ad reward adds 5 auto daubs, refreshes the label, records the ad for the current
        // mode, and detaches both handlers.
        PlayerDataManager.Instance.AutoDaub += 5;
        OnPurchaseSuccess();
        AdManager.Instance.SetRewardedAd(Profile.GetGameMode(), 1);
        AdManager.OnRewardedAdSuccess -= AdDaubSuccess;
        AdManager.OnRewardedAdFail -= AdDaubFail;
        CheckIfCanShowAd();
    }
    public void AdDaubFail()
    {
        Debug.LogError("FAIL VIDEO ADS");
        m_adBtn.interactable = true;
        AdManager.OnRewardedAdSuccess -= AdDaubSuccess;
        AdManager.OnRewardedAdFail -= AdDaubFail;
        CheckIfCanShowAd();
    }
    public void CheckIfCanShowAd()
    {
        // The button is shown and enabled only while no rewarded ad has been recorded as clicked
        // for the current mode.
        if (!AdManager.Instance.RewardedAdClicked(Profile.GetGameMode()))
        {
            m_adBtn.gameObject.SetActive(true);
            m_adBtn.interactable = true;
        }
        else
        {
            m_adBtn.gameObject.SetActive(false);
            m_adBtn.interactable = false;
        }
    }
}
