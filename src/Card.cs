using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One card of a 52-card deck. The id is the card's index in SpriteStorage.cards, suit by suit in
/// Suit order and ace to king inside a suit, so the suit and rank follow from it. Also deals
/// shuffled shoes and scores blackjack, baccarat and video poker hands.
/// </summary>
public class Card
{
    #region Variables
    public const int DECK_SIZE = 52;

    public readonly int id;
    public readonly Suit suit;
    /// <summary>1 is the ace, 11 to 13 the jack, queen and king.</summary>
    public readonly int rank;
    /// <summary>Ace 1, two to ten at face, picture cards 10; an ace may still count 11 in a hand.</summary>
    public readonly int bjFaceValue;
    #endregion

    public Card(int p_id)
    {
        id = p_id;
        suit = (Suit)(p_id / 13);
        rank = p_id % 13 + 1;
        bjFaceValue = Mathf.Min(rank, 10);
    }

    #region Shoe
    /// <summary>
    /// p_decks full decks, shuffled (Fisher-Yates); the caller draws from the end of the list.
    /// </summary>
    public static List<Card> NewShoe(int p_decks)
    {
        List<Card> shoe = new List<Card>(p_decks * DECK_SIZE);
        for (int d = 0; d < p_decks; d++)
        {
            for (int i = 0; i < DECK_SIZE; i++)
            {
                shoe.Add(new Card(i));
            }
        }
        for (int i = shoe.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            Card temp = shoe[i];
            shoe[i] = shoe[j];
            shoe[j] = temp;
        }
        return shoe;
    }

    public static Card Draw(List<Card> p_shoe)
    {
        Card card = p_shoe[p_shoe.Count - 1];
        p_shoe.RemoveAt(p_shoe.Count - 1);
        return card;
    }
    #endregion

    #region Blackjack / Baccarat
    /// <summary>
    /// Best blackjack total: one ace counts 11 when that keeps the hand at 21 or under, and
    /// p_soft tells whether that happened. Ace + 6 is a soft 17; ace + 6 + 10 a hard 17.
    /// </summary>
    public static int BlackjackTotal(IEnumerable<Card> p_cards, out bool p_soft)
    {
        int total = 0;
        bool hasAce = false;
        foreach (Card card in p_cards)
        {
            total += card.bjFaceValue;
            hasAce |= card.rank == 1;
        }
        p_soft = hasAce && total + 10 <= 21;
        return p_soft ? total + 10 : total;
    }

    /// <summary>Baccarat points: tens and picture cards count 0 and only the last digit is kept.</summary>
    public static int BaccaratTotal(IEnumerable<Card> p_cards)
    {
        int total = 0;
        foreach (Card card in p_cards)
        {
            total += card.bjFaceValue;
        }
        return total % 10;
    }
    #endregion

    #region Video Poker
    /// <summary>
    /// The best paying combination five cards make in the given game, or CardCombination.None.
    /// Deuces Wild counts every two as wild and pays from three of a kind up; Jacks or Better and
    /// Triple Double pay from a pair of jacks up, Triple Double splitting four of a kind by rank
    /// and kicker.
    /// </summary>
    public static CardCombination Evaluate(IList<Card> p_hand, VideoPokerType p_type)
    {
        bool deucesWild = p_type == VideoPokerType.DeucesWild;
        int[] counts = new int[14]; // by rank, index 0 unused
        int wilds = 0;
        bool flush = true;
        for (int i = 0; i < p_hand.Count; i++)
        {
            if (deucesWild && p_hand[i].rank == 2)
            {
                wilds++;
            }
            else
            {
                counts[p_hand[i].rank]++;
            }
        }
        Suit flushSuit = Suit.Clubs;
        bool suitSet = false;
        for (int i = 0; i < p_hand.Count; i++)
        {
            if (deucesWild && p_hand[i].rank == 2)
                continue;
            if (suitSet && p_hand[i].suit != flushSuit)
                flush = false;
            flushSuit = p_hand[i].suit;
            suitSet = true;
        }

        bool royal = IsStraight(counts, wilds, true);
        bool straight = royal || IsStraight(counts, wilds, false);

        if (deucesWild)
        {
            if (flush && royal && wilds == 0) return CardCombination.RoyalFlush;
            if (wilds == 4) return CardCombination.FourDeuces;
            if (flush && royal) return CardCombination.WildRoyalFlush;
        }
        else if (flush && royal)
        {
            return CardCombination.RoyalFlush;
        }

        // Sizes of the groups of equal ranks, largest first; the wild cards join the largest.
        List<int> groups = new List<int>();
        int quadRank = 0;
        for (int r = 1; r <= 13; r++)
        {
            if (counts[r] > 0)
                groups.Add(counts[r]);
            if (counts[r] == 4)
                quadRank = r;
        }
        groups.Sort((a, b) => b.CompareTo(a));
        if (groups.Count == 0)
            groups.Add(0);
        groups[0] += wilds;

        if (deucesWild && groups[0] >= 5) return CardCombination.FiveOfAKind;
        if (flush && straight) return CardCombination.StraightFlush;
        if (groups[0] >= 4)
        {
            if (p_type != VideoPokerType.TripleDouble)
                return CardCombination.FourOfAKind;
            int kicker = 0;
            for (int r = 1; r <= 13; r++)
            {
                if (counts[r] == 1)
                    kicker = r;
            }
            if (quadRank == 1)
                return kicker >= 2 && kicker <= 4 ? CardCombination.FourAcesWithTwoToFour : CardCombination.FourAces;
            if (quadRank >= 2 && quadRank <= 4)
                return kicker == 1 ? CardCombination.FourTwoThreeFourWithAce : CardCombination.FourTwosThreesFours;
            return CardCombination.FourFiveToKings;
        }
        if (groups[0] == 3 && groups.Count > 1 && groups[1] == 2) return CardCombination.FullHouse;
        if (flush) return CardCombination.Flush;
        if (straight) return CardCombination.Straight;
        if (groups[0] == 3) return CardCombination.ThreeOfAKind;
        if (deucesWild) return CardCombination.None;
        if (groups[0] == 2 && groups.Count > 1 && groups[1] == 2) return CardCombination.TwoPairs;
        if (counts[1] == 2 || counts[11] == 2 || counts[12] == 2 || counts[13] == 2) return CardCombination.JacksOrBetter;
        return CardCombination.None;
    }

    /// <summary>
    /// Whether the natural cards (no pairs among them) fit inside five consecutive ranks once the
    /// wild cards fill the gaps; the ace plays low or high (10-A). p_royalOnly checks 10-A only.
    /// </summary>
    private static bool IsStraight(int[] p_counts, int p_wilds, bool p_royalOnly)
    {
        for (int r = 1; r <= 13; r++)
        {
            if (p_counts[r] > 1)
                return false;
        }
        // Window starts: 1 to 10 (10-A); rank 14 stands for the high ace.
        for (int start = p_royalOnly ? 10 : 1; start <= 10; start++)
        {
            int inside = 0;
            for (int r = start; r < start + 5; r++)
            {
                inside += p_counts[r == 14 ? 1 : r];
            }
            if (inside + p_wilds == 5)
                return true;
        }
        return false;
    }
    #endregion
}
