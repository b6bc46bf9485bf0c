/*
 * Two suites of tests. CardTablesTests plays the game in the host: each script line is a command
 * (call, click, frames, key, show) run in order after HostRun.ToLobby, and the printed output is
 * then searched for labels, messages and values. CardRulesTests calls the rule code directly on
 * hands built from known card ids, and can reach private members of BaccaratController by
 * reflection. In the table tests, Changes turns the successive coin reads into gains and losses,
 * so every script reads the coins before and after the play it checks.
 */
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
        /// <summary>
        /// Opens the blackjack table in City1, then reads the coins; that first read is the
        /// baseline the later reads in Changes are measured against.
        /// </summary>
        private static readonly string[] s_toBlackjack = { "call MainMenuOverlay.OnClickBlackJack", "frames 120", "click City1", "frames 300",
            "call PlayerDataManager.get_Coins" };

        /// <summary>
        /// Runs a fresh host on this test's data directory and server, with the lobby steps put
        /// ahead of the given lines.
        /// </summary>
        private string Play(params string[] p_lines)
        {
            return HostRun.Run(m_dataDir, m_server.BaseUrl, HostRun.ToLobby.Concat(p_lines).ToArray());
        }

        /// <summary>How the coins read by each `call PlayerDataManager.get_Coins` changed from the one before.</summary>
        private static long[] Changes(string p_output)
        {
            // Each read is parsed as a long, so a non-numeric value makes long.Parse throw and
            // fails the test.
            long[] coins = HostRun.Values(p_output, "PlayerDataManager.get_Coins").Select(long.Parse).ToArray();
            // Element i of the skipped sequence is coins[i + 1], so each result is a read minus
            // the one before it. For example, reads 500000, 520000, 510000 give { 20000, -10000 }.
            // There is one result fewer than there are reads, and a single read gives an empty
            // array.
            return coins.Skip(1).Select((c, i) => c - coins[i]).ToArray();
        }

        [Fact]
        public void BlackjackHandIsDealtStoodSettledAndCounted()
        {
            // Bets one 20,000 chip, deals, waits, stands, and reads the coins a second time, so
            // Changes holds exactly one value: the hand's net result.
            string output = Play(s_toBlackjack.Concat(new[] { "click Chip1", "click Deal", "frames 180", "click Stand", "frames 300", "show",
                "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_GamesPlayed" }).ToArray());
            Assert.Contains("Chip1: 20,000", output);
            Assert.Contains("DealerTotal: 19", output);   // the dealer draws from 9
            Assert.Contains("PlayerTotal: 20", output);
            Assert.Contains("Message: YOU WIN", output);
            // A win on the 20,000 stake shows as a net +20,000 between the two reads.
            Assert.Equal(new long[] { 20000 }, Changes(output));
            Assert.Equal("1", HostRun.Value(output, "PlayerDataManager.get_GamesPlayed"));
        }

        [Fact]
        public void BlackjackCityStatisticsComeBackAtTheNextStart()
        {
            string[] figures = { "PlayerDataManager.get_GamesPlayed", "PlayerDataManager.get_AmountBet", "PlayerDataManager.get_AmountWon" };
            string[] read = figures.Select(f => "call " + f).ToArray();
            // The first run plays one hand and then reads the three figures.
            string first = Play(s_toBlackjack.Concat(new[] { "click Chip1", "click Deal", "frames 180", "click Stand", "frames 300" }).Concat(read).ToArray());
            // The second run starts a new host on the same data directory without the ToLobby
            // lines, so any matching figures must have been kept from the first run.
            string second = HostRun.Run(m_dataDir, m_server.BaseUrl, s_toBlackjack.Concat(read).ToArray());
            // One game, 20,000 bet and 20,000 won: the figures of the single winning hand.
            Assert.Equal(new[] { "1", "20000", "20000" }, figures.Select(f => HostRun.Value(first, f)));
            Assert.Equal(figures.Select(f => HostRun.Value(first, f)), figures.Select(f => HostRun.Value(second, f)));
        }

        [Fact]
        public void BlackjackSurrenderReturnsHalfOnlyWhileTheSettingsAllowItAndTheirPagesTurnFromTheFirst()
        {
            // Prev is not interactable on the first page: the press is refused; Next twice reaches the last page.
            string output = Play(s_toBlackjack.Concat(new[] { "click Chip1", "click Deal", "frames 180", "click Surrender", "frames 180",
                "call PlayerDataManager.get_Coins", "call BlackjackSettingsOverlay.Open", "click Prev", "click Next", "click Next",
                "click IncreaseDeck", "click SurrenderToggle", "show", "call BlackjackSettingsOverlay.OnClickClose", "click Deal", "frames 180", "show" }).ToArray());
            // Surrender returns half of the 20,000 bet, so the coins fall by 10,000.
            Assert.Equal(new long[] { -10000 }, Changes(output));
            Assert.Contains("Message: SURRENDER", output);
            // The host answers a click on a button that is not active with this line under the
            // command, which is how the refused Prev press shows in the output.
            Assert.Contains("> click Prev\n  no active button named Prev", output);
            // Split cuts the output at each "> show" marker; index 2 is the text after the second
            // marker of the whole run, up to the next one.
            string settings = output.Split("> show")[2];
            Assert.Contains("DeckCount: 2", settings);
            Assert.Contains("(button) Prev", settings);
            // On the last settings page Prev is present and Next is gone.
            Assert.DoesNotContain("(button) Next", settings);
            // Takes the text from the final show, which comes after the next deal with surrender
            // switched off.
            string nextHand = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("(button) Stand", nextHand);
            Assert.DoesNotContain("(button) Surrender", nextHand);
        }

        /// <summary>
        /// Reads the coins and the level before choosing City1 and puts one chip on the Banker
        /// spot; the first coin read is the baseline.
        /// </summary>
        private static readonly string[] s_toBaccarat = { "call MainMenuOverlay.OnClickBaccarat", "frames 120", "call PlayerDataManager.get_Coins",
            "call PlayerDataManager.get_Level", "click City1", "frames 300", "click Chip1", "click BankerSpot" };

        [Fact]
        public void BaccaratRoundOnBankerDealsAndSettles()
        {
            // Plays two rounds, each with one chip on the Banker, then reads the coins, the games
            // played and the level a second time.
            string output = Play(s_toBaccarat.Concat(new[] { "frames 780", "show", "frames 200", "click BankerSpot", "frames 900", "show",
                "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_GamesPlayed", "call PlayerDataManager.get_Level" }).ToArray());
            Assert.Contains("BankerBet: 10,000", output);
            Assert.Contains("Message: PLAYER WINS 8 - 7", output);
            Assert.Contains("Message: BANKER WINS 6 - 8", output);
            Assert.Contains("Win: 19,500", output);   // the Banker's win less 5%
            // Two 10,000 bets and a 19,500 payout: -10,000 - 10,000 + 19,500 = -500.
            Assert.Equal(new long[] { -500 }, Changes(output));
            Assert.Equal("2", HostRun.Value(output, "PlayerDataManager.get_GamesPlayed"));
            // The level read before play and the one after.
            Assert.Equal(new[] { "2", "3" }, HostRun.Values(output, "PlayerDataManager.get_Level"));
        }

        [Fact]
        public void LeavingBaccaratMidDealForfeitsTheBetAndStopsTheRound()
        {
            // Presses Back 560 frames into the round, confirms, and waits well past the round's
            // end, so any settlement that still ran would show in the coins.
            string output = Play(s_toBaccarat.Concat(new[] { "frames 560", "call TopBarHUD.OnClickBack", "show",
                "call ConfirmationOverlay.OnClickYes", "frames 1200", "show", "call PlayerDataManager.get_Coins", "call PlayerDataManager.get_GamesPlayed" }).ToArray());
            Assert.Contains("m_txtMessage: Leaving the room will forfeit your current bet, continue?", output);
            string after = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("[CitiesOverlay]", after);
            Assert.DoesNotContain("[BaccaratHUD]", after);
            // Only the 10,000 bet placed is lost: no payout arrives.
            Assert.Equal(new long[] { -10000 }, Changes(output));
            // A forfeited round is not counted as a game.
            Assert.Equal("0", HostRun.Value(output, "PlayerDataManager.get_GamesPlayed"));
        }

        // On seed 7 the sixth hand dealt is two pairs: all five are held.
        private static readonly string[] s_twoPairsHeld = new[] { "call MainMenuOverlay.OnClickVideoPoker", "frames 120", "click JacksOrBetter", "frames 120" }
            .Concat(Enumerable.Repeat("click Deal", 10)).Concat(new[] { "call PlayerDataManager.get_Coins", "click Deal",
            "click Card0", "click Card1", "click Card2", "click Card3", "click Card4", "click Deal", "show", "call PlayerDataManager.get_Coins" }).ToArray();

        [Fact]
        public void VideoPokerHandIsDealtHeldDrawnAndPaidByItsTable()
        {
            // Ten Deal clicks make five hands of deal and draw, so the next Deal deals the sixth
            // hand, all five cards are held, and the final Deal draws and settles it.
            string output = Play(s_twoPairsHeld.Concat(new[] { "call PlayerDataManager.get_GamesPlayed" }).ToArray());
            Assert.Contains("Title: JACKS OR BETTER", output);
            Assert.Contains("m_payValueTexts7: 2", output);
            Assert.Contains("Result: TWO PAIRS", output);
            Assert.Contains("Win: 200,000", output);
            // The 200,000 win less the 100,000 bet nets +100,000 between the coin read after five
            // hands and the read after the sixth.
            Assert.Equal(new long[] { 100000 }, Changes(output));   // 100,000 bet
            Assert.Equal("6", HostRun.Value(output, "PlayerDataManager.get_GamesPlayed"));   // this variant's hands
        }

        [Fact]
        public void VideoPokerBackDuringAHandAsksBeforeForfeitingTheBet()
        {
            // Deals a hand, closes the level-up and special-offer overlays, then presses Escape.
            string output = Play("call MainMenuOverlay.OnClickVideoPoker", "frames 120", "click JacksOrBetter", "frames 120", "click Deal",
                "call LevelUpOverlay.OnClickClose", "call SpecialOfferOverlay.OnClickClose", "key Escape", "show", "call Profile.GetGameMode");
            Assert.Contains("m_txtTitle: LEAVING?", output.Substring(output.LastIndexOf("> key Escape")));
            // The game mode still reads VideoPoker, so Escape only asked and did not leave the
            // table.
            Assert.Equal("VideoPoker", HostRun.Value(output, "Profile.GetGameMode"));
        }

        [Fact]
        public void VideoPokerWinIsDoubledOrLostOnHiLo()
        {
            string output = Play(s_twoPairsHeld.Concat(new[] { "click DoubleUp", "show", "call VideoPokerHilo.OnClickLow",
                "call PlayerDataManager.get_Coins", "call VideoPokerHilo.OnClickHigh", "show", "call VideoPokerHilo.Close", "call PlayerDataManager.get_Coins" }).ToArray());
            Assert.Contains("HiloStake: 200,000", output);
            Assert.Contains("HiloMessage: YOU LOSE", output);
            // Four coin reads give three changes: the two-pairs hand (+100,000), the step across
            // OnClickLow (+200,000), and the step across OnClickHigh and Close (-400,000).
            Assert.Equal(new long[] { 100000, 200000, -400000 }, Changes(output));
        }
    }

    /// <summary>The rules the card tables rest on, on known hands.</summary>
    public class CardRulesTests : EngineTest
    {
        /// <summary>
        /// Makes one BJCard per id, each with its CardData set from that id.
        /// </summary>
        private static List<BJCard> Hand(params int[] p_ids)
        {
            return p_ids.Select(id => { BJCard card = Spawn<BJCard>(); card.CardData = new Card(id); return card; }).ToList();
        }

        [Fact]
        public void DealerHitsSoft17OnlyInDealerMode()
        {
            // The second argument turns on dealer mode: a soft 17 (an ace counted as 11) hits only
            // when it is true, while a hard 17 and a 10 + 7 stand either way.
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
            // The shoe is a full deck of ids 0 to DECK_SIZE - 1 with the given ranks appended in
            // reverse. Rank r becomes id r - 1, which is suit 0 in the suit * 13 + rank - 1
            // scheme. Reversing puts the first rank given at the very end of the list.
            BaccaratController table = Spawn<BaccaratController>();
            // Under the stacked cards, enough of a deck that the table keeps this shoe.
            Set(table, "m_shoe", Enumerable.Range(0, Card.DECK_SIZE).Concat(p_ranks.Reverse().Select(rank => rank - 1)).Select(id => new Card(id)).ToList());
            // Deal is a private coroutine, found by reflection and started on the table; the 600
            // frames that follow let the deal and any third cards finish before the hands are
            // counted.
            table.StartCoroutine((System.Collections.IEnumerator)typeof(BaccaratController)
                .GetMethod("Deal", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(table, null));
            UnityEngine.EngineLoop.Frames(600);
            return (((List<Card>)Get(table, "m_playerHand")).Count, ((List<Card>)Get(table, "m_bankerHand")).Count);
        }

        private static object Get(object p_target, string p_field)
        {
            // GetField looks only for private instance fields and gives null for a misspelt name,
            // so GetValue then throws and fails the test.
            return p_target.GetType().GetField(p_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(p_target);
        }

        /// <summary>Five cards given as rank and suit index (0-3).</summary>
        private static CardCombination Rank(VideoPokerType p_type, params (int rank, int suit)[] p_cards)
        {
            // The id is suit * 13 + rank - 1: (11, 0) is id 10 and (13, 3) is id 51.
            return Card.Evaluate(p_cards.Select(c => new Card(c.suit * 13 + c.rank - 1)).ToList(), p_type);
        }

        [Fact]
        public void VideoPokerRanksKnownHandsInEachVariant()
        {
            // The same cards are ranked under each variant: a pair of jacks pays in JacksOrBetter
            // but not in DeucesWild, and two deuces turn the kings pair into four of a kind only
            // in DeucesWild.
            var jacks = new[] { (11, 0), (11, 1), (4, 2), (7, 3), (9, 0) };
            var twoDeucesKings = new[] { (2, 0), (2, 1), (13, 2), (13, 3), (5, 0) };
            var wildRoyal = new[] { (2, 1), (10, 0), (11, 0), (12, 0), (13, 0) };
            var royal = new[] { (1, 0), (10, 0), (11, 0), (12, 0), (13, 0) };
            var acesWithTwo = new[] { (1, 0), (1, 1), (1, 2), (1, 3), (2, 0) };
            var sevens = new[] { (7, 0), (7, 1), (7, 2), (7, 3), (9, 0) };
            Assert.Equal(CardCombination.JacksOrBetter, Rank(VideoPokerType.JacksOrBetter, jacks));
            Assert.Equal(CardCombination.None, Rank(VideoPokerType.DeucesWild, jacks));
            Assert.Equal(CardCombination.TwoPairs, Rank(VideoPokerType.JacksOrBetter, twoDeucesKings));
            Assert.Equal(CardCombination.FourOfAKind, Rank(VideoPokerType.DeucesWild, twoDeucesKings));
            Assert.Equal(CardCombination.WildRoyalFlush, Rank(VideoPokerType.DeucesWild, wildRoyal));
            Assert.Equal(CardCombination.None, Rank(VideoPokerType.JacksOrBetter, wildRoyal));
            Assert.Equal(CardCombination.RoyalFlush, Rank(VideoPokerType.DeucesWild, royal));
            Assert.Equal(CardCombination.FourAcesWithTwoToFour, Rank(VideoPokerType.TripleDouble, acesWithTwo));
            Assert.Equal(CardCombination.FourOfAKind, Rank(VideoPokerType.JacksOrBetter, acesWithTwo));
            Assert.Equal(CardCombination.FourFiveToKings, Rank(VideoPokerType.TripleDouble, sevens));
            Assert.Equal(CardCombination.Straight, Rank(VideoPokerType.JacksOrBetter, (1, 0), (2, 1), (3, 2), (4, 3), (5, 0)));
        }

        [Fact]
        public void BaccaratThirdCardRuleOnKnownHands()
        {
            // Only the last digit of a total counts and tens count zero: Player 2 + 3 = 5, Banker
            // 10 + 3 = 13, which counts as 3.
            Assert.Equal((3, 2), Baccarat(2, 10, 3, 3, 8, 1));    // Player 5 draws an 8: Banker 3 stands
            Assert.Equal((3, 3), Baccarat(2, 3, 3, 3, 7, 1));     // Player draws a 7: Banker 6 draws
            Assert.Equal((3, 2), Baccarat(2, 2, 3, 2, 1, 1));     // Player draws an ace: Banker 4 stands
            Assert.Equal((2, 3), Baccarat(3, 2, 3, 3, 1, 1));     // Player 6 stands: Banker 5 draws
            Assert.Equal((2, 2), Baccarat(3, 3, 3, 3, 1, 1));     // Player 6 stands: Banker 6 stands
        }
    }
}
