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

        private static readonly string[] s_toBaccarat = { "call MainMenuOverlay.OnClickBaccarat", "frames 120", "click City1", "frames 300",
            "click Chip1", "click BankerSpot" };

        [Fact]
        public void BaccaratRoundOnBankerDealsAndSettles()
        {
            string output = Play(s_toBaccarat.Concat(new[] { "frames 780", "show", "call PlayerDataManager.get_Coins",
                "call PlayerDataManager.get_GamesPlayed", "call PlayerDataManager.get_Level" }).ToArray());
            Assert.Contains("BankerBet: 10,000", output);
            Assert.Contains("Message: PLAYER WINS 5 - 3", output);
            Assert.Equal("9990000", HostRun.Value(output, "PlayerDataManager.get_Coins"));
            Assert.Equal("1", HostRun.Value(output, "PlayerDataManager.get_GamesPlayed"));
            Assert.Equal("2", HostRun.Value(output, "PlayerDataManager.get_Level"));
        }

        [Fact]
        public void LeavingBaccaratMidDealForfeitsTheBetAndStopsTheRound()
        {
            string output = Play(s_toBaccarat.Concat(new[] { "frames 560", "call TopBarHUD.OnClickBack", "show",
                "call ConfirmationOverlay.OnClickYes", "frames 1200", "show", "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_GamesPlayed" }).ToArray());
            Assert.Contains("m_txtMessage: Leaving the room will forfeit your current bet, continue?", output);
            string after = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("[CitiesOverlay]", after);
            Assert.DoesNotContain("[BaccaratHUD]", after);
            Assert.Equal("9990000", HostRun.Value(output, "PlayerDataManager.get_Coins"));
            Assert.Equal("0", HostRun.Value(output, "PlayerDataManager.get_GamesPlayed"));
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

        /// <summary>Deals from a shoe stacked with these ranks (dealt P, B, P, B, then the draws)
        /// and gives how many cards each side ends with.</summary>
        private static (int, int) Baccarat(params int[] p_ranks)
        {
            BaccaratController table = Spawn<BaccaratController>();
            // Under the stacked cards, enough of a deck that the table keeps this shoe.
            Set(table, "m_shoe", Enumerable.Range(0, Card.DECK_SIZE).Concat(p_ranks.Reverse().Select(rank => rank - 1)).Select(id => new Card(id)).ToList());
            table.StartCoroutine((System.Collections.IEnumerator)typeof(BaccaratController)
                .GetMethod("Deal", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(table, null));
            UnityEngine.EngineLoop.Frames(600);
            return (((List<Card>)Get(table, "m_playerHand")).Count, ((List<Card>)Get(table, "m_bankerHand")).Count);
        }

        private static object Get(object p_target, string p_field)
        {
            return p_target.GetType().GetField(p_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(p_target);
        }

        [Fact]
        public void BaccaratThirdCardRuleOnKnownHands()
        {
            Assert.Equal((3, 2), Baccarat(2, 10, 3, 3, 8, 1));    // Player 5 draws an 8: Banker 3 stands
            Assert.Equal((3, 3), Baccarat(2, 3, 3, 3, 7, 1));     // Player draws a 7: Banker 6 draws
            Assert.Equal((3, 2), Baccarat(2, 2, 3, 2, 1, 1));     // Player draws an ace: Banker 4 stands
            Assert.Equal((2, 3), Baccarat(3, 2, 3, 3, 1, 1));     // Player 6 stands: Banker 5 draws
            Assert.Equal((2, 2), Baccarat(3, 3, 3, 3, 1, 1));     // Player 6 stands: Banker 6 stands
        }
    }
}
