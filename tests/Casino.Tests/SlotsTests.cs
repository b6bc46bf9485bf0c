using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The five-reel slots' jobs, each run from the lobby through the handlers the
    /// scene's buttons call, in the host's own process on a fixed seed.</summary>
    public class SlotsTests : HostTest
    {
        /// <summary>The lobby's slots menu, then the theme's stake level.</summary>
        private static readonly string[] s_openSushiRoll = { "call MainMenuOverlay.OnClickSlots",
            "call ThemesOverlay.OnTapTheme SushiRoll", "call MachineSelectionOverlay.OnTapCategory 0", "frames 200" };

        private string Play(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(p_lines).ToArray());
        }

        /// <summary>The bonus game seed 7 brings: SushiRoll's WasabiBlitz, over after its first ten tiles.</summary>
        private static readonly string[] s_playBonus = Enumerable.Range(0, 10)
            .Select(i => "call WasabiBlitzController.OnItemSelected m_item" + i).Append("frames 300").ToArray();

        /// <summary>Auto spins at the lowest bet, p_blocks times 600 frames, the player playing the
        /// bonus game seed 7 brings up after the first block.</summary>
        private static string[] AutoSpinBlocks(int p_blocks)
        {
            return s_openSushiRoll.Append("call SlotsHUD.OnClickAutoSpin").Concat(Enumerable.Range(1, p_blocks).SelectMany(b =>
                new[] { "frames 600" }.Concat(b == 1 ? s_playBonus : new string[0]))).ToArray();
        }

        [Fact]
        public void ThemesOpenByLevelOrStayLockedAndFavouritesAreKept()
        {
            string output = Play("call MainMenuOverlay.OnClickSlots", "call ThemesOverlay.OnTapTheme WitchForest",
                "call MachineSelectionOverlay.OnTapCategory 0", "show", "call MachineSelectionOverlay.Close",
                "call ThemesOverlay.OpenAddPrompt Fairy", "frames 150", "call ThemesOverlay.AddFavorite", "call ThemesOverlay.Close",
                "call MainMenuOverlay.OnClickFavorites", "show", "call FavoriteOverlay.OnClickFavoriteTheme Fairy",
                "call MachineSelectionOverlay.OnTapCategory 0", "frames 200", "call Profile.GetTheme", "show");
            // WitchForest needs level 6; a new player's 5 diamonds do not buy its 10-diamond stake.
            Assert.Contains("m_popupText: Not enough diamonds", output);
            Assert.Contains("UNLOCKS\nAT LEVEL 6", output);
            string favourites = output.Substring(output.IndexOf("[FavoriteOverlay]"));
            Assert.Contains("(button) Fairy", favourites.Substring(0, favourites.IndexOf("> call")));
            Assert.Equal("Fairy", HostRun.Value(output, "Profile.GetTheme"));
            Assert.Contains("m_linesLabel: 15", output);
        }

        [Fact]
        public void ASpinTakesTheBetAndPaysTheShownWin()
        {
            string output = Play(s_openSushiRoll.Concat(new[] { "call PlayerDataManager.get_Coins", "call SlotsHUD.OnClickSpin",
                "frames 600", "show", "call PlayerDataManager.get_Coins" }).ToArray());
            ulong[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(ulong.Parse).ToArray();
            string hud = output.Substring(output.LastIndexOf("[SlotsHUD]"));
            Assert.Contains("m_totalBetLabel: 1,000", hud);
            ulong win = ulong.Parse(hud.Split('\n').First(l => l.Contains("m_totalWinLabel:")).Split(':')[1].Replace(",", ""));
            Assert.True(win > 0);
            Assert.Equal(coins[0] - 1000 + win, coins[1]);
        }
            [Fact]
        public void AutoSpinRunsUntilStoppedOrOutOfCoins()
        {
            string first = Play(s_openSushiRoll.Concat(new[] { "call PlayerDataManager.get_Coins", "call SlotsHUD.OnClickAutoSpin", "frames 1800",
                "call SlotsHUD.OnClickStop", "frames 600", "call PlayerDataManager.get_Coins", "frames 1200", "call PlayerDataManager.get_Coins" }).ToArray());
            ulong[] coins = HostRun.Values(first, "PlayerDataManager.get_Coins").Select(ulong.Parse).ToArray();
            // Several spins of 1,000 ran, none after the stop.
            Assert.NotEqual(coins[0], coins[1]);
            Assert.Equal(coins[1], coins[2]);

            // A new player (10,044,940 coins after the tutorial and level 2's reward) with 150,000 left (spent as any coin purchase
            // spends them) raising the bet to 200,000.
            string second = HostRun.Run(System.IO.Path.Combine(m_dataDir, "poor"), m_server.BaseUrl, HostRun.ToLobby.Concat(new[] {
                "call PlayerDataManager.DeductPlayerCoins 9894940 Slots" }).Concat(s_openSushiRoll).Concat(Enumerable.Repeat(
                "call SlotsHUD.OnClickAddBet", 9)).Concat(new[] { "call SlotsHUD.OnClickAutoSpin", "frames 300", "show" }).ToArray());
            Assert.Contains("m_totalBetLabel: 200,000", second);
            Assert.Contains("[GetGoldOverlay]", second);
            Assert.Contains("(button) m_autoSpinButton", second.Substring(second.LastIndexOf("[SlotsHUD]")));
            Assert.Contains("m_coinsText: 150,000", second);
        }
            [Fact]
        public void ThreeBonusSymbolsOpenTheThemesBonusGameAndItsWinIsCreditedOnce()
        {
            // On seed 7 the first block's last spin shows three bonus symbols.
            string output = Play(AutoSpinBlocks(0).Concat(new[] { "frames 600", "show", "call SlotsHUD.OnClickStop",
                "call PlayerDataManager.get_Coins" }).Concat(s_playBonus).Concat(new[] { "show", "call PlayerDataManager.get_Coins" }).ToArray());
            Assert.Contains("[level9_minigame]", output);
            ulong[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(ulong.Parse).ToArray();
            string result = output.Substring(output.LastIndexOf("[ResultOverlay]"));
            ulong bonus = ulong.Parse(result.Split("You've won ")[1].Split(' ')[0].Replace(",", ""));
            Assert.True(bonus > 0);
            Assert.Equal(coins[0] + bonus, coins[1]);
        }

        [Fact]
        public void ThreeScattersAwardFreeSpinsThatCostNothing()
        {
            // On seed 7 three scatters land in the fifteenth block; the overlay's animation end credits the spins.
            string output = Play(AutoSpinBlocks(15).Concat(new[] { "call SlotsHUD.OnClickStop", "show", "call PlayerDataManager.get_Coins",
                "call AdditionalSpinOverlay.OnAnimationEnded", "call SlotsGameController.get_FreeSpinCounter", "frames 100",
                "call PlayerDataManager.get_Coins", "frames 600", "call PlayerDataManager.get_Coins",
                "call SlotsGameController.get_FreeSpinCounter", "frames 600", "call PlayerDataManager.get_Coins" }).ToArray());
            Assert.Contains("[AdditionalSpinOverlay]", output);
            Assert.Equal(new[] { "5", "0" }, HostRun.Values(output, "SlotsGameController.get_FreeSpinCounter"));
            ulong[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(ulong.Parse).ToArray();
            for (int i = 1; i < coins.Length; i++) Assert.True(coins[i] >= coins[i - 1]);
            Assert.True(coins[3] > coins[0]);
        }
            [Fact]
        public void ThePaytablesPagesShowThePayoutsTheBonusAndTheLinesAndHideUnpaidRows()
        {
            string output = Play(s_openSushiRoll.Concat(new[] { "show", "call SlotsHUD.OnClickPaytable", "show",
                "call SlotsPaytable.OnRightClick", "show", "call SlotsPaytable.OnRightClick", "show" }).ToArray());
            string before = output.Substring(output.IndexOf("[SlotsHUD]"));
            Assert.DoesNotContain("m_payoutDiamondTexts0", before.Substring(0, before.IndexOf("> call SlotsHUD.OnClickPaytable")));
            string[] pages = output.Split("> call SlotsPaytable.OnRightClick");
            string table = pages[0].Substring(pages[0].LastIndexOf("[SlotsHUD]"));
            // SushiRoll's machine (SlotsData/Machine6): Diamond pays 800, 250, 50 and 5 for five to two; two A pay nothing.
            Assert.Contains("m_payoutDiamondTexts0: 800\n  m_payoutDiamondTexts1: 250\n  m_payoutDiamondTexts2: 50\n  m_payoutDiamondTexts3: 5", table);
            Assert.Contains("m_payoutATexts2: 10", table);
            Assert.Contains("m_payoutLemonTexts0: 250\n  m_payoutLemonTexts1: 100\n  m_payoutLemonTexts2: 15\n  m_payoutLemonTexts3: 2", table);
            Assert.DoesNotContain("m_payoutATexts3", table);
            // Each page shows its own rows: the payouts, then the bonus game, then the paylines (no texts).
            Assert.DoesNotContain("m_bonusText", table);
            Assert.Contains("m_bonusText: Get 3 or more bonus symbols to play Wasabi Blitz!", pages[1]);
            Assert.DoesNotContain("m_payoutDiamondTexts", pages[1] + pages[2]);
            Assert.DoesNotContain("m_bonusText", pages[2]);
        }
            [Fact]
        public void TheTutorialsSpinsAreSpinsOfTheFirstThemesMachine()
        {
            // The start's lines with a look during and after each tutorial spin.
            var lines = HostRun.ToLobby.SelectMany(l => l == "frames 900"
                ? new[] { "frames 300", "show", "frames 600", "show", "call PlayerDataManager.get_Experience" } : new[] { l });
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, lines.Append("call PlayerDataManager.get_TutorialDone").ToArray());
            string[] looks = output.Split("> call SlotsHUD.OnClickSpin").Skip(1).ToArray();
            Assert.Equal(3, looks.Length);
            // Screen 2's fixed reels pay nothing: the bet is taken and the tutorial moves on to screen 3.
            Assert.Contains("m_coinsText: 9,999,000", looks[0]);
            Assert.Contains("m_txtDialog: You won! A line pays", looks[0]);
            Assert.Contains("m_linesLabel: 50", looks[0]);
            // Screen 5's wilds pay 22,640 on the 1,000 bet: a big win.
            Assert.Contains("m_totalWinLabel: 22,640", looks[1]);
            Assert.Contains("[BigWinOverlay]", looks[1]);
            Assert.Contains("m_txtDialog: Nice win!", looks[1]);
            // Each tutorial spin gives 20 experience; the third's 60 reach level 2.
            Assert.Equal(new[] { "20", "40" }, HostRun.Values(output, "PlayerDataManager.get_Experience").Take(2));
            Assert.Contains("[LevelUpOverlay]", looks[2]);
            Assert.Contains("m_coinsText: 10,024,940", looks[2]);
            Assert.Contains("[MainMenuOverlay]", output.Substring(output.LastIndexOf("> show")));
            Assert.DoesNotContain("[SlotsHUD]", output.Substring(output.LastIndexOf("> show")));
            Assert.Equal("True", HostRun.Value(output, "PlayerDataManager.get_TutorialDone"));
        }
            [Fact]
        public void TheServersJackpotPoolsShowAndTheCumulativeMeterPaysItsPot()
        {
            Func<int, string[]> blocks = n => Enumerable.Repeat("frames 600", n).ToArray();
            string[] levelUp = { "call LevelUpOverlay.OnClickClose" };
            // Seed 7: SushiRoll at the highest Beginner bet reaches level 4 (WildWest's) in four blocks, its bonus game on the way.
            var lines = s_openSushiRoll.Concat(new[] { "call SlotsHUD.OnClickMaxBet", "call SlotsHUD.OnClickAutoSpin" })
                .Concat(blocks(1)).Concat(levelUp).Concat(blocks(1)).Append("call SpecialOfferOverlay.OnClickClose").Concat(blocks(1))
                .Concat(Enumerable.Range(0, 11).Select(i => "call WasabiBlitzController.OnItemSelected m_item" + i)).Append("frames 300")
                .Concat(blocks(1)).Concat(levelUp).Append("call SlotsHUD.OnClickStop").Concat(blocks(1))
                .Concat(new[] { "call SpecialOfferOverlay.OnClickClose", "frames 300", "call TopBarHUD.OnClickBack", "frames 120", "show",
                    "call ThemesOverlay.OnTapTheme WildWest", "frames 120", "call ThemesOverlay.OnTapTheme WildWest",
                    "call MachineSelectionOverlay.OnTapCategory 0", "frames 200", "call SlotsHUD.OnClickMaxBet", "call SlotsHUD.OnClickAutoSpin" })
                // WildWest's meter fills with the K symbols collected; the level-ups and the level-5 gift wait for the player.
                .Concat(blocks(2)).Concat(levelUp).Concat(blocks(1)).Append("call MysteryGiftUnlockPopupOverlay.Close").Concat(blocks(6))
                .Concat(levelUp).Concat(blocks(7)).Concat(levelUp).Concat(blocks(10)).Concat(levelUp).Concat(blocks(7)).Append("show")
                .Concat(blocks(1)).Append("show");
            string output = Play(lines.ToArray());
            string menu = output.Substring(output.IndexOf("> call TopBarHUD.OnClickBack"));
            menu = menu.Substring(0, menu.IndexOf("> call ThemesOverlay.OnTapTheme WildWest"));
            // PirateQuest's, JewelRush's and SugarLand's Mega pools at Beginner, as the server's seed holds them.
            Assert.Equal(3, menu.Split("m_jackpotText: 10,000,000").Length - 1);
            string before = output.Substring(output.LastIndexOf("> show", output.LastIndexOf("> show") - 1));
            Assert.Contains("[CumulativeOverlay]\n  m_rewardText: 544,000", before);
            string after = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("m_titleText: GOAL REACHED", after);
            Assert.Contains("You've won 552,000 Coins", after); // the pot with the paying spin's own 8,000 share
            Assert.Contains("[CumulativeOverlay]\n  m_rewardText: 8,000", after);
        }
    }

    /// <summary>A jackpot line of the five-reel machine, played in this process so the landed reels can
    /// be set (five Mega on a payline are about one spin in a million).</summary>
    public class SlotsJackpotTests : InProcessMachineTest
    {
        [Fact]
        public void FiveMegaOnALinePayThePoolAndTheServerNamesTheWinner()
        {
            SlotsWheelSpin[] reels = OpenMachine("PirateQuest");

            // The reels as SpinWheelSequence leaves them (row cells 2 to 4, read from cell 3): five Mega
            // across the middle, the rows above and below matching nothing.
            SlotsGameController controller = MonoManager<SlotsGameController>.Instance;
            SlotSymbol[,] rows = { { SlotSymbol.A, SlotSymbol.K, SlotSymbol.Q, SlotSymbol.J, SlotSymbol.Ten },
                { SlotSymbol.Mega, SlotSymbol.Mega, SlotSymbol.Mega, SlotSymbol.Mega, SlotSymbol.Mega },
                { SlotSymbol.Apple, SlotSymbol.Lemon, SlotSymbol.Star, SlotSymbol.Seven, SlotSymbol.Diamond } };
            for (int reel = 0; reel < 5; reel++)
                for (int row = 0; row < 3; row++) reels[reel].ReelWheel.m_cells[2 + row].SetSymbol(rows[row, reel]);
            PlayerDataManager player = MonoManager<PlayerDataManager>.Instance;
            ProgressiveJackpotManager jackpots = MonoManager<ProgressiveJackpotManager>.Instance;
            long pool = jackpots.GetJackpotSlotsDataPrize(Themes.PirateQuest, BettingTier.Beginner, PrizeType.Mega).CurrentPrize;
            long betValue = (long)BaseCanvas<SlotsHUD>.Instance.BetValue;
            ulong before = player.Coins;
            typeof(SlotsGameController).GetMethod("CheckIfWon", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, new object[] { new[] { 3, 3, 3, 3, 3 } });
            controller.StartCoroutine("ShowResultSequence");
            Assert.True(EngineLoop.RunUntil(() => BaseBundledOverlay<MegaJackpotOverlay>.Exist() != null && BaseBundledOverlay<MegaJackpotOverlay>.Exist().isActiveAndEnabled, 900));

            Assert.Equal(10000000, pool);
            Assert.Equal(before + (ulong)(pool / betValue * betValue), player.Coins);
            // The machine's jackpot board names this player as the Mega's winner.
            Assert.Equal(player.PlayerName, ((UnityEngine.UI.Text)typeof(ProgressiveOverlay).GetField("m_megaWinnerText", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(BaseBundledOverlay<ProgressiveOverlay>.Exist())).text);
            // The pool reported won: the next load names the player and the pool starts again from its seeded prize.
            jackpots.LoadSlotsJackpot(Themes.PirateQuest);
            Assert.True(EngineLoop.RunUntil(() => jackpots.GetJackpotSlotsDataPrize(Themes.PirateQuest, BettingTier.Beginner, PrizeType.Mega).WinnerName == player.PlayerName, 600));
            Assert.Equal(10000000, jackpots.GetJackpotSlotsDataPrize(Themes.PirateQuest, BettingTier.Beginner, PrizeType.Mega).CurrentPrize);
        }
    }

    /// <summary>A five-reel machine opened in this process, so what its reels hold can be read or set.</summary>
    public abstract class InProcessMachineTest : InProcessHostTest
    {
        /// <summary>The theme's Beginner machine from the lobby (the first tap downloads the theme); its five reels.</summary>
        protected SlotsWheelSpin[] OpenMachine(string p_theme)
        {
            RunHost("call MainMenuOverlay.OnClickSlots", "call ThemesOverlay.OnTapTheme " + p_theme, "frames 120",
                "call ThemesOverlay.OnTapTheme " + p_theme, "call MachineSelectionOverlay.OnTapCategory 0", "frames 200");
            return Enumerable.Range(1, 5).Select(reel => (SlotsWheelSpin)typeof(SlotsGameController).GetField("m_spinWheel" + reel,
                BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MonoManager<SlotsGameController>.Instance)).ToArray();
        }
    }

    /// <summary>The five-reel machine's reels, in this process.</summary>
    public class InProcessSlotsTests : InProcessMachineTest
    {
        [Fact]
        public void AStuckWildStaysOnItsOwnCellThroughTheFreeSpins()
        {
            SlotsCell[] cells = OpenMachine("BeachParty").SelectMany(reel => reel.ReelWheel.m_cells.Skip(2).Take(3)).ToArray();
            // A wild lands on reel 2's middle row and sticks (BeachParty is a sticky-wild theme); the other cells land A.
            cells[4].SetSymbol(SlotSymbol.Wild);
            foreach (SlotsCell cell in cells.Where(c => c != cells[4])) cell.SetSymbol(SlotSymbol.A);
            Assert.Equal(new[] { cells[4] }, cells.Where(c => c.Symbol == SlotSymbol.Wild));
            // The first visit's free spins keep it on that cell; the others show what the strips draw.
            BaseBundledOverlay<FreeSpinConfirmOverlay>.Instance.OnSpin();
            EngineLoop.Frames(1200);
            Assert.Equal(SlotSymbol.Wild, cells[4].Symbol);
            Assert.Contains(cells, c => c.Symbol != SlotSymbol.Wild);
        }

        [Fact]
        public void AReelThatReachesItsStripsEndGoesOnFromItsStart()
        {
            SlotsWheelSpin reel = OpenMachine("SushiRoll")[0];
            SlotSymbol[] strip = MonoManager<SlotsGameController>.Instance.m_dataHolder.m_mainSymbolStrip[0].Table;
            // A draw of the strip's last position for the top row (the spin's first draw).
            int seed = Enumerable.Range(0, 1000).First(s => { UnityEngine.Random.InitState(s); return UnityEngine.Random.Range(0, strip.Length) == strip.Length - 1; });
            UnityEngine.Random.InitState(seed);
            reel.RandomizeSymbols();
            Assert.Equal(new[] { strip[strip.Length - 1], strip[0], strip[1] }, reel.ReelWheel.m_cells.Skip(2).Take(3).Select(c => c.Symbol));
            Assert.False(reel.HasWild);
            // A draw that lands a wild in the rows: the reel has it (SushiRoll's converter reads it on the middle reel).
            int wild = Array.IndexOf(strip, SlotSymbol.Wild);
            seed = Enumerable.Range(0, 1000).First(s => { UnityEngine.Random.InitState(s); return UnityEngine.Random.Range(0, strip.Length) == wild; });
            UnityEngine.Random.InitState(seed);
            reel.RandomizeSymbols();
            Assert.True(reel.HasWild);
        }

        [Fact]
        public void FairyClashAndDetectiveStakeScreensReadTheirThemesPools()
        {
            // Their stake screens treat them as jackpot themes and read their Mega pools while open (a first tap may download).
            RunHost(new[] { "Fairy", "Clash", "Detective" }.SelectMany(theme => new[] { "call ThemesOverlay.OnTapTheme " + theme, "frames 120",
                "call ThemesOverlay.OnTapTheme " + theme, "frames 120", "call MachineSelectionOverlay.Close" }).SkipLast(1).Prepend("call MainMenuOverlay.OnClickSlots").ToArray());
            Assert.Empty(EngineLoop.Exceptions);
            var indicators = (ProgressiveJackpotIndicator[])typeof(MachineSelectionOverlay).GetField("m_jackpotIndicator", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(BaseCanvas<MachineSelectionOverlay>.Instance);
            FieldInfo text = typeof(ProgressiveJackpotIndicator).GetField("m_jackpotText", BindingFlags.Instance | BindingFlags.NonPublic);
            // The server's seeded Beginner Mega pool (the indicators stay hidden: MachineSelectionOverlay.Init hides them).
            Assert.All(indicators, i => Assert.Equal("Detective 10,000,000", i.m_theme + " " + ((UnityEngine.UI.Text)text.GetValue(i)).text));
        }
    }
}
