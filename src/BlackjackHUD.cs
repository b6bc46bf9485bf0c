/*
 * Runs one blackjack round at a time. Chip buttons build m_bet and m_expToEarn, and OnClickDeal
 * takes the bet from the coins and starts DealCoroutine, which deals, may pause on the insurance
 * prompt and then hands the round to the player's buttons. Each action works on
 * m_hands[m_activeHand]; NextHand moves to the next hand and, after the last one, starts
 * DealerTurn, which reveals the hole card, draws and calls Settle to pay and record the round.
 * EndRound then reopens betting. m_inRound blocks the betting buttons from the deal until
 * EndRound.
 */
using System.Collections;
using System.Collections.Generic;
using JGCardsTemplate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The blackjack table: chips onto the bet, deal, then hit, stand, double, split, surrender and
/// insurance (the last two when the settings allow them), the dealer drawing to 17 (also on a soft
/// 17 in dealer mode) and the payout: 3:2 for a natural, 1:1 for a win, 2:1 for insurance. The
/// stake leaves the coins at the deal and stays on the table for the next one.
/// </summary>
public class BlackjackHUD : BaseBundledOverlay<BlackjackHUD>
{
    #region Variables
    /// <summary>
    /// Horizontal gap between cards in a hand: DealTo puts the third card (index 2) at x = 120.
    /// </summary>
    private const float CARD_SPACING = 60f;
    /// <summary>
    /// Seconds between dealt cards and between dealer draws.
    /// </summary>
    private const float DEAL_DELAY = 0.5f;

    [SerializeField] private Button m_dealButton;
    [SerializeField] private Button m_clearButton;
    [SerializeField] private Button m_hitButton;
    [SerializeField] private Button m_standButton;
    [SerializeField] private Button m_doubleButton;
    [SerializeField] private Button m_splitButton;
    [SerializeField] private Button m_surrenderButton;
    [SerializeField] private GameObject m_insurancePrompt;
    [SerializeField] private InfoTable m_infoTable;
    [SerializeField] private BJCard m_cardRef;
    [SerializeField] private Transform m_dealerHand;
    [SerializeField] private Transform m_playerHand;
    [SerializeField] private Transform m_splitHand;
    [SerializeField] private BJCounter m_dealerCounter;
    [SerializeField] private BJCounter m_playerCounter;
    [SerializeField] private BJCounter m_splitCounter;
    [SerializeField] private Text m_betText;
    [SerializeField] private Text m_winText;
    [SerializeField] private Text m_messageText;
    [SerializeField] private Text[] m_chipTexts = new Text[0];

    /// <summary>
    /// Passed to BlackJackDealer.ShouldHit on every dealer draw.
    /// </summary>
    private bool m_hitSoft17;
    private List<Card> m_shoe = new List<Card>();
    /// <summary>
    /// Deck count the current shoe was built with; DealCoroutine compares it with the setting
    /// before each deal.
    /// </summary>
    private int m_shoeDecks;
    private List<BJCard> m_dealerCards = new List<BJCard>();
    /// <summary>
    /// Parallel to m_handBets: hand h is staked m_handBets[h]. Splitting is only offered while
    /// there is one hand, so there are at most two.
    /// </summary>
    private List<List<BJCard>> m_hands = new List<List<BJCard>>();
    private List<ulong> m_handBets = new List<ulong>();
    /// <summary>
    /// Hand that receives hit, stand and double; NextHand moving it past the last hand ends the
    /// player's turn.
    /// </summary>
    private int m_activeHand;
    private bool m_inRound;
    /// <summary>
    /// DealCoroutine waits while this is true, and OnClickInsurance clears it.
    /// </summary>
    private bool m_waitingInsurance;

    /// <summary>
    /// Not cleared when a round ends, so pressing deal again stakes the same amount.
    /// </summary>
    private ulong m_bet;
    /// <summary>
    /// Added up per chip and granted in full in Settle, whatever the result; OnClickClear resets it
    /// together with the bet.
    /// </summary>
    private long m_expToEarn;
    /// <summary>
    /// Zero when insurance was declined, not offered or not affordable.
    /// </summary>
    private ulong m_insurance;
    /// <summary>
    /// These flags feed the analytics call in Settle; m_isSurrendered also changes the payout.
    /// </summary>
    private bool m_isDouble;
    private bool m_isSplit;
    private bool m_isSurrendered;
    private int m_hitTimes;
    #endregion

    #region Properties
    /// <summary>
    /// Hidden while a hand is played, so a hidden or disabled deal button means a bet is at stake.
    /// </summary>
    public Button DealButton { get { return m_dealButton; } }

    public InfoTable InfoTable { get { return m_infoTable; } }
    #endregion

    #region Overrides
    public override void Open()
    {
        base.Open();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic("BlackjackBGM", true);

        // With no saved value the default 1 turns dealer mode on.
        SetDealerMode(PlayerPrefs.GetInt("BJDealerMode", 1) > 0);
        m_shoeDecks = PlayerPrefs.GetInt("BJDeckCount", 1);
        // Every Open builds a new shoe.
        m_shoe = Card.NewShoe(m_shoeDecks);
        // This city's statistics, which SetStatistics adds each hand to.
        MonoManager<PlayerDataManager>.Instance.GetStatistics();

        int location = (int)Profile.GetLocation();
        for (int i = 0; i < m_chipTexts.Length; i++)
        {
            // Row i of the location's chip values labels button i; OnClickChip reads the same row,
            // so each button's index must match its label.
            m_chipTexts[i].text = Tools.ConvertChips(Constants.bjDen[location, i]);
        }

        m_infoTable.gameObject.SetActive(false);
        m_winText.text = "0";
        m_bet = 0;
        m_expToEarn = 0;
        // The card lists are emptied before EndRound resets the buttons for betting.
        ClearCards();
        EndRound();
    }

    public override void Close()
    {
        StopAllCoroutines();
        ClearCards();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        base.Close();
    }
    #endregion

    /// <summary>
    /// Dealer mode on: the dealer also draws on a soft 17.
    /// </summary>
    public void SetDealerMode(bool p_hitSoft17)
    {
        m_hitSoft17 = p_hitSoft17;
    }

    #region Betting
    /// <summary>
    /// Chip button (index into the location's blackjack chips), up to the table maximum.
    /// </summary>
    public void OnClickChip(int p_valueIndex)
    {
        if (m_inRound)
            return;
        int location = (int)Profile.GetLocation();
        ulong value = Constants.bjDen[location, p_valueIndex];
        // The table limit is checked before the coins: with 900 bet, a 200 chip and a maximum of
        // 1000, 1100 is refused.
        if (m_bet + value > Constants.bjMax[location])
        {
            BaseCanvas<PromptOverlay>.Instance.Open("TABLE LIMIT", "The maximum bet on this table is " + Tools.ConvertChips(Constants.bjMax[location]) + ".");
            return;
        }
        // Only checked here; the coins are taken at the deal.
        if (m_bet + value > MonoManager<PlayerDataManager>.Instance.Coins)
        {
            BaseBundledOverlay<GetGoldOverlay>.Instance.Open(m_bet + value);
            return;
        }
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_bet += value;
        m_expToEarn += Constants.bjExp[location, p_valueIndex];
        m_betText.text = Tools.ConvertChips(m_bet);
    }

    public void OnClickClear()
    {
        if (m_inRound)
            return;
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_bet = 0;
        m_expToEarn = 0;
        m_betText.text = "0";
    }

    public void OnClickDeal()
    {
        if (m_inRound)
            return;
        if (m_bet == 0)
        {
            BaseCanvas<PromptOverlay>.Instance.Open("OOPS", "Please place your bet");
            return;
        }
        // Checked again because the bet is carried over from the last round while the coins may
        // have dropped.
        if (m_bet > MonoManager<PlayerDataManager>.Instance.Coins)
        {
            BaseBundledOverlay<GetGoldOverlay>.Instance.Open(m_bet);
            return;
        }
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        // The whole stake leaves the coins now, so every payout in Settle includes the stake it
        // returns.
        MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(m_bet, "Blackjack Bet");
        StartCoroutine(DealCoroutine());
    }
    #endregion

    #region Deal
    private IEnumerator DealCoroutine()
    {
        m_inRound = true;
        m_dealButton.gameObject.SetActive(false);
        m_clearButton.interactable = false;
        m_winText.text = "0";
        m_messageText.text = string.Empty;
        ClearCards();

        // A new shoe once three quarters of it are dealt, or when the settings changed its decks.
        int decks = PlayerPrefs.GetInt("BJDeckCount", 1);
        // With 2 decks the shoe is renewed once fewer than 2 * DECK_SIZE / 4 cards, half a deck,
        // remain.
        if (decks != m_shoeDecks || m_shoe.Count < decks * Card.DECK_SIZE / 4)
        {
            m_shoeDecks = decks;
            m_shoe = Card.NewShoe(decks);
        }

        // ClearCards emptied the lists, so this is hand 0 with the full bet.
        m_hands.Add(new List<BJCard>());
        m_handBets.Add(m_bet);
        m_activeHand = 0;
        m_insurance = 0;
        m_isDouble = false;
        m_isSplit = false;
        m_isSurrendered = false;
        m_hitTimes = 0;

        // Player, dealer, player, dealer: dealer card 1 is the hole card that DealerTurn turns
        // over.
        DealTo(m_hands[0], m_playerHand, true);
        yield return new WaitForSeconds(DEAL_DELAY);
        DealTo(m_dealerCards, m_dealerHand, true);
        yield return new WaitForSeconds(DEAL_DELAY);
        DealTo(m_hands[0], m_playerHand, true);
        yield return new WaitForSeconds(DEAL_DELAY);
        // The hole card stays face down until the dealer's turn.
        DealTo(m_dealerCards, m_dealerHand, false);
        yield return new WaitForSeconds(DEAL_DELAY);

        // False keeps the dealer's counter on the up card alone.
        UpdateCounters(false);

        // Insurance is offered only on an up card of rank 1, and only while the setting allows it.
        if (m_dealerCards[0].CardData.rank == 1 && PlayerPrefs.GetInt("BJInsurance", 1) > 0)
        {
            m_waitingInsurance = true;
            m_insurancePrompt.SetActive(true);
            // The coroutine stays here until OnClickInsurance answers.
            yield return new WaitWhile(() => m_waitingInsurance);
        }

        // The dealer peeks: a dealer or player natural ends the hand at once.
        if (IsNatural(m_dealerCards) || IsNatural(m_hands[0]))
        {
            // Both naturals go to DealerTurn without drawing; Settle then pushes them, as the
            // totals match and both are naturals.
            if (IsNatural(m_hands[0]))
            {
                NaturalBlackjackOverlay.Instance.Open(2f);
            }
            yield return DealerTurn(false);
            yield break;
        }

        // No natural, so the player's turn starts on hand 0.
        UpdateActions();
    }

    /// <summary>
    /// Insurance prompt: yes stakes half the bet, paid 2:1 if the dealer has a natural.
    /// </summary>
    public void OnClickInsurance(bool p_insure)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        // Insurance comes before any split, so hand 0 holds the only bet; integer halving turns a
        // bet of 25 into 12.
        ulong insurance = m_handBets[0] / 2;
        // Declining or being short of coins leaves m_insurance at 0, and the deal still resumes.
        if (p_insure && insurance <= MonoManager<PlayerDataManager>.Instance.Coins)
        {
            m_insurance = insurance;
            MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(m_insurance, "Blackjack Insurance");
        }
        m_insurancePrompt.SetActive(false);
        m_waitingInsurance = false;
    }
    #endregion

    #region Player actions
    public void OnClickHit()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_hitTimes++;
        DealTo(m_hands[m_activeHand], HandHolder(m_activeHand), true);
        UpdateCounters(false);
        bool soft;
        // A total of 21 or more ends the hand: a bust, or 21, which is stood on.
        if (Card.BlackjackTotal(CardsOf(m_hands[m_activeHand]), out soft) >= 21)
        {
            NextHand();
        }
        else
        {
            UpdateActions();
        }
    }

    public void OnClickStand()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        NextHand();
    }

    /// <summary>
    /// Doubles the hand's bet for exactly one more card.
    /// </summary>
    public void OnClickDouble()
    {
        // The active hand's own bet, so after a split either hand can double its stake.
        ulong bet = m_handBets[m_activeHand];
        if (bet > MonoManager<PlayerDataManager>.Instance.Coins)
        {
            BaseBundledOverlay<GetGoldOverlay>.Instance.Open(bet);
            return;
        }
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(bet, "Blackjack Double");
        m_handBets[m_activeHand] = bet * 2;
        m_isDouble = true;
        // One card, then NextHand, so this hand takes no further action.
        DealTo(m_hands[m_activeHand], HandHolder(m_activeHand), true);
        UpdateCounters(false);
        NextHand();
    }

    /// <summary>
    /// Splits a pair of equal value into two hands with a bet each; each takes a second card.
    /// </summary>
    public void OnClickSplit()
    {
        // Splitting is only offered with a single hand, so this is the only bet.
        ulong bet = m_handBets[0];
        if (bet > MonoManager<PlayerDataManager>.Instance.Coins)
        {
            BaseBundledOverlay<GetGoldOverlay>.Instance.Open(bet);
            return;
        }
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(bet, "Blackjack Split");
        m_isSplit = true;

        // The second card moves to the split holder at x = 0; the first stays at position 0 in
        // hand 0.
        BJCard moved = m_hands[0][1];
        m_hands[0].RemoveAt(1);
        moved.transform.SetParent(m_splitHand, false);
        moved.MoveTo(Vector3.zero, true);
        m_hands.Add(new List<BJCard> { moved });
        m_handBets.Add(bet);

        // Each hand draws to index 1, at x = 60.
        DealTo(m_hands[0], m_playerHand, true);
        DealTo(m_hands[1], m_splitHand, true);
        UpdateCounters(false);
        // m_activeHand is still 0, so hand 0 is played first and NextHand then moves to the split
        // hand; with two hands split and surrender stay off.
        UpdateActions();
    }

    /// <summary>
    /// Gives up the first two cards for half the bet back.
    /// </summary>
    public void OnClickSurrender()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_isSurrendered = true;
        // Bet 100: 50 is credited now; Settle counts it in won but takes it out of the credit.
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(m_handBets[0] / 2, "Blackjack Surrender");
        SetActions(false, false, false, false, false);
        // False: the hole card is revealed but the dealer draws no cards.
        StartCoroutine(DealerTurn(false));
    }

    private void NextHand()
    {
        m_activeHand++;
        if (m_activeHand < m_hands.Count)
        {
            UpdateActions();
            return;
        }
        // All hands have been played.
        SetActions(false, false, false, false, false);

        // The dealer only draws when some hand is still standing.
        bool anyHandStanding = false;
        for (int h = 0; h < m_hands.Count; h++)
        {
            bool soft;
            // A hand at 21 or under still stands; if every hand busted, the dealer only reveals.
            anyHandStanding |= Card.BlackjackTotal(CardsOf(m_hands[h]), out soft) <= 21;
        }
        StartCoroutine(DealerTurn(anyHandStanding));
    }

    private void UpdateActions()
    {
        List<BJCard> hand = m_hands[m_activeHand];
        // Double needs exactly two cards, split needs two cards of equal bjFaceValue, and
        // surrender needs the unsplit first two cards plus the setting.
        bool twoCards = hand.Count == 2;
        bool canSplit = m_hands.Count == 1 && twoCards && hand[0].CardData.bjFaceValue == hand[1].CardData.bjFaceValue;
        bool canSurrender = m_hands.Count == 1 && twoCards && PlayerPrefs.GetInt("BJSurrender", 1) > 0;
        SetActions(true, true, twoCards, canSplit, canSurrender);
    }

    private void SetActions(bool p_hit, bool p_stand, bool p_double, bool p_split, bool p_surrender)
    {
        m_hitButton.interactable = p_hit;
        m_standButton.interactable = p_stand;
        m_doubleButton.interactable = p_double;
        m_splitButton.interactable = p_split;
        m_surrenderButton.interactable = p_surrender;
    }
    #endregion

    #region Dealer and payout
    private IEnumerator DealerTurn(bool p_draw)
    {
        // Index 1 is the hole card dealt face down.
        m_dealerCards[1].Reveal();
        UpdateCounters(true);
        yield return new WaitForSeconds(DEAL_DELAY);

        // p_draw is false for naturals, a surrender and an all-bust table.
        while (p_draw && BlackJackDealer.ShouldHit(m_dealerCards, m_hitSoft17))
        {
            DealTo(m_dealerCards, m_dealerHand, true);
            UpdateCounters(true);
            yield return new WaitForSeconds(DEAL_DELAY);
        }
        Settle();
    }

    /// <summary>
    /// Pays each hand against the dealer. A natural pays 3:2 unless the dealer has one too; a
    /// natural only counts on an unsplit hand.
    /// </summary>
    private void Settle()
    {
        bool soft;
        int dealer = Card.BlackjackTotal(CardsOf(m_dealerCards), out soft);
        bool dealerNatural = IsNatural(m_dealerCards);

        // Insurance counts as staked; on a dealer natural it returns times 3, its stake plus 2:1:
        // 50 gives 150.
        ulong totalBet = m_insurance;
        ulong won = dealerNatural ? m_insurance * 3 : 0;
        string reasonLost = string.Empty;
        string message = string.Empty;

        for (int h = 0; h < m_hands.Count; h++)
        {
            ulong bet = m_handBets[h];
            totalBet += bet;
            int player = Card.BlackjackTotal(CardsOf(m_hands[h]), out soft);
            // After a split, two cards making 21 are paid as an ordinary win.
            bool playerNatural = m_hands.Count == 1 && IsNatural(m_hands[h]);

            // Checks run in this order, so a busted hand loses even when the dealer busts too.
            if (m_isSurrendered)
            {
                won += bet / 2;
                reasonLost = message = "SURRENDER";
            }
            else if (player > 21)
            {
                reasonLost = message = "BUST";
            }
            else if (playerNatural && !dealerNatural)
            {
                // Stake plus 3:2: a bet of 100 returns 250, and a bet of 25 returns 25 + 37 = 62
                // with integer division.
                won += bet + bet * 3 / 2;
                message = "BLACKJACK!";
            }
            else if (dealer > 21 || player > dealer)
            {
                // Stake plus 1:1.
                won += bet * 2;
                message = "YOU WIN";
            }
            else if (player == dealer && playerNatural == dealerNatural)
            {
                won += bet;
                message = "PUSH";
            }
            else
            {
                // Each hand overwrites reasonLost and message, so the last hand's result is the
                // one shown and reported.
                reasonLost = dealerNatural ? "DEALER BLACKJACK" : "DEALER " + dealer;
                message = "DEALER WINS";
            }
        }

        // The surrender refund was credited when the player surrendered.
        ulong credit = m_isSurrendered ? won - m_handBets[0] / 2 : won;
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        // A loss leaves the credit at 0, so nothing is added.
        if (credit > 0)
        {
            playerData.AddPlayerCoins(credit, "Blackjack Won");
        }
        // Only a return above everything staked, insurance included, plays the win sound; a push
        // does not.
        if (won > totalBet)
        {
            MonoManager<AudioManager>.Instance.PlaySound("gen_youwin", false, 0.5f);
        }

        m_messageText.text = message;
        m_winText.text = Tools.ConvertChips(won);
        playerData.AddPlayerExp(m_expToEarn, "Blackjack");
        // Records the amount staked and only the net gain.
        playerData.SetStatistics(totalBet, won > totalBet ? won - totalBet : 0);
        // The last argument is whether the round was a net win.
        MonoManager<CasinoQuestManager>.Instance.AddProgress(QuestGames.tableGames, QuestGames.blackJack, 1, won, won > totalBet);
        // The loss passed is the net amount, and 0 when the return covered the stakes.
        MonoManager<DeltaDNAManager>.Instance.BlackjackRound(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), totalBet, won, totalBet > won ? totalBet - won : 0, reasonLost, m_insurance > 0, m_isDouble, m_isSplit, m_hitTimes);

        EndRound();
    }

    /// <summary>
    /// Back to betting: the last bet stays on the table for the next deal.
    /// </summary>
    private void EndRound()
    {
        m_inRound = false;
        m_insurancePrompt.SetActive(false);
        SetActions(false, false, false, false, false);
        m_dealButton.gameObject.SetActive(true);
        m_dealButton.interactable = true;
        m_clearButton.interactable = true;
        // Shows the carried-over bet, ready for the next deal.
        m_betText.text = Tools.ConvertChips(m_bet);
    }
    #endregion

    #region Cards
    private void DealTo(List<BJCard> p_hand, Transform p_holder, bool p_faceUp)
    {
        BJCard card = Instantiate(m_cardRef, p_holder);
        card.gameObject.SetActive(true);
        // Card.Draw takes the card from m_shoe.
        card.CardData = Card.Draw(m_shoe);
        // Position comes from the count before the card is added: the first card sits at 0, the
        // second at 60.
        card.MoveTo(new Vector3(p_hand.Count * CARD_SPACING, 0f, 0f), p_faceUp);
        p_hand.Add(card);
    }

    private void ClearCards()
    {
        // The card objects are destroyed before the lists are cleared, since the lists are the
        // only references kept to them.
        for (int i = 0; i < m_dealerCards.Count; i++)
        {
            Destroy(m_dealerCards[i].gameObject);
        }
        for (int h = 0; h < m_hands.Count; h++)
        {
            for (int i = 0; i < m_hands[h].Count; i++)
            {
                Destroy(m_hands[h][i].gameObject);
            }
        }
        m_dealerCards.Clear();
        m_hands.Clear();
        // The bets are cleared as well, so DealCoroutine adds a fresh bet for hand 0.
        m_handBets.Clear();
        m_dealerCounter.gameObject.SetActive(false);
        m_playerCounter.gameObject.SetActive(false);
        m_splitCounter.gameObject.SetActive(false);
    }

    /// <summary>
    /// The dealer's counter shows only the up card until the hole card is turned.
    /// </summary>
    private void UpdateCounters(bool p_dealerRevealed)
    {
        bool soft;
        // Until the reveal only card 0, the up card, is totalled.
        m_dealerCounter.UpdateValue(p_dealerRevealed
            ? Card.BlackjackTotal(CardsOf(m_dealerCards), out soft)
            : Card.BlackjackTotal(new List<Card> { m_dealerCards[0].CardData }, out soft));
        m_playerCounter.UpdateValue(Card.BlackjackTotal(CardsOf(m_hands[0]), out soft));
        // The split counter is updated only once a second hand exists.
        if (m_hands.Count > 1)
        {
            m_splitCounter.UpdateValue(Card.BlackjackTotal(CardsOf(m_hands[1]), out soft));
        }
    }

    private Transform HandHolder(int p_hand)
    {
        // Hand 0 goes to the main holder; any other index goes to the split holder.
        return p_hand == 0 ? m_playerHand : m_splitHand;
    }

    private static List<Card> CardsOf(List<BJCard> p_hand)
    {
        return p_hand.ConvertAll(p_card => p_card.CardData);
    }

    private static bool IsNatural(List<BJCard> p_hand)
    {
        bool soft;
        // Exactly two cards that total 21.
        return p_hand.Count == 2 && Card.BlackjackTotal(CardsOf(p_hand), out soft) == 21;
    }
    #endregion
}
