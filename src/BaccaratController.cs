/*
 * Runs a baccarat table round by round as a coroutine: a betting countdown, the deal under the
 * drawing rules, the payout, a three-second pause and the next round. Bets gather in m_bets during
 * the countdown, and their experience is shown as pending on BaccaratHUD; CloseBets then takes the
 * coins and the experience and copies the stakes into m_lastBets. Deal and Settle read only the
 * hands and m_lastBets. Initialize is expected before Run, since Run reads the chips and last bets
 * it resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the baccarat table beside BaccaratHUD: a betting countdown on Player, Banker and Tie, then
/// the deal under the standard drawing rules, the payout (Player 1:1, Banker 0.95:1, Tie 8:1 with
/// Player and Banker bets returned on a tie) and the next round. Stakes leave the coins when
/// betting closes, so leaving during the betting costs nothing.
/// </summary>
public class BaccaratController : MonoBehaviour
{
    #region Variables
    private const int PLAYER = 0;
    private const int BANKER = 1;
    private const int TIE = 2;
    private const float BET_TIME = 15f;
    private const int SHOE_DECKS = 8;
    private const float DEAL_DELAY = 0.6f;

    [SerializeField] private BaccaratChip[] m_chips = new BaccaratChip[0];
    [SerializeField] private BaccaratCard[] m_playerCards = new BaccaratCard[0];
    [SerializeField] private BaccaratCard[] m_bankerCards = new BaccaratCard[0];
    [SerializeField] private Text m_playerBetText;
    [SerializeField] private Text m_bankerBetText;
    [SerializeField] private Text m_tieBetText;
    [SerializeField] private Text m_playerScoreText;
    [SerializeField] private Text m_bankerScoreText;
    [SerializeField] private Text m_timerText;
    [SerializeField] private Text m_messageText;
    [SerializeField] private Text m_winText;
    [SerializeField] private GameObject m_infoPanel;

    public bool canBet;
    public bool didPlayerBet;

    /// <summary>
    /// Stakes on the open table, indexed by PLAYER, BANKER and TIE; they are not taken from the
    /// coins until CloseBets.
    /// </summary>
    private ulong[] m_bets = new ulong[3];
    /// <summary>
    /// The stakes taken when betting last closed; Settle pays from these, and Rebet copies them
    /// back onto an empty table.
    /// </summary>
    private ulong[] m_lastBets = new ulong[3];
    /// <summary>
    /// Experience of the bets now on the table, mirrored as pending on the HUD, so every path that
    /// drops the bets deducts this amount there first.
    /// </summary>
    private long m_betExp;
    private long m_lastBetExp;
    /// <summary>
    /// Column index into Constants.baccaratDen and baccaratExp; the row is the current location.
    /// </summary>
    private int m_selectedChip;
    private bool m_isRebet;
    private bool m_isDoubleUp;
    private bool m_isRunning;

    private List<Card> m_shoe = new List<Card>();
    private List<Card> m_playerHand = new List<Card>();
    private List<Card> m_bankerHand = new List<Card>();
    #endregion

    #region Properties
    public GameObject InfoPanel { get { return m_infoPanel; } }

    private ulong TotalBet { get { return m_bets[PLAYER] + m_bets[BANKER] + m_bets[TIE]; } }
    #endregion

    #region Flow
    public void Initialize()
    {
        for (int i = 0; i < m_chips.Length; i++)
        {
            m_chips[i].AssignChip(i, true);
            m_chips[i].enabled = true;
        }
        m_selectedChip = 0;
        // A fresh start has no previous round, so Rebet stays unavailable until a round has
        // closed.
        m_lastBets = new ulong[3];
        m_lastBetExp = 0;
        m_infoPanel.SetActive(false);
        m_winText.text = "0";
        ClearTable();
        // This city's statistics, which SetStatistics adds each round to.
        MonoManager<PlayerDataManager>.Instance.GetStatistics();
    }

    /// <summary>
    /// Round after round until Stop: betting (the countdown starts over while no bet is down),
    /// deal, payout.
    /// </summary>
    public IEnumerator Run()
    {
        m_isRunning = true;
        while (m_isRunning)
        {
            ClearTable();
            canBet = true;
            EnableChips(true);
            m_messageText.text = "PLACE YOUR BETS";

            float timeLeft = BET_TIME;
            while (timeLeft > 0f)
            {
                timeLeft -= Time.deltaTime;
                // With no bet down, the countdown starts over instead of dealing an empty round;
                // once any bet is down it runs to zero.
                if (timeLeft <= 0f && TotalBet == 0)
                {
                    timeLeft = BET_TIME;
                }
                // Shows whole seconds rounded up, so 14.2 seconds left reads 15, and the clamp
                // keeps the last frame at 0 instead of a negative number.
                m_timerText.text = Mathf.CeilToInt(Mathf.Max(timeLeft, 0f)).ToString();
                yield return null;
            }

            canBet = false;
            EnableChips(false);
            m_messageText.text = "NO MORE BETS";
            // Must come before Deal and Settle: it fills m_lastBets, which Settle pays from.
            CloseBets();

            yield return Deal();
            Settle();
            yield return new WaitForSeconds(3f);
        }
    }

    /// <summary>
    /// Ends the rounds; bets still open are simply dropped, since they were never taken.
    /// </summary>
    public void Stop()
    {
        m_isRunning = false;
        canBet = false;
        ClearTable();
    }

    private void ClearTable()
    {
        // Removes the pending experience of bets that never closed; after CloseBets m_betExp is 0,
        // so a new round deducts nothing.
        BaseBundledOverlay<BaccaratHUD>.Instance.DeductExpToEarn(m_betExp);
        m_bets = new ulong[3];
        m_betExp = 0;
        didPlayerBet = false;
        m_isRebet = false;
        m_isDoubleUp = false;
        m_playerHand.Clear();
        m_bankerHand.Clear();
        for (int i = 0; i < m_playerCards.Length; i++)
        {
            m_playerCards[i].Hide();
            m_playerCards[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_bankerCards.Length; i++)
        {
            m_bankerCards[i].Hide();
            m_bankerCards[i].gameObject.SetActive(false);
        }
        m_playerScoreText.text = string.Empty;
        m_bankerScoreText.text = string.Empty;
        UpdateBetTexts();
    }

    /// <summary>
    /// Betting is over: the stakes are taken and the experience of the chips is earned.
    /// </summary>
    private void CloseBets()
    {
        MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(TotalBet, "Baccarat Bet");
        MonoManager<PlayerDataManager>.Instance.AddPlayerExp(m_betExp, "Baccarat");
        // The experience was just granted for real, so the HUD's pending amount for it is cleared.
        BaseBundledOverlay<BaccaratHUD>.Instance.DeductExpToEarn(m_betExp);
        // Cloned so later changes to m_bets, such as doubling, cannot change the closed stakes.
        m_lastBets = (ulong[])m_bets.Clone();
        m_lastBetExp = m_betExp;
        m_betExp = 0;
    }
    #endregion

    #region Betting
    public void SelectChip(int p_chipID)
    {
        m_selectedChip = p_chipID;
    }

    /// <summary>
    /// Bet spot buttons: 0 Player, 1 Banker, 2 Tie. The table limit is the location's maximum and
    /// the coins must cover every bet on the table.
    /// </summary>
    public void PlaceBet(int p_spot)
    {
        if (!canBet)
            return;
        int location = (int)Profile.GetLocation();
        // The chip's value depends on both the location and the chip; the same chip is worth
        // different amounts in different locations.
        ulong chipValue = Constants.baccaratDen[location, m_selectedChip];
        // CanAdd opens its own prompt or shop overlay when the chip would pass the table limit or
        // the coins, so a refused chip just returns.
        if (!CanAdd(chipValue))
            return;

        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_bets[p_spot] += chipValue;
        AddBetExp(Constants.baccaratExp[location, m_selectedChip]);
        UpdateBetTexts();
    }

    public void OnClickClear()
    {
        if (!canBet)
            return;
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        BaseBundledOverlay<BaccaratHUD>.Instance.DeductExpToEarn(m_betExp);
        m_bets = new ulong[3];
        m_betExp = 0;
        didPlayerBet = false;
        m_isRebet = false;
        m_isDoubleUp = false;
        UpdateBetTexts();
    }

    /// <summary>
    /// Puts last round's bets down again on an empty table.
    /// </summary>
    public void OnClickRebet()
    {
        ulong lastTotal = m_lastBets[PLAYER] + m_lastBets[BANKER] + m_lastBets[TIE];
        // Only on an empty table and only when a previous round had stakes; the whole previous
        // total must still fit the limit and the coins.
        if (!canBet || TotalBet > 0 || lastTotal == 0 || !CanAdd(lastTotal))
            return;
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_bets = (ulong[])m_lastBets.Clone();
        // The experience of the previous bets is added again, as if the same chips had been
        // placed.
        AddBetExp(m_lastBetExp);
        m_isRebet = true;
        UpdateBetTexts();
    }

    /// <summary>
    /// Doubles every bet on the table.
    /// </summary>
    public void OnClickDouble()
    {
        // Doubling adds the current total once more, so CanAdd checks that amount: 500 on Player
        // and 200 on Tie need room for 1400 in all.
        if (!canBet || TotalBet == 0 || !CanAdd(TotalBet))
            return;
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        for (int i = 0; i < m_bets.Length; i++)
        {
            m_bets[i] *= 2;
        }
        // Adding m_betExp to itself doubles the pending experience to match the doubled stakes.
        AddBetExp(m_betExp);
        m_isDoubleUp = true;
        UpdateBetTexts();
    }

    private bool CanAdd(ulong p_value)
    {
        // Both limits are checked against everything on the table plus the new amount, not the new
        // amount alone.
        ulong total = TotalBet + p_value;
        if (total > Constants.baccaratMax[(int)Profile.GetLocation()])
        {
            BaseCanvas<PromptOverlay>.Instance.Open("TABLE LIMIT", "The maximum bet on this table is " + Tools.ConvertChips(Constants.baccaratMax[(int)Profile.GetLocation()]) + ".");
            return false;
        }
        if (total > MonoManager<PlayerDataManager>.Instance.Coins)
        {
            // The shop overlay is told the full total that the coins failed to cover.
            BaseBundledOverlay<GetGoldOverlay>.Instance.Open(total);
            return false;
        }
        return true;
    }

    private void AddBetExp(long p_exp)
    {
        m_betExp += p_exp;
        BaseBundledOverlay<BaccaratHUD>.Instance.AddExpToEarn(p_exp);
        didPlayerBet = true;
    }

    private void EnableChips(bool p_enable)
    {
        for (int i = 0; i < m_chips.Length; i++)
        {
            m_chips[i].enabled = p_enable;
        }
    }

    private void UpdateBetTexts()
    {
        m_playerBetText.text = Tools.ConvertChips(m_bets[PLAYER]);
        m_bankerBetText.text = Tools.ConvertChips(m_bets[BANKER]);
        m_tieBetText.text = Tools.ConvertChips(m_bets[TIE]);
    }
    #endregion

    #region Deal
    /// <summary>
    /// Two cards each, Player first. A natural 8 or 9 on either side ends the deal; otherwise the
    /// Player draws on 0-5 and the Banker draws by its total and the Player's third card.
    /// </summary>
    private IEnumerator Deal()
    {
        // A round draws at most six cards; when fewer than 24 are left, a fresh eight-deck shoe
        // replaces the old one.
        if (m_shoe.Count < 6 * 4)
        {
            m_shoe = Card.NewShoe(SHOE_DECKS);
        }

        for (int i = 0; i < 2; i++)
        {
            yield return DrawCard(m_playerHand, m_playerCards, m_playerScoreText);
            yield return DrawCard(m_bankerHand, m_bankerCards, m_bankerScoreText);
        }

        int player = Card.BaccaratTotal(m_playerHand);
        int banker = Card.BaccaratTotal(m_bankerHand);
        // A total of 8 or 9 on either side ends the deal with no third cards, and the natural
        // overlay is opened with 2f.
        if (player >= 8 || banker >= 8)
        {
            NaturalOverlay.Instance.Open(2f);
            yield break;
        }

        int playerThird = -1;
        if (player <= 5)
        {
            yield return DrawCard(m_playerHand, m_playerCards, m_playerScoreText);
            // Only the third card's value counts for the Banker's rule, reduced mod 10, so a value
            // of 10 becomes 0.
            playerThird = m_playerHand[2].bjFaceValue % 10;
        }

        if (BankerDraws(banker, playerThird))
        {
            yield return DrawCard(m_bankerHand, m_bankerCards, m_bankerScoreText);
        }
    }

    /// <summary>
    /// The banker's tableau. p_playerThird is -1 when the Player stood.
    /// </summary>
    private bool BankerDraws(int p_banker, int p_playerThird)
    {
        // When the Player stood, the Banker draws on 0 to 5 like the Player; the tableau below
        // applies only after a Player third card.
        if (p_playerThird < 0)
            return p_banker <= 5;
        switch (p_banker)
        {
            case 0:
            case 1:
            case 2:
                return true;
            case 3:
                return p_playerThird != 8;
            case 4:
                return p_playerThird >= 2 && p_playerThird <= 7;
            case 5:
                // A Banker on 5 draws against a Player third card of 4 to 7; against 3 or 8 it
                // stands.
                return p_playerThird >= 4 && p_playerThird <= 7;
            case 6:
                return p_playerThird == 6 || p_playerThird == 7;
            default:
                return false;
        }
    }

    private IEnumerator DrawCard(List<Card> p_hand, BaccaratCard[] p_views, Text p_scoreText)
    {
        Card card = Card.Draw(m_shoe);
        p_hand.Add(card);
        // The hand can grow past the card views; a card without a view still counts toward the
        // total.
        if (p_hand.Count <= p_views.Length)
        {
            BaccaratCard view = p_views[p_hand.Count - 1];
            view.CardData = card;
            view.Place();
            view.Reveal();
        }
        // The score shows the running total after every card, so it changes as the deal goes on.
        p_scoreText.text = Card.BaccaratTotal(p_hand).ToString();
        yield return new WaitForSeconds(DEAL_DELAY);
    }
    #endregion

    #region Payout
    private void Settle()
    {
        int player = Card.BaccaratTotal(m_playerHand);
        int banker = Card.BaccaratTotal(m_bankerHand);
        // Stakes come from m_lastBets, because m_bets belongs to the open table and CloseBets has
        // already taken these coins.
        ulong totalBet = m_lastBets[PLAYER] + m_lastBets[BANKER] + m_lastBets[TIE];
        ulong won = 0;
        string result;

        if (player > banker)
        {
            result = "PLAYER WINS";
            // Returns the stake plus even money: 1000 on Player returns 2000.
            won = m_lastBets[PLAYER] * 2;
        }
        else if (banker > player)
        {
            result = "BANKER WINS";
            // 5% commission on the Banker's win, e.g. 1000 returns 1950.
            won = m_lastBets[BANKER] + m_lastBets[BANKER] * 95 / 100;
        }
        else
        {
            result = "TIE";
            // Tie pays 8:1 plus the stake, and the Player and Banker stakes come back: 100 on Tie
            // and 200 on Player return 900 + 200 = 1100.
            won = m_lastBets[TIE] * 9 + m_lastBets[PLAYER] + m_lastBets[BANKER];
        }
        m_messageText.text = result + " " + player + " - " + banker;
        m_winText.text = Tools.ConvertChips(won);

        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        if (won > 0)
        {
            playerData.AddPlayerCoins(won, "Baccarat Won");
            MonoManager<AudioManager>.Instance.PlaySound("gen_youwin", false, 1f);
            ResultOverlay.Instance.Open("YOU WIN!", Tools.ConvertChips(won));
        }
        // won is the gross return, so only the part above the stakes counts as profit; 1100 back
        // on 300 staked records 800.
        playerData.SetStatistics(totalBet, won > totalBet ? won - totalBet : 0);
        // The last argument marks a winning round only when more came back than was staked; a Tie
        // refund alone is not a win.
        MonoManager<CasinoQuestManager>.Instance.AddProgress(QuestGames.tableGames, QuestGames.baccarat, 1, won, won > totalBet);
        // The loss is how much of the stake did not come back, and 0 when the return covered it.
        MonoManager<DeltaDNAManager>.Instance.BaccaratRound(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), totalBet, won, totalBet > won ? totalBet - won : 0, result, m_isRebet, m_isDoubleUp);
        // Settled: nothing is at stake until the next bet.
        didPlayerBet = false;
    }
    #endregion

    #region Info
    public void OnClickInfo()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_infoPanel.SetActive(true);
        // The top bar's buttons are disabled while the rules panel is open, and CloseInfoPanel
        // enables them again.
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(false);
    }

    public void CloseInfoPanel()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_infoPanel.SetActive(false);
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);
    }
    #endregion
}
