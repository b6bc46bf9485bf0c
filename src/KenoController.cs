/*
 * Runs a keno table: the player picks up to ten tiles, sets a per-round stake and a number of
 * rounds, and each round draws balls and scores hits against a fixed pay table. Round prizes add
 * to a running total that is credited to the player's coins only when the series ends or the coins
 * run out. Control runs OnClickPlay → RoundStart → StartDraw, which schedules DrawBall until
 * drawCounter reaches 20, then parseHitCount → givePrize → ComputeScore and back into RoundStart.
 * Every input handler checks the shared onPlay flag and does nothing while a series or a lucky
 * pick is running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class KenoController : MonoBehaviour
{
    /// <summary>
    /// Number of picked tiles. The pay table and prize lookups only know the values 1 to 10; any
    /// other value shows an empty table and pays nothing.
    /// </summary>
    [SerializeField] private int m_spots;
    [SerializeField] private KenoBallController ballController;
    /// <summary>
    /// The setter refreshes the pay table every time, but it updates the Clear and Play buttons
    /// only when nothing is running, so those buttons stay disabled mid-play.
    /// </summary>
    public int spots
    {
        get
        {
            return m_spots;
        }
        set
        {
            m_spots = value;
            if (!onPlay)
            {
                CheckBtnDisable();
            }

            UpdatePayTable();
        }
    }

    private int hits;
    public int m_hits
    {
        get
        {
            return hits;
        }
        set
        {
            hits = value;
        }
    }
    public ulong m_baseprize;
    private bool bonus_play;

    private long m_winnings;
    /// <summary>
    /// Stake for one round, read from Constants.bjDen with bet_cities as the row and betValueIndex
    /// as the column. It is looked up on every read, so changing either index changes the stake at
    /// once.
    /// </summary>
    private ulong m_totalbets
    {
        get
        {
            return Constants.bjDen[bet_cities, betValueIndex];
        }
    }

    /// <summary>
    /// Rounds in the current series, set by UpdateNumberOfBets from Constants.Keno_number_of_bets.
    /// betCounter counts the rounds already started against it.
    /// </summary>
    private int m_numberOfBets;
    public int betCounter;

    [Header("Tiles")]
    public NumberController[] m_numbers;

    [Space(5)][Header("PAY TABLE")]
    [SerializeField] private PayoutItem[] payouts;

    [Space(5)]
    [SerializeField] private Button[] betbuttons;
    [SerializeField] private Button m_clearbtn;
    [SerializeField] private Button m_playbtn;
    [SerializeField] private Button m_luckyPickbtn;
    [SerializeField] private Text m_NumBets;
    [SerializeField] private Text m_totalBettext;

    [Space(5)]
    [Header("Animations")]
    [SerializeField] private KenoMachineAnim MachineAnimator;
    [SerializeField] private Animator WinMachineAnimator;

    [Space(5)]
    [Header("Win Panel")]
    [SerializeField] private Text m_totalWinningstext;
    [SerializeField] private Text m_denominationtxt;

    [Space(5)]
    [Header("banners")]
    [SerializeField] private Image banner_img;
    [SerializeField] private Sprite[] banners;

    [SerializeField] private GameObject TotalPrizePrompt;
    [SerializeField] private Text prompContent;

    [SerializeField] public GameObject InfoPanel;
    [SerializeField] private GameObject exitPrompt;



    [SerializeField] private GameObject m_countdownStart;
    [SerializeField] private Text m_countdownText;

    /// <summary>
    /// Balls drawn in the current round. StartDraw scores the round once this reaches 20.
    /// </summary>
    public int drawCounter;
    /// <summary>
    /// Row index into Constants.bjDen and index into banners.
    /// </summary>
    public int bet_cities;
    public int betNumberIndex;
    public int betValueIndex;

    public bool onPlay;
    private int numBets;

    /// <summary>
    /// Picked tiles keyed by their tile number as a string, which is the form LuckDraw's
    /// ContainsKey check uses. The code swaps in a new dictionary rather than clearing the old one.
    /// </summary>
    public Dictionary<string, NumberController> PlayerNumbers;

    /// <summary>
    /// Prize accumulated over the rounds of one series. RoundStart pays it out at the end of the
    /// series, after which ResetData zeroes it.
    /// </summary>
    public ulong total_score;
    public ulong prev_score;

    /// <summary>
    /// Winning rounds since Start. ResetData does not reset it, so CheckRate counts wins across
    /// series.
    /// </summary>
    private int numberofWins;
    private bool isLuckyPick;

#region Advertisment

    [Header("Advertisment")]
    private bool isPlayedByAd;
    [SerializeField]
    private AdPrompt m_adPrompt;

    [SerializeField]
    private RectTransform m_endPrompt;

    [SerializeField]
    private Text m_endPromptText;

#endregion
    private void Start()
    {
        numberofWins = 0;
        betNumberIndex = 0;
        m_totalWinningstext.text = "0";
        PlayerNumbers = new Dictionary<string, NumberController>();
        // ResetData fills the bet-count and stake texts from the current indices; CheckBtnDisable
        // then reads m_spots to set Clear and Play.
        ResetData();
        CheckBtnDisable();
        ResetPayTable();
        m_countdownStart.SetActive(false);
        isPlayedByAd = false;

    }

    public void OnClickPlay()
	{
        if (onPlay) return;
        // The whole series is checked up front as stake × rounds (e.g. 100 × 5 = 500). This check
        // comes before the empty-pick check, so a player short of coins sees the gold overlay even
        // with no picks. RoundStart checks each round's stake again.
        ulong numberofbets = ulong.Parse( m_numberOfBets.ToString());
        if (m_totalbets * numberofbets > MonoManager<PlayerDataManager>.Instance.Coins)
        {
            BaseBundledOverlay<GetGoldOverlay>.Instance.Open(m_totalbets * numberofbets);
            return;
        }
        if (PlayerNumbers.Count <= 0) return;
        onPlay = true;
        MachineAnimator.SetPlay(true);
        RoundStart();
        isPlayedByAd = false;
        WinMachineAnimator.Play("Keno_Panel");
        m_totalWinningstext.text = "GOOD LUCK";
	}

    /// <summary>
    /// Same start as OnClickPlay, but with no coin check. The series is flagged as ad-funded before
    /// RoundStart reads the flag.
    /// </summary>
    public void OnClickPlayByAd()
    {
        if (onPlay) return;
        if (PlayerNumbers.Count <= 0) return;
        Debug.LogError("PLAY FREE BY AD");
        onPlay = true;
        MachineAnimator.SetPlay(true);
        isPlayedByAd = true;
        RoundStart();
        WinMachineAnimator.Play("Keno_Panel");
        m_totalWinningstext.text = "GOOD LUCK";
    }

    public void OnClickClear()
    {	
		if (onPlay) return;
        foreach (var number in m_numbers)
        {
            number.tileReset();
        }
        PlayerNumbers = new Dictionary<string, NumberController>();
		// Going through the property disables Clear and Play and empties the pay table. Lucky pick
		// is then re-enabled explicitly.
		spots = 0;

		m_luckyPickbtn.interactable = true;
    }

    /// <summary>
    /// A full board of ten is cleared first. PlayerNumbers is then emptied and every tile is
    /// prepared for lucky pick, and the buttons stay disabled until LuckDraw reaches ten spots.
    /// </summary>
    public void OnCLickLuckyPick()
    {
        if (onPlay) return;

        if (spots >= 10)
        {
            spots= 0;
            foreach (var number in m_numbers)
            {
                number.tileReset();
            }
        }
        PlayerNumbers = new Dictionary<string, NumberController>();

        BtnInteractable(false);

        isLuckyPick = true;

        foreach (var number in m_numbers)
        {
            number.ResetForLuckyPick();
        }

        LuckDraw();

    }

    /// <summary>
    /// Steps through the columns of Constants.bjDen, wrapping from the last column back to 0.
    /// decreaseBet wraps the other way, from 0 to the last column.
    /// </summary>
    public void increaseBet()
    {
        if (onPlay) return;
        betValueIndex++;

        if (betValueIndex > Constants.bjDen.GetLength(1) -1)
        {
            betValueIndex = 0;
        }
        UpdateTotalBet();
    }

    public void decreaseBet()
    {
        if (onPlay) return;

        betValueIndex--;

        if (betValueIndex < 0)
        {
            betValueIndex = Constants.bjDen.GetLength(1) - 1;
        }
        UpdateTotalBet();

    }

    /// <summary>
    /// Steps through Constants.Keno_number_of_bets with the same wrap-around in both directions.
    /// </summary>
    public void increaseBetNo()
    {
        if (onPlay) return;

        betNumberIndex++;

        if (betNumberIndex > Constants.Keno_number_of_bets.Length -1)
        {
            betNumberIndex = 0;
        }

        UpdateNumberOfBets();
    }

    public void decreaseBetNo()
    {
        if (onPlay) return;

        betNumberIndex--;

        if (betNumberIndex < 0)
        {
            betNumberIndex = Constants.Keno_number_of_bets.Length - 1;
        }

        UpdateNumberOfBets();

    }

    public void CheckBtnDisable()
    {
        if (m_spots > 0)
        {
            m_clearbtn.interactable = true;
            m_playbtn.interactable = true;
            
        }
        else
        {
            m_clearbtn.interactable = false;
            m_playbtn.interactable = false;
          
        }
    }

    /// <summary>
    /// Lucky pick is re-enabled only below ten spots, since LuckDraw adds picks only while m_spots
    /// is under 10. Disabling also locks the bet buttons.
    /// </summary>
    public void BtnInteractable (bool enable)
    {
        if (enable)
        {
            m_clearbtn.interactable = true;
            m_playbtn.interactable = true;
            if (m_spots < 10)
            {
                m_luckyPickbtn.interactable = true;
            }
            foreach (Button button in betbuttons)
            {
                button.interactable = true;
            }
        }
        else
        {
            m_clearbtn.interactable = false;
            m_playbtn.interactable = false;
            m_luckyPickbtn.interactable = false;
            foreach (Button button in betbuttons)
            {
                button.interactable = false;
            }
        }
    }

    public void onInfoClick()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        InfoPanel.SetActive(true);
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(false);
    }

    public void CloseInfoClick()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        InfoPanel.SetActive(false);
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);
    }

    public void UpdateTotalBet()
    {
        m_totalBettext.text = Tools.ConvertChips(m_totalbets);
    }

    /// <summary>
    /// Both numBets and m_numberOfBets take the configured count. RoundStart later overwrites
    /// numBets and the text with the rounds left.
    /// </summary>
    public void UpdateNumberOfBets()
    {
        int numberOfBets = Constants.Keno_number_of_bets[betNumberIndex];
        m_NumBets.text = numberOfBets.ToString();
        numBets = numberOfBets;
		m_numberOfBets = numberOfBets;
    }

    /// <summary>
    /// Fills rows from payouts[6] upward, one row per paying hit count, with the lowest count at
    /// index 6. With 8 to 10 spots, row 6 shows a bonus play for zero hits. The amounts shown match
    /// the base prizes in parseHitCount, so the two must change together; spots outside 1 to 10
    /// leave every row reset.
    /// </summary>
    public void UpdatePayTable()
    {
        ResetPayTable();

        switch(m_spots)
        {
            case 1:
                 payouts[6].Init("1","25",false);
                if (!onPlay)
                {
                    m_luckyPickbtn.interactable = true;
                }
                
                break;
            case 2:
                payouts[6].Init("1", "10",false);
                payouts[5].Init("2", "30",false);
                if (!onPlay)
                {
                    m_luckyPickbtn.interactable = true;
                }
                break;
            case 3:
                payouts[6].Init("2", "20",false);
                payouts[5].Init("3", "220",false);
                if (!onPlay)
                {
                    m_luckyPickbtn.interactable = true;
                }

                break;
            case 4:
                payouts[6].Init("2", "10", false);
                payouts[5].Init("3", "20", false);
                payouts[4].Init("4", "800", false);
                if (!onPlay)
                {
                    m_luckyPickbtn.interactable = true;
                }
                break;
            case 5:
                payouts[6].Init("3", "10", false);
                payouts[5].Init("4", "150", false);
                payouts[4].Init("5", "5,000", false);
                if (!onPlay)
                {
                    m_luckyPickbtn.interactable = true;
                }
                break;
            case 6:
                payouts[6].Init("3", "10", false);
                payouts[5].Init("4", "50", false);
                payouts[4].Init("5", "450", false);
                payouts[3].Init("6", "14,000", false);
                if (!onPlay)
                {
                    m_luckyPickbtn.interactable = true;
                }
                break;
            case 7:
                payouts[6].Init("3", "10", false);
                payouts[5].Init("4", "20", false);
                payouts[4].Init("5", "160", false);
                payouts[3].Init("6", "1,000", false);
                payouts[2].Init("7", "45,000", false);
                if (!onPlay)
                {
                    m_luckyPickbtn.interactable = true;
                }
                break;
            case 8:
                payouts[6].Init("0","BONUS PLAY", true);
                payouts[5].Init("4", "10", false);
                payouts[4].Init("5", "80", false);
                payouts[3].Init("6", "440", false);
                payouts[2].Init("7", "8,000", false);
                payouts[1].Init("8", "150,000", false);
                if (!onPlay)
                {
                    m_luckyPickbtn.interactable = true;
                }
                break;
            case 9:
                payouts[6].Init("0", "BONUS PLAY", true);
                payouts[5].Init("4", "10", false);
                payouts[4].Init("5", "40", false);
                payouts[3].Init("6", "180", false);
                payouts[2].Init("7", "1,500", false);
                payouts[1].Init("8", "28,000", false);
                payouts[0].Init("9", "400,000", false);
                if (!onPlay)
                {
                    m_luckyPickbtn.interactable = true;
                }
                break;
            case 10:
                payouts[6].Init("0", "BONUS PLAY", true);
                payouts[5].Init("5", "20", false);
                payouts[4].Init("6", "160", false);
                payouts[3].Init("7", "650", false);
                payouts[2].Init("8", "7,000", false);
                payouts[1].Init("9", "80,000", false);
                payouts[0].Init("10", "1,000,000", false);
                // At ten spots lucky pick is disabled even mid-play, since no more numbers can be
                // added.
                m_luckyPickbtn.interactable = false;
                break;
        }
    }

    /// <summary>
    /// Maps spots and hits to m_baseprize. ResetRound zeroes that prize, so any pair not listed
    /// (e.g. 5 spots with 2 hits) pays 0. Hitting every pick with 3 to 10 spots also opens that
    /// count's payout overlay, and the method always ends in givePrize.
    /// </summary>
    private void parseHitCount()
    {
        // Five or more hits updates one achievement, and exactly ten hits updates another.
        if (m_hits >= 5)
        {
            CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_PLACEHOLDER_1");
            if (m_hits == 10)
            {
                CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_PLACEHOLDER_2");
            }
        }
        switch (m_spots)
        {
            case 1:
                if (m_hits == 1)
                {
                    m_baseprize = 25;
                }
                break;
            case 2:
                if (m_hits == 1)
                {
                    m_baseprize = 10;
                }
                else if (m_hits == 2)
                {
                    m_baseprize = 30;
                }
                break;
            case 3:
                if (m_hits == 2)
                {
                    m_baseprize = 20;
                }
                else if (m_hits == 3)
                {
                    m_baseprize = 220;
                    BaseBundledOverlay<ThreeBallPayoutOverlay>.Instance.Open(1);
                }
                break;
            case 4:
                if (m_hits == 2)
                {
                    m_baseprize = 10;
                }
                else  if (m_hits == 3)
                {
                    m_baseprize = 20;
                }
                else if (m_hits == 4)
                {
                    m_baseprize = 800;
                    BaseBundledOverlay<FourBallPayoutOverlay>.Instance.Open(1);
                }
                break;
            case 5:
                if (m_hits == 3)
                {
                    m_baseprize = 10ul;
                }
                else if (m_hits == 4)
                {
                    m_baseprize = 150ul;
                }
                else if (m_hits == 5)
                {
                    m_baseprize = 5000;
                    BaseBundledOverlay<FiveBallPayoutOverlay>.Instance.Open(1);
                }
                break;
            case 6:
                if (m_hits == 3)
                {
                    m_baseprize = 10ul;
                }
                else if (m_hits == 4)
                {
                    m_baseprize = 50;
                }
                else if (m_hits == 5)
                {
                    m_baseprize = 450ul;
                }
                else if (m_hits == 6)
                {
                    m_baseprize = 14000ul;
                    BaseBundledOverlay<SixBallPayoutOverlay>.Instance.Open(1);
                }
                break;
            case 7:
                if (m_hits == 3)
                {
                    m_baseprize = 10ul;
                }
                else if (m_hits == 4)
                {
                    m_baseprize = 20ul;
                }
                else if (m_hits == 5)
                {
                    m_baseprize = 160ul;
                }
                else if (m_hits == 6)
                {
                    m_baseprize = 1000ul;
                }
                else if (m_hits == 7)
                {
                    m_baseprize = 45000ul;
                    BaseBundledOverlay<SevenBallPayoutOverlay>.Instance.Open(1);
                }
                break;
            case 8:
                // Zero hits with 8 to 10 spots pays nothing now but sets bonus_play, which
                // givePrize and RoundStart turn into a free extra round.
                if (m_hits  == 0)
                {
                    m_baseprize = 0ul;
                    bonus_play = true;
                }
                else if (m_hits == 4)
                {
                    m_baseprize = 10ul;
                }
                else if (m_hits == 5)
                {
                    m_baseprize = 80ul;
                }
                else if (m_hits == 6)
                {
                    m_baseprize = 440ul;
                }
                else if (m_hits == 7)
                {
                    m_baseprize = 8000ul;
                }
                else if (m_hits == 8)
                {
                    m_baseprize = 150000ul;
                    BaseBundledOverlay<EightBallPayoutOverlay>.Instance.Open(1);
                }
                break;
            case 9:
                if (m_hits == 0)
                {
                    m_baseprize = 0ul;
                    bonus_play = true;
                }
                else if (m_hits == 4)
                {
                    m_baseprize = 10ul;
                }
                else if (m_hits == 5)
                {
                    m_baseprize = 40ul;
                }
                else if (m_hits == 6)
                {
                    m_baseprize = 180ul;
                }
                else if (m_hits == 7)
                {
                    m_baseprize = 1500ul;
                }
                else if (m_hits == 8)
                {
                    m_baseprize = 28000ul;
                }
                else if (m_hits == 9)
                {
                    m_baseprize = 400000ul;
                    BaseBundledOverlay<NineBallPayoutOverlay>.Instance.Open(1);
                }
                break;
            case 10:
                if (m_hits == 0)
                {
                    m_baseprize = 0ul;
                    bonus_play = true;
                }
                else if (m_hits == 5)
                {
                    m_baseprize = 20ul;
                }
                else if (m_hits == 6)
                {
                    m_baseprize = 160ul;
                }
                else if (m_hits == 7)
                {
                    m_baseprize = 650ul;
                }
                else if (m_hits == 8)
                {
                    m_baseprize = 7000ul;
                }
                else if (m_hits == 9)
                {
                    m_baseprize = 80000ul;
                }
                else if (m_hits == 10)
                {
                    m_baseprize = 1000000ul;
                    BaseBundledOverlay<TenBallPayoutOverlay>.Instance.Open(1);
                }
                break;
        }
        givePrize();

    }

    /// <summary>
    /// A bonus round skips ComputeScore, so that round adds nothing to total_score and sends no
    /// round event.
    /// </summary>
    private void givePrize()
    {
        if (bonus_play)
        {
            m_totalWinningstext.text = "BONUS PLAY";
            CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_PLACEHOLDER_3");

            return;
        }

        ComputeScore();
    }

    /// <summary>
    /// Called to begin a series and again after each scored round. A pending bonus takes priority:
    /// it neither counts against betCounter nor costs coins, and KenoStart runs it after a
    /// countdown.
    /// </summary>
    public void RoundStart()
    {
        if (bonus_play)
        {
            BaseBundledOverlay<ResultOverlay>.Instance.Open("Free Round!", "Starts in ...");
            StartCoroutine(KenoStart());
            return;
        }

        if (betCounter < m_numberOfBets)
        {
            if (isPlayedByAd)
            {
                Debug.LogError("START ROUND BY AD");
                BtnInteractable(false);
                ResetRound();
                UpdateNumberOfBets();
                StartDraw();
                // numBets counts the rounds left including this one. With 5 rounds, betCounter 0
                // shows 5 and the last round (betCounter 4) shows 1. betCounter rises only after
                // the draw is scheduled.
                numBets = m_numberOfBets - betCounter;
                m_NumBets.text = numBets.ToString();
                betCounter++;
            }
            else if (m_totalbets <= MonoManager<PlayerDataManager>.Instance.Coins)
            {

                BtnInteractable(false);
                ResetRound();
                Debug.LogError("PLAY FREE BY MANUAL");
                MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(m_totalbets, "Keno bets");
                UpdateNumberOfBets();
                StartDraw();
                numBets = m_numberOfBets - betCounter;
                m_NumBets.text = numBets.ToString();
                betCounter++;
            }
            else
            {
                BaseBundledOverlay<GetGoldOverlay>.Instance.Open();

                if(total_score > 0)
                {
                    MonoManager<CasinoQuestManager>.Instance.AddProgress(QuestGames.otherGames, QuestGames.keno, 1, total_score, true);
                    m_endPromptText.text = "Total Coins Won = " + Tools.ConvertChips(total_score) + "\nWould you like to play again?";
                    MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(total_score, "Keno Win");
                    MonoManager<PlayerDataManager>.Instance.ComputeExperience((long)m_totalbets, "Keno");
                    MonoManager<AudioManager>.Instance.PlaySound("gen_youwin");
                    BaseCanvas<TopBarHUD>.Instance.SpawnCoins(m_totalWinningstext.transform.position, 10);
                }
                else
                {
                    m_endPromptText.text = "Would you like to play again?";
                    NonMonoManager<BurnOutManager>.Instance.CheckBurnOut();
                }


                // The end prompt shows when no ad is available, or when one is available but
                // CheckIfCanShowAd returns false.
                if (m_adPrompt.IsAdAvailable())
                {
                    if(!m_adPrompt.CheckIfCanShowAd())
                        m_endPrompt.gameObject.SetActive(true);

                }
                else {
                    m_endPrompt.gameObject.SetActive(true);
                }

                ResetData();
                BtnInteractable(true);
            }
            return;
        }
        // All rounds are done. total_score goes to the player's coins in one payment, and
        // experience is computed from a single round's stake.
        isPlayedByAd = false;
        UpdateNumberOfBets();

        if (total_score>0)
        {
            MonoManager<CasinoQuestManager>.Instance.AddProgress(QuestGames.otherGames, QuestGames.keno, 1, total_score, true);
            m_endPromptText.text = "Total Coins Won = " + Tools.ConvertChips(total_score) + "\nWould you like to play again?";
            MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(total_score, "Keno Win");
            MonoManager<PlayerDataManager>.Instance.ComputeExperience((long)m_totalbets, "Keno");
            MonoManager<AudioManager>.Instance.PlaySound("gen_youwin");
            BaseCanvas<TopBarHUD>.Instance.SpawnCoins(m_totalWinningstext.transform.position, 10);
        }
        else
        {
            m_endPromptText.text = "Would you like to play again?";
            // A series with no winnings still reports quest progress, flagged false.
            MonoManager<CasinoQuestManager>.Instance.AddProgress(QuestGames.otherGames, QuestGames.keno, 1, total_score, false);
            NonMonoManager<BurnOutManager>.Instance.CheckBurnOut();
        }

        if (m_adPrompt.IsAdAvailable())
        {
            if (!m_adPrompt.CheckIfCanShowAd())
                m_endPrompt.gameObject.SetActive(true);
        }
        else
        {
            m_endPrompt.gameObject.SetActive(true);
        }

        // ResetData zeroes total_score and the counters, so it must come after the payout above.
        ResetData();
        BtnInteractable(true);
    }

    /// <summary>
    /// ResetRound clears bonus_play, so another free round follows only if this one also ends with
    /// zero hits.
    /// </summary>
    public void BonusPlayFlow()
    {
        ResetRound();
        StartDraw();
    }

    /// <summary>
    /// While fewer than 20 balls are drawn, schedules one DrawBall half a second later. At 20 the
    /// round is scored and RoundStart picks the next step.
    /// </summary>
    public void StartDraw()
    {
        if (drawCounter < 20)
        {
            Invoke("DrawBall",0.5f);
        }
        else
        {
            parseHitCount();
            RoundStart();
        }
    }

    /// <summary>
    /// Does nothing when the KenoHUD overlay is inactive, so a draw scheduled before closing has no
    /// effect.
    /// </summary>
    private void DrawBall()
    {
        if (BaseBundledOverlay<KenoHUD>.Instance.isActiveAndEnabled)
        {
            ballController.draw();
        }

    }

    /// <summary>
    /// Repeats every 0.5 s through Invoke and holds onPlay so other handlers stay blocked. A number
    /// that is already picked is simply retried on the next call. The loop stops only when m_spots
    /// reaches 10, then releases onPlay and the buttons.
    /// </summary>
    private void LuckDraw()
    {
        if (m_spots < 10)
        {
            onPlay = true;
            // Range(0, 80) returns a tile index, 0 to 79; the key checked is rand + 1, the tile
            // number at that index.
            int rand = UnityEngine.Random.Range(0, 80);
            int drawNumber = rand + 1;

            if (PlayerNumbers.ContainsKey(drawNumber.ToString()))
            {
                Invoke("LuckDraw", 0.5f);
            }
            else
            {
                m_numbers[rand].onLuckClick();
                Invoke("LuckDraw", 0.5f);
            }
        }
        else
        {
            onPlay = false;
            BtnInteractable(true);
        }
    }
    
    /// <summary>
    /// number is 1-based, so ball 1 maps to m_numbers[0].
    /// </summary>
    public void CheckTile(int number)
    {
        m_numbers[number - 1].RandomHit();
    }

    /// <summary>
    /// The prize is the base prize times one round's stake. For example, 5 spots with 4 hits gives
    /// 150, and at a stake of 100 that is 15,000.
    /// </summary>
    public void ComputeScore()
    {
        ulong roundprize = m_baseprize * m_totalbets;
        UpdateWinnings(roundprize);
        ComputeTotalScore(roundprize);
    }

    public void ComputeTotalScore(ulong roundprize)
    {
        total_score += roundprize;
        // prev_score mirrors the new running total.
        prev_score = total_score;
    }

    /// <summary>
    /// Series-level reset. It doesn't touch the tiles, PlayerNumbers or numberofWins, so the picks
    /// carry over to the next series.
    /// </summary>
    public void ResetData()
    {
        bonus_play = false;
        betCounter = 0;
        drawCounter = 0;
        m_hits = 0;
        onPlay = false;
        UpdateNumberOfBets();
        UpdateTotalBet();
        total_score = 0;
        isLuckyPick = false;
    }

    public void ResetPayTable()
    {
        foreach (PayoutItem payout in payouts)
        {
            payout.Reset();
        }
    }
    /// <summary>
    /// Per-round reset run before each draw. It resets the tiles for the round, zeroes the counters
    /// and prize, reinitializes the balls, hides the ad and end prompts, and clears bonus_play.
    /// </summary>
    public void ResetRound()
    {
        foreach (var number in m_numbers)
        {
            number.tileRoundReset();
        }
        drawCounter = 0;
        m_hits = 0;
        m_baseprize = 0;
        ballController.Initialize();
        m_adPrompt.gameObject.SetActive(false);
        m_endPrompt.gameObject.SetActive(false);
        bonus_play = false;

    }

    /// <summary>
    /// Reached only from non-bonus rounds. numberofWins and CheckRate advance only on a nonzero
    /// prize.
    /// </summary>
    public void UpdateWinnings(ulong totalwinnings)
    {
        string str_totalWinnings = Tools.ConvertChips(totalwinnings);
        if (totalwinnings > 0)
        {
            m_totalWinningstext.text = str_totalWinnings;
            numberofWins++;
            CheckRate();
        }
        else
        {
            m_totalWinningstext.text = "0";
        }


        // The loss is the stake minus the prize and is sent as 0 when the prize meets or exceeds
        // it (stake 100, prize 250 gives -150, reported as 0). The picks are listed in dictionary
        // order, each followed by a comma and a space.
        long lossAmount = (long)m_totalbets - (long)totalwinnings;
        string numbersPicked = string.Empty;
        foreach(KeyValuePair<string, NumberController> pick in PlayerNumbers)
        {
            numbersPicked += pick.Key + ", ";
        }

        // WRITE DDNA EVENT
        if (lossAmount > 0)
        {
            MonoManager<DeltaDNAManager>.Instance.KenoRound(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), m_totalbets, totalwinnings, (ulong)lossAmount, m_numberOfBets, numbersPicked, isLuckyPick);
        }
        else
        {
            MonoManager<DeltaDNAManager>.Instance.KenoRound(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), m_totalbets, totalwinnings, 0, m_numberOfBets, numbersPicked, isLuckyPick);
        }

        WinMachineAnimator.Play("Keno_Win");
    }

    /// <summary>
    /// Full reset that KenoHUD runs on both open and close. onPlay is cleared before OnClickClear,
    /// which would otherwise return early. m_spots is set to 11 directly, bypassing the property,
    /// so BtnInteractable(true) leaves lucky pick alone until OnClickClear sets spots to 0 and
    /// re-enables it. StopAllCoroutines ends any bonus countdown in progress.
    /// </summary>
    public void onClose()
    {
        PlayerNumbers = new Dictionary<string, NumberController>();
        betNumberIndex = 0;
        betValueIndex = 0;
        bonus_play = false;
        banner_img.sprite = banners[bet_cities];
        WinMachineAnimator.Play("Keno_Panel");
        betCounter = 0;
        drawCounter = 0;
        m_hits = 0;
        m_spots = 11;
        onPlay = false;
        UpdateNumberOfBets();
        UpdateTotalBet();
        total_score = 0;

        BtnInteractable(true);
        OnClickClear();
        ballController.Initialize();
        StopAllCoroutines();
    }

    /// <summary>
    /// Does nothing while the info panel is open. Mid-play, closing goes through a confirmation
    /// whose accept action is KenoHUD.Close; otherwise it closes at once.
    /// </summary>
    public void OpenExit()
    {
        if(InfoPanel.activeSelf) return;

        if (onPlay)
        {
            BaseCanvas<ConfirmationOverlay>.Instance.Open("LEAVING?", "This will forfeit your current bet. Continue?", BaseBundledOverlay<KenoHUD>.Instance.Close, null);
        }
        else
        {
            BaseBundledOverlay<KenoHUD>.Instance.Close();
        }
    }

    public void CloseExit()
    {
        exitPrompt.SetActive(false);
    }

    /// <summary>
    /// Opens the rating overlay on every third win (3, 6, 9 and so on).
    /// </summary>
    public void CheckRate()
    {
		if (numberofWins%3 == 0)
        {
            BaseCanvas<RateOverlay>.Instance.Open();
        }

    }

    /// <summary>
    /// Countdown before a bonus round: 2 s, then 3, 2, 1 and Start at 0.9 s steps, then 0.5 s,
    /// about 5.2 s in all before BonusPlayFlow.
    /// </summary>
    IEnumerator KenoStart()
    {
        yield return new WaitForSeconds(2);
        CountStart("3");

        yield return new WaitForSeconds(0.9f);
        CountStart("2");

        yield return new WaitForSeconds(0.9f);
        CountStart("1");

        yield return new WaitForSeconds(0.9f);
        CountStart("Start");


        yield return new WaitForSeconds(0.5f);
        m_countdownStart.SetActive(false);
        BonusPlayFlow();
    }

    /// <summary>
    /// Turning the object off and then on at each step makes it enable afresh, so anything it
    /// starts on enable replays for every message.
    /// </summary>
    private void CountStart(string p_message)
    {
        m_countdownText.text = p_message.ToString();

        m_countdownStart.SetActive(false);
        m_countdownStart.SetActive(true);
    }

    public void UpdateCityBanner()
    {
        banner_img.sprite = banners[bet_cities];
    }

    /// <summary>
    /// Must be paired with DisposeAd. Subscribing twice would call each handler twice per ad
    /// result; KenoHUD pairs them in Open and Close.
    /// </summary>
    public void InitializeAd()
    {
        AdManager.OnRewardedAdSuccess += AdSuccess;
        AdManager.OnRewardedAdFail += AdFail;
    }

    public void DisposeAd()
    {
        isPlayedByAd = false;
        AdManager.OnRewardedAdSuccess -= AdSuccess;
        AdManager.OnRewardedAdFail -= AdFail;
    }

    
    /// <summary>
    /// A rewarded ad resets the round count to the first Keno_number_of_bets entry, then starts an
    /// ad-funded series with no coin deduction.
    /// </summary>
    public void AdSuccess()
    {
        Debug.LogError("SUCCESS PLAYED AD");
        betNumberIndex = 0;
        UpdateNumberOfBets();
        OnClickPlayByAd();
        m_adPrompt.gameObject.SetActive(false);
        m_adPrompt.AdSuccess();
    }

    public void AdFail()
    {
        m_adPrompt.AdFail();
    }

    /// <summary>
    /// Hides the end prompt only; the picks and the stake stay as they were.
    /// </summary>
    public void PlayAgain()
    {
        m_endPrompt.gameObject.SetActive(false);
    }
}
