/*
 * Runs one video poker round as a two-press cycle on the deal button. The first press charges the
 * bet, deals from a fresh shoe and enters the draw phase, where the cards can be held. The second
 * press replaces the cards not held and prices the final hand against the type's pay table. Settle
 * then credits the win, triggers challenges and records statistics, quests and analytics.
 * m_isDrawPhase is the shared state that locks the bet controls and the top bar between the two
 * presses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The video poker machine for the type chosen in the menu: bet one to five coins of a
/// denomination, deal five cards, hold any, draw, and the hand is paid by the type's pay table
/// (per coin; a royal flush pays 800 instead of 250 at five coins). A win can be gambled on the
/// double-up (VPHilo).
/// </summary>
public class VideoPokerHUD : BaseBundledOverlay<VideoPokerHUD>
{
    #region Variables
    private const int HAND_SIZE = 5;
    private const int MAX_COINS = 5;
    private const int MAX_COINS_ROYAL = 800;

    /// <summary>
    /// Pay per coin bet, best hand first: 9/6 Jacks or Better, full-pay Deuces Wild and 9/7 Triple
    /// Double Bonus.
    /// </summary>
    private static readonly Dictionary<VideoPokerType, VPPayoutData[]> s_payTables = new Dictionary<VideoPokerType, VPPayoutData[]>
    {
        { VideoPokerType.JacksOrBetter, new[] {
            new VPPayoutData(CardCombination.RoyalFlush, 250),
            new VPPayoutData(CardCombination.StraightFlush, 50),
            new VPPayoutData(CardCombination.FourOfAKind, 25),
            new VPPayoutData(CardCombination.FullHouse, 9),
            new VPPayoutData(CardCombination.Flush, 6),
            new VPPayoutData(CardCombination.Straight, 4),
            new VPPayoutData(CardCombination.ThreeOfAKind, 3),
            new VPPayoutData(CardCombination.TwoPairs, 2),
            new VPPayoutData(CardCombination.JacksOrBetter, 1) } },
        { VideoPokerType.DeucesWild, new[] {
            new VPPayoutData(CardCombination.RoyalFlush, 250),
            new VPPayoutData(CardCombination.FourDeuces, 200),
            new VPPayoutData(CardCombination.WildRoyalFlush, 25),
            new VPPayoutData(CardCombination.FiveOfAKind, 15),
            new VPPayoutData(CardCombination.StraightFlush, 9),
            new VPPayoutData(CardCombination.FourOfAKind, 5),
            new VPPayoutData(CardCombination.FullHouse, 3),
            new VPPayoutData(CardCombination.Flush, 2),
            new VPPayoutData(CardCombination.Straight, 2),
            new VPPayoutData(CardCombination.ThreeOfAKind, 1) } },
        { VideoPokerType.TripleDouble, new[] {
            new VPPayoutData(CardCombination.RoyalFlush, 250),
            new VPPayoutData(CardCombination.FourAcesWithTwoToFour, 800),
            new VPPayoutData(CardCombination.FourTwoThreeFourWithAce, 400),
            new VPPayoutData(CardCombination.FourAces, 160),
            new VPPayoutData(CardCombination.FourTwosThreesFours, 80),
            new VPPayoutData(CardCombination.StraightFlush, 50),
            new VPPayoutData(CardCombination.FourFiveToKings, 50),
            new VPPayoutData(CardCombination.FullHouse, 9),
            new VPPayoutData(CardCombination.Flush, 7),
            new VPPayoutData(CardCombination.Straight, 4),
            new VPPayoutData(CardCombination.ThreeOfAKind, 2),
            new VPPayoutData(CardCombination.TwoPairs, 1),
            new VPPayoutData(CardCombination.JacksOrBetter, 1) } }
    };

    [SerializeField] private InfoTable m_infoTable;
    [SerializeField] private VideoPokerHilo m_hilo;
    [SerializeField] private Image[] m_cardImages = new Image[0];
    [SerializeField] private GameObject[] m_holdMarks = new GameObject[0];
    [SerializeField] private Sprite m_cardBack;
    [SerializeField] private CanvasGroup m_betGroup;
    [SerializeField] private Button m_doubleUpButton;
    [SerializeField] private Text m_dealText;
    [SerializeField] private Text m_titleText;
    [SerializeField] private Text m_denominationText;
    [SerializeField] private Text m_coinsText;
    [SerializeField] private Text m_betText;
    [SerializeField] private Text m_winText;
    [SerializeField] private Text m_resultText;
    [SerializeField] private Text[] m_payTitleTexts = new Text[0];
    [SerializeField] private Text[] m_payValueTexts = new Text[0];

    private VideoPokerType m_type;
    private List<Card> m_deck = new List<Card>();
    private List<Card> m_hand = new List<Card>();
    /// <summary>
    /// One flag per hand position, toggled by OnClickHold. Every deal and every draw clears them
    /// all.
    /// </summary>
    private bool[] m_held = new bool[HAND_SIZE];
    /// <summary>
    /// True from a deal until its draw. While it is set the bet, coin and denomination buttons do
    /// nothing, and Deal means Draw.
    /// </summary>
    private bool m_isDrawPhase;
    private int m_denominationIndex;
    private int m_coins = 1;
    /// <summary>
    /// The win of the last settled hand, kept for the double-up. Open sets it to 0.
    /// </summary>
    private ulong m_lastWin;
    #endregion

    #region Properties
    public InfoTable InfoTable { get { return m_infoTable; } }

    public VideoPokerHilo VPHilo { get { return m_hilo; } }

    /// <summary>
    /// The total stake: the denomination's coin value times the coins bet, from one to five.
    /// Payouts multiply this, not the denomination alone.
    /// </summary>
    private ulong Bet { get { return Constants.vpDen[m_denominationIndex] * (ulong)m_coins; } }
    #endregion

    #region Overrides
    /// <summary>
    /// Starts at the highest denomination the player can bet a hundred times over.
    /// </summary>
    public override void Open()
    {
        base.Open();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic("OtherGamesBGM", true);

        m_type = Profile.GetVideoPokerType();
        m_titleText.text = Constants.VideoPokerTypeTitles[(int)m_type];
        // This variant's statistics, which SetStatistics adds each hand to.
        MonoManager<PlayerDataManager>.Instance.GetStatistics();

        // This takes the last index in a run of affordable denominations and stops at the first
        // one that is not affordable. For instance, with 2,000 coins and denominations 1, 5 and
        // 25, index 1 is chosen, because 25 × 100 is more than 2,000. A player who cannot afford
        // even index 0 still starts there.
        m_denominationIndex = 0;
        for (int i = 0; i < Constants.vpDen.Length; i++)
        {
            if (MonoManager<PlayerDataManager>.Instance.Coins < Constants.vpDen[i] * 100)
                break;
            m_denominationIndex = i;
        }
        m_coins = 1;

        m_infoTable.gameObject.SetActive(false);
        m_hilo.gameObject.SetActive(false);
        m_doubleUpButton.gameObject.SetActive(false);
        // With an empty hand, ShowHand shows card backs in every slot.
        m_hand.Clear();
        m_isDrawPhase = false;
        m_lastWin = 0;
        m_winText.text = "0";
        m_resultText.text = string.Empty;
        ShowHand();
        UpdateBet();
    }

    /// <summary>
    /// Undoes Open's keep-awake setting. It also re-enables the top bar in case the machine closes
    /// during a draw phase, when the deal had disabled it.
    /// </summary>
    public override void Close()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);
        base.Close();
    }
    #endregion

    #region Betting
    public void OnClickBetOne()
    {
        if (m_isDrawPhase)
            return;
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        // Cycles 1 to 5: 3 becomes 4, and 5 wraps back to 1.
        m_coins = m_coins % MAX_COINS + 1;
        UpdateBet();
    }

    /// <summary>
    /// Five coins and deal at once.
    /// </summary>
    public void OnClickBetMax()
    {
        if (m_isDrawPhase)
            return;
        // If the five-coin bet is more than the player has, OnClickDeal opens the gold offer
        // instead and the coins stay at five.
        m_coins = MAX_COINS;
        UpdateBet();
        OnClickDeal();
    }

    /// <summary>
    /// Steps the coin denomination up (1) or down (-1), wrapping at both ends.
    /// </summary>
    public void OnClickDenomination(int p_step)
    {
        if (m_isDrawPhase)
            return;
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        // Adding the array length first keeps the sum non-negative for a step of -1. With four
        // denominations, index 0 stepping down gives (0 - 1 + 4) % 4 = 3.
        m_denominationIndex = (m_denominationIndex + p_step + Constants.vpDen.Length) % Constants.vpDen.Length;
        UpdateBet();
    }

    private void UpdateBet()
    {
        m_denominationText.text = Tools.ConvertChips(Constants.vpDen[m_denominationIndex]);
        m_coinsText.text = m_coins.ToString();
        m_betText.text = Tools.ConvertChips(Bet);

        // Fills the pay table panel for the current coin count. The loop stops at the shortest of
        // the table and the two text arrays, so surplus texts keep their old values.
        VPPayoutData[] table = s_payTables[m_type];
        for (int i = 0; i < table.Length && i < m_payTitleTexts.Length && i < m_payValueTexts.Length; i++)
        {
            m_payTitleTexts[i].text = Constants.cardCombinationTitles[(int)table[i].cardCombination];
            // Shown per whole bet in coins. For example, a Jacks or Better full house at three
            // coins shows 27, and a royal flush at five coins shows 4000 rather than 1250.
            m_payValueTexts[i].text = (Multiplier(table[i]) * m_coins).ToString();
        }
    }

    private int Multiplier(VPPayoutData p_row)
    {
        // Only the royal flush row and only at the full five coins uses the bonus value. In every
        // table the bonus replaces the listed 250.
        return p_row.cardCombination == CardCombination.RoyalFlush && m_coins == MAX_COINS ? MAX_COINS_ROYAL : p_row.betMultiplier;
    }
    #endregion

    #region Play
    /// <summary>
    /// Deal button: deals a new hand, or draws over the cards not held.
    /// </summary>
    public void OnClickDeal()
    {
        if (m_isDrawPhase)
        {
            Draw();
            return;
        }
        // The stake is checked before anything is charged. If it is too high, no coins, experience
        // or cards change.
        if (Bet > MonoManager<PlayerDataManager>.Instance.Coins)
        {
            BaseBundledOverlay<GetGoldOverlay>.Instance.Open(Bet);
            return;
        }
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(Bet, "Video Poker Bet");
        // Experience is scaled by the coins bet, like the stake itself.
        MonoManager<PlayerDataManager>.Instance.AddPlayerExp(Constants.vpExp[m_denominationIndex] * m_coins, "Video Poker");

        // Each hand takes a fresh one-deck shoe. The draw takes its replacements from this same
        // m_deck.
        m_deck = Card.NewShoe(1);
        m_hand.Clear();
        for (int i = 0; i < HAND_SIZE; i++)
        {
            m_hand.Add(Card.Draw(m_deck));
            m_held[i] = false;
        }
        m_isDrawPhase = true;
        m_betGroup.interactable = false;
        m_doubleUpButton.gameObject.SetActive(false);
        // A round in progress: leaving now asks to confirm forfeiting the bet.
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(false);
        m_dealText.text = "DRAW";
        m_winText.text = "0";
        ShowHand();
        // Shows the combination the dealt cards already make, before any card is held.
        ShowCombination();
    }

    /// <summary>
    /// Card buttons: hold or release a card before the draw.
    /// </summary>
    public void OnClickHold(int p_index)
    {
        if (!m_isDrawPhase)
            return;
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        // p_index is the card button's hand position and is used directly as an index into m_held.
        m_held[p_index] = !m_held[p_index];
        ShowHand();
    }

    public void OnClickDoubleUp()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_doubleUpButton.gameObject.SetActive(false);
        // Runs after Draw, so m_hand is the final hand and the title names the combination that
        // was paid. Hiding the button first keeps the same win from being offered twice.
        m_hilo.Open(m_lastWin, Constants.cardCombinationTitles[(int)Card.Evaluate(m_hand, m_type)]);
    }

    private void Draw()
    {
        for (int i = 0; i < HAND_SIZE; i++)
        {
            if (!m_held[i])
            {
                m_hand[i] = Card.Draw(m_deck);
            }
            // Holds are cleared here too, so the next deal starts with no hold marks.
            m_held[i] = false;
        }
        // The phase ends before pricing, so ShowHand and the settlement see a finished round.
        m_isDrawPhase = false;
        ShowHand();

        CardCombination combination = ShowCombination();
        ulong bet = Bet;
        ulong win = 0;
        VPPayoutData[] table = s_payTables[m_type];
        // A combination with no row in the type's table pays 0. This covers None, and two pairs
        // under Deuces Wild. For example, a Jacks or Better flush with a bet of 5 × 10 pays 50 × 6
        // = 300.
        for (int i = 0; i < table.Length; i++)
        {
            if (table[i].cardCombination == combination)
            {
                win = bet * (ulong)Multiplier(table[i]);
            }
        }
        Settle(combination, bet, win);

        m_betGroup.interactable = true;
        m_dealText.text = "DEAL";
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);
    }

    private void Settle(CardCombination p_combination, ulong p_bet, ulong p_win)
    {
        PlayerDataManager player = MonoManager<PlayerDataManager>.Instance;
        // Recorded even when 0, so the double-up never reads the win of an earlier hand.
        m_lastWin = p_win;
        m_winText.text = Tools.ConvertChips(p_win);
        // The win is credited here, before any double-up. The double-up button appears only for a
        // paying hand.
        if (p_win > 0)
        {
            player.AddPlayerCoins(p_win, "Video Poker Won");
            MonoManager<AudioManager>.Instance.PlaySound("gen_youwin", false, 0f);
            m_doubleUpButton.gameObject.SetActive(true);
        }

        switch (p_combination)
        {
            case CardCombination.RoyalFlush:
                RoyalFlushOverlay.Instance.Open(2f);
                break;
            case CardCombination.WildRoyalFlush:
                WildRoyalOverlay.Instance.Open(2f);
                break;
            case CardCombination.StraightFlush:
                StraightFlushOverlay.Instance.Open(2f);
                break;
            case CardCombination.JacksOrBetter:
                NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.VideoPoker, (int)VideoPokerChallenges.Jack, 1, true);
                break;
            case CardCombination.TwoPairs:
                NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.VideoPoker, (int)VideoPokerChallenges.TwoPair, 1, true);
                break;
            case CardCombination.ThreeOfAKind:
                NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.VideoPoker, (int)VideoPokerChallenges.ThreeOfKind, 1, true);
                break;
            case CardCombination.Straight:
                NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.VideoPoker, (int)VideoPokerChallenges.Straight, 1, true);
                break;
        }
        // Triggered for every settled hand, so a losing hand adds 0.
        NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.VideoPoker, (int)VideoPokerChallenges.TotalChips, (int)p_win, true);

        string title = p_combination == CardCombination.None ? "NONE" : Constants.cardCombinationTitles[(int)p_combination];
        // Statistics take the profit over the stake, not the gross win. A jacks-or-better hand
        // pays exactly the bet, so its profit is 0.
        player.SetStatistics(p_bet, p_win > p_bet ? p_win - p_bet : 0);
        // The last argument counts the hand as a win only when it returned more than it cost.
        MonoManager<CasinoQuestManager>.Instance.AddProgress(QuestGames.otherGames, QuestGames.videoPoker, 1, p_win, p_win > p_bet);
        // The loss is bet minus win when positive, else 0. A hand that paid back the bet exactly
        // reports no loss.
        MonoManager<DeltaDNAManager>.Instance.VideoPokerRound(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), m_type.ToString(), p_bet, p_win, p_bet > p_win ? p_bet - p_win : 0, title);
    }
    #endregion

    #region Display
    private void ShowHand()
    {
        for (int i = 0; i < m_cardImages.Length; i++)
        {
            // A position with no dealt card shows the card back; any other shows the card's sprite
            // by its id.
            m_cardImages[i].sprite = i < m_hand.Count ? MonoManager<SpriteStorage>.Instance.cards[m_hand[i].id] : m_cardBack;
        }
        for (int i = 0; i < m_holdMarks.Length; i++)
        {
            m_holdMarks[i].SetActive(m_held[i]);
        }
    }

    private CardCombination ShowCombination()
    {
        // Evaluation depends on the machine type, because wild deuces change which combination a
        // hand makes.
        CardCombination combination = Card.Evaluate(m_hand, m_type);
        m_resultText.text = combination == CardCombination.None ? string.Empty : Constants.cardCombinationTitles[(int)combination];
        return combination;
    }
    #endregion
}
