using System.Collections.Generic;
using System.Linq;
using JGCardsTemplate;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The card tables' jobs (blackjack, baccarat, video poker), each run from the lobby in
    /// the host on seed 7.</summary>
    public class CardTablesTests : HostTest
    {
        private static readonly string[] s_toBlackjack = { "call MainMenuOverlay.OnClickBlackJack", "frames 120", "click City1", "frames 300" };

        private string Play(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(p_lines).ToArray());
        }

        [Fact]
        public void BlackjackHandIsDealtStoodSettledAndCounted()
        {
            string output = Play(s_toBlackjack.Concat(new[] { "click Chip1", "click Deal", "frames 180", "click Stand", "frames 300", "show",
                "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_GamesPlayed" }).ToArray());
            Assert.Contains("Chip1: 20,000", output);
            Assert.Contains("DealerTotal: 17", output);
            Assert.Contains("Message: DEALER WINS", output);
            Assert.Equal("9980000", HostRun.Value(output, "PlayerDataManager.get_Coins"));
            Assert.Equal("1", HostRun.Value(output, "PlayerDataManager.get_GamesPlayed"));
        }

        [Fact]
        public void BlackjackSurrenderReturnsHalfOnlyWhileTheSettingsAllowIt()
        {
            string output = Play(s_toBlackjack.Concat(new[] { "click Chip1", "click Deal", "frames 180", "click Surrender", "frames 180",
                "call PlayerDataManager.get_Coins", "call BlackjackSettingsOverlay.Open", "click IncreaseDeck", "click SurrenderToggle",
                "show", "call BlackjackSettingsOverlay.OnClickClose", "click Deal", "frames 180", "show" }).ToArray());
            Assert.Equal("9990000", HostRun.Value(output, "PlayerDataManager.get_Coins"));
            Assert.Contains("Message: SURRENDER", output);
            Assert.Contains("DeckCount: 2", output);
            string nextHand = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("(button) Stand", nextHand);
            Assert.DoesNotContain("(button) Surrender", nextHand);
        }
    }

    /// <summary>The rules the card tables rest on, on known hands.</summary>
    public class CardRulesTests : EngineTest
    {
        private static List<BJCard> Hand(params int[] p_ids)
        {
            return p_ids.Select(id => { BJCard card = Spawn<BJCard>(); card.CardData = new Card(id); return card; }).ToList();
        }

        [Fact]
        public void DealerHitsSoft17OnlyInDealerMode()
        {
            Assert.True(BlackJackDealer.ShouldHit(Hand(0, 5), true));      // ace + 6
            Assert.False(BlackJackDealer.ShouldHit(Hand(0, 5), false));
            Assert.False(BlackJackDealer.ShouldHit(Hand(9, 6), true));     // 10 + 7
            Assert.False(BlackJackDealer.ShouldHit(Hand(0, 5, 9), true));  // ace + 6 + 10 is a hard 17
            Assert.True(BlackJackDealer.ShouldHit(Hand(9, 5), false));     // 16
        }
    }
}
