/*
 * Drives the roulette and craps tables through scripted host runs: each test builds command lines
 * (handler calls, clicks, touches, frame waits and shows), appends them to the lobby lines and
 * asserts on values or overlay text read back from the output. Chip and CrapsChip expand one bet
 * into its two lines, s_roll is one throw, and Changes turns successive coin readings into
 * differences. RouletteLayoutTests spawns a controller and checks its bet points by reflection.
 * RouletteGoldOfferTests runs the host in this process so the HUD object can be inspected after
 * the lines finish.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The roulette and craps tables entered from the lobby through a city, run in the host on
    /// seed 7 (craps on s_crapsSeed): a chip is a chip button's call and a finger's touch on the table's spot.</summary>
    public class RouletteCrapsTests : HostTest
    {
        /// <summary>
        /// Runs the lines after HostRun.ToLobby against the shared server and data directory, on
        /// the default seed.
        /// </summary>
        private string Run(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(p_lines).ToArray());
        }

        /// <summary>A seed whose first throws after the start's tutorial spins are 8, 7, 12, 9, 4.</summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> s_crapsSeed = new() { ["CASINO_RANDOM_SEED"] = "112803" };

        /// <summary>
        /// Same as Run but passes s_crapsSeed, so the throws follow the sequence described on that
        /// field.
        /// </summary>
        private string RunCraps(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, s_crapsSeed, HostRun.ToLobby.Concat(p_lines).ToArray());
        }

        /// <summary>
        /// Selects chip p_index on the roulette HUD, then touches the named spot to place it.
        /// </summary>
        private static string[] Chip(int p_index, string p_spot)
        {
            return new[] { "call RouletteHUD.OnClickChip " + p_index, "touch " + p_spot };
        }

        /// <summary>
        /// Always chip 0, which the City1 tests read as 10,000 per chip.
        /// </summary>
        private static string[] CrapsChip(string p_spot)
        {
            return new[] { "call CrapsHUD.OnClickChip 0", "touch " + p_spot };
        }

        /// <summary>How the coins read by each `call PlayerDataManager.get_Coins` changed from the one before.</summary>
        private static long[] Changes(string p_output)
        {
            long[] coins = HostRun.Values(p_output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            // Pairs each reading with the one before it: readings 100 and 470 give { 370 }. N
            // readings give N-1 changes, so zero or one reading gives an empty array.
            return coins.Skip(1).Select((c, i) => c - coins[i]).ToArray();
        }

        /// <summary>
        /// One throw: a touch on SwipeArea, then 120 frames before the next line runs.
        /// </summary>
        private static readonly string[] s_roll = { "touch SwipeArea -2 0", "frames 120" };

        [Fact]
        public void CityLockedBelowItsLevelStaysClosedAndTheChosenCitySetsTheStakes()
        {
            // Each city is clicked twice; City2 must leave the cities overlay open while City1
            // enters the table.
            string output = Run("call MainMenuOverlay.OnClickRoulette", "click City2", "click City2", "show", "click City1", "click City1",
                "call Profile.GetLocation", "show");
            // Splits the output into what happened before and after entering City1.
            int entered = output.IndexOf("> click City1");
            Assert.Contains("[CitiesOverlay]", output.Substring(0, entered));
            Assert.DoesNotContain("[RouletteHUD]", output.Substring(0, entered));
            Assert.Equal("Singapore", HostRun.Value(output, "Profile.GetLocation"));
            // City1 (Singapore) sets chip 0 to 10,000 and chip 3 to 100,000.
            Assert.Contains("m_chipTexts0: 10,000", output.Substring(entered));
            Assert.Contains("m_chipTexts3: 100,000", output.Substring(entered));
        }

        [Fact]
        public void TheBestCityTheCoinsCoverIsCentredAndOpensAtTheFirstClick()
        {
            // 500,000 coins cover Paris (city 0) alone.
            string output = Run("call PlayerDataManager.DeductPlayerCoins 9500000 bet", "call MainMenuOverlay.OnClickRoulette", "frames 120",
                "click City0", "frames 120", "call Profile.GetLocation", "show");
            Assert.Equal("Paris", HostRun.Value(output, "Profile.GetLocation"));
            Assert.Contains("[RouletteHUD]", output.Substring(output.IndexOf("> click City0")));
        }

        [Fact]
        public void RouletteChipsStopAtTheTableMaximumAndATouchTakesTheLastBack()
        {
            // Chip 3 is 100,000: two on Straight17 and three on Black reach 500,000, so the 10,000
            // chip on Red is refused.
            string output = Run(new[] { "call MainMenuOverlay.OnClickRoulette", "click City1" }
                .Concat(Chip(3, "Straight17")).Concat(Chip(3, "Straight17")).Concat(Chip(3, "Black")).Concat(Chip(3, "Black"))
                .Concat(Chip(3, "Black")).Concat(Chip(0, "Red"))
                .Concat(new[] { "call RouletteHUD.get_TotalBet", "touch Black", "call RouletteHUD.get_TotalBet" }).ToArray());
            // 500,000 before the touch; the touch on Black takes one 100,000 chip back, leaving
            // 400,000.
            Assert.Equal(new[] { "500000", "400000" }, HostRun.Values(output, "RouletteHUD.get_TotalBet"));
        }

        [Fact]
        public void RouletteSpinPaysTheSpotsCoveringTheResult()
        {
            // Chip 0 is 10,000 on Straight27 and chip 1 is 20,000 on Red; StopSpin ends the wheel
            // at 27 on seed 7.
            string output = Run(new[] { "call MainMenuOverlay.OnClickRoulette", "click City1" }
                .Concat(Chip(0, "Straight27")).Concat(Chip(1, "Red"))
                .Concat(new[] { "call PlayerDataManager.get_Coins", "call RouletteHUD.OnClickSpin", "call RouletteGameController.StopSpin",
                    "call PlayerDataManager.get_Coins", "show" }).ToArray());
            // 27 red: 10,000 straight up pays 35 to 1 and 20,000 on red 1 to 1, stakes back; 30,000 staked.
            Assert.Equal(new long[] { 370000 }, Changes(output));
            // 10,000 × 36 plus 20,000 × 2 returns 400,000, the message shown; less the 30,000
            // staked that is the 370,000 change.
            Assert.Contains("m_resultText: 27", output);
            Assert.Contains("m_valueText: 27", output);
            Assert.Contains("m_messageText: 400,000", output);
        }

        [Fact]
        public void RouletteRebetRepeatsTheLastRoundAndClearEmptiesTheTable()
        {
            // 10,000 on Straight36 plus 20,000 on Red make 30,000 before the spin.
            string output = Run(new[] { "call MainMenuOverlay.OnClickRoulette", "click City1" }
                .Concat(Chip(0, "Straight36")).Concat(Chip(1, "Red"))
                .Concat(new[] { "call RouletteHUD.OnClickSpin", "call RouletteGameController.StopSpin", "call RouletteHUD.get_TotalBet",
                    "call RouletteHUD.OnClickRebetClear", "call RouletteHUD.get_TotalBet", "call RouletteHUD.OnClickRebetClear",
                    "call RouletteHUD.get_TotalBet" }).ToArray());
            // The spin leaves the table at 0; the first RebetClear restores the last round's
            // 30,000 and the second clears it again.
            Assert.Equal(new[] { "0", "30000", "0" }, HostRun.Values(output, "RouletteHUD.get_TotalBet"));
        }

        [Fact]
        public void CrapsTakesLineBetsOnTheComeOutComeBetsOnAPointAndOddsOnlyOnItsComePoint()
        {
            // The seed rolls 8 (point), 7 (seven out), 12, 9 (point), 4 (the come bet moves to its point).
            string output = RunCraps(new[] { "call MainMenuOverlay.OnClickCraps", "click City1" }
                .Concat(CrapsChip("Come")).Concat(CrapsChip("PassLine")).Concat(new[] { "call CrapsHUD.get_TotalBet" }).Concat(s_roll)
                .Concat(CrapsChip("PassLine")).Concat(CrapsChip("Come")).Concat(CrapsChip("ComeOdds8"))
                .Concat(new[] { "call CrapsHUD.get_TotalBet" }).Concat(s_roll)
                .Concat(CrapsChip("PassLine")).Concat(s_roll).Concat(CrapsChip("PassLine")).Concat(s_roll)
                .Concat(CrapsChip("Come")).Concat(s_roll).Concat(CrapsChip("ComeOdds4")).Concat(CrapsChip("ComeOdds5"))
                .Concat(new[] { "call CrapsHUD.get_TotalBet" }).ToArray());
            // Come-out: only the pass line is taken, 10,000. After the 8: the come bet is added
            // but odds on a come bet with no point yet are not, 20,000. After 7, 12 and 9, the
            // come bet moves to 4, so only ComeOdds4 is taken, 30,000.
            Assert.Equal(new[] { "10000", "20000", "30000" }, HostRun.Values(output, "CrapsHUD.get_TotalBet"));
        }

        [Fact]
        public void CrapsRollSettlesEveryBetByTheRule()
        {
            string output = RunCraps(new[] { "call MainMenuOverlay.OnClickCraps", "click City1", "call PlayerDataManager.get_Coins" }
                .Concat(CrapsChip("PassLine")).Concat(CrapsChip("Place8")).Concat(s_roll)
                .Concat(new[] { "show", "call PlayerDataManager.get_Coins" }).Concat(s_roll)
                .Concat(new[] { "call PlayerDataManager.get_Coins" }).ToArray());
            // 8 pays the place bet 7 to 6 and makes the point; 7 then loses the pass line.
            Assert.Contains("m_messageText: 11,666", output);
            // 10,000 on the place 8 at 7 to 6 is 11,666.67, credited as 11,666; the following 7
            // loses the 10,000 pass line.
            Assert.Equal(new long[] { 11666, -10000 }, Changes(output));
        }

        [Fact]
        public void CrapsOneRollBetsPayTheirOddsOnTwelve()
        {
            // The seed's third roll is 12: field 3 x, twelve 30 to 1, any craps 7 to 1, C and E 3.5 to 1,
            // don't pass 1 to 1; the seven loses; the twelve's popup opens.
            string output = RunCraps(new[] { "call MainMenuOverlay.OnClickCraps", "click City1", "call PlayerDataManager.get_Coins" }.Concat(CrapsChip("PassLine")).Concat(s_roll).Concat(s_roll)
                .Concat(new[] { "call PlayerDataManager.get_Coins" }).Concat(CrapsChip("Field")).Concat(CrapsChip("AnyCraps"))
                .Concat(CrapsChip("Craps12")).Concat(CrapsChip("CrapsEleven")).Concat(CrapsChip("Seven")).Concat(CrapsChip("DontPass"))
                .Concat(new[] { "touch SwipeArea -2 0", "frames 62", "show", "call PlayerDataManager.get_Coins" }).ToArray());
            // The 7 after point 8 loses the pass line, -10,000. The 12 then pays field 30,000,
            // twelve 300,000, any craps 70,000, C and E 35,000 and don't pass 10,000, minus the
            // lost 10,000 seven bet: 435,000.
            Assert.Equal(new long[] { -10000, 435000 }, Changes(output));
            Assert.Contains("[TwelveOverlay]", output);
        }

        [Fact]
        public void CrapsRebetPlacesTheLastRollsChipsAgain()
        {
            string output = RunCraps(new[] { "call MainMenuOverlay.OnClickCraps", "click City1" }
                .Concat(CrapsChip("PassLine")).Concat(CrapsChip("Place8")).Concat(s_roll).Concat(s_roll)
                .Concat(new[] { "call CrapsHUD.get_TotalBet", "call CrapsGameController.Rebet", "call CrapsHUD.get_TotalBet" }).ToArray());
            // After the 8 and the 7 the table reads 0; Rebet brings back 10,000, one chip's worth.
            Assert.Equal(new[] { "0", "10000" }, HostRun.Values(output, "CrapsHUD.get_TotalBet"));
        }
    }

    /// <summary>The American layout the table's prefab data holds.</summary>
    public class RouletteLayoutTests : EngineTest
    {
        [Fact]
        public void EverySpotPaysByHowManyOfThe38PocketsItCovers()
        {
            // Reads the controller's private m_betPoints transform, the parent of every bet spot.
            Transform spots = (Transform)typeof(RouletteGameController).GetField("m_betPoints", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(Spawn<RouletteGameController>());
            RouletteBetPoint[] points = spots.GetComponentsInChildren<RouletteBetPoint>(true);
            // Indexed by RateType: A pays 35 to 1, the last three 1 to 1.
            int[] expected = { 35, 17, 11, 8, 6, 5, 2, 1, 1 };
            foreach (RouletteBetPoint point in points)
            {
                Assert.Equal((ulong)expected[(int)point.m_rateType], point.Rate);
                Assert.Equal("BetPoint", point.tag);
            }
            // Spot counts per rate type, in RateType order: 38 single numbers, 62 of the second
            // kind, and so on.
            var kinds = points.GroupBy(p => p.m_rateType).ToDictionary(g => g.Key, g => g.Count());
            Assert.Equal(new[] { 38, 62, 15, 22, 1, 11, 6, 4, 2 }, Enumerable.Range(0, 9).Select(k => kinds[(RouletteBetPoint.RateType)k]));
            // The single-number spots cover pockets 0 to 37 once each.
            Assert.Equal(Enumerable.Range(0, 38), points.Where(p => p.m_rateType == RouletteBetPoint.RateType.RATE_TYPE_A).Select(p => p.m_betNumbers[0]).OrderBy(n => n));
            // Each pocket is covered by the even-money spots of its colour, parity and half once each (none for 0 and 00).
            foreach (int pocket in Enumerable.Range(0, 38))
                Assert.Equal(pocket == 0 || pocket == 37 ? 0 : 3, points.Count(p => p.Rate == 1 && p.m_betNumbers.Contains(pocket)));
        }
    }
    /// <summary>
    /// Runs the host in this test's process, so the live RouletteHUD can be read after the lines
    /// finish.
    /// </summary>
    public class RouletteGoldOfferTests : InProcessHostTest
    {
        [Fact]
        public void AChipTheCoinsDoNotCoverOpensTheGoldOfferAndLeavesTheChipsUsable()
        {
            // 5,000 coins are below chip 0's 10,000 in City1, so the touch on Red opens the gold
            // offer, which is then closed.
            RunHost("call MainMenuOverlay.OnClickRoulette", "click City1", "call PlayerDataManager.ForceSetCoins 5000",
                "call RouletteHUD.OnClickChip 0", "touch Red", "call GetGoldOverlay.Close");
            // Reads the HUD's private m_inputGroup, the group that decides whether its chips
            // accept input.
            var group = (CanvasGroup)typeof(RouletteHUD).GetField("m_inputGroup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(BaseBundledOverlay<RouletteHUD>.Exist());
            // Closing the offer must leave the chips usable.
            Assert.True(group.interactable);
        }
    }
}
