/*
 * Drives welcome offers, the news panel, the lobby's game buttons and the spin simulator by
 * starting the host in a separate process through HostRun, on the class's own data folder and
 * server instance, then reading the printed `show` blocks and `call` values. Runs that share the
 * data folder continue from what an earlier run saved, so a later start sees an earlier login. Two
 * further classes run in this process instead: one reads the analytics events recorded after a
 * news tap from the lobby LobbyTest reached, the other pumps frames on spawned components to check
 * the log viewer and the space-bar rain toggle.
 */
using System;
using System.Linq;
using DeltaDNA;
using DigitalRuby.RainMaker;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Welcome offers, news and the spin simulator, run from the lobby through the host on
    /// a fixed seed.</summary>
    public class ExtrasTests : HostTest
    {
        /// <summary>
        /// Every Play in a test uses the same m_dataDir, so a second call starts from the state the
        /// first one saved rather than from a fresh install.
        /// </summary>
        private string Play(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, p_lines);
        }

        /// <summary>
        /// The first run ends logged in with its coins printed; the second run has no ToLobby lines
        /// and begins where that saved state left off.
        /// </summary>
        [Fact]
        public void WelcomeOffersOpenInTurnAfterALoginAndATapBuysUnpaid()
        {
            string first = Play(HostRun.ToLobby.Concat(new[] { "call FacebookLoginOverlay.Open", "click fbbtn", "frames 600",
                "call PlayerDataManager.get_Coins" }).ToArray());
            // The next start: the bundle campaign, the annuity (each tap a purchase that is not paid), then the
            // inbox notice of a Facebook player.
            string output = Play("frames 120", "show", "call WelcomeOverlay.OnTapBanner", "frames 120", "show",
                "call WelcomeOverlay.OnTapBanner", "frames 60", "show", "call PlayerDataManager.get_Coins");
            // Splitting on "> show" and skipping the text before the first one leaves one block
            // per show line: shows[0] is before any tap, shows[1] after one tap, shows[2] after
            // the second.
            string[] shows = output.Split("> show").Skip(1).ToArray();
            Assert.Contains("m_bundleCoinText: 3M", shows[0]);
            Assert.Contains("m_bundleBriefcaseText: GOLD", shows[0]);
            Assert.Contains("[WelcomeOverlay]\n  m_vipCoinText: 7 MILLION", shows[1]);
            Assert.Contains("Purchase Failed.", shows[1]);
            // After the second tap no welcome overlay remains and the notice panel is what the
            // show prints.
            Assert.DoesNotContain("[WelcomeOverlay]", shows[2]);
            Assert.Contains("m_txtTitle: NOTICE\n  m_txtMessage: You have 2 unread messages", shows[2]);
            // Nothing was bought.
            Assert.Equal(HostRun.Value(first, "PlayerDataManager.get_Coins"), HostRun.Value(output, "PlayerDataManager.get_Coins"));
        }

        /// <summary>
        /// The campaigns come from a file named by CASINO_ENGAGE_FILE instead of the usual source,
        /// with a free-coins bundle first.
        /// </summary>
        [Fact]
        public void FreeCoinsOfferOpensTheShopAndDropsTheOffersAfterIt()
        {
            // The file sits in the parent of m_dataDir under a fresh name, so HostTest's folder
            // cleanup does not reach it; the test deletes it itself right after the second run,
            // before any assertion.
            string campaigns = System.IO.Path.Combine(m_dataDir, "..", Guid.NewGuid().ToString("N") + ".json");
            System.IO.File.WriteAllText(campaigns, "{\"Bundle\": {\"parameters\": {\"freeCoins\": 1}, \"image\": {\"url\": \"images/welcome_coin_sale.png\"}}, "
                + "\"Annuity\": {\"parameters\": {\"productID\": \"com.meldazo.glamourcasinohd.vipgold\"}, \"image\": {\"url\": \"images/welcome_vip_offer.png\"}}}");
            // The same settings go to both runs, so the start that reaches the lobby and the start
            // that shows the offer read the same campaigns.
            var settings = new System.Collections.Generic.Dictionary<string, string> { { "CASINO_ENGAGE_FILE", campaigns } };
            HostRun.Run(m_dataDir, m_server.BaseUrl, settings, HostRun.ToLobby);
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, settings, "frames 120", "call WelcomeOverlay.OnTapBanner", "frames 120", "show");
            System.IO.File.Delete(campaigns);
            // Only the text from the tap onward is searched, so the checks hold for what the tap
            // left open.
            string after = output.Substring(output.IndexOf("> call WelcomeOverlay.OnTapBanner"));
            Assert.Contains("[ShopOverlay]", after);
            Assert.DoesNotContain("[WelcomeOverlay]", after);
        }

        [Fact]
        public void NewsBannerTapTakesThePlayerToItsGame()
        {
            // NewsOverlay.Link takes a slide index; the in-process analytics test records index 3
            // as banner position 4.
            string output = Play(HostRun.ToLobby.Concat(new[] { "call TopBarHUD.ComingSoon", "show", "call NewsOverlay.Link 3",
                "frames 200", "call MachineSelectionOverlay.OnTapCategory 0", "frames 200", "call Profile.GetTheme",
                "call Profile.GetGameMode" }).ToArray());
            Assert.Contains("[NewsOverlay]\n  (button) m_next", output);
            // After the link and the category tap the saved profile names the SushiRoll theme in
            // slots mode.
            Assert.Equal("SushiRoll", HostRun.Value(output, "Profile.GetTheme"));
            Assert.Equal("Slots", HostRun.Value(output, "Profile.GetGameMode"));
        }

        [Fact]
        public void LobbysGameButtonDownloadsItsGameOnTheFirstTapAndOpensItOnTheNext()
        {
            // A news slide linking to roulette opens the table games and taps its button: the download.
            var settings = new System.Collections.Generic.Dictionary<string, string> { ["CASINO_REMOTE_SETTINGS"] = "NewsLink=NONE_Roulette_NONE_NONE_NONE" };
            // The remote setting replaces the news link so slide 1 leads to roulette; keno is
            // tapped twice after going back, its first tap only starting the download.
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, settings, HostRun.ToLobby.Concat(new[] { "call TopBarHUD.ComingSoon", "call NewsOverlay.Link 1",
                "call Profile.GetGameMode", "click m_rouletteButton", "call Profile.GetGameMode", "call TopBarHUD.OnClickBack",
                "click m_kenoButton", "call Profile.GetGameMode", "click m_kenoButton", "call Profile.GetGameMode" }).ToArray());
            // One value per get_GameMode call, in order: after the link, after the roulette tap,
            // after the first keno tap (still the sub-lobby) and after the second.
            Assert.Equal(new[] { "TableGamesSubLobby", "RouletteMenu", "TableGamesSubLobby", "KenoMenu" }, HostRun.Values(output, "Profile.GetGameMode"));
        }

        [Fact]
        public void SpinSimulatorPrintsTheMachinesPayoutRate()
        {
            string output = Play(HostRun.ToLobby.Concat(new[] { "call MainMenuOverlay.OnClickSlots", "call ThemesOverlay.OnTapTheme SushiRoll",
                "call MachineSelectionOverlay.OnTapCategory 0", "frames 200", "add SpinSimulator", "call SpinSimulator.SimulateSlots",
                "show" }).ToArray());
            // LastIndexOf picks the simulator's block from the final show, printed after the
            // simulation ran.
            string simulator = output.Substring(output.LastIndexOf("[SpinSimulator]"));
            // totalPayout is printed with thousands separators, removed before parsing;
            // rateOfExhaustion is compared as printed.
            ulong payout = ulong.Parse(simulator.Split('\n').First(l => l.Contains("totalPayout:")).Split(':')[1].Replace(",", ""));
            string rate = simulator.Split('\n').First(l => l.Contains("rateOfExhaustion:")).Split(':')[1].Trim();
            // 1,000 spins at a total bet of 1,000: the payout over the coins lost a spin.
            Assert.True(payout < 1000000UL);
            // Integer division: payout over coins lost per spin. A payout of 900,000 loses 100,000
            // over 1,000 spins, 100 a spin, so the rate is 900,000 / 100 = 9,000.
            Assert.Equal((payout / ((1000000UL - payout) / 1000UL)).ToString(), rate);
        }
    }

    /// <summary>The analytics the lobby's jobs send, in this process.</summary>
    public class ExtrasLobbyTests : LobbyTest
    {
        [Fact]
        public void NewsTapIsRecordedByDeltaDnaAndAppsFlyer()
        {
            // Counts are taken first so only events recorded after this point are examined; Single
            // fails if the tap records none or more than one newsTracking event.
            int events = DDNA.Instance.RecordedEvents.Count, tracked = AppsFlyer.TrackedEvents.Count;
            BaseCanvas<TopBarHUD>.Instance.ComingSoon();
            Pump(60);
            NewsOverlay.Instance.Link(3);
            Pump(60);
            GameEvent news = DDNA.Instance.RecordedEvents.Skip(events).Single(e => e.Name == "newsTracking");
            // Link index 3 is recorded as banner position 4.
            Assert.Equal(4, news.Parameters["newsBannerPos"]);
            Assert.Contains(AppsFlyer.TrackedEvents.Skip(tracked), e => e.Name == "Location: Slots Menu" && e.Values["From"] == "MainMenu");
        }
    }

    /// <summary>The scene's effects and log viewer, in this process.</summary>
    public class ExtrasEngineTests : EngineTest
    {
        /// <summary>
        /// A condition that never holds makes RunUntil only advance the given number of frames.
        /// </summary>
        private static void Pump(int p_frames) { EngineLoop.RunUntil(() => false, p_frames); }

        [Fact]
        public void LogViewerDrawsEachFrameAndSpaceBarTogglesRainAndWind()
        {
            Spawn<ReporterGUI>();
            DemoScriptStartRainOnSpaceBar rain = Spawn<DemoScriptStartRainOnSpaceBar>();
            // Two frames let both spawned components start before any key press; wind is still
            // off.
            Pump(2);
            Assert.False(rain.RainScript.EnableWind);
            // Each Space press is read on the next frame: the first turns rain to full intensity
            // with wind on, the second turns intensity back to zero.
            Input.Press(KeyCode.Space);
            Pump(1);
            Assert.Equal(1f, rain.RainScript.RainIntensity);
            Assert.True(rain.RainScript.EnableWind);
            Input.Press(KeyCode.Space);
            Pump(1);
            Assert.Equal(0f, rain.RainScript.RainIntensity);
        }
    }
}
