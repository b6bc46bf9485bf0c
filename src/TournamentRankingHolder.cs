/*
 * Runs a tournament leaderboard in which score-driven bots compete with the player, keeping the
 * shared ranking list in PlayerDataManager sorted, numbered, shown in UI rows and saved. Awake
 * checks for a saved tournament by matching the current themeIndex against the joined list, and
 * Start picks the fresh or the resumed path from that. A fresh start builds the entries, sorts and
 * saves them, then asks the avatar service for ten distinct avatars. Once ten arrive, they are
 * written onto the bot entries and images download one entry at a time through LoadImage and
 * NewLoadImageCoroutine. A resumed start credits bots for the time away, re-sorts, and loads any
 * missing images. Every bot score draw also grows the prize pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FalconClient;
using Facebook.Unity;
using UnityEngine.UI;

public class TournamentRankingHolder : MonoBehaviour
{
    public LeftDisplayRanking leftDisplayRanking;
    public TournamentJoined joinedTourney;

    /// <summary>
    /// UI rows, one per ranking position; row i shows PlayerTournamentRanking[i], so there must be
    /// at least as many rows as ranking entries.
    /// </summary>
    public List<SlotsTournamentRanking> tournaments = new List<SlotsTournamentRanking>();
    /// <summary>
    /// Parallel lists filled by GetRandomAvatarCallback with distinct avatar URLs and their names;
    /// the pair at index i goes to ranking position i in AssignUrlAvatar.
    /// </summary>
    public List<string> currentUrlAvatars = new List<string>();
    public List<string> currentAvatarNames = new List<string>();

    public TournamentRanking tournamentRanking = new TournamentRanking();
    /// <summary>
    /// Time left until the tournament expires, set by BotInitialScores.
    /// </summary>
    public TimeSpan m_span;

    /// <summary>
    /// Its sprite is read as the default avatar in Awake, then the Image is reused as a scratch
    /// holder for each downloaded picture, so what it shows changes as bots load.
    /// </summary>
    public Image m_avatarSprite;

    private DateTime expireDate;

    /// <summary>
    /// Scratch values overwritten by each score draw; bettingRange and scoreDeterminant keep their
    /// previous values when the bet tier matches no case.
    /// </summary>
    private int prizeIncrease;
    private int score;
    private int bettingRange;
    private int spins;
    private int scoreDeterminant;
    private long randomPayout;
    /// <summary>
    /// Whole 20-second steps already gone in the tournament, used only by BotInitialScores.
    /// </summary>
    private double timeElasped;

    private TimeSpan defaultDuration;

    private Sprite defaultAvatar;
    private string baseURL = "http://avatars.example/casino/";

    public string m_avatarName = string.Empty;
    private string urlAvatar;

    /// <summary>
    /// Set in Awake when a saved entry for this theme exists; Start uses it to pick the resume
    /// path.
    /// </summary>
    private bool loadFromSaveData;

    private int incrementFromSave;
    private int downloadImage;


    [SerializeField] private TournamentHUD tournamentHud;

    private int loadCounter = 0;


    private TimeSpan secondsLost;

    private TimeSpan m_lossTime;


    /// <summary>
    /// Number of 20-second steps away, kept fractional by NewLoadBotFromSave.
    /// </summary>
    private double incrementTimeLoss;

    /// <summary>
    /// When bots were last credited; it starts at DateTime.MinValue, so the first
    /// NewLoadBotFromSave falls back to lastLogin.
    /// </summary>
    private DateTime m_lastCreditTime;

    /// <summary>
    /// Failed avatar requests across all request chains; it is not reset in this class, so after
    /// ten failures in total no more retries are made.
    /// </summary>
    private int m_avatarRetries;

    private SlotsDataHolder m_dataHolder;

    /// <summary>
    /// Index of the next entry in the LoadImage chain; it is not reset here, so once it has passed
    /// the list end, later LoadImage calls go straight to AssignBotData.
    /// </summary>
    private int loadImageCounter;

    private void Awake()
    {
        // Read before any download replaces the Image's sprite, since several paths restore this
        // default.
        defaultAvatar = m_avatarSprite.sprite;


        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentJoined.Count; i++)
        {
            // A joined tournament with the same themeIndex counts as the saved state; its rankings
            // are appended to the live list and drawn at once, and only the first match is used.
            if (PlayerDataManager.Instance.CurrentTournament.themeIndex == PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex)
            {
                loadFromSaveData = true;
                PlayerDataManager.Instance.PlayerTournamentRanking.AddRange(PlayerDataManager.Instance.PlayerTournamentJoined[i].currentRankings);
                AssignBotData();
                break;
            }
        }
        // The theme index is shifted by one, so theme 0 loads Levels/Level1. The saved-state check
        // above only draws and saves, while GetRandomPayout, which needs this asset, first runs
        // from Start.
        m_dataHolder = Resources.Load<SlotsDataHolder>("Levels/Level" + ((int)Profile.GetTheme() + 1));
        Debug.LogError("data = " + m_dataHolder);
    }

    void Start()
    {
        if (loadFromSaveData == true)
        {
            NewLoadBotFromSave();
        }
        else
        {
            NewInstantiateBot();
        }
    }

    private void RandomAvatarCallback(FalconCallbackReturn p_ret)
    {
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            if (PlayerDataManager.Instance.PlayerTournamentRanking.Count > 0)
            {
                for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentRanking.Count; i++)
                {
                    if (baseURL + p_ret["url"].ToString() == PlayerDataManager.Instance.PlayerTournamentRanking[i].m_urlAvatar)
                    {
                        FalconClient.Falcon.Jackpot.GetRandomAvatar(RandomAvatarCallback);
                        return;
                    }
                }
            }
            if (PlayerDataManager.Instance.PlayerTournamentRanking.Count < 9)
            {
                m_avatarName = p_ret["name"].ToString();
                StartCoroutine(LoadImageCoroutine(baseURL + p_ret["url"].ToString()));
            }
            else
            {
                StartCoroutine(LoadImageCoroutine(PlayerDataManager.Instance.Avatar));

            }
        }
    }

    private IEnumerator LoadImageCoroutine(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www.error == null)
        {
            Sprite _sprite;
            _sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);

            if (PlayerDataManager.Instance.PlayerTournamentRanking.Count < 9)
            {
                urlAvatar = url;
            }
            else
            {
                if (!FB.IsLoggedIn)
                {
                    urlAvatar = "http://fb.example";
                }
                else
                {
                    urlAvatar = url;
                }
            }
            Debug.LogError("urlLoading" + urlAvatar);
            m_avatarSprite.sprite = _sprite;
        }

        if (url == string.Empty)
        {
            if (PlayerDataManager.Instance.PlayerTournamentRanking.Count < 9)
            {
                m_avatarSprite.sprite = defaultAvatar;
            }
            else
            {
                m_avatarSprite.sprite = Resources.Load<Sprite>("Sprites/cute01");
            }
        }

        if (loadFromSaveData == true)
        {
            GetBotDetailsFromSave();
        }
        else
        {
            GetBotDetails();
        }
        yield return null;

        if (gameObject == null)
            yield break;
        loadCounter++;
    }

    /// <summary>
    /// Draws a starting score for one bot, scaled by how much of the tournament has already run,
    /// and adds a share of it to the prize pool. Example: with a 60-minute duration and 50 minutes
    /// left, 600 seconds have gone, which gives 30 steps, so the draw is multiplied by 30. A
    /// tournament with its full time left uses the single-draw formula.
    /// </summary>
    private int BotInitialScores()
    {

        expireDate = DateTime.Parse(PlayerDataManager.Instance.CurrentTournament.expriteDate);
        m_span = expireDate - System.DateTime.Now;
        defaultDuration = new TimeSpan(0, RemoteSettingsManager.TournamentDuration, 0);

        if (m_span.TotalMinutes < defaultDuration.TotalMinutes)
        {
            var loss = defaultDuration - m_span;

            // The int cast happens before dividing by 20, so only whole 20-second steps count: 619
            // seconds give 30.
            timeElasped = (int)loss.TotalSeconds / 20;
        }


        // Unity's int Range excludes its maximum, so spins is 0 to 4, and a draw of 0 makes the
        // whole score 0; the bet ranges below also exclude their max.
        spins = UnityEngine.Random.Range(0, 5);

        switch (Profile.GetBetCategory())
        {
            case Profile.BetTierCategory.Beginner:
                bettingRange = UnityEngine.Random.Range(RemoteSettingsManager.TournamentBeginnerBotMinBet, RemoteSettingsManager.TournamentBeginnerBotMaxBet);
                scoreDeterminant = RemoteSettingsManager.TournamentBeginnerBotScoreDeterminant;
                break;
            case Profile.BetTierCategory.HighLimit:
                bettingRange = UnityEngine.Random.Range(RemoteSettingsManager.TournamentHighLimitBotMinBet, RemoteSettingsManager.TournamentHighLimitBotMaxBet);
                scoreDeterminant = RemoteSettingsManager.TournamentHighLimitBotScoreDeterminant;
                break;
            case Profile.BetTierCategory.HighRoller:
                bettingRange = UnityEngine.Random.Range(RemoteSettingsManager.TournamentHighRollerBotMinBet, RemoteSettingsManager.TournamentHighRollerBotMaxBet);
                scoreDeterminant = RemoteSettingsManager.TournamentHighRollerBotScoreDeterminant;
                break;
            default:
                break;
        }
        if (timeElasped != 0)
        {
            // The elapsed branch keeps the payout product unrounded until the final cast, while
            // the other branch truncates it first; both take the absolute value.
            score = Mathf.Abs((int)(timeElasped * (bettingRange / Profile.GetLineCount() * spins * (GetRandomPayout() * RemoteSettingsManager.BotPointCoefficient)) / scoreDeterminant));
        }
        else
        {
            score = Mathf.Abs(bettingRange / Profile.GetLineCount() * spins * (int)(GetRandomPayout() * RemoteSettingsManager.BotPointCoefficient) / scoreDeterminant);
        }
        score = score * RemoteSettingsManager.BotScoreMultiplier;
        Debug.LogError("timeElapsed = " + timeElasped);
        // Example: a score of 200 with a determinant of 10 adds 200 × 10 × 0.015 = 30 to the prize
        // pool; the score here already includes BotScoreMultiplier.
        prizeIncrease = Mathf.Abs((int)(score * scoreDeterminant * 0.015));
        PlayerDataManager.Instance.CurrentTournament.prizePool += (ulong)prizeIncrease;
        Debug.LogError("prizeInitial = " + prizeIncrease);
        // Reset so that a later call made while the tournament still has its full time left uses
        // the no-elapsed formula instead of the last count.
        timeElasped = 0;
        return score;
    }

    void InstantiateBot()
    {
        tournamentRanking = new TournamentRanking();
        FalconClient.Falcon.Jackpot.GetRandomAvatar(RandomAvatarCallback);
    }

    /// <summary>
    /// Builds a fresh board: when the list starts empty, ten GetBotDetails calls give nine bots and
    /// then the player entry, since the tenth call sees nine entries. The board is sorted and saved
    /// as a new joined tournament before avatars are requested, so AssignUrlAvatar finds that entry
    /// when the ten avatars arrive.
    /// </summary>
    void NewInstantiateBot()
    {
        for (int i = 0; i < 10; i++)
        {
            GetBotDetails();
        }
        // Placed after the ten draws because each draw added to the prize pool.
        tournamentHud.UpdatePrizeText();
        
        // Besides ordering, this numbers the entries, draws the rows and saves; on this path the
        // joined list has no entry for this theme yet, and it is added below.
        SortBotRanking();

        TournamentJoined copyTournaemntJoined = new TournamentJoined();
        copyTournaemntJoined.currentTourney = PlayerDataManager.Instance.CurrentTournament;
        Debug.LogError( JsonUtility.ToJson("P = " + PlayerDataManager.Instance.CurrentTournament));
        Debug.LogError(JsonUtility.ToJson("J = " + copyTournaemntJoined.currentTourney));

        copyTournaemntJoined.currentRankings = new List<TournamentRanking>();
        // The joined entry gets its own list, but that list holds the same ranking objects, so
        // later score changes on those objects reach it too.
        copyTournaemntJoined.currentRankings.AddRange(PlayerDataManager.Instance.PlayerTournamentRanking);
        copyTournaemntJoined.isRewarded = (int)TournamentRewardState.TournamentUnFinished;
        PlayerDataManager.Instance.PlayerTournamentJoined.Add(copyTournaemntJoined);
        PlayerDataManager.Instance.SaveTournamentsJoined();

        // Ten requests go out at once; each reply chain adds at most one distinct URL, and the
        // tenth addition triggers AssignUrlAvatar.
        for (int i = 0; i < 10; i++)
        {
            FalconClient.Falcon.Jackpot.GetRandomAvatar(GetRandomAvatarCallback);
        }
    }

    /// <summary>
    /// Resumes a saved board, or refreshes it when focus returns. It restores sprites, credits bots
    /// for the elapsed time, re-sorts and redraws, then starts image loading only if some entry
    /// still shows the default avatar.
    /// </summary>
    void NewLoadBotFromSave()
    {
        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentRanking.Count; i++)
        {
            // Bot entries without a sprite get the default, which the image-loading check at the
            // end of this method then picks up.
            if (PlayerDataManager.Instance.PlayerTournamentRanking[i].m_sprite == null && PlayerDataManager.Instance.PlayerTournamentRanking[i].m_isPlayer == false)
            {
                PlayerDataManager.Instance.PlayerTournamentRanking[i].m_sprite = defaultAvatar;
            }
            // The player's picture is taken from the top bar rather than from saved data, and its
            // row is drawn here because the LoadImage chain skips the player.
            if (PlayerDataManager.Instance.PlayerTournamentRanking[i].m_isPlayer == true)
            {
                PlayerDataManager.Instance.PlayerTournamentRanking[i].m_sprite = BaseCanvas<TopBarHUD>.Instance.m_avatarImage.sprite;
                tournaments[i].AssignImage(PlayerDataManager.Instance.PlayerTournamentRanking[i].m_sprite, PlayerDataManager.Instance.PlayerName);
            }
        }



        // Bots earn for time spent away at one increment per 20 seconds since lastLogin, fractions
        // kept here; each bot draws its own random increment, then multiplies it by the away time.
        // lastLogin is not changed here; time already credited in this session is not counted again.
        DateTime creditFrom = DateTime.Parse(PlayerDataManager.Instance.CurrentTournament.lastLogin);
        if (m_lastCreditTime > creditFrom)
        {
            creditFrom = m_lastCreditTime;
        }
        m_lastCreditTime = System.DateTime.Now;
        m_lossTime = m_lastCreditTime - creditFrom;

        // Example: 130 seconds since the credit point give 6.5 steps, and a bot drawing an
        // increment of 40 gains (int)(40 × 6.5) = 260. The increment's prize share is added to the
        // pool once, not scaled by the steps.
        incrementTimeLoss = m_lossTime.TotalSeconds / 20d;

        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentRanking.Count; i++)
        {
            if (PlayerDataManager.Instance.PlayerTournamentRanking[i].m_isPlayer == false)
            {
                PlayerDataManager.Instance.PlayerTournamentRanking[i].m_score += (int)(UpdateScoreInrement() * incrementTimeLoss);
            }
        }


        // Sorting also saves the board and refreshes the left display through AssignBotData.
        SortBotRanking();
        tournamentHud.IncreasePlayer();

        tournamentHud.UpdatePrizeText();

        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentRanking.Count; i++)
        {
            // One LoadImage call is enough because the chain walks every entry from
            // loadImageCounter onward; the break keeps it from starting twice.
            if (PlayerDataManager.Instance.PlayerTournamentRanking[i].m_sprite == defaultAvatar)
            {
                LoadImage();
                break;
            }
        }
    }

    void LoadBotFromSave()
    {
        Debug.LogError("LoadFromSave");
        StartCoroutine(LoadImageCoroutine(PlayerDataManager.Instance.PlayerTournamentRanking[loadCounter].m_urlAvatar));
    }


    /// <summary>
    /// Draws one live score step for a bot with the same random inputs as BotInitialScores but no
    /// time factor, and adds its prize share to the pool on each call. Example: a bet of 100 over
    /// 20 lines, 3 spins and a payout product of 50, with determinant 10 and multiplier 2, give
    /// 100/20 = 5, then 5 × 3 × 50 = 750, /10 = 75, and × 2 = 150.
    /// </summary>
    public int UpdateScoreInrement()
    {
        spins = UnityEngine.Random.Range(0, 5);

        switch (Profile.GetBetCategory())
        {
            case Profile.BetTierCategory.Beginner:
                bettingRange = UnityEngine.Random.Range(RemoteSettingsManager.TournamentBeginnerBotMinBet, RemoteSettingsManager.TournamentBeginnerBotMaxBet);
                scoreDeterminant = RemoteSettingsManager.TournamentBeginnerBotScoreDeterminant;
                break;
            case Profile.BetTierCategory.HighLimit:
                bettingRange = UnityEngine.Random.Range(RemoteSettingsManager.TournamentHighLimitBotMinBet, RemoteSettingsManager.TournamentHighLimitBotMaxBet);
                scoreDeterminant = RemoteSettingsManager.TournamentHighLimitBotScoreDeterminant;
                break;
            case Profile.BetTierCategory.HighRoller:
                bettingRange = UnityEngine.Random.Range(RemoteSettingsManager.TournamentHighRollerBotMinBet, RemoteSettingsManager.TournamentHighRollerBotMaxBet);
                scoreDeterminant = RemoteSettingsManager.TournamentHighRollerBotScoreDeterminant;
                break;
            default:
                break;
        }

        score = Mathf.Abs(bettingRange / Profile.GetLineCount() * spins * (int)(GetRandomPayout() * RemoteSettingsManager.BotPointCoefficient) / scoreDeterminant * RemoteSettingsManager.BotScoreMultiplier);
        prizeIncrease = Mathf.Abs((int)((score) * scoreDeterminant * 0.015));
        PlayerDataManager.Instance.CurrentTournament.prizePool += (ulong)prizeIncrease;
        Debug.LogError("prizeUpdate = " + prizeIncrease);
        return score;
    }


    /// <summary>
    /// Appends one entry to the shared list. While the list holds fewer than nine entries, this is
    /// a bot with an empty URL, a fresh starting score and the current scratch sprite and name.
    /// Otherwise it is the player, with score 0, the top bar sprite and, when logged in to
    /// Facebook, the stored avatar URL.
    /// </summary>
    private void GetBotDetails()
    {
        tournamentRanking = new TournamentRanking();
        if (PlayerDataManager.Instance.PlayerTournamentRanking.Count < 9)
        {
            // The empty URL is filled in later by AssignUrlAvatar once the avatars arrive.
            tournamentRanking.m_urlAvatar = string.Empty;
            Debug.LogError("urlInstant" + tournamentRanking.m_urlAvatar);
            tournamentRanking.m_score = BotInitialScores();
            tournamentRanking.m_ranking = 0;
            // On a fresh start nothing has replaced this sprite since Awake, so bots begin with
            // the default avatar until their images load.
            tournamentRanking.m_sprite = m_avatarSprite.sprite;
            tournamentRanking.m_name = m_avatarName;
            tournamentRanking.m_isPlayer = false;
            Debug.LogError("score = " + tournamentRanking.m_score);
        }
        else
        {
            if (!FB.IsLoggedIn)
            {
                tournamentRanking.m_urlAvatar = string.Empty;
            }
            else
            {
                tournamentRanking.m_urlAvatar = PlayerDataManager.Instance.Avatar;
            }
            tournamentRanking.m_sprite = BaseCanvas<TopBarHUD>.Instance.m_avatarImage.sprite;
            tournamentRanking.m_score = 0;
            tournamentRanking.m_ranking = 0;
            tournamentRanking.m_isPlayer = true;
        }

        PlayerDataManager.Instance.PlayerTournamentRanking.Add(tournamentRanking);
    }

    private void GetBotDetailsFromSave()
    {
        if (loadCounter < 10)
            StartCoroutine(LoadImageCoroutine(PlayerDataManager.Instance.PlayerTournamentRanking[loadCounter].m_urlAvatar));
        else
        {

            loadFromSaveData = false;


            m_lossTime = System.DateTime.Now - DateTime.Parse(PlayerDataManager.Instance.CurrentTournament.lastLogin);
            incrementTimeLoss = (int)(m_lossTime.TotalSeconds / 20d);
            Debug.LogError("IncrementTimeLossInGame = " + incrementTimeLoss);

            for (int i = 0; i < incrementTimeLoss; i++)
            {
                UpdateDetails();
            }

            timeElasped = 0;
            loadCounter = 0;

        }

        Debug.LogError("loadCounter = " + loadCounter);
    }

    #region Sorting Methods
    /// <summary>
    /// Bubble sort on the shared list, highest score first; swapping only on a strictly lower score
    /// keeps tied entries in their order. Example: scores 5, 9, 7 end as 9, 7, 5. AssignBotData
    /// then renumbers, draws and saves.
    /// </summary>
    public void SortBotRanking()
    {
        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentRanking.Count; i++)
        {
            for (int j = 0; j < PlayerDataManager.Instance.PlayerTournamentRanking.Count - 1; j++)
            {
                TournamentRanking temp = new TournamentRanking();

                if (PlayerDataManager.Instance.PlayerTournamentRanking[j].m_score < PlayerDataManager.Instance.PlayerTournamentRanking[j + 1].m_score)
                {
                    temp = PlayerDataManager.Instance.PlayerTournamentRanking[j];
                    PlayerDataManager.Instance.PlayerTournamentRanking[j] = PlayerDataManager.Instance.PlayerTournamentRanking[j + 1];
                    PlayerDataManager.Instance.PlayerTournamentRanking[j + 1] = temp;
                }
            }
        }
        AssignBotData();
    }

    /// <summary>
    /// Writes rank numbers 1..n from list order and pushes each entry to its UI row. It then copies
    /// the list and the current tournament fields into the joined entry with the same themeIndex,
    /// saves, and refreshes the left display, so rows, ranks and saved data match after any reorder
    /// or image change.
    /// </summary>
    private void AssignBotData()
    {
        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentRanking.Count; i++)
        {
            PlayerDataManager.Instance.PlayerTournamentRanking[i].m_ranking = i + 1;


            // tournaments needs a row for every entry, because the List indexer throws past its
            // end.
            tournaments[i].InitilizeData(PlayerDataManager.Instance.PlayerTournamentRanking[i]);


        }

        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentJoined.Count; i++)
        {
            if (PlayerDataManager.Instance.CurrentTournament.themeIndex == PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex)
            {
                // Cleared before refilling so the saved copy mirrors the live list instead of
                // growing.
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentRankings.Clear();
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentRankings.AddRange(PlayerDataManager.Instance.PlayerTournamentRanking);
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.expriteDate = PlayerDataManager.Instance.CurrentTournament.expriteDate;
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.activePlayers = PlayerDataManager.Instance.CurrentTournament.activePlayers;
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.betTier = PlayerDataManager.Instance.CurrentTournament.betTier;
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.lastLogin = PlayerDataManager.Instance.CurrentTournament.lastLogin;
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.prizePool = PlayerDataManager.Instance.CurrentTournament.prizePool;
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex = PlayerDataManager.Instance.CurrentTournament.themeIndex;
            }
        }
        PlayerDataManager.Instance.SaveTournamentsJoined();

        leftDisplayRanking.DisplayInfo();



    }

    #endregion

    /// <summary>
    /// Gives each bot one score step, then re-sorts, saves and refreshes the HUD; the player entry
    /// is left to UpdatePlayerScore.
    /// </summary>
    public void UpdateDetails()
    {
        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentRanking.Count; i++)
        {
            if (PlayerDataManager.Instance.PlayerTournamentRanking[i].m_isPlayer == false)
            {
                PlayerDataManager.Instance.PlayerTournamentRanking[i].m_score += UpdateScoreInrement();
            }
            Debug.LogError("update " + i);

        }
        SortBotRanking();
        tournamentHud.IncreasePlayer();
        tournamentHud.UpdatePrizeText();


    }

    /// <summary>
    /// Adds the value to every entry flagged as the player without sorting or saving; the new
    /// position shows after the next SortBotRanking or UpdateDetails.
    /// </summary>
    public void UpdatePlayerScore(int value)
    {
        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentRanking.Count; i++)
        {
            if (PlayerDataManager.Instance.PlayerTournamentRanking[i].m_isPlayer == true)
            {
                PlayerDataManager.Instance.PlayerTournamentRanking[i].m_score += value;
            }
        }
    }

    /// <summary>
    /// Picks a random payout table row and one of its four payout columns with equal odds, since
    /// Range(0, 4) yields 0 to 3. m_dataHolder must be loaded, and its table must have at least one
    /// row.
    /// </summary>
    private long GetRandomPayout()
    {
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                randomPayout = m_dataHolder.m_payoutTable.Table[UnityEngine.Random.Range(0, m_dataHolder.m_payoutTable.Table.Count)].Payout2;
                break;
            case 1:
                randomPayout = m_dataHolder.m_payoutTable.Table[UnityEngine.Random.Range(0, m_dataHolder.m_payoutTable.Table.Count)].Payout3;
                break;
            case 2:
                randomPayout = m_dataHolder.m_payoutTable.Table[UnityEngine.Random.Range(0, m_dataHolder.m_payoutTable.Table.Count)].Payout4;
                break;
            case 3:
                randomPayout = m_dataHolder.m_payoutTable.Table[UnityEngine.Random.Range(0, m_dataHolder.m_payoutTable.Table.Count)].Payout5;
                break;
        }

        return randomPayout;
    }

    /// <summary>
    /// Collects distinct avatars. A URL that was already collected sends a new request and returns
    /// without counting; a new URL is stored with its name at matching indexes; a failure is
    /// retried. When the count reaches ten, AssignUrlAvatar runs.
    /// </summary>
    private void GetRandomAvatarCallback(FalconCallbackReturn p_ret)
    {
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            if (currentUrlAvatars.Count != 0)
            {
                for(int i = 0 ; i < currentUrlAvatars.Count; i++)
                {
                    // baseURL plus the returned url is the form that is stored, so duplicates are
                    // compared in that form.
                    if(baseURL + p_ret["url"].ToString() == currentUrlAvatars[i])
                    {
                        FalconClient.Falcon.Jackpot.GetRandomAvatar(GetRandomAvatarCallback);
                        return;
                    }
                }
            }
            currentUrlAvatars.Add(baseURL + p_ret["url"].ToString());
            currentAvatarNames.Add(p_ret["name"].ToString());
        }
        else if (m_avatarRetries < 10)
        {
            // A failed request is sent again, at most ten times in all, so a server that keeps
            // failing is not asked again every frame.
            m_avatarRetries++;
            FalconClient.Falcon.Jackpot.GetRandomAvatar(GetRandomAvatarCallback);
        }
        if(currentUrlAvatars.Count == 10)
        {
            AssignUrlAvatar();
        }

    }

    /// <summary>
    /// One step of a sequential chain: it starts the download for the entry at loadImageCounter
    /// and, once the counter passes the end, calls AssignBotData so the rows and saved data reflect
    /// the loaded sprites.
    /// </summary>
    private void LoadImage()
    {
        if (loadImageCounter < PlayerDataManager.Instance.PlayerTournamentRanking.Count)
        {
            Debug.Log("LoadNew:");
            StartCoroutine(NewLoadImageCoroutine(PlayerDataManager.Instance.PlayerTournamentRanking[loadImageCounter].m_urlAvatar, loadImageCounter));
        }
        else
        {
            AssignBotData();
        }
    }

    /// <summary>
    /// Loads one bot's picture into the scratch Image and copies it to that bot's row and ranking
    /// entry. It then advances loadImageCounter and calls LoadImage, so downloads run one after
    /// another in list order. The player entry is skipped with no download.
    /// </summary>
    IEnumerator NewLoadImageCoroutine(string url, int index)
    {
        if(PlayerDataManager.Instance.PlayerTournamentRanking[index].m_isPlayer == true)
        {
            loadImageCounter++;
            LoadImage();
            yield break;
        }
        Debug.LogError("NewLoadImage");
        Debug.LogError("url = " + url);
        // Reset first so a failed download shows the default rather than the previous bot's
        // picture.
        m_avatarSprite.sprite = defaultAvatar;
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            Sprite _sprite;
            _sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
            m_avatarSprite.sprite = _sprite;
        }

        // An empty URL forces the default avatar for this entry.
        if (url == string.Empty)
        {
            m_avatarSprite.sprite = defaultAvatar;
        }

        Debug.LogError("LoadImageCount = " + loadImageCounter);
        Debug.LogError("rankingCount = " + PlayerDataManager.Instance.PlayerTournamentRanking.Count);
        if (PlayerDataManager.Instance.PlayerTournamentRanking[index].m_isPlayer == false)
        {
            Debug.LogError("AssignImage");
            tournaments[index].AssignImage(m_avatarSprite.sprite, PlayerDataManager.Instance.PlayerTournamentRanking[index].m_name);
            PlayerDataManager.Instance.PlayerTournamentRanking[index].m_sprite = m_avatarSprite.sprite;
        }
        // When the entry at list position 1 is ready, the left display is refreshed; it is
        // refreshed again at the end of the chain through AssignBotData.
        if(index == 1)
        {
            leftDisplayRanking.DisplayInfo();
        }

        loadImageCounter++;
        LoadImage();

        yield return null;
    }

    /// <summary>
    /// Copies collected URL and name i onto each bot at list position i, skipping the player's
    /// position, so the pair at that index is not used. It then mirrors the list into the joined
    /// entry, saves, and starts image loading.
    /// </summary>
    private void AssignUrlAvatar()
    {
        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentRanking.Count; i++)
        {
            if(PlayerDataManager.Instance.PlayerTournamentRanking[i].m_isPlayer == false)
            {
                // currentUrlAvatars needs an item at every bot index; with ten collected and ten
                // entries, this holds.
                PlayerDataManager.Instance.PlayerTournamentRanking[i].m_urlAvatar = currentUrlAvatars[i];
                PlayerDataManager.Instance.PlayerTournamentRanking[i].m_name = currentAvatarNames[i];
            }
        }

        for (int i = 0; i < PlayerDataManager.Instance.PlayerTournamentJoined.Count; i++)
        {
            if (PlayerDataManager.Instance.CurrentTournament.themeIndex == PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex)
            {
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentRankings.Clear();
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentRankings.AddRange(PlayerDataManager.Instance.PlayerTournamentRanking);
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.expriteDate = PlayerDataManager.Instance.CurrentTournament.expriteDate;
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.activePlayers = PlayerDataManager.Instance.CurrentTournament.activePlayers;
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.betTier = PlayerDataManager.Instance.CurrentTournament.betTier;
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.lastLogin = PlayerDataManager.Instance.CurrentTournament.lastLogin;
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.prizePool = PlayerDataManager.Instance.CurrentTournament.prizePool;
                PlayerDataManager.Instance.PlayerTournamentJoined[i].currentTourney.themeIndex = PlayerDataManager.Instance.CurrentTournament.themeIndex;
            }
        }
        PlayerDataManager.Instance.SaveTournamentsJoined();

        LoadImage();

    }

    /// <summary>
    /// Losing focus stops all Invoke calls on this component; regaining focus runs
    /// NewLoadBotFromSave, which credits bots only for the time since the stamp set here.
    /// </summary>
    private void OnApplicationFocus(bool p_isFocused)
    {
        if (p_isFocused == false)
        {
            CancelInvoke();
            // The live ticks have credited the time up to here; only the time away is added back.
            m_lastCreditTime = System.DateTime.Now;
        }
        else
        {
            NewLoadBotFromSave();
        }
    }
}
