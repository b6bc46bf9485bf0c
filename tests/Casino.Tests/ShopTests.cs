using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The shop, purchases and free coins, each run from the lobby in the host's own process.</summary>
    public class ShopTests : HostTest
    {
        private string Run(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(p_lines).ToArray());
        }

        private static string After(string p_output, string p_line)
        {
            return p_output.Substring(p_output.LastIndexOf("> " + p_line));
        }

        [Fact]
        public void ShopPurchaseIsUnpaidShowsTheFailureAndKeepsTheCoins()
        {
            string output = Run("call TopBarHUD.OnClickBuy", "click claimBtn", "show", "call PlayerDataManager.get_Coins");
            Assert.Contains("totalText: 750,000", output);
            Assert.Contains("m_txtMessage: Purchase Failed.", After(output, "click claimBtn"));
            Assert.Equal("10000000", HostRun.Value(output, "PlayerDataManager.get_Coins"));
        }

        [Fact]
        public void TopUpOffersTheSmallestPackCoveringTheShortfallUnpaid()
        {
            string output = Run("call GetGoldOverlay.Open 2000000", "show", "call GetGoldOverlay.BuyCoins", "show", "call PlayerDataManager.get_Coins");
            string offer = After(output, "call GetGoldOverlay.Open 2000000");
            Assert.Contains("priceText: $4.99", offer);
            Assert.Contains("m_chipsText: 9,000,000", offer);
            Assert.Contains("m_txtMessage: Purchase Failed.", After(output, "call GetGoldOverlay.BuyCoins"));
            Assert.Equal("10000000", HostRun.Value(output, "PlayerDataManager.get_Coins"));
        }

        [Fact]
        public void ExitOfferThenBurnOutFreeCoinsAndItsUnpaidOffer()
        {
            string output = Run("call FreeSpinOverlay.NotNowButton", "call TopBarHUD.OnClickBuy", "call ShopOverlay.OnClickClose", "show",
                "call ExitOfferOverlay.BuyCoins", "show", "call PromptOverlay.OnClickOkay", "call ExitOfferOverlay.Close",
                "call PlayerDataManager.DeductPlayerCoins 9500000 bet", "call BurnOutManager.CheckBurnOut", "show",
                "call BurnOutCanvas.Close", "call PlayerDataManager.get_Coins", "show", "call BurnOutBannerOffer.BuyCoins", "show", "call PlayerDataManager.get_Coins");
            Assert.Contains("m_chipsText: 5,400,000", After(output, "call ShopOverlay.OnClickClose"));
            Assert.Contains("m_txtMessage: Purchase Failed.", After(output, "call ExitOfferOverlay.BuyCoins"));
            Assert.Contains("[BurnOutCanvas]", After(output, "call BurnOutManager.CheckBurnOut"));
            Assert.Contains("[BurnOutBannerOffer]", After(output, "call BurnOutCanvas.Close"));
            Assert.Contains("m_txtMessage: Purchase Failed.", After(output, "call BurnOutBannerOffer.BuyCoins"));
            Assert.Equal(new[] { "1000000", "1000000" }, HostRun.Values(output, "PlayerDataManager.get_Coins"));
        }

        [Fact]
        public void FreeSpinCreditsItsTotalRespinIsUnpaidAndTheWheelCoolsDownTwoHours()
        {
            string output = Run("call FreeSpinOverlay.CollectButton", "show", "call FreeSpinOverlay.RespinButton", "call PlayerDataManager.get_Coins");
            string total = After(output, "call FreeSpinOverlay.CollectButton").Split('\n').First(l => l.Contains("m_totalText:")).Split(':')[1].Trim();
            Assert.Equal((10000000 + long.Parse(total.Replace(",", ""))).ToString(), HostRun.Value(output, "PlayerDataManager.get_Coins"));

            string second = HostRun.Run(m_dataDir, m_server.BaseUrl, "call FreeSpinButton.IsSpinAvailable", "show");
            Assert.Equal("False", HostRun.Value(second, "FreeSpinButton.IsSpinAvailable"));
            Assert.Contains("m_countdownText: 01:59:", second);
        }

        [Fact]
        public void HourlyBonusCountsDownOnTheTopBarAndCollectCreditsIt()
        {
            string output = Run("call FreeCoinsButton.OnTapFreeCoins", "call PlayerDataManager.get_Coins", "show",
                "call CollectCoinOverlay.Open", "show", "frames 216000", "show", "call CollectCoinOverlay.OnClickOK", "call PlayerDataManager.get_Coins");
            Assert.Contains("m_countdownText: 00:59:5", After(output, "call FreeCoinsButton.OnTapFreeCoins"));
            Assert.Contains("YOUR COIN BONUS IS COMING SOON!", After(output, "call CollectCoinOverlay.Open"));
            Assert.Contains("NOW GET YOUR COIN BONUS!", After(output, "frames 216000"));
            Assert.Equal(new[] { "10300000", "10300100" }, HostRun.Values(output, "PlayerDataManager.get_Coins"));
        }

        [Fact]
        public void WatchingTheAdClaimsTheLevelGiftsCoins()
        {
            string output = Run(new[] { "call FreeSpinOverlay.NotNowButton" }.Concat(Enumerable.Repeat("call PlayerDataManager.AddPlayerExp 100000000 spin", 9))
                .Concat(new[] { "call LevelUpOverlay.Close", "show", "call MysteryGiftUnlockPopupOverlay.OnTapClaim", "show", "call PlayerDataManager.get_Coins" }).ToArray());
            Assert.Contains("m_messageText: WATCH A VIDEO TO CLAIM", After(output, "call LevelUpOverlay.Close"));
            string claimed = After(output, "call MysteryGiftUnlockPopupOverlay.OnTapClaim");
            Assert.Contains("m_amountText: 2.25M", claimed);
            long briefcaseCoins = long.Parse(claimed.Split('\n').First(l => l.Contains("m_coinText:")).Split(':')[1].Trim().Replace(",", ""));
            Assert.Equal((10000000 + 2250000 + 100000 + briefcaseCoins).ToString(), HostRun.Value(output, "PlayerDataManager.get_Coins"));   // with level 10's reward
        }
    }

    /// <summary>Jobs run in this process from the boot scene to the lobby: purchases the test itself lets
    /// the store take as paid, and what the host cannot type or read.</summary>
    public class ShopLobbyTests : EngineTest, IDisposable
    {
        private readonly GameServer.GameServer m_server = GameServer.GameServer.Start(0);

        public ShopLobbyTests()
        {
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", m_server.BaseUrl);
            EngineLoop.SceneBuilder = Host.BootScene.Build;
            EngineLoop.Boot(0);
            Pump(600);
            UnityEngine.Object.FindObjectOfType<AgeRangeOverlay>().Close();
            Pump(300);
            for (int i = 0; i < 10; i++) { UnityEngine.Object.FindObjectOfType<TutorialOverlay>().NextScreen(); Pump(60); }
            Pump(300);
        }

        private static void Pump(int p_frames) { EngineLoop.RunUntil(() => false, p_frames); }

        private static PlayerDataManager Player { get { return MonoManager<PlayerDataManager>.Instance; } }

        public new void Dispose()
        {
            UnityPurchasing.PaysForTest = false;
            m_server.Dispose();
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", null);
            base.Dispose();
        }

        [Fact]
        public void PaidShopPackCreditsChipsTimesTierMultiplierAndSavesThem()
        {
            UnityPurchasing.PaysForTest = true;
            BaseCanvas<TopBarHUD>.Instance.OnClickBuy();
            Pump(60);
            UnityEngine.Object.FindObjectsOfType<IAPItem>().First(i => i.ProductId == "com.meldazo.glamourcasinohd.500000").OnTapPurchase();
            Pump(120);
            Assert.Equal(10000000UL + 750000UL, Player.Coins);
            EngineLoop.Quit();
            string second = HostRun.Run(DataDir, m_server.BaseUrl, "call PlayerDataManager.get_Coins");
            Assert.Equal("10750000", HostRun.Value(second, "PlayerDataManager.get_Coins"));
        }

        [Fact]
        public void PaidRespinSpinsTheWheelAgainAndPaysTheTierBonus()
        {
            FreeSpinOverlay wheel = BaseBundledOverlay<FreeSpinOverlay>.Instance;
            wheel.CollectButton();
            ulong afterSpin = Player.Coins;
            UnityPurchasing.PaysForTest = true;
            wheel.RespinButton();
            Pump(600);
            wheel.CollectButton();
            Pump(60);
            Assert.True(Player.Coins - afterSpin >= 10000UL + 100000000UL);
        }

        [Fact]
        public void BannerBundleIsUnpaidUnlessTheStorePaysThenGrantsItsContents()
        {
            var banner = new System.Collections.Generic.Dictionary<string, object> { { "productID", "com.meldazo.glamourcasinohd.bundle1" },
                { "coinsAwarded", 1000000L }, { "diamondsAwarded", "10" }, { "boosterDays", "3" }, { "boosterType", "EXP" }, { "briefcaseType", "SILVER" } };
            int diamonds = Player.Diamonds;
            MonoManager<IAPBundleManager>.Instance.OnClickBuyBundle(banner);
            Pump(60);
            Assert.Equal("Purchase Failed.", BaseCanvas<PromptOverlay>.Instance.GetComponentsInChildren<Text>().Last(t => t.text != "").text);
            Assert.Equal(10000000UL, Player.Coins);
            Assert.Equal(diamonds, Player.Diamonds);
            BaseCanvas<PromptOverlay>.Instance.OnClickOkay();

            UnityPurchasing.PaysForTest = true;
            MonoManager<IAPBundleManager>.Instance.OnClickBuyBundle(banner);
            Pump(60);
            Assert.Equal(10000000UL + 1000000UL, Player.Coins);
            Assert.Equal(diamonds + 10, Player.Diamonds);
            Assert.True(Player.XPBoosterExpirationDate > DateTime.Now.AddHours(71));
            BaseCanvas<PromptOverlay>.Instance.OnClickOkay();
            Pump(60);
            Assert.True(BaseBundledOverlay<GachaOverlay>.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void CouponRedeemOpensTheStoreRedeemAddressWithTheCode()
        {
            var log = new StringWriter();
            EngineLoop.Log = log;
            BaseBundledOverlay<CouponOverlay>.Instance.Open();
            BaseBundledOverlay<CouponOverlay>.Instance.GetComponentInChildren<InputField>().text = "GLAM2026";
            BaseBundledOverlay<CouponOverlay>.Instance.Redeem();
            Pump(60);
            Assert.Contains("OpenURL: https://play.google.com/redeem?code=GLAM2026", log.ToString());
            Assert.False(BaseBundledOverlay<CouponOverlay>.Instance.gameObject.activeSelf);
        }
    }
}
