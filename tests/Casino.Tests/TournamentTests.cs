using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Casino.Tests
{
    /// <summary>A slot tournament from the lobby (level 6 reached on SushiRoll's biggest bet):
    /// the first card's Beginner tier, its spins scored and ranked against the server's players, and
    /// its end on the real clock (the remote settings make it a one-minute tournament) paying the
    /// place's prize into the history.</summary>
    public class TournamentTests : HostTest
    {
        private static readonly string[] s_toTournament = { "call MainMenuOverlay.OnClickSlots",
            "call ThemesOverlay.OnTapTheme SushiRoll", "call MachineSelectionOverlay.OnTapCategory 0", "frames 200",
            "call SlotsHUD.OnClickMaxBet" };

        /// <summary>The first card's tournament, its first tier (unlocked with diamonds and
        /// downloaded the first time).</summary>
        private static readonly string[] s_firstCard = { "call MainMenuOverlay.OnClickTournament", "frames 200",
            "click TournamentCard(Clone)", "frames 100", "call MachineSelectionOverlay.OnTapCategory 0",
            "call MachineSelectionOverlay.OnTapCategory 0", "frames 600", "call MachineSelectionOverlay.OnTapCategory 0",
            "frames 600", "call MachineSelectionOverlay.OnTapCategory 0", "frames 600" };

        /// <summary>A spin, its reels stopping as the real clock passes (the other players score
        /// by that clock).</summary>
        private static IEnumerable<string> Spin(string p_after)
        {
            return new[] { "call SlotsHUD.OnClickSpin", "wait 5", p_after };
        }

        /// <summary>The ranking's rows shown last: rank, name (none for the player's) and score.</summary>
        private static List<(int rank, string name, long score)> Rows(string p_output)
        {
            var rows = new List<(int, string, long)>();
            string name = null;
            int rank = 0;
            foreach (string line in p_output.Substring(p_output.LastIndexOf("[SlotsHUD]") + 1).Split('\n').Select(l => l.Trim()).TakeWhile(l => !l.StartsWith("[")))
            {
                if (line.StartsWith("m_rankText: ")) { rank = int.Parse(line.Substring(12)); name = null; }
                else if (line.StartsWith("m_nameText: ")) name = line.Substring(12);
                else if (line.StartsWith("m_scoreText: ")) rows.Add((rank, name, long.Parse(line.Substring(13).Replace(",", ""))));
            }
            return rows;
        }

        [Fact]
        public void ATournamentsSpinsScoreThePlayerRankedAmongTheServersPlayersAndItsEndPaysThePlacesPrize()
        {
            // 22 spins reach level 6 (the third opens WasabiBlitz, played to its end); the back key
            // twice leads to the lobby.
            IEnumerable<string> toLevelSix = ProgressTests.Spins(3)
                .Concat(Enumerable.Range(0, 10).Select(n => "call WasabiBlitzController.OnItemSelected m_item" + n))
                .Concat(new[] { "call ResultOverlay.Close", "call ShareSideOverlay.OnClickClose" }).Concat(ProgressTests.Spins(19))
                .Concat(new[] { "call TopBarHUD.OnClickBack", "frames 200", "call TopBarHUD.OnClickBack", "frames 200" });
            // Six spins in the tournament; back to the tournament lobby and into the same tournament
            // again; its end, collected; the profile.
            string output = HostRun.Run(m_dataDir, m_server.BaseUrl, new Dictionary<string, string> { { "CASINO_REMOTE_SETTINGS", "TournamentDuration=1,TournamentInterval=1" } },
                HostRun.ToLobby.Concat(s_toTournament).Concat(toLevelSix)
                .Concat(s_firstCard).Concat(new[] { "show", "call PlayerDataManager.get_Coins" }).Concat(Enumerable.Range(0, 6).SelectMany(i => Spin("call PlayerDataManager.get_Coins")))
                .Concat(new[] { "call TopBarHUD.OnClickBack", "frames 300" }).Concat(s_firstCard.Skip(2).Take(3)).Concat(new[] { "frames 600", "show" })
                .Concat(new[] { "wait 60", "show", "call PlayerDataManager.get_Coins", "call TournamentResultOverlay.OnClickCollect", "frames 300",
                    "call PlayerDataManager.get_Coins", "call MainMenuOverlay.OnClickProfile", "frames 100", "show" }).ToArray());

            // On entering: ten rows, nine of the server's players (names of its avatars) and the player last at 0.
            List<(int rank, string name, long score)> first = Rows(output.Substring(0, output.IndexOf("> call PlayerDataManager.get_Coins")));
            Assert.Equal(Enumerable.Range(1, 10), first.Select(r => r.rank));
            Assert.Equal(9, first.Count(r => r.name != null));
            Assert.Equal((10, (string)null, 0L), first[9]);

            // The score is each win in coins over the Beginner tier's 1,000 (a spin's win is its
            // change of coins plus the 200,000 bet).
            long[] coins = HostRun.Values(output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            long score = Enumerable.Range(1, 6).Sum(i => (coins[i] - coins[i - 1] + 200000) / 1000);
            Assert.True(score > 0);
            string back = output.Substring(0, output.IndexOf("> wait 60"));
            List<(int rank, string name, long score)> again = Rows(back);
            Assert.Equal(score, again.Single(r => r.name == null).score);
            // Ranked by score, highest first, the rows numbered 1 to 10.
            Assert.Equal(Enumerable.Range(1, 10), again.Select(r => r.rank));
            Assert.Equal(again.Select(r => r.score).OrderByDescending(s => s), again.Select(r => r.score));

            // At the end the player's place is shown once; the top five win 45%, 22% or 11% of the
            // pool, paid once by Collect and kept as one history row.
            string end = output.Substring(output.IndexOf("> wait 60"), output.IndexOf("> call MainMenuOverlay.OnClickProfile") - output.IndexOf("> wait 60"));
            int place = Rows(end).Single(r => r.name == null).rank;
            Assert.Single(Regex.Matches(end, @"\[TournamentResultOverlay\]"));
            Assert.Contains("m_rankText: #" + place + "\n", end);
            string profile = output.Substring(output.LastIndexOf("[ProfileOverlay]"));
            long paid = coins[8] - coins[7];
            if (place <= 5)
            {
                Assert.Contains("m_placeText: " + new[] { "1ST PLACE", "2ND PLACE", "TOP 5" }[Math.Min(place - 1, 2)] + "\n", end);
                Assert.Contains("m_rewardText: " + paid.ToString("N0") + "\n", end);
                Assert.True(paid > 0);
                Assert.Contains("m_historyRankColumn: #" + place + "\n  m_historyCoinsColumn: " + paid.ToString("N0") + "\n", profile);
            }
            else
            {
                Assert.Equal(0, paid);
                Assert.DoesNotContain("m_historyRankColumn", profile);
            }
        }
    }
}
