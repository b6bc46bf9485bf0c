using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The roulette and craps tables entered from the lobby through a city, run in the host on
    /// seed 7: a chip is a chip button's call and a finger's touch on the table's spot.</summary>
    public class RouletteCrapsTests : HostTest
    {
        private string Run(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(p_lines).ToArray());
        }

        private static string[] Chip(int p_index, string p_spot)
        {
            return new[] { "call RouletteHUD.OnClickChip " + p_index, "touch " + p_spot };
        }

        private static string[] CrapsChip(string p_spot)
        {
            return new[] { "call CrapsHUD.OnClickChip 0", "touch " + p_spot };
        }

        private static readonly string[] s_roll = { "touch SwipeArea -2 0", "frames 120" };

        [Fact]
        public void CityLockedBelowItsLevelStaysClosedAndTheChosenCitySetsTheStakes()
        {
            string output = Run("call MainMenuOverlay.OnClickRoulette", "click City2", "click City2", "show", "click City1", "click City1",
                "call Profile.GetLocation", "show");
            int entered = output.IndexOf("> click City1");
            Assert.Contains("[CitiesOverlay]", output.Substring(0, entered));
            Assert.DoesNotContain("[RouletteHUD]", output.Substring(0, entered));
            Assert.Equal("Singapore", HostRun.Value(output, "Profile.GetLocation"));
            Assert.Contains("m_chipTexts0: 10,000", output.Substring(entered));
            Assert.Contains("m_chipTexts3: 100,000", output.Substring(entered));
        }

        [Fact]
        public void RouletteChipsStopAtTheTableMaximumAndATouchTakesTheLastBack()
        {
            string output = Run(new[] { "call MainMenuOverlay.OnClickRoulette", "click City1" }
                .Concat(Chip(3, "Straight17")).Concat(Chip(3, "Straight17")).Concat(Chip(3, "Black")).Concat(Chip(3, "Black"))
                .Concat(Chip(3, "Black")).Concat(Chip(0, "Red"))
                .Concat(new[] { "call RouletteHUD.get_TotalBet", "touch Black", "call RouletteHUD.get_TotalBet" }).ToArray());
            Assert.Equal(new[] { "500000", "400000" }, HostRun.Values(output, "RouletteHUD.get_TotalBet"));
        }

        [Fact]
        public void RouletteSpinPaysTheSpotsCoveringTheResult()
        {
            string output = Run(new[] { "call MainMenuOverlay.OnClickRoulette", "click City1" }
                .Concat(Chip(0, "Straight36")).Concat(Chip(1, "Red"))
                .Concat(new[] { "call RouletteHUD.OnClickSpin", "call RouletteGameController.StopSpin", "call PlayerDataManager.get_Coins", "show" }).ToArray());
            // 36 red: 10,000 straight up pays 35 to 1 and 20,000 on red 1 to 1, stakes back; 30,000 staked.
            Assert.Equal("10370000", HostRun.Value(output, "PlayerDataManager.get_Coins"));
            Assert.Contains("m_resultText: 36", output);
            Assert.Contains("m_valueText: 36", output);
            Assert.Contains("m_messageText: 400,000", output);
        }

        [Fact]
        public void RouletteRebetRepeatsTheLastRoundAndClearEmptiesTheTable()
        {
            string output = Run(new[] { "call MainMenuOverlay.OnClickRoulette", "click City1" }
                .Concat(Chip(0, "Straight36")).Concat(Chip(1, "Red"))
                .Concat(new[] { "call RouletteHUD.OnClickSpin", "call RouletteGameController.StopSpin", "call RouletteHUD.get_TotalBet",
                    "call RouletteHUD.OnClickRebetClear", "call RouletteHUD.get_TotalBet", "call RouletteHUD.OnClickRebetClear",
                    "call RouletteHUD.get_TotalBet" }).ToArray());
            Assert.Equal(new[] { "0", "30000", "0" }, HostRun.Values(output, "RouletteHUD.get_TotalBet"));
        }

        [Fact]
        public void CrapsTakesLineBetsOnTheComeOutComeBetsOnAPointAndOddsOnlyOnItsComePoint()
        {
            // Seed 7 rolls 8 (point), 7 (seven out), 12, 9 (point), 4 (the come bet moves to its point).
            string output = Run(new[] { "call MainMenuOverlay.OnClickCraps", "click City1" }
                .Concat(CrapsChip("Come")).Concat(CrapsChip("PassLine")).Concat(new[] { "call CrapsHUD.get_TotalBet" }).Concat(s_roll)
                .Concat(CrapsChip("PassLine")).Concat(CrapsChip("Come")).Concat(CrapsChip("ComeOdds8"))
                .Concat(new[] { "call CrapsHUD.get_TotalBet" }).Concat(s_roll)
                .Concat(CrapsChip("PassLine")).Concat(s_roll).Concat(CrapsChip("PassLine")).Concat(s_roll)
                .Concat(CrapsChip("Come")).Concat(s_roll).Concat(CrapsChip("ComeOdds4")).Concat(CrapsChip("ComeOdds5"))
                .Concat(new[] { "call CrapsHUD.get_TotalBet" }).ToArray());
            Assert.Equal(new[] { "10000", "20000", "30000" }, HostRun.Values(output, "CrapsHUD.get_TotalBet"));
        }

        [Fact]
        public void CrapsRollSettlesEveryBetByTheRule()
        {
            string output = Run(new[] { "call MainMenuOverlay.OnClickCraps", "click City1" }
                .Concat(CrapsChip("PassLine")).Concat(CrapsChip("Place8")).Concat(s_roll)
                .Concat(new[] { "show", "call PlayerDataManager.get_Coins" }).Concat(s_roll)
                .Concat(new[] { "call PlayerDataManager.get_Coins" }).ToArray());
            // 8 pays the place bet 7 to 6 and makes the point; 7 then loses the pass line.
            Assert.Contains("m_messageText: 11,666", output);
            Assert.Equal(new[] { "10011666", "10001666" }, HostRun.Values(output, "PlayerDataManager.get_Coins"));
        }

        [Fact]
        public void CrapsRebetPlacesTheLastRollsChipsAgain()
        {
            string output = Run(new[] { "call MainMenuOverlay.OnClickCraps", "click City1" }
                .Concat(CrapsChip("PassLine")).Concat(CrapsChip("Place8")).Concat(s_roll).Concat(s_roll)
                .Concat(new[] { "call CrapsHUD.get_TotalBet", "call CrapsGameController.Rebet", "call CrapsHUD.get_TotalBet" }).ToArray());
            Assert.Equal(new[] { "0", "10000" }, HostRun.Values(output, "CrapsHUD.get_TotalBet"));
        }
    }
}
