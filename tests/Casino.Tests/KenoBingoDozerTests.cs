/*
 * Plays keno, bingo and the coin pusher from the lobby, mostly by running the host in its own
 * process on seed 7 and reading what it prints. Each game class prefixes its script with ToLobby
 * and the steps into city 1, and reads coins from a get_Coins call made on entering the table, so
 * an expected HUD text is that value plus a change. Shown pulls every value of a named text out of
 * the printed blocks, in order. The last two classes run the host's Main in this process through
 * InProcessHostTest, so recorded analytics events and component fields can be read after the run.
 */
using System.Linq;
using UnityEngine;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Keno from the lobby, run in the host on seed 7: city 1, where the start's 10,024,940
    /// coins make the stake 100,000.</summary>
    public class KenoTests : HostTest
    {
        private string Keno(params string[] p_lines)
        {
            // The get_Coins call after entering city 1 is the first such call in the output, which
            // Coins uses as its base.
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby
                .Concat(new[] { "call MainMenuOverlay.OnClickKeno", "frames 120", "click City1", "frames 120", "call PlayerDataManager.get_Coins" })
                .Concat(p_lines).ToArray());
        }

        /// <summary>The values a text of that name showed, in order.</summary>
        private static string[] Shown(string p_output, string p_text)
        {
            // Multiline anchors match printed lines of two spaces, the text's name, a colon and
            // the value; the name is a regex, so callers can pass patterns such as History\d+.
            return Regex.Matches(p_output, "^  " + p_text + ": (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value.Trim()).ToArray();
        }

        /// <summary>The coins read on entering the table, plus that change, as the HUD shows them.</summary>
        private static string Coins(string p_output, long p_change)
        {
            // Invariant grouping matches the HUD: 10,024,940 with a change of -100,000 gives
            // 9,924,940.
            return (long.Parse(HostRun.Value(p_output, "PlayerDataManager.get_Coins")) + p_change).ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void SpotsArePickedByTapAndByLuckyPickWhichCanPickNumberOne()
        {
            // After each lucky pick, tapping tile 1 takes its pick back only if the lucky pick chose it.
            string[] luckyPicks = Enumerable.Range(0, 40).SelectMany(i => new[] { "click Clear", "click LuckyPick", "frames 330",
                "click Tile1", "call KenoController.get_spots" }).ToArray();
            // Tiles 1, 2, 40 and 80 are picked, then a second tap on 80 takes its pick back,
            // leaving three spots.
            string output = Keno(new[] { "click Tile1", "click Tile2", "click Tile40", "click Tile80", "click Tile80",
                "call KenoController.get_spots", "show" }.Concat(luckyPicks).ToArray());
            string[] spots = HostRun.Values(output, "KenoController.get_spots");
            Assert.Equal("3", spots[0]);
            Assert.Equal(new[] { "3", "2" }, Shown(output, "m_hitsText").Take(2));
            Assert.Equal(new[] { "220", "20" }, Shown(output, "m_payoutText").Take(2));
            // Over 40 lucky picks, 9 means tile 1 was among the picks and its tap removed it, 10
            // means it was not and the tap added nothing; at least one 9 shows number 1 can be
            // chosen.
            Assert.All(spots.Skip(1), s => Assert.Contains(s, new[] { "9", "10" }));
            Assert.Contains("9", spots.Skip(1));
        }

        [Fact]
        public void StakeAndRoundsStepThroughTheirTablesAndWrap()
        {
            // Up from 100,000 gives 150,000; seven downs from there reach 10,000 and one more
            // wraps to 500,000. Rounds: two ups from 1 give 5, and three downs from 5 wrap to 20.
            string output = Keno("show", "click BetUp", "show", "click BetDown", "click BetDown", "click BetDown", "click BetDown",
                "click BetDown", "click BetDown", "click BetDown", "show", "click BetDown", "show",
                "click RoundsUp", "click RoundsUp", "show", "click RoundsDown", "click RoundsDown", "click RoundsDown", "show");
            Assert.Equal(new[] { "100,000", "150,000", "10,000", "500,000", "500,000", "500,000" }, Shown(output, "m_totalBettext"));
            Assert.Equal(new[] { "1", "1", "1", "1", "5", "20" }, Shown(output, "m_NumBets"));
        }

        [Fact]
        public void RoundsChargeTheStakeEachAZeroHitRoundOnEightSpotsIsFreeAndTheTotalIsCreditedAtTheEnd()
        {
            // Seed 7's second round draws none of these eight.
            string[] picks = new[] { 1, 2, 3, 4, 5, 7, 8, 9 }.Select(i => "click Tile" + i).ToArray();
            // Six downs from 100,000 reach the 10,000 stake, and three RoundsUp steps give ten
            // rounds.
            string[] stake = Enumerable.Repeat("click BetDown", 6).Concat(Enumerable.Repeat("click RoundsUp", 3)).ToArray();
            // Twelve long waits, each followed by a show, cover the ten paid rounds and the free
            // one.
            string[] rounds = Enumerable.Range(0, 12).SelectMany(i => new[] { "frames 3600", "show" }).ToArray();
            string output = Keno(picks.Concat(stake).Concat(new[] { "click Play", "show" }).Concat(rounds).ToArray());
            // The first show after Play has one 10,000 stake taken; the last has all ten taken
            // (100,000) and the 1,700,000 total credited.
            string start = Coins(output, -10000), end = Coins(output, -100000 + 1700000);
            // Cutting at Play drops earlier shows, so index 0 is the first show of the rounds.
            output = output.Substring(output.IndexOf("> click Play"));
            string[] coins = Shown(output, "m_coinsText"), left = Shown(output, "m_NumBets"), won = Shown(output, "m_totalWinningstext");
            // The free round is the show whose total winnings text reads BONUS PLAY; it has to
            // come after at least one paid round.
            int bonus = System.Array.IndexOf(won, "BONUS PLAY");
            Assert.Equal(new[] { start, "10" }, new[] { coins[0], left[0] });
            // The free round charges nothing and leaves the paid rounds to go as they were.
            Assert.True(bonus > 0);
            // Across the free round coins and rounds left stay equal to the previous show's.
            Assert.Equal(coins[bonus - 1], coins[bonus]);
            Assert.Equal(left[bonus - 1], left[bonus]);
            Assert.Equal(end, coins.Last());
        }

        [Fact]
        public void ARoundPaysTheStakeTimesTheTableForItsHits()
        {
            // Seed 7's first round after the start draws 9, 31, 33 and 36 but not 50: four hits of five pay 150 times.
            string output = Keno("click Tile9", "click Tile31", "click Tile33", "click Tile36", "click Tile50", "click Play", "frames 4000", "show");
            // The History texts hold the round's 20 drawn numbers, all distinct.
            string[] drawn = Shown(output, @"History\d+");
            Assert.Equal(20, drawn.Distinct().Count());
            Assert.Equal(4, new[] { "9", "31", "33", "36", "50" }.Count(drawn.Contains));
            // Four hits of five pay 150 × 100,000 = 15,000,000, against the 100,000 charged for
            // the round.
            Assert.Equal(Coins(output, -100000 + 150 * 100000), Shown(output, "m_coinsText").Last());
        }
    }
}

namespace Casino.Tests
{
    /// <summary>Bingo from the lobby, run in the host: city 1, where a card costs 5,000. The balls
    /// come from BingoSet's own random source, which no seed fixes; the cards are dealt on seed 7.</summary>
    public class BingoTests : HostTest
    {
        private string Bingo(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby
                .Concat(new[] { "call MainMenuOverlay.OnClickBingo", "frames 120", "click City1", "frames 120", "call PlayerDataManager.get_Coins" })
                .Concat(p_lines).ToArray());
        }

        private static string[] Shown(string p_output, string p_text)
        {
            return Regex.Matches(p_output, "^  " + p_text + ": (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value.Trim()).ToArray();
        }

        /// <summary>The coins read on entering the table, plus that change, as the HUD shows them.</summary>
        private static string Coins(string p_output, long p_change)
        {
            return (long.Parse(HostRun.Value(p_output, "PlayerDataManager.get_Coins")) + p_change).ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Claims on card 1 after each ball, each followed by the lines its drawn cells
        /// complete and the coins.</summary>
        private static string[] Claims(int p_count)
        {
            // Each claim block reads CheckCard and the coins right after the Bingo tap, then waits
            // 120 frames for the next ball.
            return Enumerable.Range(0, p_count).SelectMany(i => new[] { "click Bingo", "call BingoCard.CheckCard",
                "call PlayerDataManager.get_Coins", "frames 120" }).ToArray();
        }

        [Fact]
        public void FourCardsAreChargedDealtAndBallsAreDrawn()
        {
            // OpenBingoGame 3 plays four cards: the ticket buttons rise 5,000 a card and 20,000 is
            // charged.
            string output = Bingo("show", "call BingoMenuOverlay.OpenBingoGame 3", "frames 1200", "show");
            Assert.Equal(new[] { "5,000", "10,000", "15,000", "20,000" }, Shown(output, @"TicketButtonTxt\d"));
            Assert.Equal(Coins(output, -20000), Shown(output, "m_coinsText").Last());
            // Cells print as Card, card number, column letter and row digit; four cards of 25 give
            // 100 cells, four of them FREE.
            Match[] cells = Regex.Matches(output, @"^  Card(\d)([BINGO])\d: (\w+)$", RegexOptions.Multiline).ToArray();
            Assert.Equal(100, cells.Length);
            Assert.Equal(4, cells.Count(c => c.Groups[3].Value == "FREE"));
            // A number's column follows from (n - 1) / 15: 47 gives 46 / 15 = 3, the G column; 1
            // to 15 gives 0, the B column.
            Assert.All(cells.Where(c => c.Groups[3].Value != "FREE"), c =>
                Assert.Equal("BINGO".IndexOf(c.Groups[2].Value), (int.Parse(c.Groups[3].Value) - 1) / 15));
            Assert.True(int.Parse(Shown(output, "m_counterText").Last()) < 33);
            Assert.Matches("^[BINGO] \\d+$", Shown(output, "m_ballText").Last());
        }

        [Fact]
        public void AClaimPaysOnlyWhenTheCardsMarkedCellsCompleteAPattern()
        {
            // The ad's auto-daub is taken first, then 36 claims are made on card 1, one after each
            // ball.
            string output = Bingo(new[] { "click AutoDaubAd", "call BingoMenuOverlay.OpenBingoGame 0", "frames 360" }.Concat(Claims(36)).ToArray());
            string[] blocks = output.Split("> click Bingo").Skip(1).ToArray();
            // Skip(1) drops the entry read, so coins[i] is the value printed right after claim i.
            string[] lines = HostRun.Values(output, "BingoCard.CheckCard"), coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Skip(1).ToArray();
            // The baseline subtracts the one card's 5,000 charge.
            ulong before = ulong.Parse(HostRun.Value(output, "PlayerDataManager.get_Coins")) - 5000;
            bool won = false;
            for (int i = 0; i < blocks.Length; i++)
            {
                // A claim was made when its block lacks the host's "no active button" reply; it
                // paid when coins rose since the previous claim.
                bool claimed = !blocks[i].Contains("no active button"), paid = ulong.Parse(coins[i]) > before;
                // Paid exactly when the claim was made, no earlier claim had paid, and CheckCard
                // reported a completed line as a non-empty value.
                Assert.Equal(claimed && !won && lines[i] != "", paid);
                // A payout is a multiple of 5,000 up to 25,000.
                if (paid) Assert.Contains(ulong.Parse(coins[i]) - before, new ulong[] { 5000, 10000, 15000, 20000, 25000 });
                won |= paid;
                before = ulong.Parse(coins[i]);
            }
            // At least one claim is made with no complete line, so the unpaid case is covered.
            Assert.Contains(Enumerable.Range(0, blocks.Length), i => !blocks[i].Contains("no active button") && lines[i] == "");
        }

        [Fact]
        public void AutoDaubComesFromTheAdNotAnUnpaidPurchaseAndARoundSpendsOne()
        {
            // The store purchase is refused and prints its error, so the count stays 0 and
            // auto-daub comes only from the ad; after one round the stored count is 4.
            string output = Bingo("call BingoMenuOverlay.BuyAutoDaub", "call PlayerDataManager.get_AutoDaub", "click AutoDaubAd", "show",
                "call BingoMenuOverlay.OpenBingoGame 0", "frames 600", "call PlayerDataManager.get_AutoDaub", "show");
            Assert.Equal(new[] { "0", "4" }, HostRun.Values(output, "PlayerDataManager.get_AutoDaub"));
            Assert.Contains("There is an error purchasing our product.", output);
            Assert.Equal("5", Shown(output, "autoDaubText").Last());
            Assert.True(int.Parse(Shown(output, "m_counterText").Last()) < 33);
        }

        [Fact]
        public void PlayAgainChargesANewRoundAndClosingStopsTheDraw()
        {
            // 7200 frames let the first round run out, its counter at 0, before PlayAgain starts a
            // charged second round.
            string output = Bingo("call BingoMenuOverlay.OpenBingoGame 0", "frames 7200", "show", "call BingoController.PlayAgain", "frames 600", "show",
                "call BingoHUD.Close", "call ConfirmationOverlay.OnClickYes", "frames 600", "show", "call BingoCard.get_name");
            string[] counter = Shown(output, "m_counterText"), coins = Shown(output, "m_coinsText");
            Assert.Equal("0", counter[0]);
            Assert.True(int.Parse(counter[1]) < 33);
            // Regex.Match takes the first printed total; PadLeft(1, '0') turns an empty capture
            // into "0".
            ulong won = ulong.Parse(Regex.Match(output, "Total Coins Won = ([\\d,]+)").Groups[1].Value.Replace(",", "").PadLeft(1, '0'));
            // The second-to-last show has both rounds' 5,000 charges taken and that win added.
            Assert.Equal(Coins(output, -10000 + (long)won), coins[coins.Length - 2]);
            // After confirming the exit the menu is back, the HUD gone and no card remains.
            string closed = output.Substring(output.IndexOf("> call ConfirmationOverlay.OnClickYes"));
            Assert.Contains("[BingoMenuOverlay]", closed);
            Assert.DoesNotContain("[BingoHUD]", closed);
            Assert.Equal("no live BingoCard", HostRun.Value(closed, "BingoCard.get_name"));
        }
    }

    /// <summary>Texts that sit in a panel (bingo's and keno's prompts and broadcasts, the shop's
    /// coin packs) show only while the game has that panel open.</summary>
    public class PanelTextsTests : HostTest
    {
        /// <summary>What each `show` after the lobby's printed.</summary>
        private string[] Shows(params string[] p_lines)
        {
            // Skip(2) drops the text before the first show and ToLobby's own show block, so each
            // element is one of the caller's shows.
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(p_lines).ToArray()).Split("> show").Skip(2).ToArray();
        }

        [Fact]
        public void PanelTextsShowOnlyWhileTheirPanelIsOpen()
        {
            // A claim with no cell daubed is false: the "nice try" broadcast, two seconds.
            string[] bingo = Shows("call MainMenuOverlay.OnClickBingo", "frames 120", "click City1", "frames 120", "call BingoMenuOverlay.OpenBingoGame 0",
                "frames 300", "click Bingo", "show", "frames 600", "show");
            // A claim with no cell daubed shows the nice-try text, gone 600 frames later.
            Assert.Equal(new[] { true, false }, bingo.Select(s => s.Contains("m_NiceTryText: No bingo on this card yet!")));
            // Keno's first round ends on the ad's offer; the end prompt opens after the ad's free round.
            string[] keno = Shows("call MainMenuOverlay.OnClickKeno", "frames 120", "click City1", "frames 120", "click Tile1", "click Play", "frames 4000", "show",
                "call AdPrompt.WatchAd", "frames 4000", "show", "call KenoController.PlayAgain", "show");
            // The end prompt is absent while the ad's offer stands, shown after the ad's free
            // round, and gone once PlayAgain starts another.
            Assert.Equal(new[] { false, true, false }, keno.Select(s => s.Contains("m_endPromptText")));
            string[] shop = Shows("call TopBarHUD.OnClickBuy", "show", "call TopBarHUD.OnClickGiftCase", "show");
            // The shop's coin-pack text shows with the shop open and is gone once the gift case is
            // opened instead.
            Assert.Equal(new[] { true, false }, shop.Select(s => s.Contains("chipsText: 500,000")));
        }
    }
}

namespace Casino.Tests
{
    /// <summary>The coin pusher from the lobby, run in the host: city 1.</summary>
    public class DozerTests : HostTest
    {
        /// <summary>
        /// Lobby to city 1 of the pusher, shared by both tests.
        /// </summary>
        private static readonly string[] s_toDozer = { "call MainMenuOverlay.OnClickDozer", "frames 120", "click City1", "frames 120" };

        [Fact]
        public void MenusOpenAndCloseAndTheInfoWindowPausesPlayUntilBack()
        {
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(s_toDozer).Concat(new[] {
                "click Info", "call GameManager.gameMode", "show", "key Escape", "call GameManager.gameMode", "show",
                "click Menu", "show", "click CoinHelp", "show", "click BackCoinHelp", "click CoinShop", "show",
                "click BackCoinShop", "click BackMenu", "show" }).ToArray());
            // Info switches the mode to ViewMenu and Escape back to Playing.
            Assert.Equal(new[] { "ViewMenu", "Playing" }, HostRun.Values(output, "GameManager.gameMode"));
            // Skip(2) as in PanelTextsTests: shows[0] is the info window, which lacks the settings
            // button until Escape.
            string[] shows = output.Split("> show").Skip(2).ToArray();
            Assert.DoesNotContain("(button) m_settingsButton", shows[0]);
            Assert.Contains("(button) m_settingsButton", shows[1]);
            Assert.Contains("(button) CoinHelp", shows[2]);
            Assert.Contains("(button) BackCoinHelp", shows[3]);
            Assert.DoesNotContain("(button) CoinShop", shows[3]);
            Assert.Contains("(button) BackCoinShop", shows[4]);
            Assert.Contains("(button) CoinShop", shows[4]);
            // Backing out of the menu leaves no back button and the play controls in view.
            Assert.DoesNotContain("(button) Back", shows[5]);
            Assert.Contains("(button) Shake", shows[5]);
        }

        [Fact]
        public void TheTablesCoinsAreSavedOnLeavingAndBackOnReopening()
        {
            // The first run lists the table's coins, leaves with Escape to the cities, and the
            // save in PlayerData2.txt must hold three coins typed 0, 0, 1.
            string first = HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(s_toDozer)
                .Concat(new[] { "call GameManager.CoinsList", "key Escape", "frames 120", "show" }).ToArray());
            Assert.Equal("TableCoin0 (DozerCoin), TableCoin1 (DozerCoin), TableCoin2 (DozerCoin)", HostRun.Value(first, "GameManager.CoinsList"));
            Assert.Contains("[CitiesOverlay]", first.Substring(first.LastIndexOf("> show")));
            string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(m_dataDir, "PlayerData2.txt"));
            Assert.Equal(new[] { "0", "0", "1" }, Regex.Matches(saved, "\"CoinType\": (\\d+)").Select(m => m.Groups[1].Value));
            Assert.Equal(new[] { "0", "0", "1" }, Regex.Matches(saved, "\"PrizeType\": (\\d+)").Select(m => m.Groups[1].Value));

            // The second start on the same folder skips ToLobby's first two lines, the age
            // overlay's close and its wait.
            string second = HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Skip(2).Concat(s_toDozer)
                .Concat(new[] { "call GameManager.CoinsList" }).ToArray());
            // Coins rebuilt from the save carry new names while count and order stay the same.
            Assert.Equal("Coin 0 (DozerCoin), Coin 1 (DozerCoin), Coin 2 (DozerCoin)", HostRun.Value(second, "GameManager.CoinsList"));
        }
    }

    /// <summary>
    /// Runs in this process so DDNA's recorded events can be counted before and after the host run.
    /// </summary>
    public class BingoExitTests : InProcessHostTest
    {
        [Fact]
        public void CancellingTheExitAfterTheRoundEndedUnderItReportsTheRoundOnceAndKeepsItsEnd()
        {
            // The exit prompt pauses the draw; a claim (a nice try) resumes it under the prompt, so
            // the round ends there.
            int before = DeltaDNA.DDNA.Instance.RecordedEvents.Count(e => e.Name == "bingoRoundPlayed");
            // The exit prompt pauses the draw; the claim made under it resumes the draw, and 7200
            // frames end the round before No is chosen.
            string output = RunHost("call MainMenuOverlay.OnClickBingo", "frames 120", "click City1", "frames 120",
                "call BingoMenuOverlay.OpenBingoGame 0", "frames 400", "call BingoHUD.Close", "click Bingo", "frames 7200",
                "call ConfirmationOverlay.OnClickNo", "frames 900", "show");
            // Exactly one more round event was recorded for the round.
            Assert.Equal(before + 1, DeltaDNA.DDNA.Instance.RecordedEvents.Count(e => e.Name == "bingoRoundPlayed"));
            // After No the round's end stays in place, shown by the ad button.
            Assert.Contains("(button) m_adBtn", output.Substring(output.IndexOf("> call ConfirmationOverlay.OnClickNo")));
        }
    }

    /// <summary>The pusher's round report and its save on pause, in-process: the report is an
    /// analytics event kept in memory, and the host has no pause.</summary>
    public class DozerRoundTests : InProcessHostTest
    {
        [Fact]
        public void ShakesAndWallsAreCountedAndTheLobbyButtonReportsTheRoundZeroesThemAndLeaves()
        {
            // Two shakes and one wall, then the lobby button, which records the round event with
            // those counts.
            string output = RunHost("call MainMenuOverlay.OnClickDozer", "frames 120", "click City1", "frames 120",
                "click Shake", "click Shake", "click Wall", "click Lobby", "call Profile.GetGameMode");
            DeltaDNA.GameEvent round = DeltaDNA.DDNA.Instance.RecordedEvents.Last(e => e.Name == "dozerRoundPlayed");
            Assert.Equal(2, round.Parameters["noOfShake"]);
            Assert.Equal(1, round.Parameters["noOfWall"]);
            // After the report both counters on DozerUI are back to zero.
            Assert.Equal(new[] { 0, 0 }, new[] { DozerUI.instance.shakeTimes, DozerUI.instance.wallTimes });
            Assert.Equal("DozerMenu", HostRun.Value(output, "Profile.GetGameMode"));
        }

        [Fact]
        public void TheTablesCoinsAreSavedWhenTheAppPauses()
        {
            // A GameManager alone on an empty world; two frames let it set up its table before
            // losing focus saves it.
            Spawn<GameManager>();
            EngineLoop.Frames(2);
            EngineLoop.SetFocus(false);
            string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(DataDir, "PlayerData2.txt"));
            // The save holds three coin entries and a count of 3, the same three coins the host
            // run's table lists.
            Assert.Equal(3, Regex.Matches(saved, "\"CoinName\"").Count);
            Assert.Contains("\"CoinsCount\": \"3\"", saved);
        }
    }
}
