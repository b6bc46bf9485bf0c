/*
 * Runs one bingo round from countdown to payout, driving the cards, ball display, number history,
 * auto-daub purchase, broadcasts, ads and end prompt. Initialize resets all round state and must
 * come before Run, which plays a countdown and then hands off to BingoFlow. BingoFlow draws a ball
 * every three seconds until draws run out or endGame is set, then starts EndGame. Continue is the
 * one pause/resume switch: it stops every coroutine here and, on resume, restarts EndGame or
 * BingoFlow according to endGame, while counters and the ball set keep their progress in fields.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BingoController : MonoBehaviour {
    public BingoController() { }

    /// <summary>
    /// Holds two things in turn: balls left to draw (starts at 33) while BingoFlow runs, then
    /// seconds left in the end countdown once BingoFlow copies m_timeCount into it.
    /// </summary>
    public int m_drawCounter = 33;
    /// <summary>
    /// Length of the end countdown in seconds; BingoStart sets 5, and the broadcast coroutines drop
    /// it to 1 once every in-use card has a bingo, so the round closes after about one second.
    /// </summary>
    public int m_timeCount = 5;
    /// <summary>
    /// Product ID that OnClickAutoDaub passes to IAPManager.Purchase.
    /// </summary>
    public const string daubProductID = "com.meldazo.glamourcasinohd.bingoautodaub";

    /// <summary>
    /// Cell indexes into a 25-cell card, laid out column by column: index = column * 5 + row, so
    /// row 3 of G (column 3) is 3 * 5 + 2 = 17. m_row1B takes the default 0.
    /// </summary>
    private int m_row1B;
    private int m_row2B = 1;
    private int m_row3B = 2;
    private int m_row4B = 3;
    private int m_row5B = 4;
    private int m_row1I = 5;
    private int m_row2I = 6;
    private int m_row3I = 7;
    private int m_row4I = 8;
    private int m_row5I = 9;
    private int m_row1N = 10;
    private int m_row2N = 11;
    private int m_row3N = 12;
    private int m_row4N = 13;
    private int m_row5N = 14;
    private int m_row1G = 15;
    private int m_row2G = 16;
    private int m_row3G = 17;
    private int m_row4G = 18;
    private int m_row5G = 19;
    private int m_row1O = 20;
    private int m_row2O = 21;
    private int m_row3O = 22;
    private int m_row4O = 23;
    private int m_row5O = 24;

    /// <summary>
    /// Thirteen winning patterns as cell-index arrays, built by AssignLines: five columns, five
    /// rows, two diagonals and a corners-plus-centre pattern.
    /// </summary>
    public int[][] lines;

    /// <summary>
    /// Cards are used from index 0 up to the int value of Profile.GetBingoCards(), so the array
    /// needs at least that many plus one entries.
    /// </summary>
    [SerializeField, BoxGroup("Bingo Cards"), Required]
    private BingoCard[] m_card;

    private BingoCard m_currentCard;

    [SerializeField, BoxGroup("Bingo Cards"), SceneObjectsOnly, Required]
    private Button m_bingoBtn;
    [SerializeField, BoxGroup("Bingo Ball"), Required]
    private BingoBallController m_ballController;
    [SerializeField, BoxGroup("Bingo History"), Required]
    private BingoHistoryController m_historyController;
    [SerializeField, BoxGroup("Pagination"), Required]
    private Sprite[] m_countdownSprites;
    [SerializeField, BoxGroup("Pagination"), Required]
    private Image m_countdownImage;
    [SerializeField, BoxGroup("Pagination"), SceneObjectsOnly, Required]
    private Toggle m_page1;
    [SerializeField, BoxGroup("Pagination"), SceneObjectsOnly, Required]
    private Toggle m_page2;
    [SerializeField, BoxGroup("Pagination"), SceneObjectsOnly, Required]
    private Toggle m_page3;
    [SerializeField, BoxGroup("Pagination"), SceneObjectsOnly, Required]
    private Toggle m_page4;
    [SerializeField, BoxGroup("Auto-Daub"), SceneObjectsOnly, Required]
    private RectTransform m_daubPrompt;
    [SerializeField, SceneObjectsOnly, BoxGroup("Auto-Daub"), Required]
    private Button m_autoDaubBtn;
    [SerializeField, SceneObjectsOnly, BoxGroup("Auto-Daub"), Required]
    private Text m_autoDaubTxt;
    [SerializeField, SceneObjectsOnly, BoxGroup("Ending Game"), Required]
    private RectTransform m_endPrompt;
    [SerializeField, BoxGroup("Ending Game"), Required]
    private Text m_endPromptText;
    [SerializeField, SceneObjectsOnly, FoldoutGroup("Broadcast"), Required]
    private RectTransform m_broadcast;
    [SerializeField, SceneObjectsOnly, FoldoutGroup("Broadcast"), Required]
    private Text m_broadTitle;
    [SerializeField, SceneObjectsOnly, FoldoutGroup("Broadcast"), Required]
    private Text m_broadMessage;
    [SerializeField, SceneObjectsOnly, FoldoutGroup("Broadcast"), Required]
    private RectTransform m_NiceTryBroadcast;
    [SerializeField, SceneObjectsOnly, FoldoutGroup("Broadcast"), Required]
    private Text m_NiceTryText;
    [SerializeField, SceneObjectsOnly, FoldoutGroup("Footer"), Required]
    private Text m_counterText;
    [SerializeField, SceneObjectsOnly, FoldoutGroup("Footer"), Required]
    private Text m_winfooterTxt;
    [SerializeField, SceneObjectsOnly, Required]
    private GameObject m_winBingo;
    [SerializeField, SceneObjectsOnly, FoldoutGroup("Game Start"), Required]
    private GameObject m_countdownStart;
    [SerializeField, SceneObjectsOnly, FoldoutGroup("Game Start"), Required]
    private Text m_countdownText;

    /// <summary>
    /// Balls drawn this round, in draw order; AutoCellCheck replays them when auto-daub is switched
    /// on partway through a round.
    /// </summary>
    private List<BingoModel> m_models = new List<BingoModel>();
    private BingoSet m_set = new BingoSet();

    public bool autoDaub = false;
    public bool endGame = false;
    /// <summary>
    /// Set only when EndGame has finished its payout steps; OnCancelExit reads it so those steps
    /// are not run a second time.
    /// </summary>
    private bool m_roundOver = false;

    //numbers for deltaDNA
    private ulong daubPrice;

    /// <summary>
    /// Running winnings for the round; Initialize zeroes it, Broadcast shows it in the footer, and
    /// EndGame pays it out and reports it.
    /// </summary>
    public ulong total_reward = 0;
    public int bingoMissed = 0;
    public int bingoIncorrect = 0;
    /// <summary>
    /// Called right after the round event is sent, so the next round's counts start from zero.
    /// </summary>
    private void ResetForDeltaDNA() {
        bingoMissed = 0;
        bingoIncorrect = 0;
    }

      private void FireDeltaDNAEvent(ulong reward) {

        // Bet is the location's card price times the number of cards; the card enum's int value is
        // one less than the card count, so a value of 2 with price 100 gives 300.
        ulong bet = Constants.bingoCardPrice[(int)Profile.GetLocation()] * ((ulong)Profile.GetBingoCards() + 1);
        long netLoss = (long)bet - (long)reward;

        ulong netLossValue = 0;

        // Net loss is reported only when positive: bet 300 and reward 500 give -200, which is sent
        // as 0.
        if(netLoss > 0)
            netLossValue = (ulong)netLoss;
       
        DeltaDNAManager.Instance.BingoRound(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), bet, reward, netLossValue, (int)Profile.GetBingoCards() + 1, bingoMissed, bingoIncorrect, autoDaub);
    }


    #region Bingo Draw
    /// <summary>
    /// Resets every piece of round state and UI; Run must follow it to start play. The order
    /// matters because Paging may pick a card through SetCard only after SetCards has initialised
    /// the cards.
    /// </summary>
    public void Initialize() {
        AssignLines();
        m_set.Reset();
        m_models.Clear();

        SetCards();
        Paging();

        m_ballController.Initialize();
        m_historyController.Initialize();

        // Restores the full 33-draw budget, since a previous round may have left it at 0.
        m_drawCounter = 33;
        UpdateCounter(m_drawCounter);

        m_autoDaubBtn.interactable = true;
        autoDaub = false;
        EnablePrompts(false);

        endGame = false;
        m_roundOver = false;
        m_broadcast.gameObject.SetActive(false);
        m_NiceTryBroadcast.gameObject.SetActive(false);

        m_countdownImage.sprite = m_countdownSprites[0];

        total_reward = 0;
        m_winfooterTxt.text = "0";
        // Hides the win banner and start countdown left over from a previous round.
        CloseWin();
        m_countdownStart.SetActive(false);
    }

    /// <summary>
    /// Swaps in the bingo music and starts the countdown; call Initialize first so the round starts
    /// from fresh state.
    /// </summary>
    public void Run() {
        MonoManager<AudioManager>.Instance.StopMusic();
        AudioManager.Instance.PlayMusic("bingoBGM", true);

        StartCoroutine(BingoStart());
    }

    #region Assign BINGO Lines
    /// <summary>
    /// Rebuilt on each Initialize from the m_row fields; every pattern lists five cell indexes.
    /// </summary>
    void AssignLines() {
        lines = new int[13][];

        //B = 0
        // 00 | 01 | 02 | 03 | 04
        lines[0] = new int[] { m_row1B, m_row2B, m_row3B, m_row4B, m_row5B };

        //I = 1
        //05 | 06 | 07 | 08 | 09
        lines[1] = new int[] { m_row1I, m_row2I, m_row3I, m_row4I, m_row5I };

        //N = 2
        //10 | 11 | 12 | 13 | 14
        lines[2] = new int[] { m_row1N, m_row2N, m_row3N, m_row4N, m_row5N };

        //G = 3
        //15 | 16 | 17 | 18 | 19
        lines[3] = new int[] { m_row1G, m_row2G, m_row3G, m_row4G, m_row5G };

        //O = 4
        //20 | 21 | 22 | 23 | 24
        lines[4] = new int[] { m_row1O, m_row2O, m_row3O, m_row4O, m_row5O };

        //Line 0
        // B | I | N | G | O
        lines[5] = new int[] { m_row1B, m_row1I, m_row1N, m_row1G, m_row1O };
        //Line 1
        // B | I | N | G | O
        lines[6] = new int[] { m_row2B, m_row2I, m_row2N, m_row2G, m_row2O };
        //Line 2
        // B | I | N | G | O
        lines[7] = new int[] { m_row3B, m_row3I, m_row3N, m_row3G, m_row3O };
        //Line 3
        // B | I | N | G | O
        lines[8] = new int[] { m_row4B, m_row4I, m_row4N, m_row4G, m_row4O };
        //Line 4
        // B | I | N | G | O
        lines[9] = new int[] { m_row5B, m_row5I, m_row5N, m_row5G, m_row5O };

        //Line 0
        // B | X | X | X | X
        // X | I | X | X | X
        // X | X | N | X | X
        // X | X | X | G | X
        // X | X | X | X | O
        lines[10] = new int[] { m_row1B, m_row2I, m_row3N, m_row4G, m_row5O };

        //Line 1
        // X | X | X | X | O
        // X | X | X | G | X
        // X | X | N | X | X
        // X | I | X | X | X
        // B | X | X | X | X
        lines[11] = new int[] { m_row1O, m_row2G, m_row3N, m_row4I, m_row5B };
        //Line 2
        // B | X | X | X | O
        // X | X | X | X | X
        // X | X | N | X | X
        // X | X | X | X | X
        // B | X | X | X | O
        lines[12] = new int[] { m_row1B, m_row5B, m_row3N, m_row1O, m_row5O };
    }
    #endregion

    /// <summary>
    /// Keeps the bingo button disabled during the countdown. Stored auto-daub credit is checked
    /// before any ball is drawn, so one credit covers the whole round.
    /// </summary>
    private IEnumerator BingoStart() {
        EnableButtons(false);

        CheckIfAutoDaub();

        yield return new WaitForSeconds(2f);

        // Each CountStart re-activates the countdown object; the three 0.9 s steps plus 0.5 s
        // after "Start" take 3.2 s after the first 2 s pause.
        CountStart("3");
        yield return new WaitForSeconds(.9f);
        CountStart("2");
        yield return new WaitForSeconds(.9f);
        CountStart("1");
        yield return new WaitForSeconds(.9f);
        CountStart("Start");

        yield return new WaitForSeconds(.5f);

        m_countdownStart.SetActive(false);

        m_NiceTryBroadcast.gameObject.SetActive(false);

        // Full five-second end countdown unless a broadcast later shortens it; endGame is still
        // false here, so Continue(true) starts BingoFlow.
        m_timeCount = 5;
        Continue(true);
    }
    
    /// <summary>
    /// Runs again from the top on every Continue(true) while endGame is false, so each resume waits
    /// one second before the next draw; the draw count and ball set carry over in fields.
    /// </summary>
    private IEnumerator BingoFlow() {
        EnableButtons(true);

        m_countdownStart.SetActive(false);
        
        m_NiceTryBroadcast.gameObject.SetActive(false);

        yield return new WaitForSeconds(1f);

        while (true) {
            // Stops drawing when the set is empty, the 33-draw budget is used up, or endGame was
            // set by a broadcast or exit.
            if (m_set.Count != 0 && m_drawCounter != 0 && !endGame) {
                BingoModel ball = m_set.Draw();

                m_models.Add(ball);
                m_ballController.Draw(ball);
                m_historyController.AddHistory(ball);

                // Every drawn ball marks matching cells as drawn on every in-use card; auto-daub
                // also marks them as daubed, skipping cards that already have a bingo.
                SingleDrawCheck(ball);

                if(autoDaub) {
                    SingleModelCheck(ball);
                }

                m_drawCounter--;
                UpdateCounter(m_drawCounter);

            } else {
                endGame = true;
                // From here m_drawCounter counts seconds instead of balls, and the footer counter
                // shows that countdown.
                m_drawCounter = m_timeCount;
                m_countdownImage.sprite = m_countdownSprites[1];

                // Auto-daub can no longer be bought once drawing has ended.
                if (m_autoDaubBtn.interactable) {
                    m_autoDaubBtn.interactable = false;
                }

                NonMonoManager<BurnOutManager>.Instance.CheckBurnOut();

                // EndGame is started before the break; leaving this loop ends BingoFlow.
                StartCoroutine(EndGame());
                break;
            }

            yield return new WaitForSeconds(3f);
        }
    }

    /// <summary>
    /// Shows the counter once per second, down to 0, then pays out once. With m_drawCounter 5 it
    /// shows 5, 4, 3, 2, 1 one second apart and then 0 with the payout, about five seconds in all.
    /// </summary>
    private IEnumerator EndGame() {
        while (true) {
            if (m_drawCounter > 0) {
                UpdateCounter(m_drawCounter);
                m_drawCounter--;
            } else {
                UpdateCounter(m_drawCounter);

                string totalWinning = Tools.ConvertChips(total_reward);
                m_winfooterTxt.text = totalWinning;

                // A winning round sends its reward with the quest progress, spawns coins from the
                // footer and mentions the total in the prompt; a losing round still counts one
                // game with zero reward.
                if (total_reward > 0) {
                    CasinoQuestManager.Instance.AddProgress(QuestGames.otherGames, QuestGames.bingo, 1, total_reward);
                    BaseCanvas<TopBarHUD>.Instance.SpawnCoins(m_winfooterTxt.transform.position, SpawnAmount.BINGO_GAME_PLAYOVER, null, 2f);

                    m_endPromptText.text = "Total Coins Won = " + totalWinning + "\nWould you like to play again?";
                    AudioManager.Instance.PlaySound("gen_youwin", false, 0f);
                } else {
                    CasinoQuestManager.Instance.AddProgress(QuestGames.otherGames, QuestGames.bingo, 1, 0);
                    m_endPromptText.text = "Would you like to play again?";
                }

                //Count missed bingos
                for (int c = 0; c < m_card.Length; c++) {
                    // A card counts as missed when CheckCard returns a non-empty list but the card
                    // never reached bingo.
                    List<int> missed = m_card[c].CheckCard();
                    if (missed.Count > 0 && !m_card[c].isBingo) {
                        bingoMissed++;
                    }
                }

                // Sent before the counters are reset, so the event carries this round's miss
                // count.
                FireDeltaDNAEvent(total_reward);
                ResetForDeltaDNA();

                #region ADS
                Debug.LogError("Video ADDD");

                // The end prompt is shown directly when no ad is available or the ad prompt says
                // it cannot show one; otherwise it stays hidden.
                if (m_adPrompt.IsAdAvailable()) {
                    Debug.LogError("Video ADDD ON");
                    if (m_adPrompt.CheckIfCanShowAd() == false)
                    {
                        m_endPrompt.gameObject.SetActive(true);
                    }
                } else {
                    Debug.LogError("Video ADDD OFF");
                    m_endPrompt.gameObject.SetActive(true);
                }
                #endregion
               
                EnableButtons(false);
                // Marks the payout as done; from here OnCancelExit will not resume anything.
                m_roundOver = true;
                break;
            }

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// StopAllCoroutines halts every coroutine on this object, including the countdown and any
    /// broadcast animation. false only pauses; true restarts EndGame when endGame is set, otherwise
    /// BingoFlow, each picking up from the current m_drawCounter.
    /// </summary>
    public void Continue(bool p_continue) {
        StopAllCoroutines();

        if (p_continue) {
            if (endGame) {
                StartCoroutine(EndGame());
            } else {
                StartCoroutine(BingoFlow());
            }
        }

    }

    public void Stop() {
        StopAllCoroutines();
    }
    #endregion

    #region Bingo Card
    /// <summary>
    /// A card is in use when its index is at most the card enum's int value: a value of 2
    /// initialises and uses cards 0, 1 and 2 and marks any others unused.
    /// </summary>
    public void SetCards() {
        for (int c = 0; c < m_card.Length; c++) {
            if ((int)Profile.GetBingoCards() >= c) {
                m_card[c].Init();
                m_card[c].isUse = true;
            } else {
                m_card[c].isUse = false;
            }
        }
    }

    /// <summary>
    /// Shows one page toggle per in-use card; any value other than the one-, two- and three-card
    /// cases shows all four.
    /// </summary>
    public void Paging() {
        m_page1.gameObject.SetActive(false);
        m_page2.gameObject.SetActive(false);
        m_page3.gameObject.SetActive(false);
        m_page4.gameObject.SetActive(false);

        if (Profile.GetBingoCards() == BingoCards.ONE_CARD) {
            // Only the one-card case picks the current card directly, so the bingo button state
            // matches card 0 right away.
            SetCard(m_card[0]);
            m_page1.gameObject.SetActive(true);
        } else if (Profile.GetBingoCards() == BingoCards.TWO_CARD) {
            m_page1.gameObject.SetActive(true);
            m_page2.gameObject.SetActive(true);
        } else if (Profile.GetBingoCards() == BingoCards.THREE_CARD) {
            m_page1.gameObject.SetActive(true);
            m_page2.gameObject.SetActive(true);
            m_page3.gameObject.SetActive(true);
        } else {
            m_page1.gameObject.SetActive(true);
            m_page2.gameObject.SetActive(true);
            m_page3.gameObject.SetActive(true);
            m_page4.gameObject.SetActive(true);
        }

        // Visible toggles are switched on from the last page to the first, and page 1 is switched
        // on at the end if it is still off.
        if (m_page4.gameObject.activeSelf) {
            m_page4.isOn = true;
        }

        if (m_page3.gameObject.activeSelf) {
            m_page3.isOn = true;
        }

        if (m_page2.gameObject.activeSelf) {
            m_page2.isOn = true;
        }

        if (m_page1.isOn == false) {
            m_page1.isOn = true;
        }
    }
    #endregion

    private void UpdateCounter(int counter) {
        m_counterText.text = counter.ToString();
    }

    #region AUTO DAUB
    /// <summary>
    /// Buy "AUTO DAUB" via purchase
    /// </summary>
    public void OnClickAutoDaub() {
        EnableButtons(false);
        m_autoDaubBtn.interactable = false;

        Continue(false);
        IAPManager.Instance.Purchase(daubProductID);
    }

    /// <summary>
    /// Check if Daub is available
    /// </summary>
    private void CheckIfAutoDaub() {
        // Uses up one stored credit per call; AutoCellCheck then daubs balls already drawn, which
        // matters after a purchase partway through a round. A count of zero or less is reset to 0
        // and the button stays available.
        if (PlayerDataManager.Instance.AutoDaub > 0) {
            CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
            PlayerDataManager.Instance.AutoDaub--;
            m_autoDaubBtn.interactable = false;

            autoDaub = true;

            AutoCellCheck();
        } else {
            PlayerDataManager.Instance.AutoDaub = 0;
            m_autoDaubBtn.interactable = true;

            autoDaub = false;
        }
    }

    /// <summary>
    /// Callback from IAP Success
    /// </summary>
    public void OnPurchaseSucceed() {
        EnableButtons(true);
        // CheckIfAutoDaub uses one credit before play resumes.
        CheckIfAutoDaub();

        Continue(true);
    }

    /// <summary>
    /// Callback from IAP Fail
    /// </summary>
    public void OnPurchaseFailed() {
        EnableButtons(true);

        // No credit is used here: if credits remain, auto-daub is switched on for this round
        // without decrementing them.
        if (PlayerDataManager.Instance.AutoDaub > 0) {
            m_autoDaubBtn.interactable = false;

            autoDaub = true;

            AutoCellCheck();
        } else {
            m_autoDaubBtn.interactable = true;

            autoDaub = false;
        }

        Continue(true);
    }

    /// <summary>
    /// Check all drawn models on all cards in use
    /// </summary>
    private void AutoCellCheck() {
        // Replays every drawn ball on each in-use card, including cards that already have a bingo,
        // unlike SingleModelCheck.
        for (int c = 0; c <= (int)Profile.GetBingoCards(); c++) {
            for (int n = 0; n < m_models.Count; n++) {
                CheckColumnCells(m_card[c], m_models[n]);
            }
        }
    }

    /// <summary>
    /// Auto check the cells near to set. This will automatically mark the cells with similar models
    /// </summary>
    /// <param name="p_card"></param>
    /// <param name="p_model"></param>
    private void CheckColumnCells(BingoCard p_card, BingoModel p_model) {
        // A ball's type picks its card column: TYPE_G gives column 3, cells 15 to 19. Any other
        // type leaves column 0, the B cells.
        int cellIndex = 0;
        if (p_model.Type == B_ModelType.TYPE_B) {
            cellIndex = 0;
        } else if (p_model.Type == B_ModelType.TYPE_I) {
            cellIndex = 1;
        } else if (p_model.Type == B_ModelType.TYPE_N) {
            cellIndex = 2;
        } else if (p_model.Type == B_ModelType.TYPE_G) {
            cellIndex = 3;
        } else if (p_model.Type == B_ModelType.TYPE_O) {
            cellIndex = 4;
        }
        for (int c = cellIndex * 5; c < (cellIndex + 1) * 5; c++) {
            // Cells already daubed and SPECIAL cells are skipped, so a daub is never cleared and
            // the false branch only rewrites cells that were already false.
            if (p_card.cells[c].isAutoDaubed || p_card.cells[c].Model.Type == B_ModelType.SPECIAL) {
                continue;
            }

            if (p_card.cells[c].Model.Equals(p_model)) {
                p_card.cells[c].isAutoDaubed = true;
            } else {
                p_card.cells[c].isAutoDaubed = false;
            }
        }
    }

    /// <summary>
    /// Check cell after each number
    /// </summary>
    /// <param name="p_model"></param>
    private void SingleModelCheck(BingoModel p_model) {
        for (int c = 0; c <= (int)Profile.GetBingoCards(); c++) {
            // Cards that already have a bingo are not daubed further.
            if (!m_card[c].isBingo) {
                CheckColumnCells(m_card[c], p_model);
            }
        }
    }
    #endregion

    #region Button functions
    /// <summary>
    /// Exit the bingo game
    /// </summary>
    public void OnClickExit() {
        // endGame must be set before the HUD closes, because BingoHUD.Close only tears the game
        // down when endGame is true and otherwise asks for confirmation again.
        EnablePrompts(false);
        endGame = true;

        BaseBundledOverlay<BingoHUD>.Instance.Close();
        DisposeAd();
    }

    /// <summary>
    /// Cancel exiting the bingo game
    /// </summary>
    public void OnCancelExit() {
        // A round that ended under the prompt keeps its end prompt; there is nothing to resume.
        if (m_roundOver) {
            return;
        }
        EnablePrompts(false);

        Continue(true);
    }
    /// <summary>
    /// Play Again
    /// </summary>
    public void PlayAgain() {
        EnablePrompts(false);

        // Charges the same bet as the round event: price for the location times card count, e.g.
        // 100 times 2 cards is 200 coins. With too few coins, the get-gold overlay opens instead
        // and no round starts.
        if (Constants.bingoCardPrice[(int)Profile.GetLocation()] * ((ulong)Profile.GetBingoCards() + 1) <= PlayerDataManager.Instance.Coins) {
            PlayerDataManager.Instance.DeductPlayerCoins(Constants.bingoCardPrice[(int)Profile.GetLocation()] * ((ulong)Profile.GetBingoCards() + 1), "play again");

            Initialize();
            Run();
        } else {
            BaseBundledOverlay<GetGoldOverlay>.Instance.Open();
        }       
    }

    /// <summary>
    /// Starts a new round without charging coins; AdSuccess calls it after a rewarded ad.
    /// </summary>
    public void PlayAgainByAd()
    {
        EnablePrompts(false);
        Initialize();
        Run();
    }

    public void OnClickClose() {
        EnablePrompts(false);
        BaseBundledOverlay<BingoHUD>.Instance.Close();
    }
    #endregion

    #region Prompts
    /// <summary>
    /// Disables prompt
    /// </summary>
    /// <param name="p_enable"></param>
    public void EnablePrompts(bool p_enable) {
        m_daubPrompt.gameObject.SetActive(p_enable);
        m_endPrompt.gameObject.SetActive(p_enable);
        m_adPrompt.gameObject.SetActive(p_enable);
    }

    /// <summary>
    ///  Enables Buttons
    /// </summary>
    /// <param name="p_enable"></param>
    public void EnableButtons(bool p_enable) {
        m_bingoBtn.interactable = p_enable;
    }
    #endregion

    #region Broadcast
    /// <summary>
    /// With p_pause the round stops while the message shows, and AnimateBroadcast resumes it after
    /// two seconds.
    /// </summary>
    public void Broadcast(string p_title, string p_message, bool p_pause) {
        if (p_pause) {
            Continue(false);
        }

        m_broadTitle.text = p_title;
        m_broadMessage.text = p_message;
        m_winfooterTxt.text = Tools.ConvertChips(total_reward);

        StartCoroutine(AnimateBroadcast(p_pause));
    }

    private IEnumerator AnimateBroadcast(bool p_isPause) {
        m_broadcast.gameObject.SetActive(true);

        yield return new WaitForSeconds(2f);

        m_broadcast.gameObject.SetActive(false);

        if (p_isPause) {
            Continue(true);
        }

        int bingoCards = (int)Profile.GetBingoCards();
        Debug.LogError("bingo cards " + bingoCards);

        bool allcardsBingo = true;

        // Checks only the in-use cards, indexes 0 up to the card enum's int value.
        for (int b = 0; b <= bingoCards; b++) {
            if (!m_card[b].isBingo) {
                allcardsBingo = false;
            }
        }

        Debug.LogError("all bingo  " + allcardsBingo);

        // When every in-use card has a bingo, BingoFlow's next pass takes its end branch and
        // EndGame counts down one second instead of five.
        if (allcardsBingo) {
            endGame = true;
            m_timeCount = 1;
        }
    }

    /// <summary>
    /// Same flow as Broadcast but with the nice-try panel and no footer update.
    /// </summary>
    public void NiceTryBroadcast(string p_message, bool p_pause)
    {
        if (p_pause)
        {
            Continue(false);
        }

        m_NiceTryText.text = p_message;
        
        StartCoroutine(AnimateNiceTry(p_pause));
    }

    private IEnumerator AnimateNiceTry(bool p_isPause) {

        m_NiceTryBroadcast.gameObject.SetActive(true);

        yield return new WaitForSeconds(2f);

        m_NiceTryBroadcast.gameObject.SetActive(false);

        if (p_isPause) {
            Continue(true);
        }

        int bingoCards = (int)Profile.GetBingoCards();
        Debug.LogError("bingo cards " + bingoCards);

        bool allcardsBingo = true;

        for (int b = 0; b <= bingoCards; b++) {
            if (!m_card[b].isBingo) {
                allcardsBingo = false;
            }
        }

        Debug.LogError("all bingo  " + allcardsBingo);

        if (allcardsBingo) {
            endGame = true;
            m_timeCount = 1;
        }

    }
    #endregion

    #region Single Draw
    /// <summary>
    /// The bingo button is enabled only while the selected card has no bingo yet.
    /// </summary>
    public void SetCard(BingoCard p_card) {
        m_currentCard = p_card;

        if (m_currentCard.isBingo) {
            m_bingoBtn.interactable = false;
        } else {
            m_bingoBtn.interactable = true;
        }
    }
    public void CheckCard() {
        // Does nothing until a card has been selected through SetCard.
        if (m_currentCard != null) {
            m_currentCard.Bingo();

            if (m_currentCard.isBingo) {
                m_bingoBtn.interactable = false;
            } else {
                m_bingoBtn.interactable = true;
            }
        }
    }
    #endregion

    #region Single Draw
    public void EnableBingo(bool p_enable) {
        m_bingoBtn.interactable = p_enable;
    }
    #endregion
    #region Single Draw
    /// <summary>
    /// The object is deactivated first so that, when animating, it is re-activated and its
    /// animation starts again; without animation it stays hidden with the Animator turned off.
    /// </summary>
    public void OpenWinWithAnimation(bool p_animate) {
        Animator xAnim = m_winBingo.GetComponent<Animator>();

        m_winBingo.SetActive(false);

        if (p_animate) {
            if (!xAnim.enabled) {
                xAnim.enabled = true;
            }
            m_winBingo.SetActive(true);
        } else {
            xAnim.enabled = false;
        }
    }

    public void CloseWin() {
        m_winBingo.SetActive(false);
    }

    void CountStart(string p_message) {
        m_countdownText.text = p_message.ToString();

        // Off then on, so the countdown object re-activates for each new number.
        m_countdownStart.SetActive(false);
        m_countdownStart.SetActive(true);
    }



    /// <summary>
    /// Mark the Single Model on all bingo cards
    /// </summary>
    /// <param name="p_model"></param>
    private void SingleDrawCheck(BingoModel p_model) {
        // Marks the drawn ball on every in-use card, whether or not that card already has a bingo.
        for (int c = 0; c <= (int)Profile.GetBingoCards(); c++) {
            CheckCellIfDrawn(m_card[c], p_model);
        }
    }

    /// <summary>
    /// Check cells if the draw model is the same of the cells
    /// </summary>
    /// <param name="p_card"></param>
    /// <param name="p_model"></param>
    private void CheckCellIfDrawn(BingoCard p_card, BingoModel p_model) {
        int cellIndex = 0;
        if (p_model.Type == B_ModelType.TYPE_B) {
            cellIndex = 0;
        } else if (p_model.Type == B_ModelType.TYPE_I) {
            cellIndex = 1;
        } else if (p_model.Type == B_ModelType.TYPE_N) {
            cellIndex = 2;
        } else if (p_model.Type == B_ModelType.TYPE_G) {
            cellIndex = 3;
        } else if (p_model.Type == B_ModelType.TYPE_O) {
            cellIndex = 4;
        }
        // Uses the same type-to-column mapping as CheckColumnCells, so only the five cells of the
        // ball's column are compared.
        for (int c = cellIndex * 5; c < (cellIndex + 1) * 5; c++) {
            if (p_card.cells[c].Model.Equals(p_model)) {
                p_card.cells[c].isDrawn = true;
            }
        }
    }
    #endregion

    #region Advertisment
    [SerializeField,HeaderAttribute("Advertisment"), SceneObjectsOnly]
    AdPrompt m_adPrompt;

    /// <summary>
    /// Pairs with DisposeAd; BingoHUD.Open subscribes once per opening, and removing a handler that
    /// is not subscribed does nothing in C#.
    /// </summary>
    public void InitializeAd() {
        AdManager.OnRewardedAdSuccess += AdSuccess;
        AdManager.OnRewardedAdFail += AdFail;
    }

    public void DisposeAd() {
        AdManager.OnRewardedAdSuccess -= AdSuccess;
        AdManager.OnRewardedAdFail -= AdFail;

        Debug.LogError("DISPOSING ADS");
    }

    /// <summary>
    /// A rewarded ad buys a new round without charging coins before the ad prompt is told.
    /// </summary>
    public void AdSuccess() {
        PlayAgainByAd();
        m_adPrompt.AdSuccess();
    }

    public void AdFail() {
        m_adPrompt.AdFail();
    }
    #endregion

    #region InfoTable
    [SerializeField, SceneObjectsOnly,BoxGroup("Game Info"), Required]
    InfoTable m_infoTable;

    public InfoTable InfoTable {get { return m_infoTable; } }

    public void OnClickInfoTable() {
        m_infoTable.Open();
    }
    #endregion
}
