/*
 * Drives the shop, purchase, bonus and gift flows in two ways. ShopTests feeds script lines to
 * HostRun from the lobby and compares the printed fields and PlayerDataManager reads taken before
 * and after each step. ShopLobbyTests calls the overlays' methods directly and pumps frames, and
 * can set UnityPurchasing.PaysForTest so the store takes a purchase as paid. Several tests then
 * start a second HostRun on the same data folder to show that a result was saved. An unpaid
 * purchase is expected to show "Purchase Failed." and leave the balances unchanged.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The shop, purchases, free coins, briefcases and gifts, each run from the lobby in the host's own process.</summary>
    public class ShopTests : HostTest
    {
        private string Run(params string[] p_lines)
        {
            // HostRun.ToLobby is prefixed to every script, so each test starts at the lobby with
            // whatever balance the tutorial left.
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(p_lines).ToArray());
        }

        private static string After(string p_output, string p_line)
        {
            // LastIndexOf picks the final run of a repeated command and keeps everything printed
            // after it. If the line never appears, LastIndexOf gives -1 and Substring throws,
            // which fails the test.
            return p_output.Substring(p_output.LastIndexOf("> " + p_line));
        }

        [Fact]
        public void ShopPurchaseIsUnpaidShowsTheFailureAndKeepsTheCoins()
        {
            string output = Run("call PlayerDataManager.get_Coins", "call TopBarHUD.OnClickBuy", "click claimBtn", "show", "call PlayerDataManager.get_Coins");
            // 750,000 is the pack's shown total, the same amount the paid pack test below expects
            // to be credited.
            Assert.Contains("totalText: 750,000", output);
            Assert.Contains("m_txtMessage: Purchase Failed.", After(output, "click claimBtn"));
            string[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins");
            // The two reads bracket the failed purchase, so they must be equal.
            Assert.Equal(coins[0], coins[1]);
        }

        [Fact]
        public void TopUpOffersTheSmallestPackCoveringTheShortfallUnpaid()
        {
            string output = Run("call PlayerDataManager.get_Coins", "call GetGoldOverlay.Open 2000000", "show", "call GetGoldOverlay.BuyCoins", "show", "call PlayerDataManager.get_Coins");
            string offer = After(output, "call GetGoldOverlay.Open 2000000");
            // A shortfall of 2,000,000 is expected to be answered with the $4.99 pack of 9,000,000
            // chips.
            Assert.Contains("priceText: $4.99", offer);
            Assert.Contains("m_chipsText: 9,000,000", offer);
            Assert.Contains("m_txtMessage: Purchase Failed.", After(output, "call GetGoldOverlay.BuyCoins"));
            string[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins");
            Assert.Equal(coins[0], coins[1]);
        }

        [Fact]
        public void ExitOfferThenBurnOutFreeCoinsAndItsUnpaidOffer()
        {
            // Closing the shop brings up the exit offer. After that offer fails and closes, a
            // 9,500,000 bet deduction comes before CheckBurnOut, which is expected to show
            // BurnOutCanvas, and closing the canvas shows the banner offer.
            string output = Run("call FreeSpinOverlay.NotNowButton", "call TopBarHUD.OnClickBuy", "call ShopOverlay.OnClickClose", "show",
                "call ExitOfferOverlay.BuyCoins", "show", "call PromptOverlay.OnClickOkay", "call ExitOfferOverlay.Close",
                "call PlayerDataManager.get_Coins", "call PlayerDataManager.DeductPlayerCoins 9500000 bet", "call BurnOutManager.CheckBurnOut", "show",
                "call BurnOutCanvas.Close", "call SlotsGameController.get_IsInBonusOverlay", "call PlayerDataManager.get_Coins", "show", "call BurnOutBannerOffer.BuyCoins", "show", "call PlayerDataManager.get_Coins");
            Assert.Contains("m_chipsText: 5,400,000", After(output, "call ShopOverlay.OnClickClose"));
            Assert.Contains("m_txtMessage: Purchase Failed.", After(output, "call ExitOfferOverlay.BuyCoins"));
            Assert.Contains("[BurnOutCanvas]", After(output, "call BurnOutManager.CheckBurnOut"));
            Assert.Contains("[BurnOutBannerOffer]", After(output, "call BurnOutCanvas.Close"));
            // The banner offer keeps the games paused while it is open.
            Assert.Equal("True", HostRun.Value(output, "SlotsGameController.get_IsInBonusOverlay"));
            Assert.Contains("m_txtMessage: Purchase Failed.", After(output, "call BurnOutBannerOffer.BuyCoins"));
            long[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            // Both later reads equal the first read minus 9,500,000 plus 500,000. So 500,000
            // reaches the player between the deduction and the second read, and the failed banner
            // purchase adds nothing.
            Assert.Equal(new[] { coins[0] - 9500000 + 500000, coins[0] - 9500000 + 500000 }, coins.Skip(1));
        }

        [Fact]
        public void FreeSpinCreditsItsTotalRespinIsUnpaidAndTheWheelCoolsDownTwoHours()
        {
            string output = Run("call PlayerDataManager.get_Coins", "call FreeSpinOverlay.CollectButton", "show", "call FreeSpinOverlay.RespinButton", "call PlayerDataManager.get_Coins");
            // The wheel's total is taken from the m_totalText line, commas stripped, and must
            // equal the whole coin rise, because the respin is unpaid.
            string total = After(output, "call FreeSpinOverlay.CollectButton").Split('\n').First(l => l.Contains("m_totalText:")).Split(':')[1].Trim();
            long[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            Assert.Equal(coins[0] + long.Parse(total.Replace(",", "")), coins[1]);

            // A new run on the same folder reads the saved claim time, so the wheel is unavailable
            // and its countdown has just started below two hours.
            string second = HostRun.Run(m_dataDir, m_server.BaseUrl, "call FreeSpinButton.IsSpinAvailable", "show");
            Assert.Equal("False", HostRun.Value(second, "FreeSpinButton.IsSpinAvailable"));
            Assert.Contains("m_countdownText: 01:59:", second);
        }

        [Fact]
        public void TopBarsFreeSpinButtonOpensTheWheelOnceItsTwoHoursHavePassed()
        {
            // The start's spin claimed three hours ago, as a player back after that long.
            Run("call PlayerDataManager.set_FreeSpinClaimed " + DateTime.Now.AddHours(-3).ToString("s"));
            // The second run on the same folder starts from the three-hour-old claim that the
            // first run saved.
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, "frames 300", "click m_freeSpinButton", "show");
            Assert.Contains("[FreeSpinOverlay]", After(output, "click m_freeSpinButton"));
            Assert.Contains("m_countdownText: 01:59:5", After(output, "click m_freeSpinButton"));
        }

        [Fact]
        public void HourlyBonusCountsDownOnTheTopBarAndCollectCreditsIt()
        {
            // The 216,000 frames are expected to cover the hour shown on the countdown, after
            // which the overlay's text changes.
            string output = Run("call PlayerDataManager.get_Coins", "click m_button", "call PlayerDataManager.get_Coins", "show",
                "call CollectCoinOverlay.Open", "show", "frames 216000", "show", "call CollectCoinOverlay.OnClickOK", "call PlayerDataManager.get_Coins");
            Assert.Contains("m_countdownText: 00:59:5", After(output, "click m_button"));
            Assert.Contains("YOUR COIN BONUS IS COMING SOON!", After(output, "call CollectCoinOverlay.Open"));
            Assert.Contains("NOW GET YOUR COIN BONUS!", After(output, "frames 216000"));
            long[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            // The top bar button credits 300,000 and the overlay's OK another 100, which gives
            // reads of the start plus 300,000 and then plus 300,100.
            Assert.Equal(new[] { coins[0] + 300000, coins[0] + 300100 }, coins.Skip(1));
        }

        [Fact]
        public void WatchingTheAdClaimsTheLevelGiftsCoins()
        {
            // The tutorial left the player at level 2: eight levels more reach the level 10 gift.
            string output = Run(new[] { "call PlayerDataManager.get_Coins", "call FreeSpinOverlay.NotNowButton" }.Concat(Enumerable.Repeat("call PlayerDataManager.AddPlayerExp 100000000 spin", 8))
                .Concat(new[] { "call LevelUpOverlay.Close", "show", "call MysteryGiftUnlockPopupOverlay.OnTapClaim", "show", "call PlayerDataManager.get_Coins" }).ToArray());
            Assert.Contains("m_messageText: WATCH A VIDEO TO CLAIM", After(output, "call LevelUpOverlay.Close"));
            string claimed = After(output, "call MysteryGiftUnlockPopupOverlay.OnTapClaim");
            Assert.Contains("m_amountText: 2.25M", claimed);
            // The briefcase's coins are random, so they are read from the shown m_coinText instead
            // of being fixed in the expected total.
            long briefcaseCoins = long.Parse(claimed.Split('\n').First(l => l.Contains("m_coinText:")).Split(':')[1].Trim().Replace(",", ""));
            long[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            // Level 10's reward (10 x 10,000), paid when its popup closes, with the gift's.
            Assert.Equal(coins[0] + 100000 + 2250000 + briefcaseCoins, coins[1]);
        }

        [Fact]
        public void BriefcaseBoughtWithCoinsGrantsItsPrizesAndKeepsThem()
        {
            // Case 1 is bought with coins for 200,000, and ShowFirstPrize brings up GachaOverlay
            // with its coin prize.
            string output = Run("call PlayerDataManager.get_Coins", "call FreeSpinOverlay.NotNowButton", "call TopBarHUD.OnClickGiftCase", "call GachaShop.BuyGacha 1",
                "call GachaConfirmOverlay.OnClickBuy", "call GachaBox.ShowFirstPrize", "show", "call PlayerDataManager.get_Coins");
            string shown = After(output, "call GachaBox.ShowFirstPrize");
            Assert.Contains("[GachaOverlay]", shown);
            long coins = long.Parse(shown.Split('\n').First(l => l.Contains("m_coinText:")).Split(':')[1].Trim().Replace(",", ""));
            string[] read = HostRun.Values(output, "PlayerDataManager.get_Coins");
            string left = (long.Parse(read[0]) - 200000 + coins).ToString();
            Assert.Equal(left, read[1]);
            // A new run on the same folder must read the same balance, which shows that both the
            // price and the prize were saved.
            string second = HostRun.Run(m_dataDir, m_server.BaseUrl, "call PlayerDataManager.get_Coins");
            Assert.Equal(left, HostRun.Value(second, "PlayerDataManager.get_Coins"));
        }

        [Fact]
        public void MysteryGiftPaysTheLevelItShowsAndItsBriefcase()
        {
            // Nine experience boosts pass level 10. That gift's popup, briefcase and overlay are
            // closed before the first reads, so the mystery gift's collect is measured on its own.
            string output = Run(new[] { "call FreeSpinOverlay.NotNowButton" }.Concat(Enumerable.Repeat("call PlayerDataManager.AddPlayerExp 100000000 spin", 9))
                .Concat(new[] { "call LevelUpOverlay.Close", "call MysteryGiftUnlockPopupOverlay.OnTapClaim", "call GachaOverlay.Close", "call MysteryGiftOverlay.Close",
                    "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_Diamonds", "call TopBarHUD.OnClickMysteryGift", "show",
                    "call MysteryGiftUnlockPopupOverlay.OnTapCollect", "show", "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_Diamonds" }).ToArray());
            Assert.Contains("m_level: 5", After(output, "call TopBarHUD.OnClickMysteryGift"));
            string claimed = After(output, "call MysteryGiftUnlockPopupOverlay.OnTapCollect");
            Assert.Contains("m_amountText: 1M", claimed);
            Assert.Contains("m_diamondText: 20", claimed);
            Assert.Contains("[GachaOverlay]", claimed);
            Assert.Contains("m_giftLevelText: 15", claimed);
            string[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins"), diamonds = HostRun.Values(output, "PlayerDataManager.get_Diamonds");
            // Collecting pays 1,000,000 coins and 20 diamonds, the same amounts the popup shows.
            Assert.Equal(long.Parse(coins[0]) + 1000000, long.Parse(coins[1]));
            Assert.Equal(int.Parse(diamonds[0]) + 20, int.Parse(diamonds[1]));
        }
    }

    /// <summary>Jobs run in this process from the boot scene to the lobby: purchases the test itself lets
    /// the store take as paid, and what the host cannot type or read.</summary>
    public class ShopLobbyTests : LobbyTest
    {
        public ShopLobbyTests()
        {
            // The base constructor has already reached the lobby. xUnit makes a new instance for
            // each test, so each test compares against its own starting balance.
            m_startCoins = Player.Coins;
        }

        /// <summary>The coins the lobby was reached with (the tutorial's spins changed the start's).</summary>
        private readonly ulong m_startCoins;

        /// <summary>
        /// Looked up from the singleton on every use rather than held in a field.
        /// </summary>
        private static PlayerDataManager Player { get { return MonoManager<PlayerDataManager>.Instance; } }

        [Fact]
        public void PaidShopPackCreditsChipsTimesTierMultiplierAndSavesThem()
        {
            // Set before the purchase so the store reports this one as paid.
            UnityPurchasing.PaysForTest = true;
            BaseCanvas<TopBarHUD>.Instance.OnClickBuy();
            Pump(60);
            // The 500,000 item is expected to credit 750,000.
            UnityEngine.Object.FindObjectsOfType<IAPItem>().First(i => i.ProductId == "com.meldazo.glamourcasinohd.500000").OnTapPurchase();
            Pump(120);
            Assert.Equal(m_startCoins + 750000UL, Player.Coins);
            // The in-process game is ended before a HostRun on the same DataDir reads back the
            // saved coins.
            EngineLoop.Quit();
            string second = HostRun.Run(DataDir, m_server.BaseUrl, "call PlayerDataManager.get_Coins");
            Assert.Equal((m_startCoins + 750000UL).ToString(), HostRun.Value(second, "PlayerDataManager.get_Coins"));
        }

        [Fact]
        public void PaidRespinSpinsTheWheelAgainAndPaysTheTierBonus()
        {
            FreeSpinOverlay wheel = BaseBundledOverlay<FreeSpinOverlay>.Instance;
            wheel.CollectButton();
            // The first collect pays the free spin; coins are read after it so only the paid
            // respin's gain is measured.
            ulong afterSpin = Player.Coins;
            UnityPurchasing.PaysForTest = true;
            wheel.RespinButton();
            Pump(600);
            wheel.CollectButton();
            Pump(60);
            // The respin is given 600 frames, and its gain must be at least 10,000 plus
            // 100,000,000.
            Assert.True(Player.Coins - afterSpin >= 10000UL + 100000000UL);
        }

        [Fact]
        public void BannerBundleIsUnpaidUnlessTheStorePaysThenGrantsItsContents()
        {
            // Coins are given as a long and the other amounts as strings.
            var banner = new System.Collections.Generic.Dictionary<string, object> { { "productID", "com.meldazo.glamourcasinohd.bundle1" },
                { "coinsAwarded", 1000000L }, { "diamondsAwarded", "10" }, { "boosterDays", "3" }, { "boosterType", "EXP" }, { "briefcaseType", "SILVER" } };
            int diamonds = Player.Diamonds;
            MonoManager<IAPBundleManager>.Instance.OnClickBuyBundle(banner);
            Pump(60);
            // The prompt's message is taken as the last non-empty Text under it.
            Assert.Equal("Purchase Failed.", BaseCanvas<PromptOverlay>.Instance.GetComponentsInChildren<Text>().Last(t => t.text != "").text);
            Assert.Equal(m_startCoins, Player.Coins);
            Assert.Equal(diamonds, Player.Diamonds);
            BaseCanvas<PromptOverlay>.Instance.OnClickOkay();

            UnityPurchasing.PaysForTest = true;
            MonoManager<IAPBundleManager>.Instance.OnClickBuyBundle(banner);
            Pump(60);
            Assert.Equal(m_startCoins + 1000000UL, Player.Coins);
            Assert.Equal(diamonds + 10, Player.Diamonds);
            // Three booster days put the expiry more than 71 hours ahead, which leaves an hour of
            // slack.
            Assert.True(Player.XPBoosterExpirationDate > DateTime.Now.AddHours(71));
            BaseCanvas<PromptOverlay>.Instance.OnClickOkay();
            Pump(60);
            // Once the success prompt is dismissed, the bundle's briefcase overlay is expected to
            // be showing.
            Assert.True(BaseBundledOverlay<GachaOverlay>.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void BriefcaseOnAFixedSeedGrantsFurnitureACollectibleAndCoins()
        {
            int diamonds = Player.Diamonds;
            BaseCanvas<TopBarHUD>.Instance.OnClickGiftCase();
            // The seed is fixed after the gift case opens and before BuyGacha, so the draw always
            // gives one furniture piece, one collectible and 50,000 coins against the 200,000
            // price, with diamonds untouched.
            UnityEngine.Random.InitState(7);
            UnityEngine.Object.FindObjectOfType<GachaShop>().BuyGacha(1);
            BaseBundledOverlay<GachaConfirmOverlay>.Instance.OnClickBuy();
            int furniture = Player.FurnitureCount.Values.SelectMany(c => c.Values).Sum();
            int collectibles = Player.Collectibles.Values.SelectMany(c => c.Values).Sum();
            Assert.Equal((1, 1, m_startCoins - 200000UL + 50000UL, diamonds), (furniture, collectibles, Player.Coins, Player.Diamonds));
        }

        [Fact]
        public void BoosterIsUnpaidUnlessTheStorePaysThenItsExpiryIsKeptAndExperienceDoubles()
        {
            BaseCanvas<TopBarHUD>.Instance.OnClickBoosters();
            BoosterShop shop = UnityEngine.Object.FindObjectOfType<BoosterShop>();
            // The first try runs without PaysForTest, so it must fail and leave the expiry in the
            // past.
            shop.BuyXPBooster(3);
            Pump(60);
            Assert.Equal("Purchase Failed.", BaseCanvas<PromptOverlay>.Instance.GetComponentsInChildren<Text>().Last(t => t.text != "").text);
            Assert.True(Player.XPBoosterExpirationDate < DateTime.Now);

            UnityPurchasing.PaysForTest = true;
            shop.BuyXPBooster(3);
            Pump(60);
            DateTime expiry = Player.XPBoosterExpirationDate;
            // The expiry must fall in the minute before three days from now.
            Assert.InRange(expiry, DateTime.Now.AddDays(3).AddMinutes(-1), DateTime.Now.AddDays(3));
            long experience = Player.Experience;
            Player.AddPlayerExp(10, "spin");
            // While the booster runs, 10 experience becomes 20.
            Assert.Equal(experience + 20, Player.Experience);
            EngineLoop.Quit();
            string second = HostRun.Run(DataDir, m_server.BaseUrl, "call PlayerDataManager.get_XPBoosterExpirationDate");
            Assert.Equal(expiry.ToString(), HostRun.Value(second, "PlayerDataManager.get_XPBoosterExpirationDate"));

            // A start a minute before the expiry doubles; once the top bar's countdown passes it, gains are single again.
            string prefs = Path.Combine(DataDir, "prefs.json");
            // The saved expiry is matched in the same yyyy-MM-dd HH:mm:ss format and rewritten to
            // one minute from now.
            File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("\"expExpirationDate\":\"" + expiry.ToString("yyyy-MM-dd HH:mm:ss"),
                "\"expExpirationDate\":\"" + DateTime.Now.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss")));
            // The 4,200 frames are expected to carry the top bar's countdown past that minute, so
            // the second gain of 10 is not doubled.
            string last = HostRun.Run(DataDir, m_server.BaseUrl, "call PlayerDataManager.get_Experience", "call PlayerDataManager.AddPlayerExp 10 spin",
                "call PlayerDataManager.get_Experience", "frames 4200", "call PlayerDataManager.AddPlayerExp 10 spin", "call PlayerDataManager.get_Experience");
            long[] gains = HostRun.Values(last, "PlayerDataManager.get_Experience").Select(long.Parse).ToArray();
            Assert.Equal((20L, 10L), (gains[1] - gains[0], gains[2] - gains[1]));
        }

        [Fact]
        public void BrokenStreakIsRefreshedByAnAdAndTheWheelPaysItsPrizeTimesTheStreak()
        {
            // A three-day streak, last played three days ago (saved on the server by the game's own setters).
            Player.DailyLogin = 3;
            // The frames pumped before Quit give these setters' saves time to finish before
            // HostRun reads them.
            Player.LastLoginDate = DateTime.Now.AddDays(-3);
            Pump(60);
            EngineLoop.Quit();
            // The start's wheel pays ×1 (the streak broken); the ad brings the streak back and the wheel's total is its prize ×3.
            string output = HostRun.Run(DataDir, m_server.BaseUrl, "frames 300", "show", "call FreeSpinOverlay.TryRefreshStreak", "frames 60", "show",
                "call PlayerDataManager.get_Coins", "call FreeSpinOverlay.CollectButton", "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_DailyLogin");
            // totals[0] is the wheel before the ad's refresh and totals[1] the wheel after it,
            // both taken from show output.
            string[] totals = output.Split('\n').Where(l => l.Contains("m_totalText:")).Select(l => l.Split(':')[1].Trim().Replace(",", "")).ToArray();
            long[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            Assert.Contains("m_dailyText: 1x", output.Substring(0, output.IndexOf("> call FreeSpinOverlay.TryRefreshStreak")));
            Assert.Equal(long.Parse(totals[0]) * 3, long.Parse(totals[1]));
            // Collecting pays the refreshed total, and the streak reads 3 again.
            Assert.Equal((coins[0] + long.Parse(totals[1]), "3"), (coins[1], HostRun.Value(output, "PlayerDataManager.get_DailyLogin")));
        }

        [Fact]
        public void BonusChestPaysItsClassicRewardOnce()
        {
            // Classic mode makes the chest's reward one of 100, 200 or 300.
            Profile.SetGameMode(GameMode.Classic);
            BonusChestOverlay chest = BaseCanvas<BonusChestOverlay>.Instance;
            chest.Open();
            // The chest's Animator is taken from its first Button and passed in.
            chest.OnClickChest(chest.GetComponentInChildren<Button>().GetComponent<Animator>());
            Pump(600);
            ulong paid = Player.Coins - m_startCoins;
            Assert.Contains(paid, new[] { 100UL, 200UL, 300UL });
            chest.Close();
            // Closing the chest must not pay a second time.
            Assert.Equal(m_startCoins + paid, Player.Coins);
        }

        [Fact]
        public void GoldVipIsUnpaidUnlessTheStorePaysThenGivesBoostersDailyCoinsAndABriefcase()
        {
            MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.vipgold");
            Pump(60);
            // Unpaid, the purchase sets neither isVIP nor the VIPexpiration pref.
            Assert.False(MonoManager<PlayerVipManager>.Instance.isVIP || PlayerPrefs.HasKey("VIPexpiration"));

            UnityPurchasing.PaysForTest = true;
            MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.vipgold");
            Pump(120);
            BaseCanvas<PromptVIPOverlay>.Instance.OnClickCollect();
            Pump(60);
            // Collecting the VIP prompt pays at least 500,000, a diamond booster lasting over six
            // days, and a briefcase.
            Assert.True(Player.Coins >= m_startCoins + 500000UL);
            Assert.True(Player.DiamondBoosterExpirationDate > DateTime.Now.AddDays(6));
            Assert.True(BaseBundledOverlay<GachaOverlay>.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void CouponRedeemOpensTheStoreRedeemAddressWithTheCode()
        {
            var log = new StringWriter();
            // Engine log lines go to this writer, so the OpenURL line carrying the code can be
            // checked.
            EngineLoop.Log = log;
            BaseBundledOverlay<CouponOverlay>.Instance.Open();
            BaseBundledOverlay<CouponOverlay>.Instance.GetComponentInChildren<InputField>().text = "GLAM2026";
            BaseBundledOverlay<CouponOverlay>.Instance.Redeem();
            Pump(60);
            Assert.Contains("OpenURL: https://play.google.com/redeem?code=GLAM2026", log.ToString());
            // Redeeming also closes the coupon overlay.
            Assert.False(BaseBundledOverlay<CouponOverlay>.Instance.gameObject.activeSelf);
        }
    }
}
