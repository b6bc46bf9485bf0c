/*
 * Runs a timed tournament screen with sliding panels. Awake closes the machine-selection overlay
 * when the profile is on a tournament, then Init parses the expiry, fills the timer and prize
 * texts, and starts a one-second DecreaseTime tick. Each tick recomputes the remaining time from
 * the clock and refreshes the ranking holder every 20 seconds. Once time has run out and no free
 * spin or minigame is active, the tick cancels itself and starts CheckResults. CheckResults shows
 * the player's rank, stops slot activity, records ranks 1 to 5 in the history and saves. Losing
 * focus cancels the tick, and regaining focus calls Init again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TournamentHUD : MonoBehaviour
{
    [SerializeField] private Button tournamentBtn;
    [SerializeField] private GameObject leftPannel;
    public GameObject LeftPanel => leftPannel;
    [SerializeField] private GameObject rightPannel;
    [SerializeField] private Toggle infoBtn;

    [SerializeField] private Transform m_openLeftPosition;
    [SerializeField] private Transform m_closeLeftPosition;
    [SerializeField] private Transform m_openRightPosition;
    [SerializeField] private Transform m_closeRightPosition;

    [SerializeField] private Button backBtn;

    [SerializeField] private TextMeshProUGUI m_timerText;
    [SerializeField] private TextMeshProUGUI m_prizePoolText;
    [SerializeField] private TextMeshProUGUI m_activePlayerText;

    /// <summary>
    /// Remaining time, recomputed from expireDate on every tick; it goes negative once the expiry
    /// has passed.
    /// </summary>
    public TimeSpan m_span;
    private DateTime expireDate;
    TimeSpan defaultDuration;

    TimeSpan secondsLost;

    int timeElasped = 0;
    TimeSpan m_lossTime;
    double incrementTimeLoss;
    /// <summary>
    /// Set once the tick hands over to CheckResults; OnApplicationFocus reads it to decide whether
    /// to restart the tick.
    /// </summary>
    bool resultsStarted = false;

    [SerializeField] private TextMeshProUGUI[] topPrizes;

    [SerializeField] TournamentRankingHolder rankingHUD;

    private void Awake()
    {
        if(Profile.GetOnTournament() == 1 && BaseCanvas<MachineSelectionOverlay>.Exist())
        {
            BaseCanvas<MachineSelectionOverlay>.Instance.Close();
        }

        Init();
    }

    private void Start()
    {
    }

    public void Init()
    {
        // DateTime.Parse uses the current culture and throws FormatException if the stored string
        // cannot be parsed.
        expireDate = DateTime.Parse(MonoManager<PlayerDataManager>.Instance.CurrentTournament.expriteDate);
        // The tournament duration in minutes; DecreaseTime skips the ranking refresh when the
        // remaining seconds equal this full duration.
        defaultDuration = new TimeSpan(0, RemoteSettingsManager.TournamentDuration, 0);

        m_span = expireDate - DateTime.Now;
        // The active player count always starts as the fixed text "10".
        m_activePlayerText.text = "10";
        UpdateTimerText();
        UpdatePrizeText();

        // The first DecreaseTime call runs at once and then repeats every second until
        // CancelInvoke; the method is named as a string, so renaming it silently stops the tick.
        InvokeRepeating("DecreaseTime", 0, 1.0f);  //1.0f is in seconds     
    }

    #region TOURNAMENT PANELS
    public void OpenCloseRightPanel()
    {
        // The toggle's current state picks the direction; only the opening tween stops any running
        // tween on the panel first.
        if (infoBtn.isOn)
        {
            iTween.Stop(rightPannel);
            iTween.MoveTo(rightPannel, iTween.Hash("position", m_openRightPosition.position, "time", 0.6f));
        }
        else
        {
            iTween.MoveTo(rightPannel, iTween.Hash("position", m_closeRightPosition.position, "time", 0.6f));
        }
    }

    public void OpenLeftPanel()
    {
        // The tournament button stays hidden while the left panel is open, and CloseLeftPanel
        // shows it again.
        tournamentBtn.gameObject.SetActive(false);
        iTween.Stop(leftPannel);
        iTween.MoveTo(leftPannel, iTween.Hash("position", m_openLeftPosition.position, "time", 0.6f));
    }

    public void CloseLeftPanel()
    {
        iTween.MoveTo(leftPannel, iTween.Hash("position", m_closeLeftPosition.position, "time", 0.6f));

        tournamentBtn.gameObject.SetActive(true);
        

        // Closing the left panel also switches the info toggle off, so it starts off the next time
        // the panel opens.
        if (infoBtn.isOn)
            infoBtn.isOn = false;
    }

    public void SetActiveLeftPannel(bool value) => leftPannel.gameObject.SetActive(value);
    public void SetActiveRightPannel(bool value) => rightPannel.gameObject.SetActive(value);

    #endregion TOURNAMENT PANELS

    public void UpdateTimerText()
    {
        // Only the Minutes and Seconds parts are shown, so hours are dropped: 1:05:07 remaining
        // displays as "05:07".
        m_timerText.text = m_span.Minutes.ToString("D2") + ":" + m_span.Seconds.ToString("D2");
    }

    public void UpdatePrizeText()
    {
        // "N0" formats with group separators and no decimals.
        m_prizePoolText.text = MonoManager<PlayerDataManager>.Instance.CurrentTournament.prizePool.ToString("N0");

        //============== TOP 3 PRIZES ==================
        for (int i = 0; i < topPrizes.Length; i++)
        {
            // First place gets 45% of the pool, second 22%, and every slot from index 2 on gets
            // 11%. The ulong cast truncates: 1,000,005 × 0.45 = 450002.25 shows as 450002.
            if (i == 0)
                topPrizes[i].text = Tools.ConvertChips((ulong)(MonoManager<PlayerDataManager>.Instance.CurrentTournament.prizePool * 0.45));
            else if (i == 1)
                topPrizes[i].text = Tools.ConvertChips((ulong)(MonoManager<PlayerDataManager>.Instance.CurrentTournament.prizePool * 0.22));
            else
                topPrizes[i].text = Tools.ConvertChips((ulong)(MonoManager<PlayerDataManager>.Instance.CurrentTournament.prizePool * 0.11));
        }
       
    }

    public void DecreaseTime()
    {
        // The int cast truncates toward zero, so at -0.9 s the check still sees 0. Results start
        // only a full second after expiry. While a free spin or minigame is active, the else
        // branch keeps updating the span, but the text stays frozen because the span is negative.
        if((int)m_span.TotalSeconds < 0 && !BaseCanvas<SlotsHUD>.Instance.freeSpinActive && !BaseCanvas<SlotsHUD>.Instance.minigameActive)
        {
            // The tick stops here, so the results (which wait for open popups) start once.
            CancelInvoke("DecreaseTime");
            resultsStarted = true;
            StartCoroutine("CheckResults");
        }
        else
        {
            m_span = expireDate - DateTime.Now;

            if (m_span >= TimeSpan.Zero) 
                UpdateTimerText();

            // For example, 3580 seconds left (59:40) gives 3580 % 20 == 0 and refreshes the
            // rankings; negative multiples of 20 also pass.
            if ((int)m_span.TotalSeconds % 20 == 0 && m_span.TotalSeconds != defaultDuration.TotalSeconds)
            {
                rankingHUD.UpdateDetails();
            }
        }
    }

    public void IncreasePlayer()
    {
        // Random.Range with ints excludes the upper bound, so 5 to 10 players are added.
        MonoManager<PlayerDataManager>.Instance.CurrentTournament.activePlayers += UnityEngine.Random.Range(5, 11);
    }

    private void OnDisable()
    {
        if (MonoManager<PlayerDataManager>.Instance != null)
        {
            // Every joined entry whose theme matches the current tournament gets its lastLogin
            // stamped, with a save after each match.
            for (int i = 0; i < MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined.Count; i++)
            {
                if(MonoManager<PlayerDataManager>.Instance.CurrentTournament.themeIndex == MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex)
                {
                    MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.lastLogin = DateTime.Now.ToString();
                    MonoManager<PlayerDataManager>.Instance.SaveTournamentsJoined();
                }
            }
        }

        // This stops this component's tick and coroutines, and the ranking holder's too, so
        // nothing keeps running after the HUD is disabled.
        StopAllCoroutines();
        CancelInvoke();
        rankingHUD.CancelInvoke();
        rankingHUD.StopAllCoroutines();

        // The ranking list is cleared only when the manager instance still exists.
        if (MonoManager<PlayerDataManager>.Instance != null)
            MonoManager<PlayerDataManager>.Instance.PlayerTournamentRanking.Clear();
    }

    private void OnApplicationFocus(bool p_isFocused)
    {
        // Losing focus cancels every invoke on this component, including the tick.
        if (!p_isFocused)
        {
            CancelInvoke();
        }
        else
        {
            // On regaining focus, Init reparses the expiry and restarts the one-second tick. This
            // happens while time remains or while the results are still waiting to start.
            if (m_span >= TimeSpan.Zero || !resultsStarted)
                Init();
        }
    }
    

    IEnumerator CheckResults()
    {
        //check first if there are other popups other thn slotMachine
        while (LevelUpOverlay.Exist() || MysteryGiftOverlay.Exist() || MysteryGiftUnlockPopupOverlay.Exist() || MinigameOverlay.Exist() || PopUpOverlay.Exist())
        {
            // Waits one frame per check until none of the listed overlays is open.
            yield return null;
        }

        MonoManager<AudioManager>.Instance.StopSoundEffects();

        // Walks every joined tournament and handles only the one whose theme index matches the
        // current tournament.
        for (int i = 0; i < MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined.Count; i++)
        {
            Debug.Log("<color=green> @@@@@@@@@@@@@@@@ currentIndex = " + MonoManager<PlayerDataManager>.Instance.CurrentTournament.themeIndex + " JoinedIndex = " + MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex + "@@@@@@@@@@@@@@@ </color>");
            if (MonoManager<PlayerDataManager>.Instance.CurrentTournament.themeIndex == MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex)
            {
                // The first ranking row flagged as the player is used, and the break after it ends
                // the scan for this entry.
                for (int j = 0; j < MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentRankings.Count; j++)
                {
                    if (MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentRankings[j].m_isPlayer)
                    {
                        // The tick and the ranking updates are cancelled again here, and any
                        // running slot spin is stopped, before the overlay is filled in.
                        BaseCanvas<TournamentResultOverlay>.Instance.Open();

                        CancelInvoke();
                        rankingHUD.CancelInvoke();
                        rankingHUD.StopAllCoroutines();

                        if (BaseCanvas<SlotsHUD>.Exist())
                        {
                            BaseCanvas<SlotsHUD>.Instance.OnClickStop();
                        }

                        if (MonoManager<SlotsGameController>.Instance != null)
                        {
                            MonoManager<SlotsGameController>.Instance.CancelInvoke();
                            MonoManager<SlotsGameController>.Instance.StopAllCoroutines();
                            MonoManager<SlotsGameController>.Instance.StopAllPuro();
                        }


                        BaseCanvas<TournamentResultOverlay>.Instance.DisplayNameAndRank(MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentRankings[j].m_ranking, MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex);
                       
                        // Only ranks 1 to 5 earn a reward and a history entry. Ranks 3, 4 and 5
                        // all take the 11% branch: a pool of 200000 gives 90000, 44000 and 22000.
                        if (MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentRankings[j].m_ranking > 0 && MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentRankings[j].m_ranking < 6)
                        {
                            TourneyHistory tourneyHis = new TourneyHistory();

                            tourneyHis.themeIndex = MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex;
                            tourneyHis.name = NonMonoManager<SlotsDataManager>.Instance.GetThemeNameByIndex(MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex);
                            
                            if (MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentRankings[j].m_ranking == 1)
                            {
                                BaseCanvas<TournamentResultOverlay>.Instance.DisplayReward((ulong)(MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.prizePool * 0.45), 0);

                                tourneyHis.coins = (ulong)(MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.prizePool * 0.45);
                                tourneyHis.rank = MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentRankings[j].m_ranking;
                            }
                            else if (MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentRankings[j].m_ranking == 2)
                            {
                                BaseCanvas<TournamentResultOverlay>.Instance.DisplayReward((ulong)(MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.prizePool * 0.22), 1);

                                tourneyHis.coins = (ulong)(MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.prizePool * 0.22);
                                tourneyHis.rank = MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentRankings[j].m_ranking;
                            }
                            else
                            {
                                BaseCanvas<TournamentResultOverlay>.Instance.DisplayReward((ulong)(MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.prizePool * 0.11), 2);

                                tourneyHis.coins = (ulong)(MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentTourney.prizePool * 0.11);
                                tourneyHis.rank = MonoManager<PlayerDataManager>.Instance.PlayerTournamentJoined[i].currentRankings[j].m_ranking;
                            }

                            // History is capped at 10 entries: when it holds exactly 10, the
                            // oldest at index 0 is dropped before the new one is added.
                            if (MonoManager<PlayerDataManager>.Instance.PlayerTournamentHistory.Count == 10)
                                MonoManager<PlayerDataManager>.Instance.PlayerTournamentHistory.RemoveAt(0);

                            MonoManager<PlayerDataManager>.Instance.PlayerTournamentHistory.Add(tourneyHis);
                        }

                        break;
                    }
                }
            }


            // This yield and the three saves after it run once for every joined entry, one frame
            // apart, whether or not that entry matched.
            yield return null;

            MonoManager<PlayerDataManager>.Instance.SaveTournamentsHistory();
            MonoManager<PlayerDataManager>.Instance.CheckExpiredTournamentsJoined();
            MonoManager<PlayerDataManager>.Instance.SaveTournamentsJoined();
        }
    }
}
