using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Level up, daily challenges, quests, VIP, ranking, tournaments and collections, run
    /// from the lobby through the handlers the scene's buttons call, in the host's own process on
    /// seed 7.</summary>
    public class ProgressTests : HostTest
    {
        /// <summary>The lobby's slots menu, SushiRoll's first stake level at its biggest bet.</summary>
        private static readonly string[] s_maxBetSushiRoll = { "call MainMenuOverlay.OnClickSlots",
            "call ThemesOverlay.OnTapTheme SushiRoll", "call MachineSelectionOverlay.OnTapCategory 0", "frames 200",
            "call SlotsHUD.OnClickMaxBet" };

        private string Play(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(s_maxBetSushiRoll).Concat(p_lines).ToArray());
        }

        /// <summary>A second start of the same player (the first start's lines run first), to
        /// the lobby and SushiRoll at its biggest bet, then these lines. The server holds only the
        /// first three daily and weekly quests, so its rotation deals them on any date.</summary>
        private string PlayAgain(params string[] p_lines)
        {
            string seed = m_dataDir + "-seed.json";
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            data["quests"] = new JArray(data["quests"].GroupBy(q => (string)q["quest_mode"]).SelectMany(g => g.Key == "mansion" ? g : g.Take(3)));
            File.WriteAllText(seed, data.ToString());
            using (GameServer.GameServer server = GameServer.GameServer.Start(0, seed))
            {
                File.Delete(seed);
                HostRun.Run(m_dataDir, server.BaseUrl, HostRun.ToLobby);
                return HostRun.Run(m_dataDir, server.BaseUrl, new[] { "frames 300" }.Concat(s_maxBetSushiRoll).Concat(p_lines).ToArray());
            }
        }

        /// <summary>The spin's lines, then the level-up popups' close buttons (the level's, the
        /// booster offer's of levels 3 and 4, the mystery gift's of level 5).</summary>
        internal static IEnumerable<string> Spins(int p_count)
        {
            return Enumerable.Range(0, p_count).SelectMany(i => new[] { "call SlotsHUD.OnClickSpin", "frames 600",
                "call LevelUpOverlay.OnClickClose", "call SpecialOfferOverlay.OnClickClose", "call MysteryGiftUnlockPopupOverlay.Close" });
        }

        [Fact]
        public void ASpinsExperienceRaisesTheLevelAndItsRewardIsCredited()
        {
            string output = Play("call SlotsHUD.OnClickSpin", "frames 600", "show", "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_Diamonds",
                "call LevelUpOverlay.OnClickClose", "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_Diamonds",
                "call PlayerDataManager.ForceSetExp 30000000", "call PlayerDataManager.get_Level");
            // Experience past the forced scale's last step (25,250,000) is its top level.
            Assert.Equal("100", HostRun.Value(output, "PlayerDataManager.get_Level"));
            // The tutorial left level 2; 200,000 bet: 200 experience, past level 3's 150.
            string levelUp = output.Substring(output.IndexOf("[LevelUpOverlay]"));
            Assert.Contains("m_txtLevel: 3\n  m_txtCoins: 30,000\n  m_txtDiamonds: 2", levelUp);
            Assert.Contains("m_levelText: 3", output);
            ulong[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(ulong.Parse).ToArray();
            Assert.Equal(coins[0] + 30000, coins[1]);
            int[] diamonds = HostRun.Values(output, "PlayerDataManager.get_Diamonds").Select(int.Parse).ToArray();
            Assert.Equal(diamonds[0] + 2, diamonds[1]);
        }

        [Fact]
        public void SpinsFillTheDaysSlotsChallengeWhichIsClaimedOnce()
        {
            // Seed 7 draws fifty slot spins first (50,000 chips): fifty spins at SushiRoll's first bet.
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(s_maxBetSushiRoll.Take(4)).Concat(Spins(50))
                .Concat(new[] { "call DailyChallengesOverlay.Open", "show",
                "call PlayerDataManager.get_Coins", "click Claim0", "click Claim0", "show", "call PlayerDataManager.get_Coins" }).ToArray());
            string before = output.Substring(output.IndexOf("[DailyChallengesOverlay]"));
            Assert.Contains("Mode0: SLOTS", before);
            Assert.Contains("Progress0: CLAIM\n", before);
            Assert.Contains("(button) Claim0", before);
            Assert.Contains("Progress0: CLAIMED", output.Substring(output.LastIndexOf("[DailyChallengesOverlay]")));
            ulong[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(ulong.Parse).ToArray();
            Assert.Equal(coins[0] + 50000, coins[1]);
        }
    

        [Fact]
        public void QuestsComeFromTheServersIdsSpinsFillThemAndADoneOneIsClaimedForItsBriefcase()
        {
            // A new player's quests are filled when the saved data is loaded, at the second start.
            string output = PlayAgain(Spins(11).Concat(new[] { "call TopBarHUD.OnClickQuest", "show", "call PlayerDataManager.get_Coins",
                "click QuestClaim2", "show", "call PlayerDataManager.get_Coins", "call QuestOverlay.OnClickTab 1", "show",
                "call QuestOverlay.OnClickTab 2", "frames 120", "show" }).ToArray());
            string[] boards = output.Split("[QuestOverlay]").Skip(1).ToArray();
            Assert.Contains("Title: Spin Master\n  Desc: Spin any slot machine 50 times\n  Progress: 11/50", boards[0]);
            Assert.Contains("Title: Coin Collector", boards[0]);
            Assert.Contains("Progress: CLAIM\n  Reward: BRONZE BRIEFCASE\n  (button) QuestClaim2", boards[0]);
            Assert.Contains("Progress: CLAIMED", boards[1]);
            Assert.Contains("m_coinText: 50,000", boards[1]);
            ulong[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(ulong.Parse).ToArray();
            Assert.Equal(coins[0] + 50000, coins[1]);
            Assert.Contains("Title: Marathon\n  Desc: Spin any slot machine 1,000 times\n  Progress: 11/1,000", boards[2]);
            Assert.Contains("Title: Mansion Task 2-1", boards[3]);
            Assert.Contains("Title: Mansion Task 2-3", boards[3]);
        }

        [Fact]
        public void TheProfilesRankingTitleFollowsTheServersRankingLevels()
        {
            // The server's own ranking settings, with the second title from level 3 (the tutorial left level 2).
            string seed = Path.Combine(m_dataDir + "-seed.json");
            File.WriteAllText(seed, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))
                .Replace("\"rankinglevel\": 10, \"rankingtitle\": \"Amateur\"", "\"rankinglevel\": 3, \"rankingtitle\": \"Amateur\""));
            using (GameServer.GameServer server = GameServer.GameServer.Start(0, seed))
            {
                string output = HostRun.Run(m_dataDir, server.BaseUrl, HostRun.ToLobby.Concat(new[] { "call MainMenuOverlay.OnClickProfile",
                    "frames 60", "show", "call ProfileOverlay.OnClickClose" }).Concat(s_maxBetSushiRoll).Concat(new[] { "call SlotsHUD.OnClickSpin",
                    "frames 600", "call LevelUpOverlay.OnClickClose", "call TopBarHUD.OnClickBack", "frames 200", "call TopBarHUD.OnClickBack",
                    "frames 200", "call MainMenuOverlay.OnClickProfile", "frames 60", "show" }).ToArray());
                File.Delete(seed);
                string[] profiles = output.Split("[ProfileOverlay]").Skip(1).ToArray();
                Assert.Contains("m_levelText: 2\n  m_rankingTitleText: Rookie", profiles[0]);
                Assert.Contains("m_levelText: 3\n  m_rankingTitleText: Amateur", profiles[1]);
            }
        }

        [Fact]
        public void ABriefcasesCollectibleShowsInTheCollectionsAndTheBoardsAndProfileShowThePlayersFigures()
        {
            // The quest's bronze briefcase holds one collectible (seed 7: the third watch).
            string output = PlayAgain(Spins(11).Concat(new[] { "call TopBarHUD.OnClickQuest", "click QuestClaim2", "frames 60",
                "call GachaOverlay.Close", "call QuestOverlay.OnClickClose", "call TopBarHUD.OnClickCollections", "frames 60", "show",
                "call CollectionOverlay.Close", "call TopBarHUD.OnClickBack", "frames 200", "call TopBarHUD.OnClickBack", "frames 200",
                "call TopBarHUD.OnClickLeaderboard", "frames 120", "show", "call LeaderboardsOverlay.OnClickClose",
                "call MainMenuOverlay.OnClickProfile", "frames 60", "show", "call PlayerDataManager.get_Coins" }).ToArray());
            string collections = output.Substring(output.IndexOf("[CollectionOverlay]"));
            Assert.Contains("WatchesCompleted: TIMES COMPLETED: 0\n  Watches0Count:  x0\n  Watches1Count:  x0\n  Watches2Count:  x1", collections);
            string coins = Tools.ConvertChips(ulong.Parse(HostRun.Value(output, "PlayerDataManager.get_Coins")));
            Assert.Contains("m_nameColumn: Guest1001\n  m_valueColumn: " + coins, output.Substring(output.IndexOf("[LeaderboardsOverlay]")));
            // The tutorial's three spins, two won, and these eleven, two paying more than the bet.
            Assert.Contains("m_levelText: 5\n  m_rankingTitleText: Rookie\n  m_vipLevelText: 0\n  m_coinsText: " + coins
                + "\n  m_diamondsText: 18\n  m_totalGamesText: 14\n  m_totalWinsText: 4\n  m_amountWonText: 897,640", output.Substring(output.IndexOf("[ProfileOverlay]")));
        }

        [Fact]
        public void TournamentsOpenAtLevelSixAndTheFirstCardsTournamentStartsItsSlotsWithItsPots()
        {
            // Twenty-two spins at SushiRoll's biggest bet (level 6); the back key twice leads to the lobby. Seed 7: the first card is JewelRush.
            string newPlayer = HostRun.Run(m_dataDir + "-new", m_server.BaseUrl, HostRun.ToLobby.Append("call MainMenuOverlay.OnClickTournament").Append("show").ToArray());
            Directory.Delete(m_dataDir + "-new", true);
            Assert.Contains("m_txtMessage: You have to be level 6 to unlock this feature.", newPlayer);
            string output = Play(Spins(22).Concat(new[] { "call TopBarHUD.OnClickBack",
                "frames 200", "call TopBarHUD.OnClickBack", "frames 200", "call MainMenuOverlay.OnClickTournament", "frames 200", "show",
                "click TournamentCard(Clone)", "frames 100", "show",
                // The card's theme's first tier is unlocked with diamonds (two taps), downloaded, then started.
                "call MachineSelectionOverlay.OnTapCategory 0", "call MachineSelectionOverlay.OnTapCategory 0", "frames 600",
                "call MachineSelectionOverlay.OnTapCategory 0", "frames 600", "call MachineSelectionOverlay.OnTapCategory 0", "frames 600",
                "show", "call Profile.GetOnTournament" }).ToArray());
            string[] lobby = output.Substring(output.IndexOf("[TournamentLobby]")).Split('\n');
            Assert.Equal(4, lobby.TakeWhile(l => !l.StartsWith(">")).Count(l => l.Contains("m_themeNameText:")));
            // The first card's pool over the three tiers.
            long pool = long.Parse(lobby.First(l => l.Contains("m_prizePoolText:")).Split(':')[1].Replace(",", ""));
            string machines = output.Substring(output.IndexOf("[MachineSelectionOverlay]"));
            Assert.Contains("m_potValue: " + (pool / 500).ToString("N0"), machines);
            Assert.Contains("m_potValue: " + (pool / 10).ToString("N0"), machines);
            Assert.Contains("[SlotsHUD]", output.Substring(output.LastIndexOf("> show")));
            Assert.Equal("1", HostRun.Value(output, "Profile.GetOnTournament"));
        }
    }

    /// <summary>Jobs that start in this process (a purchase the test lets the store take as paid)
    /// and go on through the host's later starts of the same player.</summary>
    public class ProgressLobbyTests : LobbyTest
    {
        [Fact]
        public void AVipMembershipPaysItsDailyCoinsOnceADayUntilItExpires()
        {
            UnityPurchasing.PaysForTest = true;
            MonoManager<IAPManager>.Instance.Purchase("com.meldazo.glamourcasinohd.vipgold");
            Pump(120);
            Assert.Equal("GOLD", PlayerPrefs.GetString("VIPtype"));
            DateTime expiry = DateTime.Parse(PlayerPrefs.GetString("VIPexpiration"));
            Assert.InRange(expiry, DateTime.Now.AddDays(7).AddMinutes(-5), DateTime.Now.AddDays(7));
            Assert.Equal("500,000", GameObject.Find("m_txtCoins").GetComponent<UnityEngine.UI.Text>().text);
            ulong coins = MonoManager<PlayerDataManager>.Instance.Coins;
            BaseCanvas<PromptVIPOverlay>.Instance.OnClickCollect();
            Pump(60);
            // The day's coins, and the gold briefcase the membership's reward opens.
            string briefcase = BaseBundledOverlay<GachaOverlay>.Instance.GetComponentsInChildren<UnityEngine.UI.Text>(true).First(t => t.name == "m_coinText").text;
            Assert.Equal(briefcase, Tools.ConvertChips(MonoManager<PlayerDataManager>.Instance.Coins - coins - 500000));
            EngineLoop.Quit();

            // The same day's next start pays nothing more (after the start's bundle banner, closed).
            string sameDay = HostRun.Run(DataDir, m_server.BaseUrl, "frames 300", "call WelcomeOverlay.Close", "frames 60", "show");
            Assert.DoesNotContain("[PromptVIPOverlay]", sameDay);

            // Once the expiry has passed, the next start ends the membership and says so.
            string prefs = Path.Combine(DataDir, "prefs.json");
            File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("\"VIPexpiration\":\"" + expiry.ToString("yyyy-MM-dd HH:mm:ss"),
                "\"VIPexpiration\":\"" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss")));
            // The welcome screens queue the notice after the bundle and (for a non-VIP) annuity banners.
            string expired = HostRun.Run(DataDir, m_server.BaseUrl, "frames 300", "call WelcomeOverlay.Close", "frames 60", "call WelcomeOverlay.Close", "frames 60", "show");
            Assert.Contains("m_txtTitle: VIP Expired\n  m_txtVIPType: GOLD VIP", expired);
        }

        [Fact]
        public void AFullCollectionIsExchangedForItsCoinsAndCountedOnce()
        {
            // The shells' five items, as five slot drops add them; the claim is the shells row's own (not the first row's).
            for (int i = 0; i < 5; i++) MonoManager<CollectiblesManager>.Instance.AddCollectible(CollectiblesType.Shells, i, 1);
            BaseCanvas<TopBarHUD>.Instance.OnClickCollections();
            Pump(60);
            ulong coins = MonoManager<PlayerDataManager>.Instance.Coins;
            UnityEngine.UI.Button claim = GameObject.Find("ShellsClaim").GetComponent<UnityEngine.UI.Button>();
            Assert.True(claim.interactable);
            claim.onClick.Invoke();
            Pump(60);
            Assert.Equal(coins + 100000, MonoManager<PlayerDataManager>.Instance.Coins);
            Assert.Equal("TIMES COMPLETED: 1", GameObject.Find("ShellsCompleted").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(" x0", GameObject.Find("Shells4Count").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(0, MonoManager<CollectiblesManager>.Instance.GetCollectionCompleted(CollectiblesType.Stones));
            Assert.False(claim.interactable);
        }
    }
}
