using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Keno from the lobby, run in the host on seed 7: city 1, where 10,000,000 coins make
    /// the stake 100,000.</summary>
    public class KenoTests : HostTest
    {
        private string Keno(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby
                .Concat(new[] { "call MainMenuOverlay.OnClickKeno", "frames 120", "click City1", "frames 120" })
                .Concat(p_lines).ToArray());
        }

        /// <summary>The values a text of that name showed, in order.</summary>
        private static string[] Shown(string p_output, string p_text)
        {
            return Regex.Matches(p_output, "^  " + p_text + ": (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value.Trim()).ToArray();
        }

        [Fact]
        public void SpotsArePickedByTapAndByLuckyPickWhichCanPickNumberOne()
        {
            // After each lucky pick, tapping tile 1 takes its pick back only if the lucky pick chose it.
            string[] luckyPicks = Enumerable.Range(0, 40).SelectMany(i => new[] { "click Clear", "click LuckyPick", "frames 330",
                "click Tile1", "call KenoController.get_spots" }).ToArray();
            string output = Keno(new[] { "click Tile1", "click Tile2", "click Tile40", "click Tile80", "click Tile80",
                "call KenoController.get_spots", "show" }.Concat(luckyPicks).ToArray());
            string[] spots = HostRun.Values(output, "KenoController.get_spots");
            Assert.Equal("3", spots[0]);
            Assert.Equal(new[] { "3", "2" }, Shown(output, "m_hitsText").Take(2));
            Assert.Equal(new[] { "220", "20" }, Shown(output, "m_payoutText").Take(2));
            Assert.All(spots.Skip(1), s => Assert.Contains(s, new[] { "9", "10" }));
            Assert.Contains("9", spots.Skip(1));
        }

        [Fact]
        public void StakeAndRoundsStepThroughTheirTablesAndWrap()
        {
            string output = Keno("show", "click BetUp", "show", "click BetDown", "click BetDown", "click BetDown", "click BetDown",
                "click BetDown", "click BetDown", "click BetDown", "show", "click BetDown", "show",
                "click RoundsUp", "click RoundsUp", "show", "click RoundsDown", "click RoundsDown", "click RoundsDown", "show");
            Assert.Equal(new[] { "100,000", "150,000", "10,000", "500,000", "500,000", "500,000" }, Shown(output, "m_totalBettext"));
            Assert.Equal(new[] { "1", "1", "1", "1", "5", "20" }, Shown(output, "m_NumBets"));
        }

        [Fact]
        public void RoundsChargeTheStakeEachAZeroHitRoundOnEightSpotsIsFreeAndTheTotalIsCreditedAtTheEnd()
        {
            string[] picks = Enumerable.Range(1, 8).Select(i => "click Tile" + i).ToArray();
            string[] stake = Enumerable.Repeat("click BetDown", 6).Concat(Enumerable.Repeat("click RoundsUp", 3)).ToArray();
            string[] rounds = Enumerable.Range(0, 12).SelectMany(i => new[] { "frames 3600", "show" }).ToArray();
            string output = Keno(picks.Concat(stake).Concat(new[] { "click Play", "show" }).Concat(rounds).ToArray());
            output = output.Substring(output.IndexOf("> click Play"));
            string[] coins = Shown(output, "m_coinsText"), left = Shown(output, "m_NumBets"), won = Shown(output, "m_totalWinningstext");
            int bonus = System.Array.IndexOf(won, "BONUS PLAY");
            Assert.Equal(new[] { "9,990,000", "10" }, new[] { coins[0], left[0] });
            // The free round charges nothing and leaves the paid rounds to go as they were.
            Assert.True(bonus > 0);
            Assert.Equal(coins[bonus - 1], coins[bonus]);
            Assert.Equal(left[bonus - 1], left[bonus]);
            Assert.Equal("10,800,000", coins.Last());
            Assert.Contains("Total Coins Won = 900,000", output);
        }

        [Fact]
        public void ARoundPaysTheStakeTimesTheTableForItsHits()
        {
            // Seed 7's first round draws 4, 9, 30 and 31 but not 50: four hits of five pay 150 times.
            string output = Keno("click Tile4", "click Tile9", "click Tile30", "click Tile31", "click Tile50", "click Play", "frames 4000", "show");
            string[] drawn = Shown(output, @"History\d+");
            Assert.Equal(20, drawn.Distinct().Count());
            Assert.Equal(4, new[] { "4", "9", "30", "31", "50" }.Count(drawn.Contains));
            Assert.Equal("24,900,000", Shown(output, "m_coinsText").Last());
        }
    }
}
