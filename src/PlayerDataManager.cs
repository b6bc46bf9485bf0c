/*
 * Holds one player's profile in a single Unity singleton: coins, diamonds, level and experience,
 * login streaks, claim timers, quests, collectibles, furniture and per-table game statistics.
 * Defaults come from ResetPlayerData. Backend values come from ExtractDownloadUserData, which
 * reads a flat key/value map and then starts the StartGame coroutine; that coroutine refreshes the
 * HUD and waits for ServerTimeCallback to process the server clock. Many setters and Add/Deduct
 * methods change one field and, when Tools.CheckForInternet reports a connection, upload just that
 * value through UserSetting.SaveData, with SaveSettingsCallback logging the result. SavePlayerData
 * writes the whole profile as JSON text to a file under the persistent data path and stores a
 * SHA-256 digest of it in PlayerPrefs. Booster expiry dates, claim timers and tournament lists are
 * kept in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using FalconClient;
using System.IO;
using LitJson;

/// <summary>
/// Runs as the MonoManager singleton. Several methods below, such as ServerTimeCallback and
/// CheckExpiredTournaments, also reach their own fields through
/// MonoManager&lt;PlayerDataManager&gt;.Instance, so they assume this object is that instance.
/// </summary>
public class PlayerDataManager : MonoManager<PlayerDataManager>
{
    /// <summary>
    /// File name joined to SAVE_PATH by both LoadPlayerData and SavePlayerData. It starts with a
    /// separator because Application.persistentDataPath is returned without a trailing slash.
    /// </summary>
    const string SAVE_PLAYER_DATA = "/dEBuRzNyM20zbjBsSQ==.bin";
    /// <summary>
    /// Static so it is shared by every access path. It is filled in Awake. Before that it is null,
    /// and in C# null concatenated with the file name yields only the file name, so loading and
    /// saving must happen after Awake has run.
    /// </summary>
    static string SAVE_PATH = null;
    #region PlayerData

    /// <summary>
    /// Called with no arguments after AddPlayerDiamonds and DeductPlayerDiamonds change the
    /// balance. Both methods check it for null before calling, so having no subscriber is allowed.
    /// </summary>
    public Action UpdateDiamonds;

    /// <summary>
    /// Static flag shared across instances and scenes. Nothing in this class reads or writes it, so
    /// its meaning is set by other callers.
    /// </summary>
    public static bool isLeavingOpened;
    /// <summary>
    /// Counts tournaments that CheckExpiredTournaments has removed from PlayerTournaments. This
    /// class only ever increases it.
    /// </summary>
    public int expiredTourneyCOunter;

    /// <summary>
    /// Total coin amount granted by the most recent AsyncSaveChips run. It is zeroed at the start
    /// of each run and then raised by each coin purchase, so it never accumulates across syncs.
    /// </summary>
    ulong m_fSyncedCoins;

    #region COINS

    /// <summary>
    /// Starting balance of 10,000,000 coins. ResetPlayerData restores it, and
    /// ExtractDownloadUserData uses it when the downloaded map has no coins key. ValidateCoins
    /// keeps the balance at or below 1,999,999,999,999.
    /// </summary>
    ulong m_fCoins = 10000000;

    public ulong Coins
    {
        get { return m_fCoins; }
    }

    /// <summary>
    /// Starting diamond count. ResetPlayerData and ExtractDownloadUserData use the same value when
    /// no saved count exists.
    /// </summary>
    int m_diamonds = 5;

    public int Diamonds
    {
        get { return m_diamonds; }
    }

    #endregion

    #region FAVORITES

    /// <summary>
    /// Theme numbers the player has marked as favourites. AddFavorites and RemoveFavorites check
    /// Contains first, so each theme appears at most once.
    /// </summary>
    List<int> m_favorites = new List<int>();

    public List<int> SlotFavorites
    {
        get { return m_favorites; }
    }

    #endregion

    #region UNLOCK MACHINE

    /// <summary>
    /// Machine types unlocked with diamonds, grouped by theme. The key is the theme number
    /// converted to text, which is the form IsMachineUnlockedByDiamonds and SetUnlockedMachine look
    /// up and the form ExtractDownloadUserData restores from the JSON object keys.
    /// </summary>
    Dictionary<string, List<int>> m_unlockedMachine = new Dictionary<string, List<int>>();

    public Dictionary<string, List<int>> UnlockedMachine
    {
        get { return m_unlockedMachine; }
    }

    #endregion

    #region EXPERIENCE

    /// <summary>
    /// Level starts at 1. AddPlayerExp sets m_fExperience back to 0 on each level-up, so it holds
    /// experience gained within the current level rather than a lifetime total. m_fExpPercent
    /// caches the last computed progress between 0 and 1.
    /// </summary>
    int m_level = 1;
    long m_fExperience = 0;
    float m_fExpPercent;

    /// <summary>
    /// Listeners receive an animate flag. ForceSetCoins and ValidateCoins both raise the event with
    /// false.
    /// </summary>
    public delegate void UpdateCoinsDelegate(bool p_bAnimate);
    public event UpdateCoinsDelegate updateCoins;

    public ulong SyncedCoins
    {
        set { m_fSyncedCoins = value; }
        get { return m_fSyncedCoins; }
    }

    public int Level
    {
        get { return m_level; }
    }

    public long Experience
    {
        get { return m_fExperience; }
    }

    /// <summary>
    /// Plain auto-property. This class stores the value without reading it.
    /// </summary>
    public bool isBan { get; set; }

    /// <summary>
    /// Progress through the current level as a fraction. The loop rebuilds the level's threshold
    /// from 50: steps 3 and 4 multiply it by 3, steps 5 and 6 by 2, steps 7 and 8 by 1.5, and later
    /// steps by 1.2. Level 1 needs 50, level 2 150, level 3 450, level 4 900, level 5 1800, level 6
    /// 2700, level 7 4050 and level 8 4860. AddPlayerExp builds the same threshold, so the two
    /// loops must change together.
    /// </summary>
    public float Percentage
    {
        get
        {
            long l_PreviousExp = 50;

            // The loop runs up to m_level + 1 and never past step 100, so level 99 and every
            // higher level share one threshold.
            for (int i = 3; i <= m_level + 1 && i <= 100; i++)
            {
                if (i <= 4)
                {
                    l_PreviousExp *= 3;
                }
                else if (i <= 6)
                {
                    l_PreviousExp *= 2;
                }
                else if (i <= 8)
                {
                    // Multiplies before dividing to stay in integer arithmetic. For example, 2700
                    // * 15 / 10 = 4050, and at step 9, 4050 * 12 / 10 = 4860, with any remainder
                    // dropped.
                    l_PreviousExp = l_PreviousExp * 15 / 10;
                }
                else if (i <= 100)
                {
                    l_PreviousExp = l_PreviousExp * 12 / 10;
                }
            }

            // InverseLerp clamps to the 0..1 range. A level-3 player with 225 experience against a
            // threshold of 450 reads 0.5, and any value above 450 reads 1. Reading the property
            // also overwrites the cached m_fExpPercent.
            m_fExpPercent = Mathf.InverseLerp(0f, l_PreviousExp, m_fExperience);
            return m_fExpPercent;
        }
    }

    #endregion

    #region TIMER

    /// <summary>
    /// State for the coin and chest claim timers, counted in seconds. CollectCoin and CollectChest
    /// restart them, CheckTimeInterval subtracts time spent away, and RefreshTimer counts them
    /// down.
    /// </summary>
    bool m_bCollectCoin = false;
    bool m_bCollectChest = true;
    float m_fchestTimer = 0;
    float m_ftimeLeft = 0;

    /// <summary>
    /// Claim times are kept as DateTime.ToString() text, which uses the current culture.
    /// GetSavePlayerDataInDictionary sends the text unchanged, and ResetPlayerData overwrites it
    /// with the current time.
    /// </summary>
    string m_coinsLastClaimed = DateTime.Today.ToString();
    string m_chestLastClaimed = DateTime.Today.ToString();

    #endregion

    #region PLAYER DATA

    /// <summary>
    /// Statistics for whichever table or machine Profile currently selects. GetStatistics loads
    /// these from the matching GamePref, SetStatistics increments them, and SaveStatistics copies
    /// them back.
    /// </summary>
    int m_gamesPlayed = 0; //Current Machine Data
    ulong m_amountWon = 0; //Current Machine Data
    int m_amountBet = 0; //Current Machine Data

    /// <summary>
    /// Lifetime totals across all games. SetStatistics increments them, and ExtractDownloadUserData
    /// restores them from the keys that SetStatistics uploads.
    /// </summary>
    int m_totalGamesPlayed = 0;
    ulong m_totalAmountWon = 0;
    int m_totalWins = 0;
    ulong m_totalBiggestWin = 0;
    /// <summary>
    /// Highest coin balance recorded, starting at 2000. ValidateCoins raises it when the balance
    /// passes it and uploads it under BIGGEST_COINS_TAG.
    /// </summary>
    ulong m_biggestCoins = 2000;

    public int GamesPlayed
    {
        get { return m_gamesPlayed; }
    }

    public ulong AmountWon
    {
        get { return m_amountWon; }
    }

    public int AmountBet
    {
        get { return m_amountBet; }
    }

    public int TotalGamesPlayed
    {
        get { return m_totalGamesPlayed; }
    }

    public ulong TotalAmountWon
    {
        get { return m_totalAmountWon; }
    }

    public int TotalWins
    {
        get { return m_totalWins; }
    }

    public ulong TotalBiggestWin
    {
        get { return m_totalBiggestWin; }
    }

    public ulong BiggestCoins
    {
        get { return m_biggestCoins; }
    }

    /// <summary>
    /// Win rate as a whole percentage: amount won divided by amount bet, times 100, rounded.
    /// GetStatistics uses 100 when no games have been played at the selected table.
    /// </summary>
    int m_winRate = 0;

    public int WinRate
    {
        get { return m_winRate; }
    }

    /// <summary>
    /// Called with no arguments after SetStatistics and ResetStatistics, so displays can re-read
    /// WinRate.
    /// </summary>
    public delegate void UpdateWinRateDelegate();
    public event UpdateWinRateDelegate updateWinRate;

    public bool IsMusicEnable
    {
        get { return m_bIsMusicEnable; }
    }

    public bool isSFXEnable
    {
        get { return m_bIsSFXEnable; }
    }

    public bool isNotificationEnable
    {
        get { return m_bIsNotificationEnable; }
    }

    /// <summary>
    /// All three settings start enabled. ExtractDownloadUserData reads music and sound from the
    /// downloaded map, but reads notifications from the local PlayerPrefs key EnableNotification
    /// instead.
    /// </summary>
    bool m_bIsMusicEnable = true;
    bool m_bIsSFXEnable = true;
    bool m_bIsNotificationEnable = true;
    #endregion


    /// <summary>
    /// SavePlayerData clears this flag when it writes the file.
    /// </summary>
    bool m_bIsPlayerDataDirty = false;

    public bool isPlayerDataDirty
    {
        get { return m_bIsPlayerDataDirty; }
    }

    string m_strFacebookID;
    string m_strPlayerName;
    /// <summary>
    /// m_iDataVersion is a save counter that runs from 1 to m_iMaxDataVersion and then wraps.
    /// m_bDidCycle records that the counter has wrapped at least once since the last
    /// ResetDataCycleAndSave.
    /// </summary>
    int m_iDataVersion;
    bool m_bDidCycle;
    /// <summary>
    /// Holds the JSON text last produced by SavePlayerData. It is null while a save is being built.
    /// </summary>
    string m_dataInJson;
    bool m_bDidFBLoginBonusClaim;
    /// <summary>
    /// VIP level and experience. ResetPlayerData sets both to 0. ExtractDownloadUserData only
    /// overwrites them when their keys are present, so otherwise the previous values stay.
    /// </summary>
    int m_iVipLevel;
    float m_fVipExp;

    public string LinkedFacebookID
    {
        get { return m_strFacebookID; }
    }

    public string PlayerName
    {
        get { return m_strPlayerName; }
    }

    public int DataVersion
    {
        get { return m_iDataVersion; }
    }

    public bool DidDataVersionCycle
    {
        get { return m_bDidCycle; }
    }

    public string PlayerDataInJson
    {
        get { return m_dataInJson; }
    }

    public bool DidFBLoginBonuseClaim
    {
        get { return m_bDidFBLoginBonusClaim; }
    }

    public int VipLevel
    {
        get { return m_iVipLevel; }
        set { m_iVipLevel = value; }
    }

    public float VipExp
    {
        get { return m_fVipExp; }
        set { m_fVipExp = value; }
    }

    #region SAVE FILE INFO

    #region GAMEPREF

    /// <summary>
    /// One GamePref per table or machine. Each gameName equals the matching *_TAG constant further
    /// down, and that name is the key used both when uploading the record and when
    /// ExtractGamePrefFromJson picks the inner object back out.
    /// </summary>
    PlayerDataManager.GamePref m_blackJackParis = new PlayerDataManager.GamePref("BlackJackParis");
    PlayerDataManager.GamePref m_blackJackSingapore = new PlayerDataManager.GamePref("BlackJackSingapore");
    PlayerDataManager.GamePref m_blackJackSydney = new PlayerDataManager.GamePref("BlackJackSydney");
    PlayerDataManager.GamePref m_blackJackLondon = new PlayerDataManager.GamePref("BlackJackLondon");
    PlayerDataManager.GamePref m_blackJackMacau = new PlayerDataManager.GamePref("BlackJackMacau");
    PlayerDataManager.GamePref m_blackJackLasVegas = new PlayerDataManager.GamePref("BlackJackLasVegas");

    PlayerDataManager.GamePref m_rouletteParis = new PlayerDataManager.GamePref("RouletteParis");
    PlayerDataManager.GamePref m_rouletteSingapore = new PlayerDataManager.GamePref("RouletteSingapore");
    PlayerDataManager.GamePref m_rouletteSydney = new PlayerDataManager.GamePref("RouletteSydney");
    PlayerDataManager.GamePref m_rouletteLondon = new PlayerDataManager.GamePref("RouletteLondon");
    PlayerDataManager.GamePref m_rouletteMacau = new PlayerDataManager.GamePref("RouletteMacau");
    PlayerDataManager.GamePref m_rouletteLasVegas = new PlayerDataManager.GamePref("RouletteLasVegas");

    PlayerDataManager.GamePref m_baccaratParis = new PlayerDataManager.GamePref("BaccaratParis");
    PlayerDataManager.GamePref m_baccaratSingapore = new PlayerDataManager.GamePref("BaccaratSingapore");
    PlayerDataManager.GamePref m_baccaratSydney = new PlayerDataManager.GamePref("BaccaratSydney");
    PlayerDataManager.GamePref m_baccaratLondon = new PlayerDataManager.GamePref("BaccaratLondon");
    PlayerDataManager.GamePref m_baccaratMacau = new PlayerDataManager.GamePref("BaccaratMacau");
    PlayerDataManager.GamePref m_baccaratLasVegas = new PlayerDataManager.GamePref("BaccaratLasVegas");

    PlayerDataManager.GamePref m_videoPokerJackOrBetter = new PlayerDataManager.GamePref("VideoPokerJacksOrBetter");
    PlayerDataManager.GamePref m_videoPokerDuecesWild = new PlayerDataManager.GamePref("VideoPokerDeucesWild");
    PlayerDataManager.GamePref m_videoPokerTripleDouble = new PlayerDataManager.GamePref("VideoPokerTripleDouble");

    PlayerDataManager.GamePref m_slotsWitchForest = new PlayerDataManager.GamePref("SlotsWitchForest");
    PlayerDataManager.GamePref m_slotsWildWest = new PlayerDataManager.GamePref("SlotsWildWest");
    PlayerDataManager.GamePref m_slotsBeachParty = new PlayerDataManager.GamePref("SlotsBeachParty");
    PlayerDataManager.GamePref m_slotsTreasuresEgypt = new PlayerDataManager.GamePref("SlotsTreasuresEgypt");
    PlayerDataManager.GamePref m_slotsKnightSaga = new PlayerDataManager.GamePref("SlotsKnightSaga");
    PlayerDataManager.GamePref m_slotsPirateQuest = new PlayerDataManager.GamePref("SlotsPirateQuest");
    PlayerDataManager.GamePref m_slotsJewelRush = new PlayerDataManager.GamePref("SlotsJewelRush");
    PlayerDataManager.GamePref m_slotsPocketHeroes = new PlayerDataManager.GamePref("SlotsPocketHeroes");
    PlayerDataManager.GamePref m_slotsSushiRoll = new PlayerDataManager.GamePref("SlotsSushiRoll");
    PlayerDataManager.GamePref m_slotsSugarLand = new PlayerDataManager.GamePref("SlotsSugarLand");

    /// <summary>
    /// Per-table counters. Because this is a struct, passing or copying it creates a separate value
    /// that no longer affects the field. That is why SetGamePref and ExtractGamePrefFromJson take
    /// it by ref, and why the statistics code writes each named field directly.
    /// </summary>
    public struct GamePref
    {
        public int gamePlayed;
        public ulong gameAmountWon;
        public int gameBet;
        public string gameName;

        /// <summary>
        /// Only the name survives construction; all three counters start at zero. ResetStatistics
        /// and ResetPlayerData rely on this to clear a record.
        /// </summary>
        public GamePref(string p_strGameName)
        {
            gameName = p_strGameName;
            gamePlayed = 0;
            gameAmountWon = 0;
            gameBet = 0;
        }
    }

    #endregion

    #region DEFAULT VALUES

    /// <summary>
    /// The Unix epoch is used as the "never set" date. Date fields reset to it, the
    /// PlayerPrefs-backed expiry getters return it for missing keys, and ServerTimeCallback treats
    /// a free spin date equal to it as unclaimed.
    /// </summary>
    DateTime m_baseTime = new DateTime(1970, 1, 1, 0, 0, 0);
    /// <summary>
    /// Captured once, when the instance is created. CheckTimeInterval measures elapsed time up to
    /// this moment, not up to when it is called.
    /// </summary>
    DateTime m_currentTime = DateTime.Now;

    /// <summary>
    /// Upper bound for m_iDataVersion. When updateDataVersion reaches 2000, the counter goes back
    /// to 1 and m_bDidCycle is set.
    /// </summary>
    int m_iMaxDataVersion = 2000;

    string m_avatar = string.Empty;

    /// <summary>
    /// The setter assigns the value immediately and uploads it only when a connection is reported.
    /// Offline changes stay in memory until SavePlayerData writes the file or FbLoginUpload sends
    /// the value.
    /// </summary>
    public string Avatar
    {
        get
        {
            return m_avatar;
        }
        set
        {
            m_avatar = value;
            if (Tools.CheckForInternet())
                Falcon.UserSetting.SaveData(AVATAR_TAG, m_avatar, "usersettings/add_avatar",
                                            (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Fallback avatar used by ResetPlayerData and by ExtractDownloadUserData when no avatar key
    /// exists. Unlike Avatar, its setter does not upload.
    /// </summary>
    string m_defaultAvatar = string.Empty;

    public string DefaultAvatar
    {
        get
        {
            return m_defaultAvatar;
        }
        set
        {
            m_defaultAvatar = value;
        }
    }

    string m_currentAvatar;
    /// <summary>
    /// Reset and download fallbacks set this to the literal "default". Assigning a value uploads it
    /// under CURRENT_AVATAR_TAG when online.
    /// </summary>
    public string CurrentAvatar
    {
        get
        {
            return m_currentAvatar;
        }
        set
        {
            m_currentAvatar = value;
            if (Tools.CheckForInternet())
                Falcon.UserSetting.SaveData(CURRENT_AVATAR_TAG, m_currentAvatar, "usersettings/add_currentavatar",
                                            (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    Dictionary<string, string> m_playerAvatars = new Dictionary<string, string>();

    /// <summary>
    /// Only replacing the whole dictionary triggers the upload. Changing entries in the dictionary
    /// returned by the getter updates memory but sends nothing until the property is assigned again
    /// or another full upload runs.
    /// </summary>
    public Dictionary<string, string> PlayerAvatars
    {
        get
        {
            return m_playerAvatars;
        }
        set
        {
            m_playerAvatars = value;
            if (Tools.CheckForInternet())
                Falcon.UserSetting.SaveData(PLAYER_AVATARS_TAG, Json.Serialize(m_playerAvatars), "usersettings/add_userplayeravatars",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    DateTime m_lastLoginDate = default(DateTime);
    /// <summary>
    /// Stored and uploaded with the format yyyy-MM-dd HH:mm:ss. ServerTimeCallback compares this
    /// date's day and month with the server date to detect a new login day, then sets it to the
    /// server time.
    /// </summary>
    public DateTime LastLoginDate
    {
        get
        {
            return m_lastLoginDate;
        }
        set
        {
            m_lastLoginDate = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData("lastLogin", m_lastLoginDate.ToString("yyyy-MM-dd HH:mm:ss"), "usersettings/add_lastlogin",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    DateTime m_classicSlot1ExpirationDate = default(DateTime);
    /// <summary>
    /// The getter reads PlayerPrefs on every call, not the backing field. The field only keeps the
    /// last value assigned through the setter. A missing key returns m_baseTime, and a present key
    /// is parsed from the yyyy-MM-dd HH:mm:ss text that the setter wrote.
    /// </summary>
    public DateTime ClassicSlot1ExpirationDate
    {
        get
        {
            if (!PlayerPrefs.HasKey(CLASSIC_SLOT1_TAG))
                return m_baseTime;
            // The fallback inside GetString applies only to a missing key, and the HasKey test has
            // already handled that case, so the value parsed here is always the stored text.
            return DateTime.Parse(PlayerPrefs.GetString(CLASSIC_SLOT1_TAG, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }
        set
        {
            m_classicSlot1ExpirationDate = value;
            PlayerPrefs.SetString(CLASSIC_SLOT1_TAG, m_classicSlot1ExpirationDate.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }

    DateTime m_classicSlot2ExpirationDate = default(DateTime);
    /// <summary>
    /// Works the same way as ClassicSlot1ExpirationDate, but under CLASSIC_SLOT2_TAG: PlayerPrefs
    /// is the source of truth, and the epoch means no date was ever stored.
    /// </summary>
    public DateTime ClassicSlot2ExpirationDate
    {
        get
        {
            if (!PlayerPrefs.HasKey(CLASSIC_SLOT2_TAG))
                return m_baseTime;
            return DateTime.Parse(PlayerPrefs.GetString(CLASSIC_SLOT2_TAG, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }
        set
        {
            m_classicSlot2ExpirationDate = value;
            PlayerPrefs.SetString(CLASSIC_SLOT2_TAG, m_classicSlot2ExpirationDate.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }

    DateTime m_XPBoosterExpirationDate = default(DateTime);
    /// <summary>
    /// The XP booster expiry is kept in PlayerPrefs under EXPIRED_XPBOOSTER_TAG. It is separate
    /// from the XPBooster field below, which is only in memory.
    /// </summary>
    public DateTime XPBoosterExpirationDate
    {
        get
        {
            if (!PlayerPrefs.HasKey(EXPIRED_XPBOOSTER_TAG))
                return m_baseTime;
            return DateTime.Parse(PlayerPrefs.GetString(EXPIRED_XPBOOSTER_TAG, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }
        set
        {
            m_XPBoosterExpirationDate = value;
            PlayerPrefs.SetString(EXPIRED_XPBOOSTER_TAG, m_XPBoosterExpirationDate.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }

    DateTime m_DropExpirationDate = default(DateTime);
    /// <summary>
    /// The drop booster expiry lives in PlayerPrefs under EXPIRED_DROPBOOSTER_TAG, using the same
    /// read-on-every-get pattern.
    /// </summary>
    public DateTime DropBoosterExpirationDate
    {
        get
        {
            if (!PlayerPrefs.HasKey(EXPIRED_DROPBOOSTER_TAG))
                return m_baseTime;
            return DateTime.Parse(PlayerPrefs.GetString(EXPIRED_DROPBOOSTER_TAG, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }
        set
        {
            m_DropExpirationDate = value;
            PlayerPrefs.SetString(EXPIRED_DROPBOOSTER_TAG, m_DropExpirationDate.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }

    DateTime m_DiamondExpirationDate = default(DateTime);
    /// <summary>
    /// The diamond booster expiry lives in PlayerPrefs under EXPIRED_DIAMONDBOOSTER_TAG. A missing
    /// key reads as the 1970 base time.
    /// </summary>
    public DateTime DiamondBoosterExpirationDate
    {
        get
        {
            if (!PlayerPrefs.HasKey(EXPIRED_DIAMONDBOOSTER_TAG))
                return m_baseTime;
            return DateTime.Parse(PlayerPrefs.GetString(EXPIRED_DIAMONDBOOSTER_TAG, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }
        set
        {
            m_DiamondExpirationDate = value;
            PlayerPrefs.SetString(EXPIRED_DIAMONDBOOSTER_TAG, m_DiamondExpirationDate.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }

    /// <summary>
    /// ServerTimeCallback sets this to true when the server date falls on a different day or month
    /// than LastLoginDate, and to false otherwise.
    /// </summary>
    public bool FirstLogin { get; set; }
    /// <summary>
    /// Consecutive-day login streak. ResetPlayerData starts it at 1, ServerTimeCallback increments
    /// it when the gap is under 48 hours and resets it to 1 when the gap is over 48 hours.
    /// </summary>
    int m_dailyLogin = 0;

    public int DailyLogin
    {
        get
        {
            return m_dailyLogin;
        }
        set
        {
            m_dailyLogin = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(DAILY_LOGIN_TAG, m_dailyLogin.ToString(), "usersettings/add_dailylogin",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Days of the month on which the player logged in, joined with underscores, for example
    /// "3_4_5". ServerTimeCallback appends today's day and restarts the list when the month
    /// changes.
    /// </summary>
    string m_loginDays = string.Empty;

    public string LoginDays
    {
        get
        {
            return m_loginDays;
        }
        set
        {
            m_loginDays = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(LOGIN_DAYS_TAG, m_loginDays, "usersettings/add_loginDays",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Shop tier starts at 1. Assigning a value uploads it under the literal key "shoptier", the
    /// same text as the SHOP_TIER constant.
    /// </summary>
    int m_shopTier = 1;

    public int ShopTier
    {
        get
        {
            return m_shopTier;
        }
        set
        {
            m_shopTier = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData("shoptier", m_shopTier.ToString(), "usersettings/add_shopTier",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Starts at 0. Assigning a value uploads it under BURN_OUT_TIER when a connection is reported.
    /// </summary>
    int m_burnOutTier = 0;

    public int BurnOutTier
    {
        get
        {
            return m_burnOutTier;
        }
        set
        {
            m_burnOutTier = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(BURN_OUT_TIER, m_burnOutTier.ToString(), "usersettings/add_burnouttier",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }


    /// <summary>
    /// Static, so subscribers are shared across instances. It fires on every assignment to
    /// AutoDaub, including when the value is unchanged, and always before the upload.
    /// </summary>
    public static Action OnAutoDaubChange;

    int m_autoDaub = 0;
    public int AutoDaub
    {
        get
        {
            return m_autoDaub;
        }
        set
        {
            m_autoDaub = value;

            if(OnAutoDaubChange != null)
            {
                OnAutoDaubChange();
            }

            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData("autodaub", m_autoDaub.ToString(), "usersettings/add_autodaub",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    public bool bWelcomed;

    /// <summary>
    /// When the time is still m_baseTime, ServerTimeCallback sets it to two hours before the server
    /// time. Assigning it uploads the yyyy-MM-dd HH:mm:ss text under FREE_SPIN_TAG.
    /// </summary>
    DateTime m_freeSpinClaimed = default(DateTime);
    public DateTime FreeSpinClaimed
    {
        get
        {
            return m_freeSpinClaimed;
        }
        set
        {
            m_freeSpinClaimed = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(FREE_SPIN_TAG, m_freeSpinClaimed.ToString("yyyy-MM-dd HH:mm:ss"), "usersettings/add_freespintimer",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// The lobby free-coin claim time. It is uploaded under "freeCoin", the same text as
    /// FREE_COINS_LOBBY_TAG, so the download reads it back under that constant.
    /// </summary>
    DateTime m_freeCoinLobbyClaimed = default(DateTime);//main lobby
    public DateTime FreeCoinLobbyClaimed
    {
        get
        {
            return m_freeCoinLobbyClaimed;
        }
        set
        {
            m_freeCoinLobbyClaimed = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData("freeCoin", m_freeCoinLobbyClaimed.ToString("yyyy-MM-dd HH:mm:ss"), "usersettings/add_freecoinslobbytimer",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// The pop-up free-coin claim time, uploaded under FREE_COINS_TAG.
    /// </summary>
    DateTime m_freeCoinsClaimed = default(DateTime);//pop up
    public DateTime FreeCoinsClaimed
    {
        get
        {
            return m_freeCoinsClaimed;
        }
        set
        {
            m_freeCoinsClaimed = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(FREE_COINS_TAG, m_freeCoinsClaimed.ToString("yyyy-MM-dd HH:mm:ss"), "usersettings/add_freecoinstimer",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    #region Booster

    /// <summary>
    /// Booster dates kept only in memory: the setters neither upload nor write PlayerPrefs.
    /// ResetPlayerData sets all three to m_baseTime.
    /// </summary>
    DateTime m_xPBooster = default(DateTime);
    public DateTime XPBooster
    {
        get
        {
            return m_xPBooster;
        }
        set
        {
            m_xPBooster = value;
        }
    }

    DateTime m_diamondBooster = default(DateTime);
    public DateTime DiamondBooster
    {
        get
        {
            return m_diamondBooster;
        }
        set
        {
            m_diamondBooster = value;
        }
    }

    DateTime m_dropBooster = default(DateTime);
    public DateTime DropBooster
    {
        get
        {
            return m_dropBooster;
        }
        set
        {
            m_dropBooster = value;
        }
    }
    #endregion

    /// <summary>
    /// Per-theme counters. SavePlayerData and GetSavePlayerDataInDictionary serialise them with
    /// Json.Serialize. ExtractDownloadUserData turns each key back into Themes with Enum.Parse,
    /// which accepts either the member name or its number.
    /// </summary>
    Dictionary<Themes, int> m_cumulativeProgress = new Dictionary<Themes, int>();

    public Dictionary<Themes, int> CumulativeProgress
    {
        get
        {
            return m_cumulativeProgress;
        }
        set
        {
            m_cumulativeProgress = value;
        }
    }

    /// <summary>
    /// Per-theme reward amounts stored as long. They are saved and restored the same way as
    /// CumulativeProgress.
    /// </summary>
    Dictionary<Themes, long> m_cumulativeReward = new Dictionary<Themes, long>();

    public Dictionary<Themes, long> CumulativeReward
    {
        get
        {
            return m_cumulativeReward;
        }
        set
        {
            m_cumulativeReward = value;
        }
    }

    /// <summary>
    /// Uploaded as the text "True" or "False" under "tutorial". ExtractDownloadUserData parses it
    /// with bool.Parse, and if the key is missing it derives the value from the level instead.
    /// </summary>
    bool m_tutorialDone;
    public bool TutorialDone
    {
        get
        {
            return m_tutorialDone;
        }
        set
        {
            m_tutorialDone = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData("tutorial", m_tutorialDone.ToString(), "usersettings/add_tutorial",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    public bool TutorialOpened;

    /// <summary>
    /// Counts the new login days seen by ServerTimeCallback during this run. ResetPlayerData zeroes
    /// it, and none of the save paths include it.
    /// </summary>
    int m_daysLogin;
    public int DaysLogin
    {
        get
        {
            return m_daysLogin;
        }
    }

    /// <summary>
    /// Each setter in this group stores a flag and uploads it as bool text. bool.Parse in
    /// ExtractDownloadUserData reads it back, and a missing key is treated as false.
    /// </summary>
    bool oneTimeIAPBought;
    public bool OneTimeIAPBought
    {
        get
        {
            return oneTimeIAPBought;
        }
        set
        {
            oneTimeIAPBought = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(ONE_TIME_IAP_BOUGHT, oneTimeIAPBought.ToString(), "usersettings/add_onetimeiap",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    bool oneTimeOfferBought;
    public bool OneTimeOfferBought
    {
        get
        {
            return oneTimeOfferBought;
        }
        set
        {
            oneTimeOfferBought = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(ONE_TIME_OFFER_BOUGHT, oneTimeOfferBought.ToString(), "usersettings/add_onetimeoffer",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    bool dailyQuestBonusClaim;
    public bool DailyQuestBonusClaim
    {
        get
        {
            return dailyQuestBonusClaim;
        }
        set
        {
            dailyQuestBonusClaim = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData("dqbonus", dailyQuestBonusClaim.ToString(), "usersettings/add_userclaimdqb",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    bool weeklyQuestBonusClaim;
    public bool WeeklyQuestBonusClaim
    {
        get
        {
            return weeklyQuestBonusClaim;
        }
        set
        {
            weeklyQuestBonusClaim = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData("wqbonus", weeklyQuestBonusClaim.ToString(), "usersettings/add_userclaimwqb",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Set by other code and only read back here; this class neither saves nor uploads it.
    /// </summary>
    string userID;
    public string GetUserId
    {
        get
        {
            return userID;
        }
        set
        {
            userID = value;
        }
    }

    /// <summary>
    /// Maps each collectible type to its slot indexes and counts. When nothing was downloaded,
    /// ExtractDownloadUserData fills five slots, 0 to 4, with 0 for every CollectiblesType value.
    /// </summary>
    Dictionary<CollectiblesType, Dictionary<int, int>> m_collectibles;
    public Dictionary<CollectiblesType, Dictionary<int, int>> Collectibles
    {
        get
        {
            return m_collectibles;
        }
        set
        {
            m_collectibles = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(COLLECTIBLES_TAG, Json.Serialize(m_collectibles), "usersettings/add_collectibles",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Stored only in PlayerPrefs, never uploaded. ExtractDownloadUserData also reads it from
    /// PlayerPrefs rather than from the downloaded map, so it is tied to this device.
    /// </summary>
    Dictionary<CollectiblesType, int> m_collectibleCompleted;
    public Dictionary<CollectiblesType, int> CollectibleCompleted
    {
        get
        {
            return m_collectibleCompleted;
        }
        set
        {
            m_collectibleCompleted = value;
            PlayerPrefs.SetString(COLLECTIBLES_COMPLETED_TAG, Json.Serialize(m_collectibleCompleted));
        }
    }

    /// <summary>
    /// Each assignment reports the new count to DeltaDNAManager and runs the first-spin check for
    /// the theme Profile currently has selected. This setter does not upload the count.
    /// </summary>
    int m_slotsSpinCount;
    public int SlotsSpinCount
    {
        get
        {
            return m_slotsSpinCount;
        }
        set
        {
            m_slotsSpinCount = value;
            MonoManager<DeltaDNAManager>.Instance.SpinCount(value);
            FirstSpinSlotThemeTrack((int)Profile.GetTheme());
        }
    }

    /// <summary>
    /// Uploaded under PURCHASE_COUNT_TAG whenever it is assigned and a connection is reported.
    /// </summary>
    int m_purchaseCount;

    public int PurchaseCount
    {
        get
        {
            return m_purchaseCount;
        }
        set
        {
            m_purchaseCount = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(PURCHASE_COUNT_TAG, m_purchaseCount.ToString(), "usersettings/add_purchasecount",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Reports the first spin on each slot theme at most once per device, because the PlayerPrefs
    /// key SlotsFirstSpin plus the theme number is set before reporting. A second call returns at
    /// the HasKey test. The switch translates theme indexes 0 to 17 into the numbers
    /// DeltaDNAManager receives. Any other index still sets the key but reports nothing.
    /// </summary>
    public void FirstSpinSlotThemeTrack(int p_theme)
    {
        string l_strkey = "SlotsFirstSpin" + p_theme;
        if (PlayerPrefs.HasKey(l_strkey)) return;
        PlayerPrefs.SetInt(l_strkey, 1);
        switch (p_theme)
        {
            case 0:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(11);
                }
                break;
            case 1:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(9);
                }
                break;
            case 2:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(4);
                }
                break;
            case 3:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(3);
                }
                break;
            case 4:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(13);
                }
                break;
            case 5:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(5);
                }
                break;
            case 6:
                {

                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(14);
                }
                break;
            case 7:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(6);
                }
                break;
            case 8:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(1);
                }
                break;
            case 9:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(15);

                }
                break;
            case 10:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(2);
                }
                break;
            case 11:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(8);
                }
                break;
            case 12:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(10);
                }
                break;
            case 13:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(7);
                }
                break;

            case 14:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(12);
                }
                break;
            case 15:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(16);
                }
                break;
            case 16:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(17);
                }
                break;
            case 17:
                {
                    MonoManager<DeltaDNAManager>.Instance.FirstSpinTheme(18);
                }
                break;
        }


    }

    /// <summary>
    /// Public field behind PlayerQuest. It must hold a list before SavePlayerData,
    /// GetSavePlayerDataInDictionary, ExtractDownloadUserData (which calls Clear) or
    /// SaveQuestProgress runs, since all of them use it directly. The setter reads Count, so it
    /// also needs a non-null list.
    /// </summary>
    public List<Quest> m_playerQuest;
    public List<Quest> PlayerQuest
    {
        get
        {
            return m_playerQuest;
        }
        set
        {
            m_playerQuest = value;
            Debug.LogError("PLAYER QUEST: " + m_playerQuest.Count);
        }
    }

    /// <summary>
    /// Uploaded as yyyy-MM-dd HH:mm:ss text. SavePlayerData and GetSavePlayerDataInDictionary
    /// instead use the culture-dependent ToString, and ExtractDownloadUserData parses with
    /// DateTime.Parse.
    /// </summary>
    DateTime m_weeklyQuestDate = default(DateTime);
    public DateTime WeeklyQuestDate
    {
        get
        {
            return m_weeklyQuestDate;
        }
        set
        {
            m_weeklyQuestDate = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(WEEKLY_QUEST_DATE, m_weeklyQuestDate.ToString("yyyy-MM-dd HH:mm:ss"), "usersettings/add_userwqd",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Integer lists in this group are uploaded as JSON arrays. ExtractDownloadUserData rebuilds
    /// each one by parsing every element's text as an int.
    /// </summary>
    List<int> m_firstSpinSlots = new List<int>();
    public List<int> FirstSpinSlots
    {
        get
        {
            return m_firstSpinSlots;
        }
        set
        {
            m_firstSpinSlots = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(FIRST_SPIN_SLOTS, Json.Serialize(m_firstSpinSlots), "usersettings/add_firstspinslots",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    List<int> m_mysteryGifts = new List<int>();
    public List<int> MysteryGifts
    {
        get
        {
            return m_mysteryGifts;
        }
        set
        {
            m_mysteryGifts = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(MYSTERY_GIFTS_TAG, Json.Serialize(m_mysteryGifts), "usersettings/add_mysterygifts",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }
    #endregion

    #region Tournament

    /// <summary>
    /// Tournament state is kept in PlayerPrefs, not in the file or the backend. Each list is saved
    /// and loaded by its own Save* and Load* method near the end of the class.
    /// </summary>
    public List<Tournaments> PlayerTournaments = new List<Tournaments>();
    public List<TournamentRanking> PlayerTournamentRanking = new List<TournamentRanking>();
    public List<TournamentJoined> PlayerTournamentJoined = new List<TournamentJoined>();
    public List<TourneyHistory> PlayerTournamentHistory = new List<TourneyHistory>();

    /// <summary>
    /// Stays at 99 until CheckExpiredTournamentsJoined removes a rewarded, expired entry and
    /// records that tournament's theme index here.
    /// </summary>
    public int lastTourneyExpired = 99;

    /// <summary>
    /// Public field that this class only declares. Other code fills it.
    /// </summary>
    public Tournaments CurrentTournament;

    #endregion

    #region Designhome

    /// <summary>
    /// Counts of furniture per type and class. ExtractDownloadUserData restores both enum levels
    /// with Enum.Parse from the JSON object keys.
    /// </summary>
    Dictionary<FurnitureType, Dictionary<FurnitureClass, int>> m_furnitureCount;
    public Dictionary<FurnitureType, Dictionary<FurnitureClass, int>> FurnitureCount
    {
        get
        {
            return m_furnitureCount;
        }
        set
        {
            m_furnitureCount = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(DESIGNHOME_FURNITURE_TAG, Json.Serialize(m_furnitureCount), "usersettings/add_furniturecount",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Ordered list of snapshots, each mapping a furniture class to the type chosen for it. Both
    /// the enum keys and the enum values are written as text.
    /// </summary>
    List<Dictionary<FurnitureClass, FurnitureType>> m_historyFurnitures;
    public List<Dictionary<FurnitureClass, FurnitureType>> HistoryFurnitures
    {
        get
        {
            return m_historyFurnitures;
        }
        set
        {
            m_historyFurnitures = value;
            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(DESIGNHOME_HISTORY_TAG, Json.Serialize(m_historyFurnitures), "usersettings/add_furniturehistory",
                    (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    #endregion

    /// <summary>
    /// Gate between StartGame and ServerTimeCallback. StartGame clears it before requesting the
    /// server time, then waits in a loop until the callback sets it to true.
    /// </summary>
    bool m_doneLoadingTime;
    bool m_expmultiplier;

    #endregion

    #endregion

    #region TAGS

    //Dictionary Region
    const string SECRET_DATA = "c2o9rMBrcaO3UPH=";
    /// <summary>
    /// The tag constants below are the keys shared by the save file, the flat upload dictionary and
    /// ExtractDownloadUserData. Renaming one stops existing saved data under the old key from being
    /// read.
    /// </summary>
    const string PLAYER_DATA_TAG = "player_data";

    const string FACEBOOK_ID_TAG = "facebookID";
    const string PLAYER_NAME_TAG = "player_name";
    const string FACEBOOK_LOGIN_BONUS = "fb_login";
    const string AVATAR_TAG = "avatar";
    const string CURRENT_AVATAR_TAG = "currentAvatar";
    const string PLAYER_AVATARS_TAG = "pavatar";
    /// <summary>
    /// Equal to the literal "lastLogin" that the LastLoginDate setter uploads, so both the upload
    /// and the download use the same key.
    /// </summary>
    const string LAST_LOGIN_TAG = "lastLogin";
    const string CLASSIC_SLOT1_TAG = "classicSlot1ExpirationDate";
    const string CLASSIC_SLOT2_TAG = "classicSlot2ExpirationDate";
    const string EXPIRED_XPBOOSTER_TAG = "expExpirationDate";
    const string EXPIRED_DROPBOOSTER_TAG = "dropExpirationDate";
    const string EXPIRED_DIAMONDBOOSTER_TAG = "diamondExpirationDate";

    const string DAILY_LOGIN_TAG = "dailyLogin";
    const string LOGIN_DAYS_TAG = "logindays";
    const string FREE_SPIN_TAG = "freeSpinTimer";
    const string CUMULATIVE_PROGRESS_TAG = "cumulative_progress";
    const string CUMULATIVE_REWARD_TAG = "cumulative_reward";

    const string FREE_COINS_TAG = "freeCoinsTimer";
    /// <summary>
    /// Same text as the key the FreeCoinLobbyClaimed setter uploads.
    /// </summary>
    const string FREE_COINS_LOBBY_TAG = "freeCoin";

    const string PLAYER_STATS_TAG = "player_stats";
    const string COIN_TAG = "coins";
    const string DIAMOND_TAG = "diamond";
    const string EXPERIENCE_TAG = "exp";
    const string FAVORITES_TAG = "favorites";
    const string UNLOCK_TAG = "unlock";
    const string LEVEL_TAG = "playerLevel";
    const string TOTAL_GAME_PLAYED_TAG = "total_game_played";
    const string TOTAL_WINS_TAG = "total_wins";
    const string TOTAL_AMOUNT_WON = "total_amount_won";
    const string BIGGEST_WIN_TAG = "biggest_win";
    const string BIGGEST_COINS_TAG = "biggest_coins";
    const string VIP_LEVEL_TAG = "player_vip_level";
    const string VIP_EXPERIENCE_TAG = "player_vip_experience";

    const string DATA_VERSION_TAG = "data_version";
    const string DATA_VERSION_VALUE_TAG = "data_version_value";
    const string DATA_CYCLE_TAG = "dataCycle";

    const string SETTINGS_TAG = "settings";
    const string MUSIC_TAG = "music";
    const string SFX_TAG = "sfx";
    const string NOTIFICATION_TAG = "notification";
    /// <summary>
    /// Inner keys of every GamePref record. GamePrefDataToString writes them and SetGamePref reads
    /// them.
    /// </summary>
    const string GAME_PLAYED_TAG = "game_played";
    const string GAMES_WON_TAG = "games_won";
    const string GAME_BET_TAG = "game_bet";

    /// <summary>
    /// Section names under which SavePlayerData groups the per-table records in the file.
    /// </summary>
    const string BLACKJACK_GAME_TAG = "BlackJack";
    const string ROULETTE_GAME_TAG = "Roulette";
    const string BACCARAT_GAME_TAG = "Baccarat";
    const string VIDEOPOKER_GAME_TAG = "VideoPoker";
    const string SLOTS_GAME_TAG = "Slots";

    /// <summary>
    /// Each of these equals the name given to the matching GamePref field. It serves both as the
    /// upload key for that record and as the outer key inside the record's JSON.
    /// </summary>
    const string BLACKJACK_PARIS_TAG = "BlackJackParis";
    const string BLACKJACK_SINGAPORE_TAG = "BlackJackSingapore";
    const string BLACKJACK_SYDNEY_TAG = "BlackJackSydney";
    const string BLACKJACK_LONDON_TAG = "BlackJackLondon";
    const string BLACKJACK_MACAU_TAG = "BlackJackMacau";
    const string BLACKJACK_LASVEGAS_TAG = "BlackJackLasVegas";

    const string ROULETTE_PARIS_TAG = "RouletteParis";
    const string ROULETTE_SINGAPORE_TAG = "RouletteSingapore";
    const string ROULETTE_SYDNEY_TAG = "RouletteSydney";
    const string ROULETTE_LONDON_TAG = "RouletteLondon";
    const string ROULETTE_MACAU_TAG = "RouletteMacau";
    const string ROULETTE_LASVEGAS_TAG = "RouletteLasVegas";

    const string BACCARAT_PARIS_TAG = "BaccaratParis";
    const string BACCARAT_SINGAPORE_TAG = "BaccaratSingapore";
    const string BACCARAT_SYDNEY_TAG = "BaccaratSydney";
    const string BACCARAT_LONDON_TAG = "BaccaratLondon";
    const string BACCARAT_MACAU_TAG = "BaccaratMacau";
    const string BACCARAT_LASVEGAS_TAG = "BaccaratLasVegas";

    const string VIDEOPOKER_JACKSORBETTER_TAG = "VideoPokerJacksOrBetter";
    const string VIDEOPOKER_DUECESWILD_TAG = "VideoPokerDeucesWild";
    const string VIDEOPOKER_TRIPLEDOUBLE_TAG = "VideoPokerTripleDouble";

    const string SLOTS_WITCHFOREST_TAG = "SlotsWitchForest";
    const string SLOTS_WILDWEST_TAG = "SlotsWildWest";
    const string SLOTS_BEACHPARTY_TAG = "SlotsBeachParty";
    const string SLOTS_TREASURESEGYPT_TAG = "SlotsTreasuresEgypt";
    const string SLOTS_KNIGHTSAGA_TAG = "SlotsKnightSaga";
    const string SLOTS_PIRATEQUEST_TAG = "SlotsPirateQuest";
    const string SLOTS_JEWELRUSH_TAG = "SlotsJewelRush";
    const string SLOTS_POCKETHEROES_TAG = "SlotsPocketHeroes";
    const string SLOTS_SUSHIROLL_TAG = "SlotsSushiRoll";
    const string SLOTS_SUGARLAND_TAG = "SlotsSugarLand";

    //Timer
    const string COINS_LAST_CLAIMED = "CoinsLastClaimed";
    const string CHEST_LAST_CLAIMED = "ChestLastClaimed";
    const string SHOP_TIER = "shoptier";
    /// <summary>
    /// This key's text differs from the literal "burnOutTier" used in FbLoginUpload.
    /// ExtractDownloadUserData reads only this one.
    /// </summary>
    const string BURN_OUT_TIER = "BurnOutTier";
    const string AUTO_DAUB = "autodaub";
    const string TUTORIAL_DONE_TAG = "tutorial";
    const string DAYS_LOGIN_TAG = "daysLogin";
    const string ONE_TIME_IAP_BOUGHT = "oneTimeIAP";

    const string ONE_TIME_OFFER_BOUGHT = "oneTimeOfferBought";

    const string MANSION_MATERIALS_TAG = "mansionMaterials";
    const string MANSION_LEVELS_TAG = "mansionLevels";
    const string MANSION_COLLECTED_TAG = "mansionCollected";

    const string COLLECTIBLES_TAG = "collectibles";
    const string COLLECTIBLES_COMPLETED_TAG = "collectibleCollected";
    const string SLOTS_SPIN_COUNT_TAG = "slotsSpinCount";
    const string PURCHASE_COUNT_TAG = "purchaseCount";

    const string QUESTS = "quest";
    const string DAILY_QUEST_BONUS = "dqbonus";
    const string WEEKLY_QUEST_BONUS = "wqbonus";
    const string MANSION_QUEST_BONUS = "mansionQuestBonus";
    const string WEEKLY_QUEST_DATE = "weeklyQuestDate";


    const string FIRST_SPIN_SLOTS = "firstSpinSlots";
    const string MYSTERY_GIFTS_TAG = "mysteryGifts";

    //Designhome
    const string DESIGNHOME_FURNITURE_TAG = "furnitureCount";
    const string DESIGNHOME_HISTORY_TAG = "furnitureHistory";

    #endregion

    #region GET PLAYER DATA

    /// <summary>
    /// Only stores the persistent data path. The path is fixed at this point, and both file paths
    /// are built from it.
    /// </summary>
    protected override void Awake()
    {
        SAVE_PATH = Application.persistentDataPath;
    }

    #region LoadPlayerData

    public void LoadPlayerData()
    {
        Debug.LogError("LoadPlayerData");
        DUtil.Log("LOAD PLAYER DATA");
        // The same path that SavePlayerData writes to.
        string l_strPlayerDataPath = SAVE_PATH + SAVE_PLAYER_DATA;

        if (!File.Exists(l_strPlayerDataPath))
        {
            DUtil.Log("NO PLAYER DATA");
            ResetPlayerData();
            return;
        }

        ResetPlayerData();
    }
    #endregion

    #region SetGamePref

    /// <summary>
    /// Converts each value to text and then parses it, so it accepts both the quoted numbers
    /// GamePrefDataToString writes and bare numbers. The struct is passed by ref so the caller's
    /// field receives the three counts.
    /// </summary>
    public void SetGamePref(ref PlayerDataManager.GamePref p_gamePref, JsonData p_jsonData)
    {
        p_gamePref.gamePlayed = int.Parse(p_jsonData[GAME_PLAYED_TAG].ToString());
        p_gamePref.gameBet = int.Parse(p_jsonData[GAME_BET_TAG].ToString());
        p_gamePref.gameAmountWon = ulong.Parse(p_jsonData[GAMES_WON_TAG].ToString());
    }
    #endregion

    #region CheckValidHash
    /// <summary>
    /// If True, it has the same hash in file.
    /// If False, it does not match the hash in file. Do not Load the file.
    /// </summary>
    /// <param name="p_strData"> player data.</param>
    public bool CheckValidHash(string p_strData, string p_key)
    {
        // Returns true only when the string stored in PlayerPrefs under p_key is exactly equal to
        // p_strData. SavePlayerData stores the SHA-256 of the Base64 form of the file text under
        // SECRET_DATA, so a check against that key needs that digest, not the raw text.
        bool l_bIsValid = false;

        string l_strHashInPlayerPref = PlayerPrefs.GetString(p_key);

        if (l_strHashInPlayerPref.Equals(p_strData))
        {
            l_bIsValid = true;
        }

        return l_bIsValid;
    }
    #endregion

    #endregion

    #region CREATE NEW PLAYER DATA

    #region SavePlayerData

    /// <summary>
    /// Writes the whole profile to the save file as one JSON object with the sections player_data,
    /// player_stats, settings, data_version, the four table-game groups and Slots. By default it
    /// first advances the data version, so the file carries the new number. The text is built with
    /// string concatenation, not a serializer, so every separator and brace below is part of the
    /// format.
    /// </summary>
    public void SavePlayerData(bool p_willUpdateDataVersion = true)
    {
        Debug.LogError("====SavePlayerData: "+m_autoDaub);
        // Pass false to write the file without advancing the version or uploading the version and
        // cycle values.
        if (p_willUpdateDataVersion)
        {
            updateDataVersion();
        }

        // The cached JSON is cleared while the new text is being built and set again only after
        // the full object is finished.
        m_dataInJson = null;
        m_bIsPlayerDataDirty = false;

        DUtil.Log("CREATE PLAYER DATA");
        string l_strData = "{";

        string l_playerData = string.Empty;

        // Each entry in this block is written as "key":"value". Dates use yyyy-MM-dd HH:mm:ss so
        // DateTime.Parse can read them back.
        l_playerData += "\"" + PLAYER_DATA_TAG + "\":" + "{";
        l_playerData += "\"" + FACEBOOK_ID_TAG + "\":" + "\"" + m_strFacebookID + "\"" + ",";
        l_playerData += "\"" + PLAYER_NAME_TAG + "\":" + "\"" + m_strPlayerName + "\"" + ",";
        l_playerData += "\"" + FACEBOOK_LOGIN_BONUS + "\":" + "\"" + m_bDidFBLoginBonusClaim + "\"" + ",";
        l_playerData += "\"" + AVATAR_TAG + "\":" + "\"" + m_avatar + "\"" + ",";
        l_playerData += "\"" + CURRENT_AVATAR_TAG + "\":" + "\"" + m_currentAvatar + "\"" + ",";
        l_playerData += "\"" + PLAYER_AVATARS_TAG + "\":" + "\'" + Json.Serialize(PlayerAvatars) + "\'" + ",";
        l_playerData += "\"" + LAST_LOGIN_TAG + "\":" + "\"" + m_lastLoginDate.ToString("yyyy-MM-dd HH:mm:ss") + "\"" + ",";
        l_playerData += "\"" + DAILY_LOGIN_TAG + "\":" + "\"" + m_dailyLogin + "\"" + ",";
        l_playerData += "\"" + LOGIN_DAYS_TAG + "\":" + "\"" + m_loginDays + "\"" + ",";

        l_playerData += "\"" + SHOP_TIER + "\":" + "\"" + m_shopTier + "\"" + ",";
        l_playerData += "\"" + BURN_OUT_TIER + "\":" + "\"" + m_burnOutTier + "\"" + ",";
        l_playerData += "\"" + FREE_SPIN_TAG + "\":" + "\"" + m_freeSpinClaimed.ToString("yyyy-MM-dd HH:mm:ss") + "\"" + ",";
        l_playerData += "\"" + CUMULATIVE_PROGRESS_TAG + "\":" + "\'" + Json.Serialize(m_cumulativeProgress) + "\'" + ",";
        l_playerData += "\"" + CUMULATIVE_REWARD_TAG + "\":" + "\'" + Json.Serialize(m_cumulativeReward) + "\'" + ",";
        l_playerData += "\"" + TUTORIAL_DONE_TAG + "\":" + "\'" + m_tutorialDone.ToString() + "\'" + ",";
        l_playerData += "\"" + ONE_TIME_IAP_BOUGHT + "\":" + "\'" + oneTimeIAPBought.ToString() + "\'" + ",";
        l_playerData += "\"" + ONE_TIME_OFFER_BOUGHT + "\":" + "\'" + oneTimeOfferBought.ToString() + "\'" + ",";
        l_playerData += "\"" + FREE_COINS_TAG + "\":" + "\"" + m_freeCoinsClaimed.ToString("yyyy-MM-dd HH:mm:ss") + "\"" + ",";
        l_playerData += "\"" + FREE_COINS_LOBBY_TAG + "\":" + "\"" + m_freeCoinLobbyClaimed.ToString("yyyy-MM-dd HH:mm:ss") + "\"" + ",";
        l_playerData += "\"" + COLLECTIBLES_TAG + "\":" + "\'" + Json.Serialize(m_collectibles) + "\'" + ",";
        l_playerData += "\"" + COLLECTIBLES_COMPLETED_TAG + "\":" + "\'" + Json.Serialize(m_collectibleCompleted) + "\'" + ",";
        l_playerData += "\"" + SLOTS_SPIN_COUNT_TAG + "\":" + "\"" + m_slotsSpinCount + "\"" + ",";
        l_playerData += "\"" + PURCHASE_COUNT_TAG + "\":" + "\"" + m_purchaseCount + "\"" + ",";
        l_playerData += "\"" + DAILY_QUEST_BONUS + "\":" + "\"" + dailyQuestBonusClaim.ToString() + "\"" + ",";
        l_playerData += "\"" + WEEKLY_QUEST_BONUS + "\":" + "\"" + weeklyQuestBonusClaim.ToString() + "\"" + ",";
        l_playerData += "\"" + WEEKLY_QUEST_DATE + "\":" + "\"" + WeeklyQuestDate.ToString() + "\"" + ",";
        // Each quest is first turned into its own JSON text with JsonUtility, and the list of
        // those texts is then serialised. Reading it back therefore needs two steps:
        // Json.Deserialize for the list, then JsonUtility.FromJson for each element.
        List<string> qstTemp = new List<string>();
        for (int i = 0; i < m_playerQuest.Count; i++)
        {
            qstTemp.Add(JsonUtility.ToJson(m_playerQuest[i]));
        }
        l_playerData += "\"" + QUESTS + "\":" + "\"" + Json.Serialize(qstTemp) + "\"" + ",";
        l_playerData += "\"" + FIRST_SPIN_SLOTS + "\":" + "\"" + Json.Serialize(m_firstSpinSlots) + "\"" + ",";
        l_playerData += "\"" + MYSTERY_GIFTS_TAG + "\":" + "\"" + Json.Serialize(m_mysteryGifts) + "\"" + ",";
        //Designhome
        l_playerData += "\"" + DESIGNHOME_FURNITURE_TAG + "\":" + "\"" + Json.Serialize(m_furnitureCount) + "\"" + ",";
        // The last entry of the section has no trailing comma, and the closing brace follows.
        l_playerData += "\"" + DESIGNHOME_HISTORY_TAG + "\":" + "\"" + Json.Serialize(m_historyFurnitures) + "\"";

        l_playerData += "}"; // END OF PLAYER_DATA

        l_strData += l_playerData;

        // Each later section starts with its own comma, because the previous section ends at its
        // closing brace.
        string l_playerStats = ",";

        l_playerStats += "\"" + PLAYER_STATS_TAG + "\":" + "{";
        // Stats values are written as quoted text, for example "coins":"10000000".
        l_playerStats += "\"" + LEVEL_TAG + "\":" + "\"" + m_level + "\"" + ",";
        l_playerStats += "\"" + COIN_TAG + "\":" + "\"" + m_fCoins + "\"" + ",";
        l_playerStats += "\"" + DIAMOND_TAG + "\":" + "\"" + m_diamonds + "\"" + ",";
        l_playerStats += "\"" + FAVORITES_TAG + "\":" + "\"" + Json.Serialize(m_favorites) + "\"" + ",";
        l_playerStats += "\"" + UNLOCK_TAG + "\":" + "\"" + Json.Serialize(m_unlockedMachine) + "\"" + ",";
        l_playerStats += "\"" + EXPERIENCE_TAG + "\":" + "\"" + m_fExperience + "\"" + ",";
        l_playerStats += "\"" + TOTAL_GAME_PLAYED_TAG + "\":" + "\"" + m_totalGamesPlayed + "\"" + ",";
        l_playerStats += "\"" + TOTAL_WINS_TAG + "\":" + "\"" + m_totalWins + "\"" + ",";
        l_playerStats += "\"" + TOTAL_AMOUNT_WON + "\":" + "\"" + m_totalAmountWon + "\"" + ",";
        l_playerStats += "\"" + BIGGEST_WIN_TAG + "\":" + "\"" + m_totalBiggestWin + "\"" + ",";
        l_playerStats += "\"" + BIGGEST_COINS_TAG + "\":" + "\"" + m_biggestCoins + "\"" + ",";
        l_playerStats += "\"" + VIP_LEVEL_TAG + "\":" + "\"" + m_iVipLevel + "\"" + ",";
        l_playerStats += "\"" + VIP_EXPERIENCE_TAG + "\":" + "\"" + m_fVipExp + "\"";
        l_playerStats += "}"; // END OF PLAYER_STATS

        l_strData += l_playerStats;

        string l_settings = ",";

        l_settings += "\"" + SETTINGS_TAG + "\":" + "{";
        l_settings += "\"" + NOTIFICATION_TAG + "\":" + "\"" + m_bIsNotificationEnable + "\"" + ",";
        l_settings += "\"" + MUSIC_TAG + "\":" + "\"" + m_bIsMusicEnable + "\"" + ",";
        l_settings += "\"" + SFX_TAG + "\":" + "\"" + m_bIsSFXEnable + "\"";
        l_settings += "}"; // END OF SETTINGS

        l_strData += l_settings;

        string l_dataVersion = ",";

        l_dataVersion += "\"" + DATA_VERSION_TAG + "\":" + "{";
        l_dataVersion += "\"" + DATA_VERSION_VALUE_TAG + "\":" + "\"" + m_iDataVersion + "\"" + ",";
        l_dataVersion += "\"" + DATA_CYCLE_TAG + "\":" + "\"" + m_bDidCycle + "\"";
        l_dataVersion += "}"; // END OF DATA VERSION
        l_strData += l_dataVersion;

        // **** GAME DATA ****
        Dictionary<string, Dictionary<string, object>> l_games = new Dictionary<string, Dictionary<string, object>>();

        Dictionary<string, object> l_blackJackParis = new Dictionary<string, object>();
        l_blackJackParis.Add(GAME_PLAYED_TAG, m_blackJackParis.gamePlayed);
        l_blackJackParis.Add(GAMES_WON_TAG, m_blackJackParis.gameAmountWon);
        l_blackJackParis.Add(GAME_BET_TAG, m_blackJackParis.gameBet);
        l_games.Add(BLACKJACK_PARIS_TAG, l_blackJackParis);

        Dictionary<string, object> l_blackJackSingapore = new Dictionary<string, object>();
        l_blackJackSingapore.Add(GAME_PLAYED_TAG, m_blackJackSingapore.gamePlayed);
        l_blackJackSingapore.Add(GAMES_WON_TAG, m_blackJackSingapore.gameAmountWon);
        l_blackJackSingapore.Add(GAME_BET_TAG, m_blackJackSingapore.gameBet);
        l_games.Add(BLACKJACK_SINGAPORE_TAG, l_blackJackSingapore);

        Dictionary<string, object> l_blackJackSydney = new Dictionary<string, object>();
        l_blackJackSydney.Add(GAME_PLAYED_TAG, m_blackJackSydney.gamePlayed);
        l_blackJackSydney.Add(GAMES_WON_TAG, m_blackJackSydney.gameAmountWon);
        l_blackJackSydney.Add(GAME_BET_TAG, m_blackJackSydney.gameBet);
        l_games.Add(BLACKJACK_SYDNEY_TAG, l_blackJackSydney);

        Dictionary<string, object> l_blackJackLondon = new Dictionary<string, object>();
        l_blackJackLondon.Add(GAME_PLAYED_TAG, m_blackJackLondon.gamePlayed);
        l_blackJackLondon.Add(GAMES_WON_TAG, m_blackJackLondon.gameAmountWon);
        l_blackJackLondon.Add(GAME_BET_TAG, m_blackJackLondon.gameBet);
        l_games.Add(BLACKJACK_LONDON_TAG, l_blackJackLondon);

        Dictionary<string, object> l_blackJackMacau = new Dictionary<string, object>();
        l_blackJackMacau.Add(GAME_PLAYED_TAG, m_blackJackMacau.gamePlayed);
        l_blackJackMacau.Add(GAMES_WON_TAG, m_blackJackMacau.gameAmountWon);
        l_blackJackMacau.Add(GAME_BET_TAG, m_blackJackMacau.gameBet);
        l_games.Add(BLACKJACK_MACAU_TAG, l_blackJackMacau);

        Dictionary<string, object> l_blackJackLasVegas = new Dictionary<string, object>();
        l_blackJackLasVegas.Add(GAME_PLAYED_TAG, m_blackJackLasVegas.gamePlayed);
        l_blackJackLasVegas.Add(GAMES_WON_TAG, m_blackJackLasVegas.gameAmountWon);
        l_blackJackLasVegas.Add(GAME_BET_TAG, m_blackJackLasVegas.gameBet);
        l_games.Add(BLACKJACK_LASVEGAS_TAG, l_blackJackLasVegas);

        // The section is added as "BlackJack": followed by the serialised map of six city records.
        l_strData += ",\"" + BLACKJACK_GAME_TAG + "\":" + Json.Serialize(l_games);

        // BlackJack
        Dictionary<string, Dictionary<string, object>> l_rouletteGames = new Dictionary<string, Dictionary<string, object>>();

        Dictionary<string, object> l_rouletteParis = new Dictionary<string, object>();
        l_rouletteParis.Add(GAME_PLAYED_TAG, m_rouletteParis.gamePlayed);
        l_rouletteParis.Add(GAMES_WON_TAG, m_rouletteParis.gameAmountWon);
        l_rouletteParis.Add(GAME_BET_TAG, m_rouletteParis.gameBet);
        l_rouletteGames.Add(ROULETTE_PARIS_TAG, l_rouletteParis);

        Dictionary<string, object> l_rouletteSingapore = new Dictionary<string, object>();
        l_rouletteSingapore.Add(GAME_PLAYED_TAG, m_rouletteSingapore.gamePlayed);
        l_rouletteSingapore.Add(GAMES_WON_TAG, m_rouletteSingapore.gameAmountWon);
        l_rouletteSingapore.Add(GAME_BET_TAG, m_rouletteSingapore.gameBet);
        l_rouletteGames.Add(ROULETTE_SINGAPORE_TAG, l_rouletteSingapore);

        Dictionary<string, object> l_rouletteSydney = new Dictionary<string, object>();
        l_rouletteSydney.Add(GAME_PLAYED_TAG, m_rouletteSydney.gamePlayed);
        l_rouletteSydney.Add(GAMES_WON_TAG, m_rouletteSydney.gameAmountWon);
        l_rouletteSydney.Add(GAME_BET_TAG, m_rouletteSydney.gameBet);
        l_rouletteGames.Add(ROULETTE_SYDNEY_TAG, l_rouletteSydney);

        Dictionary<string, object> l_rouletteLondon = new Dictionary<string, object>();
        l_rouletteLondon.Add(GAME_PLAYED_TAG, m_rouletteLondon.gamePlayed);
        l_rouletteLondon.Add(GAMES_WON_TAG, m_rouletteLondon.gameAmountWon);
        l_rouletteLondon.Add(GAME_BET_TAG, m_rouletteLondon.gameBet);
        l_rouletteGames.Add(ROULETTE_LONDON_TAG, l_rouletteLondon);

        Dictionary<string, object> l_rouletteMacau = new Dictionary<string, object>();
        l_rouletteMacau.Add(GAME_PLAYED_TAG, m_rouletteMacau.gamePlayed);
        l_rouletteMacau.Add(GAMES_WON_TAG, m_rouletteMacau.gameAmountWon);
        l_rouletteMacau.Add(GAME_BET_TAG, m_rouletteMacau.gameBet);
        l_rouletteGames.Add(ROULETTE_MACAU_TAG, l_rouletteMacau);

        Dictionary<string, object> l_rouletteLasVegas = new Dictionary<string, object>();
        l_rouletteLasVegas.Add(GAME_PLAYED_TAG, m_rouletteLasVegas.gamePlayed);
        l_rouletteLasVegas.Add(GAMES_WON_TAG, m_rouletteLasVegas.gameAmountWon);
        l_rouletteLasVegas.Add(GAME_BET_TAG, m_rouletteLasVegas.gameBet);
        l_rouletteGames.Add(ROULETTE_LASVEGAS_TAG, l_rouletteLasVegas);

        // The six roulette records are added under ROULETTE_GAME_TAG using the same
        // nested-dictionary shape.
        l_strData += ",\"" + ROULETTE_GAME_TAG + "\":" + Json.Serialize(l_rouletteGames);
        // Roulette

        Dictionary<string, Dictionary<string, object>> l_baccaratGames = new Dictionary<string, Dictionary<string, object>>();

        Dictionary<string, object> l_baccaratParis = new Dictionary<string, object>();
        l_baccaratParis.Add(GAME_PLAYED_TAG, m_baccaratParis.gamePlayed);
        l_baccaratParis.Add(GAMES_WON_TAG, m_baccaratParis.gameAmountWon);
        l_baccaratParis.Add(GAME_BET_TAG, m_baccaratParis.gameBet);
        l_baccaratGames.Add(BACCARAT_PARIS_TAG, l_baccaratParis);

        Dictionary<string, object> l_baccaratSingapore = new Dictionary<string, object>();
        l_baccaratSingapore.Add(GAME_PLAYED_TAG, m_baccaratSingapore.gamePlayed);
        l_baccaratSingapore.Add(GAMES_WON_TAG, m_baccaratSingapore.gameAmountWon);
        l_baccaratSingapore.Add(GAME_BET_TAG, m_baccaratSingapore.gameBet);
        l_baccaratGames.Add(BACCARAT_SINGAPORE_TAG, l_baccaratSingapore);

        Dictionary<string, object> l_baccaratSydney = new Dictionary<string, object>();
        l_baccaratSydney.Add(GAME_PLAYED_TAG, m_baccaratSydney.gamePlayed);
        l_baccaratSydney.Add(GAMES_WON_TAG, m_baccaratSydney.gameAmountWon);
        l_baccaratSydney.Add(GAME_BET_TAG, m_baccaratSydney.gameBet);
        l_baccaratGames.Add(BACCARAT_SYDNEY_TAG, l_baccaratSydney);

        Dictionary<string, object> l_baccaratLondon = new Dictionary<string, object>();
        l_baccaratLondon.Add(GAME_PLAYED_TAG, m_baccaratLondon.gamePlayed);
        l_baccaratLondon.Add(GAMES_WON_TAG, m_baccaratLondon.gameAmountWon);
        l_baccaratLondon.Add(GAME_BET_TAG, m_baccaratLondon.gameBet);
        l_baccaratGames.Add(BACCARAT_LONDON_TAG, l_baccaratLondon);

        Dictionary<string, object> l_baccaratMacau = new Dictionary<string, object>();
        l_baccaratMacau.Add(GAME_PLAYED_TAG, m_baccaratMacau.gamePlayed);
        l_baccaratMacau.Add(GAMES_WON_TAG, m_baccaratMacau.gameAmountWon);
        l_baccaratMacau.Add(GAME_BET_TAG, m_baccaratMacau.gameBet);
        l_baccaratGames.Add(BACCARAT_MACAU_TAG, l_baccaratMacau);

        Dictionary<string, object> l_baccaratLasVegas = new Dictionary<string, object>();
        l_baccaratLasVegas.Add(GAME_PLAYED_TAG, m_baccaratLasVegas.gamePlayed);
        l_baccaratLasVegas.Add(GAMES_WON_TAG, m_baccaratLasVegas.gameAmountWon);
        l_baccaratLasVegas.Add(GAME_BET_TAG, m_baccaratLasVegas.gameBet);
        l_baccaratGames.Add(BACCARAT_LASVEGAS_TAG, l_baccaratLasVegas);

        // The baccarat cities follow the same layout as the blackjack and roulette sections.
        l_strData += ",\"" + BACCARAT_GAME_TAG + "\":" + Json.Serialize(l_baccaratGames);
        // Baccarat

        Dictionary<string, Dictionary<string, object>> l_videoPokerGames = new Dictionary<string, Dictionary<string, object>>();

        Dictionary<string, object> l_videoPokerJacksOrBetter = new Dictionary<string, object>();
        l_videoPokerJacksOrBetter.Add(GAME_PLAYED_TAG, m_videoPokerJackOrBetter.gamePlayed);
        l_videoPokerJacksOrBetter.Add(GAMES_WON_TAG, m_videoPokerJackOrBetter.gameAmountWon);
        l_videoPokerJacksOrBetter.Add(GAME_BET_TAG, m_videoPokerJackOrBetter.gameBet);
        l_videoPokerGames.Add(VIDEOPOKER_JACKSORBETTER_TAG, l_videoPokerJacksOrBetter);

        Dictionary<string, object> l_videoPokerDeucesWild = new Dictionary<string, object>();
        l_videoPokerDeucesWild.Add(GAME_PLAYED_TAG, m_videoPokerDuecesWild.gamePlayed);
        l_videoPokerDeucesWild.Add(GAMES_WON_TAG, m_videoPokerDuecesWild.gameAmountWon);
        l_videoPokerDeucesWild.Add(GAME_BET_TAG, m_videoPokerDuecesWild.gameBet);
        l_videoPokerGames.Add(VIDEOPOKER_DUECESWILD_TAG, l_videoPokerDeucesWild);

        Dictionary<string, object> l_videoPokerTripleDouble = new Dictionary<string, object>();
        l_videoPokerTripleDouble.Add(GAME_PLAYED_TAG, m_videoPokerTripleDouble.gamePlayed);
        l_videoPokerTripleDouble.Add(GAMES_WON_TAG, m_videoPokerTripleDouble.gameAmountWon);
        l_videoPokerTripleDouble.Add(GAME_BET_TAG, m_videoPokerTripleDouble.gameBet);
        l_videoPokerGames.Add(VIDEOPOKER_TRIPLEDOUBLE_TAG, l_videoPokerTripleDouble);

        // The video poker section has three records, one per VideoPokerType handled by the
        // statistics code.
        l_strData += ",\"" + VIDEOPOKER_GAME_TAG + "\":" + Json.Serialize(l_videoPokerGames);
        // VideoPoker

        string l_slotsGame = ",";
        // The Slots section is assembled as text. Each record ends with a comma except the last,
        // SugarLand.
        l_slotsGame += "\"" + SLOTS_GAME_TAG + "\":" + "{";

        string l_slotsWitchForest = "\"" + SLOTS_WITCHFOREST_TAG + "\":" + "{";
        l_slotsWitchForest += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + m_slotsWitchForest.gamePlayed + "\"" + ",";
        l_slotsWitchForest += "\"" + GAMES_WON_TAG + "\":" + "\"" + m_slotsWitchForest.gameAmountWon + "\"" + ",";
        l_slotsWitchForest += "\"" + GAME_BET_TAG + "\":" + "\"" + m_slotsWitchForest.gameBet + "\"";
        l_slotsWitchForest += "}" + ",";

        string l_slotsWildWest = "\"" + SLOTS_WILDWEST_TAG + "\":" + "{";
        l_slotsWildWest += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + m_slotsWildWest.gamePlayed + "\"" + ",";
        l_slotsWildWest += "\"" + GAMES_WON_TAG + "\":" + "\"" + m_slotsWildWest.gameAmountWon + "\"" + ",";
        l_slotsWildWest += "\"" + GAME_BET_TAG + "\":" + "\"" + m_slotsWildWest.gameBet + "\"";
        l_slotsWildWest += "}" + ",";

        string l_slotsBeachParty = "\"" + SLOTS_BEACHPARTY_TAG + "\":" + "{";
        l_slotsBeachParty += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + m_slotsBeachParty.gamePlayed + "\"" + ",";
        l_slotsBeachParty += "\"" + GAMES_WON_TAG + "\":" + "\"" + m_slotsBeachParty.gameAmountWon + "\"" + ",";
        l_slotsBeachParty += "\"" + GAME_BET_TAG + "\":" + "\"" + m_slotsBeachParty.gameBet + "\"";
        l_slotsBeachParty += "}" + ",";

        string l_slotsTreasuresEgypt = "\"" + SLOTS_TREASURESEGYPT_TAG + "\":" + "{";
        l_slotsTreasuresEgypt += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + m_slotsTreasuresEgypt.gamePlayed + "\"" + ",";
        l_slotsTreasuresEgypt += "\"" + GAMES_WON_TAG + "\":" + "\"" + m_slotsTreasuresEgypt.gameAmountWon + "\"" + ",";
        l_slotsTreasuresEgypt += "\"" + GAME_BET_TAG + "\":" + "\"" + m_slotsTreasuresEgypt.gameBet + "\"";
        l_slotsTreasuresEgypt += "}" + ",";

        string l_slotsKnightSaga = "\"" + SLOTS_KNIGHTSAGA_TAG + "\":" + "{";
        l_slotsKnightSaga += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + m_slotsKnightSaga.gamePlayed + "\"" + ",";
        l_slotsKnightSaga += "\"" + GAMES_WON_TAG + "\":" + "\"" + m_slotsKnightSaga.gameAmountWon + "\"" + ",";
        l_slotsKnightSaga += "\"" + GAME_BET_TAG + "\":" + "\"" + m_slotsKnightSaga.gameBet + "\"";
        l_slotsKnightSaga += "}" + ",";

        string l_slotsPirateQuest = "\"" + SLOTS_PIRATEQUEST_TAG + "\":" + "{";
        l_slotsPirateQuest += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + m_slotsPirateQuest.gamePlayed + "\"" + ",";
        l_slotsPirateQuest += "\"" + GAMES_WON_TAG + "\":" + "\"" + m_slotsPirateQuest.gameAmountWon + "\"" + ",";
        l_slotsPirateQuest += "\"" + GAME_BET_TAG + "\":" + "\"" + m_slotsPirateQuest.gameBet + "\"";
        l_slotsPirateQuest += "}" + ",";

        string l_slotsJewelRush = "\"" + SLOTS_JEWELRUSH_TAG + "\":" + "{";
        l_slotsJewelRush += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + m_slotsJewelRush.gamePlayed + "\"" + ",";
        l_slotsJewelRush += "\"" + GAMES_WON_TAG + "\":" + "\"" + m_slotsJewelRush.gameAmountWon + "\"" + ",";
        l_slotsJewelRush += "\"" + GAME_BET_TAG + "\":" + "\"" + m_slotsJewelRush.gameBet + "\"";
        l_slotsJewelRush += "}" + ",";

        string l_slotsPocketHereos = "\"" + SLOTS_POCKETHEROES_TAG + "\":" + "{";
        l_slotsPocketHereos += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + m_slotsPocketHeroes.gamePlayed + "\"" + ",";
        l_slotsPocketHereos += "\"" + GAMES_WON_TAG + "\":" + "\"" + m_slotsPocketHeroes.gameAmountWon + "\"" + ",";
        l_slotsPocketHereos += "\"" + GAME_BET_TAG + "\":" + "\"" + m_slotsPocketHeroes.gameBet + "\"";
        l_slotsPocketHereos += "}" + ",";

        string l_slotsSushiRoll = "\"" + SLOTS_SUSHIROLL_TAG + "\":" + "{";
        l_slotsSushiRoll += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + m_slotsSushiRoll.gamePlayed + "\"" + ",";
        l_slotsSushiRoll += "\"" + GAMES_WON_TAG + "\":" + "\"" + m_slotsSushiRoll.gameAmountWon + "\"" + ",";
        l_slotsSushiRoll += "\"" + GAME_BET_TAG + "\":" + "\"" + m_slotsSushiRoll.gameBet + "\"";
        l_slotsSushiRoll += "}" + ",";

        string l_slotsSugarLand = "\"" + SLOTS_SUGARLAND_TAG + "\":" + "{";
        l_slotsSugarLand += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + m_slotsSugarLand.gamePlayed + "\"" + ",";
        l_slotsSugarLand += "\"" + GAMES_WON_TAG + "\":" + "\"" + m_slotsSugarLand.gameAmountWon + "\"" + ",";
        l_slotsSugarLand += "\"" + GAME_BET_TAG + "\":" + "\"" + m_slotsSugarLand.gameBet + "\"";
        l_slotsSugarLand += "}";

        // Joins the ten slot records in a fixed order. Adding a machine means adding a record
        // here, with a comma on every record except the final one.
        l_slotsGame += l_slotsWitchForest + l_slotsWildWest + l_slotsBeachParty + l_slotsTreasuresEgypt + l_slotsKnightSaga + l_slotsPirateQuest + l_slotsJewelRush + l_slotsPocketHereos + l_slotsSushiRoll + l_slotsSugarLand;

        l_slotsGame += "}";

        l_strData += l_slotsGame;

        // Closes the outer object that was opened at the start of the method.
        l_strData += "}";
        m_dataInJson = l_strData;

        DUtil.Log(l_strData);

        string l_strPlayerDataPath = SAVE_PATH + SAVE_PLAYER_DATA;

        // The file is written first. The digest of the same text is then stored: SHA-256 of its
        // Base64 encoding, saved in PlayerPrefs under SECRET_DATA for CheckValidHash to compare
        // against.
        File.WriteAllText(l_strPlayerDataPath, l_strData.ToString());
        string l_strBase64 = Utilities.Base64Encode(l_strData.ToString());
        string l_strHash = Utilities.Sha256(l_strBase64);
        PlayerPrefs.SetString(SECRET_DATA, l_strHash);
    }

    #endregion

    #region ResetPlayerData

    /// <summary>
    /// Restores default values in memory only; it neither uploads nor writes the file. It leaves
    /// the quest list, tournament lists, music, sound and notification flags, player name, login
    /// bonus flag, auto daub, one-time purchase flags and quest bonus flags as they were.
    /// </summary>
    public void ResetPlayerData()
    {
        m_strFacebookID = string.Empty;
        m_level = 1;
        m_fCoins = 10000000;
        m_diamonds = 5;
        m_favorites = new List<int>();
        m_unlockedMachine = new Dictionary<string, List<int>>();
        m_fExperience = 0;
        m_totalGamesPlayed = 0;
        m_totalWins = 0;
        m_totalAmountWon = 0;
        m_totalBiggestWin = 0;
        m_biggestCoins = 2000;

        m_iVipLevel = 0;
        m_fVipExp = 0;

        m_dailyLogin = 1;
        // The day of the month as text, for example "17". ServerTimeCallback later appends further
        // days with underscores.
        m_loginDays = System.DateTime.Today.Day.ToString();
        m_shopTier = 1;
        m_burnOutTier = 0;

        // Uses whatever DefaultAvatar currently holds, so that value should be set before the
        // reset.
        m_avatar = m_defaultAvatar;
        m_currentAvatar = "default";

        Dictionary<string, string> avatars_temp = new Dictionary<string, string>();
        // Builds keys avatar_1 through avatar_240, each with the value "0".
        // ExtractDownloadUserData builds the same map when no avatar data can be read.
        for (int i = 1; i <= 240; i++)
        {
            avatars_temp.Add("avatar_" + i, "0");
        }

        m_playerAvatars = avatars_temp;

        m_lastLoginDate = m_baseTime;
        m_freeSpinClaimed = m_baseTime;
        m_freeCoinsClaimed = m_baseTime;
        m_xPBooster = m_baseTime;
        m_dropBooster = m_baseTime;
        m_diamondBooster = m_baseTime;
        m_XPBoosterExpirationDate = m_baseTime;
        m_classicSlot1ExpirationDate = m_baseTime;
        m_classicSlot2ExpirationDate = m_baseTime;
        m_DropExpirationDate = m_baseTime;
        m_DiamondExpirationDate = m_baseTime;
        m_freeCoinLobbyClaimed = m_baseTime;
        m_cumulativeProgress = new Dictionary<Themes, int>();
        m_cumulativeReward = new Dictionary<Themes, long>();

        // m_level was set to 1 just above, so this step marks the tutorial as not done.
        if (m_level == 1)
            m_tutorialDone = false;
        else
            m_tutorialDone = true;

        m_daysLogin = 0;

        m_iDataVersion = 0;
        m_bDidCycle = false;
        m_collectibles = new Dictionary<CollectiblesType, Dictionary<int, int>>();
        m_collectibleCompleted = new Dictionary<CollectiblesType, int>();
        m_slotsSpinCount = 0;
        m_purchaseCount = 0;
        m_firstSpinSlots = new List<int>();
        m_mysteryGifts = new List<int>();
        m_furnitureCount = new Dictionary<FurnitureType, Dictionary<FurnitureClass, int>>();
        m_historyFurnitures = new List<Dictionary<FurnitureClass, FurnitureType>>();

        m_blackJackParis = new PlayerDataManager.GamePref(BLACKJACK_PARIS_TAG);
        m_blackJackSingapore = new PlayerDataManager.GamePref(BLACKJACK_SINGAPORE_TAG);
        m_blackJackSydney = new PlayerDataManager.GamePref(BLACKJACK_SYDNEY_TAG);
        m_blackJackLondon = new PlayerDataManager.GamePref(BLACKJACK_LONDON_TAG);
        m_blackJackMacau = new PlayerDataManager.GamePref(BLACKJACK_MACAU_TAG);
        m_blackJackLasVegas = new PlayerDataManager.GamePref(BLACKJACK_LASVEGAS_TAG);

        m_rouletteParis = new PlayerDataManager.GamePref(ROULETTE_PARIS_TAG);
        m_rouletteSingapore = new PlayerDataManager.GamePref(ROULETTE_SINGAPORE_TAG);
        m_rouletteSydney = new PlayerDataManager.GamePref(ROULETTE_SYDNEY_TAG);
        m_rouletteLondon = new PlayerDataManager.GamePref(ROULETTE_LONDON_TAG);
        m_rouletteMacau = new PlayerDataManager.GamePref(ROULETTE_MACAU_TAG);
        m_rouletteLasVegas = new PlayerDataManager.GamePref(ROULETTE_LASVEGAS_TAG);

        m_baccaratParis = new PlayerDataManager.GamePref(BACCARAT_PARIS_TAG);
        m_baccaratSingapore = new PlayerDataManager.GamePref(BACCARAT_SINGAPORE_TAG);
        m_baccaratSydney = new PlayerDataManager.GamePref(BACCARAT_SYDNEY_TAG);
        m_baccaratLondon = new PlayerDataManager.GamePref(BACCARAT_LONDON_TAG);
        m_baccaratMacau = new PlayerDataManager.GamePref(BACCARAT_MACAU_TAG);
        m_baccaratLasVegas = new PlayerDataManager.GamePref(BACCARAT_LASVEGAS_TAG);

        m_videoPokerJackOrBetter = new PlayerDataManager.GamePref(VIDEOPOKER_JACKSORBETTER_TAG);
        m_videoPokerDuecesWild = new PlayerDataManager.GamePref(VIDEOPOKER_DUECESWILD_TAG);
        m_videoPokerTripleDouble = new PlayerDataManager.GamePref(VIDEOPOKER_TRIPLEDOUBLE_TAG);

        m_slotsWitchForest = new PlayerDataManager.GamePref(SLOTS_WITCHFOREST_TAG);
        m_slotsWildWest = new PlayerDataManager.GamePref(SLOTS_WILDWEST_TAG);
        m_slotsBeachParty = new PlayerDataManager.GamePref(SLOTS_BEACHPARTY_TAG);
        m_slotsTreasuresEgypt = new PlayerDataManager.GamePref(SLOTS_TREASURESEGYPT_TAG);
        m_slotsKnightSaga = new PlayerDataManager.GamePref(SLOTS_KNIGHTSAGA_TAG);
        m_slotsPirateQuest = new PlayerDataManager.GamePref(SLOTS_PIRATEQUEST_TAG);
        m_slotsJewelRush = new PlayerDataManager.GamePref(SLOTS_JEWELRUSH_TAG);
        m_slotsPocketHeroes = new PlayerDataManager.GamePref(SLOTS_POCKETHEROES_TAG);
        m_slotsSushiRoll = new PlayerDataManager.GamePref(SLOTS_SUSHIROLL_TAG);
        m_slotsSugarLand = new PlayerDataManager.GamePref(SLOTS_SUGARLAND_TAG);

        // The subtraction gives about 3600 seconds for the coin timer. Below, the chest timer gets
        // about 86400 seconds, one day. Both claim times are set to now.
        TimeSpan passedTime = DateTime.Now.AddHours(1) - DateTime.Now;
        m_ftimeLeft = (float)passedTime.TotalSeconds;
        m_coinsLastClaimed = DateTime.Now.ToString();

        passedTime = DateTime.Now.AddDays(1) - DateTime.Now;
        m_fchestTimer = (float)passedTime.TotalSeconds;
        m_chestLastClaimed = DateTime.Now.ToString();
    }
    #endregion

    #endregion

    #region GET, SAVE FUNCTIONS

    /// <summary>
    /// Builds the flat key-to-value map of the profile for upload. Most values are text, lists and
    /// maps are JSON strings, and each game record is the nested JSON produced by
    /// GamePrefDataToString. The keys are the same ones ExtractDownloadUserData reads.
    /// </summary>
    public Dictionary<string, object> GetSavePlayerDataInDictionary()
    {

        Dictionary<string, object> l_playerData = new Dictionary<string, object>();

        // The login bonus key is included only when the bonus has been claimed, so an unclaimed
        // profile leaves any previously stored value untouched on the receiving side.
        if (m_bDidFBLoginBonusClaim)
            l_playerData.Add(FACEBOOK_LOGIN_BONUS, m_bDidFBLoginBonusClaim.ToString());

        l_playerData.Add(COIN_TAG, m_fCoins.ToString());
        l_playerData.Add(DIAMOND_TAG, m_diamonds.ToString());
        l_playerData.Add(FAVORITES_TAG, Json.Serialize(m_favorites));
        l_playerData.Add(UNLOCK_TAG, Json.Serialize(m_unlockedMachine));
        l_playerData.Add(EXPERIENCE_TAG, m_fExperience.ToString());
        l_playerData.Add(LEVEL_TAG, m_level.ToString());
        l_playerData.Add(TOTAL_GAME_PLAYED_TAG, m_totalGamesPlayed.ToString());
        l_playerData.Add(TOTAL_WINS_TAG, m_totalWins.ToString());
        l_playerData.Add(TOTAL_AMOUNT_WON, m_totalAmountWon.ToString());
        l_playerData.Add(BIGGEST_WIN_TAG, m_totalBiggestWin.ToString());
        l_playerData.Add(BIGGEST_COINS_TAG, m_biggestCoins.ToString());
        l_playerData.Add(VIP_LEVEL_TAG, m_iVipLevel.ToString());
        l_playerData.Add(VIP_EXPERIENCE_TAG, m_fVipExp.ToString());

        l_playerData.Add(AVATAR_TAG, m_avatar);
        l_playerData.Add(CURRENT_AVATAR_TAG, m_currentAvatar);
        l_playerData.Add(PLAYER_AVATARS_TAG, Json.Serialize(m_playerAvatars));
        l_playerData.Add(LAST_LOGIN_TAG, m_lastLoginDate.ToString("yyyy-MM-dd HH:mm:ss"));
        l_playerData.Add(DAILY_LOGIN_TAG, m_dailyLogin.ToString());
        l_playerData.Add(LOGIN_DAYS_TAG, m_loginDays);
        l_playerData.Add(SHOP_TIER, m_shopTier.ToString());
        l_playerData.Add(BURN_OUT_TIER, m_burnOutTier.ToString());
        l_playerData.Add(FREE_SPIN_TAG, m_freeSpinClaimed.ToString("yyyy-MM-dd HH:mm:ss"));
        l_playerData.Add(CUMULATIVE_PROGRESS_TAG, Json.Serialize(m_cumulativeProgress));
        l_playerData.Add(CUMULATIVE_REWARD_TAG, Json.Serialize(m_cumulativeReward));
        l_playerData.Add(FACEBOOK_ID_TAG, m_strFacebookID);
        l_playerData.Add(TUTORIAL_DONE_TAG, m_tutorialDone.ToString());
        l_playerData.Add(ONE_TIME_IAP_BOUGHT, oneTimeIAPBought.ToString());
        l_playerData.Add(ONE_TIME_OFFER_BOUGHT, oneTimeOfferBought.ToString());
        l_playerData.Add(DATA_VERSION_VALUE_TAG, m_iDataVersion.ToString());
        l_playerData.Add(FREE_COINS_TAG, m_freeCoinsClaimed.ToString("yyyy-MM-dd HH:mm:ss"));
        l_playerData.Add(FREE_COINS_LOBBY_TAG, m_freeCoinLobbyClaimed.ToString("yyyy-MM-dd HH:mm:ss"));
        l_playerData.Add(COLLECTIBLES_TAG, Json.Serialize(m_collectibles));
        l_playerData.Add(COLLECTIBLES_COMPLETED_TAG, Json.Serialize(m_collectibleCompleted));
        // These two counts are added as ints, while the surrounding values are strings.
        // ExtractDownloadUserData calls ToString before parsing, so either form reads back.
        l_playerData.Add(SLOTS_SPIN_COUNT_TAG, m_slotsSpinCount);
        l_playerData.Add(PURCHASE_COUNT_TAG, m_purchaseCount);
        l_playerData.Add(DATA_CYCLE_TAG, m_bDidCycle.ToString());

        List<string> qstTemp = new List<string>();

        for (int i = 0; i < m_playerQuest.Count; i++)
        {
            qstTemp.Add(JsonUtility.ToJson(m_playerQuest[i]));
        }

        l_playerData.Add(QUESTS, Json.Serialize(qstTemp));
        l_playerData.Add(DAILY_QUEST_BONUS, dailyQuestBonusClaim.ToString());
        l_playerData.Add(WEEKLY_QUEST_BONUS, weeklyQuestBonusClaim.ToString());
        l_playerData.Add(WEEKLY_QUEST_DATE, WeeklyQuestDate.ToString());
        l_playerData.Add(FIRST_SPIN_SLOTS, Json.Serialize(m_firstSpinSlots));
        l_playerData.Add(MYSTERY_GIFTS_TAG, Json.Serialize(m_mysteryGifts));
        l_playerData.Add(DESIGNHOME_FURNITURE_TAG, Json.Serialize(m_furnitureCount));
        l_playerData.Add(DESIGNHOME_HISTORY_TAG, Json.Serialize(m_historyFurnitures));

        // Only music and sound are included. The notification setting stays in local PlayerPrefs.
        l_playerData.Add(MUSIC_TAG, m_bIsMusicEnable.ToString());
        l_playerData.Add(SFX_TAG, m_bIsSFXEnable.ToString());


        // Each record is stored under its own name, and its value also repeats the name as the
        // outer key: {"BlackJackParis":{...}}. ExtractGamePrefFromJson expects exactly that shape.
        l_playerData.Add(BLACKJACK_PARIS_TAG, GamePrefDataToString(m_blackJackParis));
        l_playerData.Add(BLACKJACK_SINGAPORE_TAG, GamePrefDataToString(m_blackJackSingapore));
        l_playerData.Add(BLACKJACK_SYDNEY_TAG, GamePrefDataToString(m_blackJackSydney));
        l_playerData.Add(BLACKJACK_LONDON_TAG, GamePrefDataToString(m_blackJackLondon));
        l_playerData.Add(BLACKJACK_MACAU_TAG, GamePrefDataToString(m_blackJackMacau));
        l_playerData.Add(BLACKJACK_LASVEGAS_TAG, GamePrefDataToString(m_blackJackLasVegas));
        l_playerData.Add(ROULETTE_PARIS_TAG, GamePrefDataToString(m_rouletteParis));
        l_playerData.Add(ROULETTE_SINGAPORE_TAG, GamePrefDataToString(m_rouletteSingapore));
        l_playerData.Add(ROULETTE_SYDNEY_TAG, GamePrefDataToString(m_rouletteSydney));
        l_playerData.Add(ROULETTE_LONDON_TAG, GamePrefDataToString(m_rouletteLondon));
        l_playerData.Add(ROULETTE_MACAU_TAG, GamePrefDataToString(m_rouletteMacau));
        l_playerData.Add(ROULETTE_LASVEGAS_TAG, GamePrefDataToString(m_rouletteLasVegas));
        l_playerData.Add(BACCARAT_PARIS_TAG, GamePrefDataToString(m_baccaratParis));
        l_playerData.Add(BACCARAT_SINGAPORE_TAG, GamePrefDataToString(m_baccaratSingapore));
        l_playerData.Add(BACCARAT_SYDNEY_TAG, GamePrefDataToString(m_baccaratSydney));
        l_playerData.Add(BACCARAT_LONDON_TAG, GamePrefDataToString(m_baccaratLondon));
        l_playerData.Add(BACCARAT_MACAU_TAG, GamePrefDataToString(m_baccaratMacau));
        l_playerData.Add(BACCARAT_LASVEGAS_TAG, GamePrefDataToString(m_baccaratLasVegas));
        l_playerData.Add(VIDEOPOKER_JACKSORBETTER_TAG, GamePrefDataToString(m_videoPokerJackOrBetter));
        l_playerData.Add(VIDEOPOKER_DUECESWILD_TAG, GamePrefDataToString(m_videoPokerDuecesWild));
        l_playerData.Add(VIDEOPOKER_TRIPLEDOUBLE_TAG, GamePrefDataToString(m_videoPokerTripleDouble));

        l_playerData.Add(AUTO_DAUB, m_autoDaub.ToString());
        l_playerData.Add(SLOTS_WITCHFOREST_TAG, GamePrefDataToString(m_slotsWitchForest));
        l_playerData.Add(SLOTS_WILDWEST_TAG, GamePrefDataToString(m_slotsWildWest));
        l_playerData.Add(SLOTS_BEACHPARTY_TAG, GamePrefDataToString(m_slotsBeachParty));
        l_playerData.Add(SLOTS_TREASURESEGYPT_TAG, GamePrefDataToString(m_slotsTreasuresEgypt));
        l_playerData.Add(SLOTS_KNIGHTSAGA_TAG, GamePrefDataToString(m_slotsKnightSaga));
        l_playerData.Add(SLOTS_PIRATEQUEST_TAG, GamePrefDataToString(m_slotsPirateQuest));
        l_playerData.Add(SLOTS_JEWELRUSH_TAG, GamePrefDataToString(m_slotsJewelRush));
        l_playerData.Add(SLOTS_POCKETHEROES_TAG, GamePrefDataToString(m_slotsPocketHeroes));
        l_playerData.Add(SLOTS_SUSHIROLL_TAG, GamePrefDataToString(m_slotsSushiRoll));
        l_playerData.Add(SLOTS_SUGARLAND_TAG, GamePrefDataToString(m_slotsSugarLand));

        // The claim times are sent as culture-formatted text, the same form the CollectCoin and
        // CollectChest setters save.
        l_playerData.Add(COINS_LAST_CLAIMED, m_coinsLastClaimed);
        l_playerData.Add(CHEST_LAST_CLAIMED, m_chestLastClaimed);
        return l_playerData;
    }



    #region ExtractDownloadUserData

    //offline and login one as well
    public void ExtractDownloadUserData(FalconCallbackReturn dict)
    {
        // Fills every field from a downloaded key/value map, using a default or derived value
        // whenever a key is missing, and then starts StartGame. Parse calls throw on malformed
        // text. Such an exception leaves the method, so StartGame is not started and fields set
        // before the failure keep their new values.
        if (dict.ContainsKey(FACEBOOK_LOGIN_BONUS))
            m_bDidFBLoginBonusClaim = bool.Parse(dict[FACEBOOK_LOGIN_BONUS].ToString());

        if (dict.ContainsKey(AVATAR_TAG))
            m_avatar = dict[AVATAR_TAG].ToString();
        else
            m_avatar = m_defaultAvatar;

        if (dict.ContainsKey(CURRENT_AVATAR_TAG))
            m_currentAvatar = dict[CURRENT_AVATAR_TAG].ToString();
        else
            m_currentAvatar = "default";

        if (dict.ContainsKey(PLAYER_AVATARS_TAG))
        {

            // The "as" cast yields null when the stored text is not a JSON object. In that case
            // the 240-entry default map is built and assigned through the PlayerAvatars setter,
            // which also uploads it.
            Dictionary<string, object> l_playerAvatars = Json.Deserialize(dict[PLAYER_AVATARS_TAG].ToString()) as Dictionary<string, object>;
            if (l_playerAvatars == null)
            {
                Dictionary<string, string> avatars_temp = new Dictionary<string, string>();
                for (int i = 1; i <= 240; i++)
                {
                    avatars_temp.Add("avatar_" + i, "0");
                }

                PlayerAvatars = avatars_temp;
            }
            else
            {
                m_playerAvatars = new Dictionary<string, string>();

                // Values are turned back into strings, because the map stores each avatar's state
                // as text.
                foreach (KeyValuePair<string, object> player in l_playerAvatars)
                {
                    m_playerAvatars.Add(player.Key, player.Value.ToString());
                }
            }
        }
        else
        {
            Dictionary<string, string> avatars_temp = new Dictionary<string, string>();
            for (int i = 1; i <= 240; i++)
            {
                avatars_temp.Add("avatar_" + i, "0");
            }

            PlayerAvatars = avatars_temp;
        }

        // DateTime.Parse uses the current culture, which reads the yyyy-MM-dd HH:mm:ss text that
        // the setters upload.
        if (dict.ContainsKey(LAST_LOGIN_TAG))
            m_lastLoginDate = DateTime.Parse(dict[LAST_LOGIN_TAG].ToString());
        else
            m_lastLoginDate = m_baseTime;


        if (dict.ContainsKey(DAILY_LOGIN_TAG))
            m_dailyLogin = int.Parse(dict[DAILY_LOGIN_TAG].ToString());
        else
            m_dailyLogin = 1;


        if (dict.ContainsKey(LOGIN_DAYS_TAG))
            m_loginDays = dict[LOGIN_DAYS_TAG].ToString();
        else
            m_loginDays = System.DateTime.Today.Day.ToString();

        if (dict.ContainsKey(SHOP_TIER))
            m_shopTier = int.Parse(dict[SHOP_TIER].ToString());
        else
            m_shopTier = 1;


        if (dict.ContainsKey(BURN_OUT_TIER))
            m_burnOutTier = int.Parse(dict[BURN_OUT_TIER].ToString());
        else
            m_burnOutTier = 0;

        // Assigning the field directly means OnAutoDaubChange does not fire during the download.
        if (dict.ContainsKey(AUTO_DAUB))
            m_autoDaub = int.Parse(dict[AUTO_DAUB].ToString());
        else
            m_autoDaub = 0;

        if (dict.ContainsKey(FREE_SPIN_TAG))
            m_freeSpinClaimed = DateTime.Parse(dict[FREE_SPIN_TAG].ToString());
        else
            m_freeSpinClaimed = m_baseTime;

        if (dict.ContainsKey(FREE_COINS_TAG))
            m_freeCoinsClaimed = DateTime.Parse(dict[FREE_COINS_TAG].ToString());
        else
            m_freeCoinsClaimed = m_baseTime;

        if (dict.ContainsKey(FREE_COINS_LOBBY_TAG))
            m_freeCoinLobbyClaimed = DateTime.Parse(dict[FREE_COINS_LOBBY_TAG].ToString());
        else
            m_freeCoinLobbyClaimed = m_baseTime;

        if (dict.ContainsKey(CUMULATIVE_PROGRESS_TAG))
        {
            // Unlike the avatar map, this uses a direct cast, so text that is not a JSON object
            // throws InvalidCastException and stops the rest of the extraction.
            Dictionary<string, object> l_cumulativeProgress = (Dictionary<string, object>)Json.Deserialize(dict[CUMULATIVE_PROGRESS_TAG].ToString());

            m_cumulativeProgress = new Dictionary<Themes, int>();

            foreach (KeyValuePair<string, object> entry in l_cumulativeProgress)
            {
                m_cumulativeProgress.Add((Themes)Enum.Parse(typeof(Themes), entry.Key), int.Parse(entry.Value.ToString()));
            }
        }
        else
        {
            m_cumulativeProgress = new Dictionary<Themes, int>();
        }

        if (dict.ContainsKey(CUMULATIVE_REWARD_TAG))
        {

            Dictionary<string, object> l_cumulativeReward = (Dictionary<string, object>)Json.Deserialize(dict[CUMULATIVE_REWARD_TAG].ToString());
            m_cumulativeReward = new Dictionary<Themes, long>();
            foreach (KeyValuePair<string, object> entry in l_cumulativeReward)
            {
                m_cumulativeReward.Add((Themes)Enum.Parse(typeof(Themes), entry.Key), long.Parse(entry.Value.ToString()));
            }
        }
        else
        {
            m_cumulativeReward = new Dictionary<Themes, long>();
        }

        // Lifetime totals are read under the literal keys that SetStatistics uploads, not under
        // the TOTAL_* constants used in the save file. When a key is missing, the field keeps its
        // current value.
        if (dict.ContainsKey("totalGames"))
            m_totalGamesPlayed = int.Parse(dict["totalGames"].ToString());

        if (dict.ContainsKey("totalWins"))
            m_totalWins = int.Parse(dict["totalWins"].ToString());

        if (dict.ContainsKey("biggestWin"))
            m_totalBiggestWin = ulong.Parse(dict["biggestWin"].ToString());

        // Without a stored total, the amount won falls back to the biggest single win, which is at
        // least a lower bound for it.
        if (dict.ContainsKey(TOTAL_AMOUNT_WON))
            m_totalAmountWon = ulong.Parse(dict[TOTAL_AMOUNT_WON].ToString());
        else
            m_totalAmountWon = m_totalBiggestWin;

        if (dict.ContainsKey(COIN_TAG))
            m_fCoins = ulong.Parse(dict[COIN_TAG].ToString());
        else
            m_fCoins = 10000000;

        if (dict.ContainsKey(DIAMOND_TAG))
            m_diamonds = int.Parse(dict[DIAMOND_TAG].ToString());
        else
            m_diamonds = 5;

        if (dict.ContainsKey(FAVORITES_TAG))
        {
            // Elements come back as boxed numbers, so each one is turned into text and parsed as
            // an int.
            List<object> l_favorites = ((List<object>)Json.Deserialize(dict[FAVORITES_TAG].ToString()));
            m_favorites = new List<int>();
            foreach (object obj in l_favorites)
                m_favorites.Add(int.Parse(obj.ToString()));
        }
        else
        {
            m_favorites = new List<int>();
        }

        if (dict.ContainsKey(UNLOCK_TAG))
        {
            Dictionary<string, object> l_unlockedMachine = (Dictionary<string, object>)Json.Deserialize(dict[UNLOCK_TAG].ToString());
            m_unlockedMachine = new Dictionary<string, List<int>>();

            // Each theme's value must be a JSON array, because the inner foreach iterates it as
            // List<object>.
            foreach (KeyValuePair<string, object> entry in l_unlockedMachine)
            {
                Debug.LogErrorFormat("Key : {0}, Value: {1}", entry.Key, entry.Value.ToString());
                m_unlockedMachine.Add(entry.Key, new List<int>());
                List<int> temp = m_unlockedMachine[entry.Key];

                foreach (object machine in (entry.Value as List<object>))
                {
                    Debug.LogError("Value: " + machine.ToString());
                    temp.Add(int.Parse(machine.ToString()));
                }
            }
        }
        else
        {
            m_unlockedMachine = new Dictionary<string, List<int>>();
        }

        if (dict.ContainsKey(EXPERIENCE_TAG))
            m_fExperience = long.Parse(dict[EXPERIENCE_TAG].ToString());
        else
            m_fExperience = 0;

        if (dict.ContainsKey(LEVEL_TAG))
            m_level = int.Parse(dict[LEVEL_TAG].ToString());
        else
            m_level = 1;

        // The cached percentage is cleared here. The Percentage getter recomputes it from the
        // restored level and experience on the next read.
        m_fExpPercent = 0;

        // If the key is missing, the recorded peak is the current balance when that is at least
        // 2000, otherwise 2000. For example, 5000 coins gives 5000, and 1500 coins gives 2000.
        if (dict.ContainsKey(BIGGEST_COINS_TAG))
            m_biggestCoins = ulong.Parse(dict[BIGGEST_COINS_TAG].ToString());
        else if (m_fCoins >= 2000)
            m_biggestCoins = m_fCoins;
        else
            m_biggestCoins = 2000;

        if (dict.ContainsKey(VIP_LEVEL_TAG))
            m_iVipLevel = int.Parse(dict[VIP_LEVEL_TAG].ToString());

        if (dict.ContainsKey(VIP_EXPERIENCE_TAG))
            m_fVipExp = float.Parse(dict[VIP_EXPERIENCE_TAG].ToString());

        // Without a stored flag, a level-1 player is treated as not having finished the tutorial
        // and any higher level as having finished it.
        if (dict.ContainsKey(TUTORIAL_DONE_TAG))
            m_tutorialDone = bool.Parse(dict[TUTORIAL_DONE_TAG].ToString());
        else if (m_level == 1)
            m_tutorialDone = false;
        else
            m_tutorialDone = true;

        if (dict.ContainsKey(ONE_TIME_IAP_BOUGHT))
            oneTimeIAPBought = bool.Parse(dict[ONE_TIME_IAP_BOUGHT].ToString());
        else
            oneTimeIAPBought = false;

        if (dict.ContainsKey(ONE_TIME_OFFER_BOUGHT))
            oneTimeOfferBought = bool.Parse(dict[ONE_TIME_OFFER_BOUGHT].ToString());
        else
            oneTimeOfferBought = false;

        // Outer keys are CollectiblesType names or numbers. Inner keys are slot indexes as text,
        // and the inner values are counts.
        if (dict.ContainsKey(COLLECTIBLES_TAG))
        {
            Dictionary<string, object> l_collectibles = (Dictionary<string, object>)Json.Deserialize(dict[COLLECTIBLES_TAG].ToString());

            m_collectibles = new Dictionary<CollectiblesType, Dictionary<int, int>>();

            foreach (KeyValuePair<string, object> entry in l_collectibles)
            {
                CollectiblesType type = (CollectiblesType)Enum.Parse(typeof(CollectiblesType), entry.Key);

                m_collectibles.Add(type, new Dictionary<int, int>());

                foreach (KeyValuePair<string, object> index in (Dictionary<string, object>)entry.Value)
                {
                    m_collectibles[type].Add(int.Parse(index.Key), int.Parse(index.Value.ToString()));
                }
            }
        }
        else
        {
            m_collectibles = new Dictionary<CollectiblesType, Dictionary<int, int>>();

            // The default fill casts each index to CollectiblesType, so it assumes the enum's
            // values run from 0 to count minus 1 without gaps.
            for (int i = 0; i < Enum.GetValues(typeof(CollectiblesType)).Length; i++)
            {
                CollectiblesType type = (CollectiblesType)i;

                m_collectibles.Add(type, new Dictionary<int, int>());

                for (int j = 0; j < 5; j++)
                {
                    m_collectibles[type].Add(j, 0);
                }
            }
        }

        // Completed collectibles come from this device's PlayerPrefs, matching the
        // CollectibleCompleted setter, which writes only there.
        if (PlayerPrefs.HasKey(COLLECTIBLES_COMPLETED_TAG))
        {
            Dictionary<string, object> l_collectibleCompleted = (Dictionary<string, object>)Json.Deserialize(PlayerPrefs.GetString(COLLECTIBLES_COMPLETED_TAG));

            m_collectibleCompleted = new Dictionary<CollectiblesType, int>();

            foreach (KeyValuePair<string, object> entry in l_collectibleCompleted)
            {
                m_collectibleCompleted.Add((CollectiblesType)Enum.Parse(typeof(CollectiblesType), entry.Key), int.Parse(entry.Value.ToString()));
            }
        }
        else
        {
            m_collectibleCompleted = new Dictionary<CollectiblesType, int>();

            for (int i = 0; i < Enum.GetValues(typeof(CollectiblesType)).Length; i++)
            {
                CollectiblesType type = (CollectiblesType)i;

                m_collectibleCompleted.Add(type, 0);

                m_collectibleCompleted[type] = 0;
            }
        }

        // Clear requires m_playerQuest to already hold a list. With fewer than six saved quests,
        // CasinoQuestManager.FillQuest tops the list up. With six or more it calls Init. With no
        // quest key at all it calls FillQuest.
        if (dict.ContainsKey(QUESTS))
        {
            List<object> qstTemp = new List<object>();
            qstTemp = (List<object>)Json.Deserialize((dict[QUESTS].ToString()));

            m_playerQuest.Clear();
            for (int i = 0; i < qstTemp.Count; i++)
            {
                // Each element is itself JSON text for one Quest, produced by JsonUtility.ToJson
                // in the save and upload paths.
                m_playerQuest.Add(JsonUtility.FromJson<Quest>(qstTemp[i].ToString()));
                Debug.LogError("====HAS QUESTS" + qstTemp[i].ToString());
            }
            if (m_playerQuest.Count < 6)
            {
                MonoManager<CasinoQuestManager>.Instance.FillQuest();
            }
            else
            {
                MonoManager<CasinoQuestManager>.Instance.Init();
            }
        }
        else
        {
            MonoManager<CasinoQuestManager>.Instance.FillQuest();
        }

        if (dict.ContainsKey(WEEKLY_QUEST_BONUS))
            weeklyQuestBonusClaim = bool.Parse(dict[WEEKLY_QUEST_BONUS].ToString());
        else
            weeklyQuestBonusClaim = false;

        if (dict.ContainsKey(DAILY_QUEST_BONUS))
            dailyQuestBonusClaim = bool.Parse(dict[DAILY_QUEST_BONUS].ToString());
        else
            dailyQuestBonusClaim = false;

        // A missing date becomes default(DateTime), which is year 1, not the 1970 m_baseTime used
        // for the other dates.
        if (dict.ContainsKey(WEEKLY_QUEST_DATE))
            m_weeklyQuestDate = DateTime.Parse(dict[WEEKLY_QUEST_DATE].ToString());
        else
            m_weeklyQuestDate = default(DateTime);

        if (dict.ContainsKey(FIRST_SPIN_SLOTS))
        {
            m_firstSpinSlots = new List<int>();
            List<object> l_firstSpin = new List<object>();
            l_firstSpin = (List<object>)Json.Deserialize((dict[FIRST_SPIN_SLOTS].ToString()));

            for (int i = 0; i < l_firstSpin.Count; i++)
            {
                m_firstSpinSlots.Add(int.Parse(l_firstSpin[i].ToString()));
            }
        }
        else
            m_firstSpinSlots = new List<int>();

        if (dict.ContainsKey(SLOTS_SPIN_COUNT_TAG))
            m_slotsSpinCount = int.Parse(dict[SLOTS_SPIN_COUNT_TAG].ToString());
        else
            m_slotsSpinCount = 0;

        if (dict.ContainsKey(PURCHASE_COUNT_TAG))
            m_purchaseCount = int.Parse(dict[PURCHASE_COUNT_TAG].ToString());
        else
            m_purchaseCount = 0;

        // Without this key, the mystery gift list keeps whatever it held before the download.
        if (dict.ContainsKey(MYSTERY_GIFTS_TAG))
        {
            m_mysteryGifts = new List<int>();
            List<object> l_mgLevelPass = (List<object>)Json.Deserialize((dict[MYSTERY_GIFTS_TAG].ToString()));
            for (int i = 0; i < l_mgLevelPass.Count; i++)
            {
                m_mysteryGifts.Add(int.Parse(l_mgLevelPass[i].ToString()));
            }
        }

        // Each value must be a JSON object mapping FurnitureClass names to counts. The "as" cast
        // gives null for anything else, and the inner foreach would then fail.
        if (dict.ContainsKey(DESIGNHOME_FURNITURE_TAG))
        {
            m_furnitureCount = new Dictionary<FurnitureType, Dictionary<FurnitureClass, int>>();
            Dictionary<string, object> l_furnitureCount = (Dictionary<string, object>)Json.Deserialize((dict[DESIGNHOME_FURNITURE_TAG].ToString()));

            foreach (KeyValuePair<string, object> entry in l_furnitureCount)
            {
                FurnitureType type = (FurnitureType)Enum.Parse(typeof(FurnitureType), entry.Key);
                m_furnitureCount.Add(type, new Dictionary<FurnitureClass, int>());

                Dictionary<string, object> types = entry.Value as Dictionary<string, object>;

                foreach (KeyValuePair<string, object> kvp in types)
                {
                    m_furnitureCount[type].Add((FurnitureClass)Enum.Parse(typeof(FurnitureClass), kvp.Key), int.Parse(kvp.Value.ToString()));
                }
            }
        }
        else
        {
            m_furnitureCount = new Dictionary<FurnitureType, Dictionary<FurnitureClass, int>>();
        }

        // Each list element becomes its own dictionary at index i, so the saved order of the
        // history is kept.
        if (dict.ContainsKey(DESIGNHOME_HISTORY_TAG))
        {
            m_historyFurnitures = new List<Dictionary<FurnitureClass, FurnitureType>>();
            List<object> l_historyFurnitures = (List<object>)Json.Deserialize((dict[DESIGNHOME_HISTORY_TAG].ToString()));

            for (int i = 0; i < l_historyFurnitures.Count; i++)
            {
                Dictionary<string, object> types = l_historyFurnitures[i] as Dictionary<string, object>;
                m_historyFurnitures.Add(new Dictionary<FurnitureClass, FurnitureType>());
                foreach (KeyValuePair<string, object> kvp in types)
                {
                    FurnitureClass fClass = (FurnitureClass)Enum.Parse(typeof(FurnitureClass), kvp.Key);
                    FurnitureType fType = (FurnitureType)Enum.Parse(typeof(FurnitureType), kvp.Value.ToString());
                    m_historyFurnitures[i].Add(fClass, fType);
                }
            }
        }
        else
        {
            m_historyFurnitures = new List<Dictionary<FurnitureClass, FurnitureType>>();
        }

        // A missing version reads as 0, so the next updateDataVersion moves it to 1.
        if (dict.ContainsKey(DATA_VERSION_VALUE_TAG))
        {
            m_iDataVersion = int.Parse(dict[DATA_VERSION_VALUE_TAG].ToString());
        }
        else
        {
            m_iDataVersion = 0;
        }

        if (dict.ContainsKey(DATA_CYCLE_TAG))
        {
            m_bDidCycle = bool.Parse(dict[DATA_CYCLE_TAG].ToString());
        }
        else
        {
            m_bDidCycle = false;
        }

        if (dict.ContainsKey(DATA_VERSION_VALUE_TAG))
        {
            m_iDataVersion = int.Parse(dict[DATA_VERSION_VALUE_TAG].ToString());
        }
        else
        {
            m_iDataVersion = 0;
        }

        if (dict.ContainsKey(DATA_CYCLE_TAG))
        {
            m_bDidCycle = bool.Parse(dict[DATA_CYCLE_TAG].ToString());
        }
        else
        {
            m_bDidCycle = false;
        }

        // bool.Parse accepts the "True" and "False" text that EnableMusic and EnableSFX upload.
        if (dict.ContainsKey(MUSIC_TAG))
            m_bIsMusicEnable = bool.Parse(dict[MUSIC_TAG].ToString());
        else
            m_bIsMusicEnable = true;

        if (dict.ContainsKey(SFX_TAG))
            m_bIsSFXEnable = bool.Parse(dict[SFX_TAG].ToString());
        else
            m_bIsSFXEnable = true;

        // Notifications are read from PlayerPrefs, and a missing key means disabled, even though
        // the field's initial value is true.
        if (PlayerPrefs.HasKey("EnableNotification"))
            m_bIsNotificationEnable = Convert.ToBoolean(PlayerPrefs.GetString("EnableNotification"));
        else
            m_bIsNotificationEnable = false;

        // Each present record is parsed in place through ref. A missing record is replaced with a
        // zeroed GamePref that keeps its name.
        if (dict.ContainsKey(BLACKJACK_PARIS_TAG))
        {
            ExtractGamePrefFromJson(dict[BLACKJACK_PARIS_TAG].ToString(), ref m_blackJackParis);
        }
        else
        {
            m_blackJackParis = new PlayerDataManager.GamePref(BLACKJACK_PARIS_TAG);
        }

        if (dict.ContainsKey(BLACKJACK_SINGAPORE_TAG))
        {
            ExtractGamePrefFromJson(dict[BLACKJACK_SINGAPORE_TAG].ToString(), ref m_blackJackSingapore);
        }
        else
        {
            m_blackJackSingapore = new PlayerDataManager.GamePref(BLACKJACK_SINGAPORE_TAG);
        }

        if (dict.ContainsKey(BLACKJACK_SYDNEY_TAG))
        {
            ExtractGamePrefFromJson(dict[BLACKJACK_SYDNEY_TAG].ToString(), ref m_blackJackSydney);
        }
        else
        {
            m_blackJackSydney = new PlayerDataManager.GamePref(BLACKJACK_SYDNEY_TAG);
        }

        if (dict.ContainsKey(BLACKJACK_LONDON_TAG))
        {
            ExtractGamePrefFromJson(dict[BLACKJACK_LONDON_TAG].ToString(), ref m_blackJackLondon);
        }
        else
        {
            m_blackJackLondon = new PlayerDataManager.GamePref(BLACKJACK_LONDON_TAG);
        }

        if (dict.ContainsKey(BLACKJACK_MACAU_TAG))
        {
            ExtractGamePrefFromJson(dict[BLACKJACK_MACAU_TAG].ToString(), ref m_blackJackMacau);
        }
        else
        {
            m_blackJackMacau = new PlayerDataManager.GamePref(BLACKJACK_MACAU_TAG);
        }

        if (dict.ContainsKey(BLACKJACK_LASVEGAS_TAG))
        {
            ExtractGamePrefFromJson(dict[BLACKJACK_LASVEGAS_TAG].ToString(), ref m_blackJackLasVegas);
        }
        else
        {
            m_blackJackLasVegas = new PlayerDataManager.GamePref(BLACKJACK_LASVEGAS_TAG);
        }

        if (dict.ContainsKey(ROULETTE_PARIS_TAG))
        {
            ExtractGamePrefFromJson(dict[ROULETTE_PARIS_TAG].ToString(), ref m_rouletteParis);
        }
        else
        {
            m_rouletteParis = new PlayerDataManager.GamePref(ROULETTE_PARIS_TAG);
        }

        if (dict.ContainsKey(ROULETTE_SINGAPORE_TAG))
        {
            ExtractGamePrefFromJson(dict[ROULETTE_SINGAPORE_TAG].ToString(), ref m_rouletteSingapore);
        }
        else
        {
            m_rouletteSingapore = new PlayerDataManager.GamePref(ROULETTE_SINGAPORE_TAG);
        }

        if (dict.ContainsKey(ROULETTE_SYDNEY_TAG))
        {
            ExtractGamePrefFromJson(dict[ROULETTE_SYDNEY_TAG].ToString(), ref m_rouletteSydney);
        }
        else
        {
            m_rouletteSydney = new PlayerDataManager.GamePref(ROULETTE_SYDNEY_TAG);
        }

        if (dict.ContainsKey(ROULETTE_LONDON_TAG))
        {
            ExtractGamePrefFromJson(dict[ROULETTE_LONDON_TAG].ToString(), ref m_rouletteLondon);
        }
        else
        {
            m_rouletteLondon = new PlayerDataManager.GamePref(ROULETTE_LONDON_TAG);
        }

        if (dict.ContainsKey(ROULETTE_MACAU_TAG))
        {
            ExtractGamePrefFromJson(dict[ROULETTE_MACAU_TAG].ToString(), ref m_rouletteMacau);
        }
        else
        {
            m_rouletteMacau = new PlayerDataManager.GamePref(ROULETTE_MACAU_TAG);
        }

        if (dict.ContainsKey(ROULETTE_LASVEGAS_TAG))
        {
            ExtractGamePrefFromJson(dict[ROULETTE_LASVEGAS_TAG].ToString(), ref m_rouletteLasVegas);
        }
        else
        {
            m_rouletteLasVegas = new PlayerDataManager.GamePref(ROULETTE_LASVEGAS_TAG);
        }

        if (dict.ContainsKey(BACCARAT_PARIS_TAG))
        {
            ExtractGamePrefFromJson(dict[BACCARAT_PARIS_TAG].ToString(), ref m_baccaratParis);
        }
        else
        {
            m_baccaratParis = new PlayerDataManager.GamePref(BACCARAT_PARIS_TAG);
        }

        if (dict.ContainsKey(BACCARAT_SINGAPORE_TAG))
        {
            ExtractGamePrefFromJson(dict[BACCARAT_SINGAPORE_TAG].ToString(), ref m_baccaratSingapore);
        }
        else
        {
            m_baccaratSingapore = new PlayerDataManager.GamePref(BACCARAT_SINGAPORE_TAG);
        }

        if (dict.ContainsKey(BACCARAT_SYDNEY_TAG))
        {
            ExtractGamePrefFromJson(dict[BACCARAT_SYDNEY_TAG].ToString(), ref m_baccaratSydney);
        }
        else
        {
            m_baccaratSydney = new PlayerDataManager.GamePref(BACCARAT_SYDNEY_TAG);
        }

        if (dict.ContainsKey(BACCARAT_LONDON_TAG))
        {
            ExtractGamePrefFromJson(dict[BACCARAT_LONDON_TAG].ToString(), ref m_baccaratLondon);
        }
        else
        {
            m_baccaratLondon = new PlayerDataManager.GamePref(BACCARAT_LONDON_TAG);
        }

        if (dict.ContainsKey(BACCARAT_MACAU_TAG))
        {
            ExtractGamePrefFromJson(dict[BACCARAT_MACAU_TAG].ToString(), ref m_baccaratMacau);
        }
        else
        {
            m_baccaratMacau = new PlayerDataManager.GamePref(BACCARAT_MACAU_TAG);
        }

        if (dict.ContainsKey(BACCARAT_LASVEGAS_TAG))
        {
            ExtractGamePrefFromJson(dict[BACCARAT_LASVEGAS_TAG].ToString(), ref m_baccaratLasVegas);
        }
        else
        {
            m_baccaratLasVegas = new PlayerDataManager.GamePref(BACCARAT_LASVEGAS_TAG);
        }

        if (dict.ContainsKey(VIDEOPOKER_JACKSORBETTER_TAG))
        {
            ExtractGamePrefFromJson(dict[VIDEOPOKER_JACKSORBETTER_TAG].ToString(), ref m_videoPokerJackOrBetter);
        }
        else
        {
            m_videoPokerJackOrBetter = new PlayerDataManager.GamePref(VIDEOPOKER_JACKSORBETTER_TAG);
        }

        if (dict.ContainsKey(VIDEOPOKER_DUECESWILD_TAG))
        {
            ExtractGamePrefFromJson(dict[VIDEOPOKER_DUECESWILD_TAG].ToString(), ref m_videoPokerDuecesWild);
        }
        else
        {
            m_videoPokerDuecesWild = new PlayerDataManager.GamePref(VIDEOPOKER_DUECESWILD_TAG);
        }

        if (dict.ContainsKey(VIDEOPOKER_TRIPLEDOUBLE_TAG))
        {
            ExtractGamePrefFromJson(dict[VIDEOPOKER_TRIPLEDOUBLE_TAG].ToString(), ref m_videoPokerTripleDouble);
        }
        else
        {
            m_videoPokerTripleDouble = new PlayerDataManager.GamePref(VIDEOPOKER_TRIPLEDOUBLE_TAG);
        }

        // The WitchForest key stands for all ten slot records. When it is present, all ten are
        // read together; when it is absent, all ten are reset together.
        if (dict.ContainsKey(SLOTS_WITCHFOREST_TAG))
        {
            ExtractGamePrefFromJson(dict[SLOTS_WITCHFOREST_TAG].ToString(), ref m_slotsWitchForest);
            ExtractGamePrefFromJson(dict[SLOTS_WILDWEST_TAG].ToString(), ref m_slotsWildWest);
            ExtractGamePrefFromJson(dict[SLOTS_BEACHPARTY_TAG].ToString(), ref m_slotsBeachParty);
            ExtractGamePrefFromJson(dict[SLOTS_TREASURESEGYPT_TAG].ToString(), ref m_slotsTreasuresEgypt);
            ExtractGamePrefFromJson(dict[SLOTS_KNIGHTSAGA_TAG].ToString(), ref m_slotsKnightSaga);
            ExtractGamePrefFromJson(dict[SLOTS_PIRATEQUEST_TAG].ToString(), ref m_slotsPirateQuest);
            ExtractGamePrefFromJson(dict[SLOTS_JEWELRUSH_TAG].ToString(), ref m_slotsJewelRush);
            ExtractGamePrefFromJson(dict[SLOTS_POCKETHEROES_TAG].ToString(), ref m_slotsPocketHeroes);
            ExtractGamePrefFromJson(dict[SLOTS_SUSHIROLL_TAG].ToString(), ref m_slotsSushiRoll);
            ExtractGamePrefFromJson(dict[SLOTS_SUGARLAND_TAG].ToString(), ref m_slotsSugarLand);
        }
        else
        {
            m_slotsWitchForest = new PlayerDataManager.GamePref(SLOTS_WITCHFOREST_TAG);
            m_slotsWildWest = new PlayerDataManager.GamePref(SLOTS_WILDWEST_TAG);
            m_slotsBeachParty = new PlayerDataManager.GamePref(SLOTS_BEACHPARTY_TAG);
            m_slotsTreasuresEgypt = new PlayerDataManager.GamePref(SLOTS_TREASURESEGYPT_TAG);
            m_slotsKnightSaga = new PlayerDataManager.GamePref(SLOTS_KNIGHTSAGA_TAG);
            m_slotsPirateQuest = new PlayerDataManager.GamePref(SLOTS_PIRATEQUEST_TAG);
            m_slotsJewelRush = new PlayerDataManager.GamePref(SLOTS_JEWELRUSH_TAG);
            m_slotsPocketHeroes = new PlayerDataManager.GamePref(SLOTS_POCKETHEROES_TAG);
            m_slotsSushiRoll = new PlayerDataManager.GamePref(SLOTS_SUSHIROLL_TAG);
            m_slotsSugarLand = new PlayerDataManager.GamePref(SLOTS_SUGARLAND_TAG);
        }

        // The coroutine starts only after every field above has been assigned, so StartGame sees
        // the downloaded avatar, level and tutorial flag.
        StartCoroutine(StartGame());
    }
    #endregion

    #region Start game
    /// <summary>
    /// Startup sequence. First it refreshes the HUD and requests the server time. It then opens the
    /// tutorial if needed and waits a fixed 2.5 seconds. Next it downloads the manager bundle and
    /// the first initial theme's bundle if they are not cached. It then waits for the tutorial to
    /// end and for ServerTimeCallback to finish, and finally refreshes the timer displays.
    /// </summary>
    public IEnumerator StartGame()
    {
        BaseBundledOverlay<SettingsOverlay>.Instance.LoadCurrentSettings();
        BaseCanvas<TopBarHUD>.Instance.Open();
        BaseCanvas<TopBarHUD>.Instance.UpdateGiftLevel();
        BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
        BaseCanvas<TopBarHUD>.Instance.UpdateDiamonds();
        BaseCanvas<TopBarHUD>.Instance.UpdateExperience();
        BaseCanvas<TopBarHUD>.Instance.UpdateAvatar(m_avatar, true);
        // The flag is cleared before the request so that the wait loop below blocks until this
        // request's callback sets it.
        m_doneLoadingTime = false;
        Falcon.Setting.LoadServerTime((p_callback) => { ServerTimeCallback(p_callback); });

        if (!MonoManager<PlayerDataManager>.Instance.TutorialDone)
        {
            BaseCanvas<TutorialOverlay>.Instance.Open();
        }
        // Fixed 2.5-second pause before the bundle checks.
        yield return new WaitForSeconds(2.5f);

        if (!MonoManager<AssetBundleMngr>.Instance.IsCached("manager"))
        {
            BaseCanvas<LoadingOverlay>.Instance.OpenTap();
            // Yielding the download keeps the following steps from running until the manager
            // bundle has finished.
            yield return MonoManager<AssetBundleMngr>.Instance.DownloadManager();
        }

        BundledManager<DesignHomeManager>.Create(null);

        // Uses the second entry of RemoteSettingsManager.initialThemes, so that array needs at
        // least two elements.
        if (!MonoManager<SpriteStorage>.Instance.IsCached("level" + RemoteSettingsManager.initialThemes[1]))
        {
            BaseCanvas<LoadingOverlay>.Instance.OpenTap();
            yield return MonoManager<SpriteStorage>.Instance.DownloadBaseBundle(RemoteSettingsManager.initialThemes[1]);
        }

        MonoManager<DeltaDNAManager>.Instance.DownloadTracking("END");

        // Waits frame by frame while the tutorial overlay exists and reports that it is still in
        // progress.
        while (BaseCanvas<TutorialOverlay>.Exist() && BaseCanvas<TutorialOverlay>.Instance.m_isOnTutorial)
        {
            yield return null;
        }

        BaseCanvas<ProgressLoadingOverlay>.Instance.Close();
        BaseCanvas<TopBarHUD>.Instance.HideFooter(false);
        NonMonoManager<DailyChallengesManager>.Instance.LoadChallenges();
        MonoManager<CasinoQuestManager>.Instance.QuestNotificationCheck();

        // If the server time callback never arrives, the coroutine stays in this loop and the
        // loading overlay is not closed.
        while (!m_doneLoadingTime)
        {
            yield return null;
        }

        BaseCanvas<TopBarHUD>.Instance.UpdateFreeSpin();
        // Runs after ServerTimeCallback has replaced LastLoginDate with the server time, so the
        // free coin display uses the new date.
        BaseCanvas<TopBarHUD>.Instance.UpdateFreeCoins(MonoManager<PlayerDataManager>.Instance.LastLoginDate);
        BaseCanvas<LoadingOverlay>.Instance.Close();
        MonoManager<DeltaDNAManager>.Instance.GameLoading("END");
        // The mystery gift overlay opens only when the PlayerPrefs flag MysteryGiftLevelIdle holds
        // exactly "true" and the level is a multiple of 5, for example 5, 10 or 15.
        if (PlayerPrefs.HasKey("MysteryGiftLevelIdle") && PlayerPrefs.GetString("MysteryGiftLevelIdle").Equals("true") && MonoManager<PlayerDataManager>.Instance.Level % 5 == 0)
            BaseBundledOverlay<MysteryGiftOverlay>.Instance.Open(true);

        yield return null;
    }
    #endregion


    /// <summary>
    /// Produces the nested text for one record with quoted counts, for example
    /// {"BlackJackParis":{"game_played":"3","games_won":"1500","game_bet":"900"}}.
    /// ExtractGamePrefFromJson reads this shape back.
    /// </summary>
    public string GamePrefDataToString(PlayerDataManager.GamePref p_gamePref)
    {
        string l_strData = "{";
        l_strData += "\"" + p_gamePref.gameName + "\"" + ":" + "{";
        l_strData += "\"" + GAME_PLAYED_TAG + "\":" + "\"" + p_gamePref.gamePlayed + "\"" + ",";
        l_strData += "\"" + GAMES_WON_TAG + "\":" + "\"" + p_gamePref.gameAmountWon + "\"" + ",";
        l_strData += "\"" + GAME_BET_TAG + "\":" + "\"" + p_gamePref.gameBet + "\"";
        l_strData += "}}";

        return l_strData;
    }

    /// <summary>
    /// Picks the inner object using the name already held in the struct, so the struct must have
    /// been built with its name before this call. Every field above is initialised that way.
    /// </summary>
    public void ExtractGamePrefFromJson(string p_strGamePref, ref PlayerDataManager.GamePref p_gamePref)
    {
        SetGamePref(ref p_gamePref, JsonMapper.ToObject(p_strGamePref)[p_gamePref.gameName]);
    }

    /// <summary>
    /// Reads PlayerPrefs key BackgroundSounds and returns 1 when it was never set. The stored int
    /// is returned unchanged otherwise.
    /// </summary>
    public int GetMusic()
    {
        if (!PlayerPrefs.HasKey("BackgroundSounds"))
        {
            return 1;
        }
        return PlayerPrefs.GetInt("BackgroundSounds");
    }

    /// <summary>
    /// Same pattern for the key SoundEffects: 1 when missing, otherwise the stored int.
    /// </summary>
    public int GetSoundEffects()
    {
        if (!PlayerPrefs.HasKey("SoundEffects"))
        {
            return 1;
        }
        return PlayerPrefs.GetInt("SoundEffects");
    }

    /// <summary>
    /// Updates the in-memory flag and, when online, uploads "True" or "False" under MUSIC_TAG.
    /// </summary>
    public void EnableMusic(bool p_bIsEnable)
    {
        m_bIsMusicEnable = p_bIsEnable;
        if (Tools.CheckForInternet())
            FalconClient.Falcon.UserSetting.SaveData(MUSIC_TAG, m_bIsMusicEnable.ToString(), "usersettings/add_music",
                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
    }
    /// <summary>
    /// Uploads under the literal "sfx", the same text as SFX_TAG, which ExtractDownloadUserData
    /// reads.
    /// </summary>
    public void EnableSFX(bool p_bIsEnable)
    {
        m_bIsSFXEnable = p_bIsEnable;
        if (Tools.CheckForInternet())
            FalconClient.Falcon.UserSetting.SaveData("sfx", m_bIsSFXEnable.ToString(), "usersettings/add_soundeffect",
            (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
    }
    /// <summary>
    /// Kept only in local PlayerPrefs as "True" or "False"; it is never uploaded.
    /// ExtractDownloadUserData reads it back with Convert.ToBoolean.
    /// </summary>
    public void EnableNotification(bool p_bIsEnable)
    {
        m_bIsNotificationEnable = p_bIsEnable;
        PlayerPrefs.SetString("EnableNotification", m_bIsNotificationEnable.ToString());
    }


    #region GetStatistics
    /// <summary>
    /// Loads the current-machine counters from the GamePref that matches Profile's game mode and
    /// city, or its video poker type, and then computes the win rate.
    /// </summary>
    public void GetStatistics()
    {

        switch (Profile.GetGameMode())
        {
            case GameMode.BlackJack:
                {
                    switch (Profile.GetLocation())
                    {

                        case Location.Paris:
                            {
                                // Copies the stored values into the working fields, and
                                // SetStatistics then increments those fields.
                                m_gamesPlayed = m_blackJackParis.gamePlayed;
                                m_amountBet = m_blackJackParis.gameBet;
                                m_amountWon = m_blackJackParis.gameAmountWon;
                            }
                            break;

                        case Location.Singapore:
                            {
                                m_gamesPlayed = m_blackJackSingapore.gamePlayed;
                                m_amountBet = m_blackJackSingapore.gameBet;
                                m_amountWon = m_blackJackSingapore.gameAmountWon;
                            }
                            break;

                        case Location.Sydney:
                            {
                                m_gamesPlayed = m_blackJackSydney.gamePlayed;
                                m_amountBet = m_blackJackSydney.gameBet;
                                m_amountWon = m_blackJackSydney.gameAmountWon;
                            }
                            break;

                        case Location.London:
                            {
                                m_gamesPlayed = m_blackJackLondon.gamePlayed;
                                m_amountBet = m_blackJackLondon.gameBet;
                                m_amountWon = m_blackJackLondon.gameAmountWon;
                            }
                            break;

                        case Location.Macau:
                            {
                                m_gamesPlayed = m_blackJackMacau.gamePlayed;
                                m_amountBet = m_blackJackMacau.gameBet;
                                m_amountWon = m_blackJackMacau.gameAmountWon;
                            }
                            break;

                        case Location.Vegas:
                            {
                                m_gamesPlayed = m_blackJackLasVegas.gamePlayed;
                                m_amountBet = m_blackJackLasVegas.gameBet;
                                m_amountWon = m_blackJackLasVegas.gameAmountWon;
                            }
                            break;
                    }
                }
                break;

            case GameMode.Roulette:
                {
                    switch (Profile.GetLocation())
                    {

                        case Location.Paris:
                            {
                                m_gamesPlayed = m_rouletteParis.gamePlayed;
                                m_amountBet = m_rouletteParis.gameBet;
                                m_amountWon = m_rouletteParis.gameAmountWon;
                            }
                            break;

                        case Location.Singapore:
                            {
                                m_gamesPlayed = m_rouletteSingapore.gamePlayed;
                                m_amountBet = m_rouletteSingapore.gameBet;
                                m_amountWon = m_rouletteSingapore.gameAmountWon;
                            }
                            break;

                        case Location.Sydney:
                            {
                                m_gamesPlayed = m_rouletteSydney.gamePlayed;
                                m_amountBet = m_rouletteSydney.gameBet;
                                m_amountWon = m_rouletteSydney.gameAmountWon;
                            }
                            break;

                        case Location.London:
                            {
                                m_gamesPlayed = m_rouletteLondon.gamePlayed;
                                m_amountBet = m_rouletteLondon.gameBet;
                                m_amountWon = m_rouletteLondon.gameAmountWon;
                            }
                            break;

                        case Location.Macau:
                            {
                                m_gamesPlayed = m_rouletteMacau.gamePlayed;
                                m_amountBet = m_rouletteMacau.gameBet;
                                m_amountWon = m_rouletteMacau.gameAmountWon;
                            }
                            break;

                        case Location.Vegas:
                            {
                                m_gamesPlayed = m_rouletteLasVegas.gamePlayed;
                                m_amountBet = m_rouletteLasVegas.gameBet;
                                m_amountWon = m_rouletteLasVegas.gameAmountWon;
                            }
                            break;
                    }
                }
                break;

            case GameMode.Baccarat:
                {
                    switch (Profile.GetLocation())
                    {

                        case Location.Paris:
                            {
                                m_gamesPlayed = m_baccaratParis.gamePlayed;
                                m_amountBet = m_baccaratParis.gameBet;
                                m_amountWon = m_baccaratParis.gameAmountWon;
                            }
                            break;

                        case Location.Singapore:
                            {
                                m_gamesPlayed = m_baccaratSingapore.gamePlayed;
                                m_amountBet = m_baccaratSingapore.gameBet;
                                m_amountWon = m_baccaratSingapore.gameAmountWon;
                            }
                            break;

                        case Location.Sydney:
                            {
                                m_gamesPlayed = m_baccaratSydney.gamePlayed;
                                m_amountBet = m_baccaratSydney.gameBet;
                                m_amountWon = m_baccaratSydney.gameAmountWon;
                            }
                            break;

                        case Location.London:
                            {
                                m_gamesPlayed = m_baccaratLondon.gamePlayed;
                                m_amountBet = m_baccaratLondon.gameBet;
                                m_amountWon = m_baccaratLondon.gameAmountWon;
                            }
                            break;

                        case Location.Macau:
                            {
                                m_gamesPlayed = m_baccaratMacau.gamePlayed;
                                m_amountBet = m_baccaratMacau.gameBet;
                                m_amountWon = m_baccaratMacau.gameAmountWon;
                            }
                            break;

                        case Location.Vegas:
                            {
                                m_gamesPlayed = m_baccaratLasVegas.gamePlayed;
                                m_amountBet = m_baccaratLasVegas.gameBet;
                                m_amountWon = m_baccaratLasVegas.gameAmountWon;
                            }
                            break;
                    }
                }
                break;

            case GameMode.VideoPoker:
                {
                    switch (Profile.GetVideoPokerType())
                    {

                        case VideoPokerType.TripleDouble:
                            {
                                m_gamesPlayed = m_videoPokerTripleDouble.gamePlayed;
                                m_amountBet = m_videoPokerTripleDouble.gameBet;
                                m_amountWon = m_videoPokerTripleDouble.gameAmountWon;
                            }
                            break;

                        case VideoPokerType.JacksOrBetter:
                            {
                                m_gamesPlayed = m_videoPokerJackOrBetter.gamePlayed;
                                m_amountBet = m_videoPokerJackOrBetter.gameBet;
                                m_amountWon = m_videoPokerJackOrBetter.gameAmountWon;
                            }
                            break;

                        case VideoPokerType.DeucesWild:
                            {
                                m_gamesPlayed = m_videoPokerDuecesWild.gamePlayed;
                                m_amountBet = m_videoPokerDuecesWild.gameBet;
                                m_amountWon = m_videoPokerDuecesWild.gameAmountWon;
                            }
                            break;
                    }
                }
                break;

            case GameMode.Slots:
                {
                    switch (Profile.GetTheme())
                    {

                        case Themes.WitchForest:
                            {
                                m_slotsWitchForest.gamePlayed = m_gamesPlayed;
                                m_slotsWitchForest.gameBet = m_amountBet;
                                m_slotsWitchForest.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.WildWest:
                            {
                                m_slotsWildWest.gamePlayed = m_gamesPlayed;
                                m_slotsWildWest.gameBet = m_amountBet;
                                m_slotsWildWest.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.BeachParty:
                            {
                                m_slotsBeachParty.gamePlayed = m_gamesPlayed;
                                m_slotsBeachParty.gameBet = m_amountBet;
                                m_slotsBeachParty.gameAmountWon = m_amountWon;
                            }
                            break;


                        case Themes.TreasuresEgypt:
                            {
                                m_slotsTreasuresEgypt.gamePlayed = m_gamesPlayed;
                                m_slotsTreasuresEgypt.gameBet = m_amountBet;
                                m_slotsTreasuresEgypt.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.KnightSaga:
                            {
                                m_slotsKnightSaga.gamePlayed = m_gamesPlayed;
                                m_slotsKnightSaga.gameBet = m_amountBet;
                                m_slotsKnightSaga.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.PirateQuest:
                            {
                                m_slotsPirateQuest.gamePlayed = m_gamesPlayed;
                                m_slotsPirateQuest.gameBet = m_amountBet;
                                m_slotsPirateQuest.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.JewelRush:
                            {
                                m_slotsJewelRush.gamePlayed = m_gamesPlayed;
                                m_slotsJewelRush.gameBet = m_amountBet;
                                m_slotsJewelRush.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.PocketHeroes:
                            {
                                m_slotsPocketHeroes.gamePlayed = m_gamesPlayed;
                                m_slotsPocketHeroes.gameBet = m_amountBet;
                                m_slotsPocketHeroes.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.SushiRoll:
                            {
                                m_slotsSushiRoll.gamePlayed = m_gamesPlayed;
                                m_slotsSushiRoll.gameBet = m_amountBet;
                                m_slotsSushiRoll.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.SugarLand:
                            {
                                m_slotsSugarLand.gamePlayed = m_gamesPlayed;
                                m_slotsSugarLand.gameBet = m_amountBet;
                                m_slotsSugarLand.gameAmountWon = m_amountWon;
                            }
                            break;
                    }
                }
                break;
        }

        // For example, 1250 won against 1000 bet gives a win rate of 125. With no games played it
        // shows 100.
        if (m_gamesPlayed != 0)
        {
            m_winRate = Mathf.RoundToInt(((float)m_amountWon / m_amountBet) * 100);
        }
        else
        {
            m_winRate = 100;
        }

    }
    #endregion

    #region SetStatistics

    /// <summary>
    /// Records one round. It bumps the table and lifetime game counts, adds the bet, and on any
    /// non-zero win updates win counts, totals and the biggest win. It recomputes the win rate,
    /// uploads four lifetime values when online, and copies the table values back through
    /// SaveStatistics before notifying listeners.
    /// </summary>
    public void SetStatistics(int p_betValue, ulong p_winValue = 0)
    {
        m_gamesPlayed++;
        m_totalGamesPlayed++;
        m_amountBet += p_betValue;

        // The lifetime game count is also kept in local PlayerPrefs under TotalGames, whether or
        // not a connection is available.
        PlayerPrefs.SetInt("TotalGames", m_totalGamesPlayed);

        // A win value of zero counts as a game played but not as a win.
        if (p_winValue > 0)
        {
            m_totalWins++;
            m_amountWon += p_winValue;
            m_totalAmountWon += p_winValue;
            if (m_totalBiggestWin < p_winValue)
            {
                m_totalBiggestWin = p_winValue;
            }
        }

        // For example, after bets totalling 2000 and wins of 1500, the win rate is 75.
        m_winRate = Mathf.RoundToInt(((float)m_amountWon / (float)m_amountBet) * 100);

        if (Tools.CheckForInternet())
        {
            FalconClient.Falcon.UserSetting.SaveData("biggestWin", m_totalBiggestWin.ToString(), "usersettings/add_biggestwin",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
            FalconClient.Falcon.UserSetting.SaveData("totalGames", m_totalGamesPlayed.ToString(), "usersettings/add_totalgames",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
            FalconClient.Falcon.UserSetting.SaveData("totalWins", m_totalWins.ToString(), "usersettings/add_totalwins",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
            FalconClient.Falcon.UserSetting.SaveData("amountWon", m_amountWon.ToString(), "usersettings/add_totalwon",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }


        // SaveStatistics runs before updateWinRate fires, so listeners already see the GamePref
        // record updated.
        SaveStatistics();
        if (updateWinRate != null)
        {
            updateWinRate.Invoke();
        }
    }

    /// <summary>
    /// Same steps as the int overload, but the bet is converted to int before it is added to
    /// m_amountBet.
    /// </summary>
    public void SetStatistics(ulong p_betValue, ulong p_winValue = 0)
    {
        m_gamesPlayed++;
        m_totalGamesPlayed++;
        m_amountBet += (int)p_betValue;

        PlayerPrefs.SetInt("TotalGames", m_totalGamesPlayed);

        if (p_winValue > 0)
        {
            m_totalWins++;
            m_amountWon += p_winValue;
            m_totalAmountWon += p_winValue;
            if (m_totalBiggestWin < p_winValue)
            {
                m_totalBiggestWin = p_winValue;
            }
        }

        m_winRate = Mathf.RoundToInt(((float)m_amountWon / (float)m_amountBet) * 100);

        if (Tools.CheckForInternet())
        {
            FalconClient.Falcon.UserSetting.SaveData("biggestWin", m_totalBiggestWin.ToString(), "usersettings/add_biggestwin",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
            FalconClient.Falcon.UserSetting.SaveData("totalGames", m_totalGamesPlayed.ToString(), "usersettings/add_totalgames",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
            FalconClient.Falcon.UserSetting.SaveData("totalWins", m_totalWins.ToString(), "usersettings/add_totalwins",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
            FalconClient.Falcon.UserSetting.SaveData("amountWon", m_amountWon.ToString(), "usersettings/add_totalwon",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }


        SaveStatistics();
        if (updateWinRate != null)
        {
            updateWinRate.Invoke();
        }
    }
    #endregion

    #region SaveStatistics

    /// <summary>
    /// Copies the current-machine counters into the GamePref chosen by Profile. For table games and
    /// video poker it then uploads that record through SaveGamePref. For slot themes it updates
    /// only memory, and those records reach storage through SavePlayerData or the upload
    /// dictionary.
    /// </summary>
    public void SaveStatistics()
    {
        switch (Profile.GetGameMode())
        {
            case GameMode.BlackJack:
                {
                    switch (Profile.GetLocation())
                    {

                        case Location.Paris:
                            {
                                m_blackJackParis.gamePlayed = m_gamesPlayed;
                                m_blackJackParis.gameBet = m_amountBet;
                                m_blackJackParis.gameAmountWon = m_amountWon;
                                // The struct is passed by value, so it is uploaded only after all
                                // three fields have been written.
                                SaveGamePref(m_blackJackParis);
                            }
                            break;

                        case Location.Singapore:
                            {
                                m_blackJackSingapore.gamePlayed = m_gamesPlayed;
                                m_blackJackSingapore.gameBet = m_amountBet;
                                m_blackJackSingapore.gameAmountWon = m_amountWon;
                                SaveGamePref(m_blackJackSingapore);
                            }
                            break;

                        case Location.Sydney:
                            {
                                m_blackJackSydney.gamePlayed = m_gamesPlayed;
                                m_blackJackSydney.gameBet = m_amountBet;
                                m_blackJackSydney.gameAmountWon = m_amountWon;
                                SaveGamePref(m_blackJackSydney);
                            }
                            break;

                        case Location.London:
                            {
                                m_blackJackLondon.gamePlayed = m_gamesPlayed;
                                m_blackJackLondon.gameBet = m_amountBet;
                                m_blackJackLondon.gameAmountWon = m_amountWon;
                                SaveGamePref(m_blackJackLondon);
                            }
                            break;

                        case Location.Macau:
                            {
                                m_blackJackMacau.gamePlayed = m_gamesPlayed;
                                m_blackJackMacau.gameBet = m_amountBet;
                                m_blackJackMacau.gameAmountWon = m_amountWon;
                                SaveGamePref(m_blackJackMacau);
                            }
                            break;

                        case Location.Vegas:
                            {
                                m_blackJackLasVegas.gamePlayed = m_gamesPlayed;
                                m_blackJackLasVegas.gameBet = m_amountBet;
                                m_blackJackLasVegas.gameAmountWon = m_amountWon;
                                SaveGamePref(m_blackJackLasVegas);
                            }
                            break;
                    }
                }
                break;

            case GameMode.Roulette:
                {
                    switch (Profile.GetLocation())
                    {

                        case Location.Paris:
                            {
                                m_rouletteParis.gamePlayed = m_gamesPlayed;
                                m_rouletteParis.gameBet = m_amountBet;
                                m_rouletteParis.gameAmountWon = m_amountWon;
                                SaveGamePref(m_rouletteParis);

                            }
                            break;

                        case Location.Singapore:
                            {
                                m_rouletteSingapore.gamePlayed = m_gamesPlayed;
                                m_rouletteSingapore.gameBet = m_amountBet;
                                m_rouletteSingapore.gameAmountWon = m_amountWon;
                                SaveGamePref(m_rouletteSingapore);
                            }
                            break;

                        case Location.Sydney:
                            {
                                m_rouletteSydney.gamePlayed = m_gamesPlayed;
                                m_rouletteSydney.gameBet = m_amountBet;
                                m_rouletteSydney.gameAmountWon = m_amountWon;
                                SaveGamePref(m_rouletteSydney);
                            }
                            break;

                        case Location.London:
                            {
                                m_rouletteLondon.gamePlayed = m_gamesPlayed;
                                m_rouletteLondon.gameBet = m_amountBet;
                                m_rouletteLondon.gameAmountWon = m_amountWon;
                                SaveGamePref(m_rouletteLondon);
                            }
                            break;

                        case Location.Macau:
                            {
                                m_rouletteMacau.gamePlayed = m_gamesPlayed;
                                m_rouletteMacau.gameBet = m_amountBet;
                                m_rouletteMacau.gameAmountWon = m_amountWon;
                                SaveGamePref(m_rouletteMacau);
                            }
                            break;

                        case Location.Vegas:
                            {
                                m_rouletteLasVegas.gamePlayed = m_gamesPlayed;
                                m_rouletteLasVegas.gameBet = m_amountBet;
                                m_rouletteLasVegas.gameAmountWon = m_amountWon;
                                SaveGamePref(m_rouletteLasVegas);
                            }
                            break;
                    }
                }
                break;

            case GameMode.Baccarat:
                {
                    switch (Profile.GetLocation())
                    {

                        case Location.Paris:
                            {
                                m_baccaratParis.gamePlayed = m_gamesPlayed;
                                m_baccaratParis.gameBet = m_amountBet;
                                m_baccaratParis.gameAmountWon = m_amountWon;
                                SaveGamePref(m_baccaratParis);
                            }
                            break;

                        case Location.Singapore:
                            {
                                m_baccaratSingapore.gamePlayed = m_gamesPlayed;
                                m_baccaratSingapore.gameBet = m_amountBet;
                                m_baccaratSingapore.gameAmountWon = m_amountWon;
                                SaveGamePref(m_baccaratSingapore);
                            }
                            break;

                        case Location.Sydney:
                            {
                                m_baccaratSydney.gamePlayed = m_gamesPlayed;
                                m_baccaratSydney.gameBet = m_amountBet;
                                m_baccaratSydney.gameAmountWon = m_amountWon;
                                SaveGamePref(m_baccaratSydney);
                            }
                            break;

                        case Location.London:
                            {
                                m_baccaratLondon.gamePlayed = m_gamesPlayed;
                                m_baccaratLondon.gameBet = m_amountBet;
                                m_baccaratLondon.gameAmountWon = m_amountWon;
                                SaveGamePref(m_baccaratLondon);
                            }
                            break;

                        case Location.Macau:
                            {
                                m_baccaratMacau.gamePlayed = m_gamesPlayed;
                                m_baccaratMacau.gameBet = m_amountBet;
                                m_baccaratMacau.gameAmountWon = m_amountWon;
                                SaveGamePref(m_baccaratMacau);
                            }
                            break;
                        case Location.Vegas:
                            {
                                m_baccaratLasVegas.gamePlayed = m_gamesPlayed;
                                m_baccaratLasVegas.gameBet = m_amountBet;
                                m_baccaratLasVegas.gameAmountWon = m_amountWon;
                                SaveGamePref(m_baccaratLasVegas);
                            }
                            break;
                    }

                }
                break;

            case GameMode.VideoPoker:
                {
                    switch (Profile.GetVideoPokerType())
                    {
                        case VideoPokerType.TripleDouble:
                            {
                                m_videoPokerTripleDouble.gamePlayed = m_gamesPlayed;
                                m_videoPokerTripleDouble.gameBet = m_amountBet;
                                m_videoPokerTripleDouble.gameAmountWon = m_amountWon;
                                SaveGamePref(m_videoPokerTripleDouble);
                            }
                            break;

                        case VideoPokerType.JacksOrBetter:
                            {
                                m_videoPokerJackOrBetter.gamePlayed = m_gamesPlayed;
                                m_videoPokerJackOrBetter.gameBet = m_amountBet;
                                m_videoPokerJackOrBetter.gameAmountWon = m_amountWon;
                                SaveGamePref(m_videoPokerJackOrBetter);
                            }
                            break;

                        case VideoPokerType.DeucesWild:
                            {
                                m_videoPokerDuecesWild.gamePlayed = m_gamesPlayed;
                                m_videoPokerDuecesWild.gameBet = m_amountBet;
                                m_videoPokerDuecesWild.gameAmountWon = m_amountWon;
                                SaveGamePref(m_videoPokerDuecesWild);
                            }
                            break;
                    }
                }
                break;

            case GameMode.Slots:
                {
                    switch (Profile.GetTheme())
                    {

                        case Themes.WitchForest:
                            {
                                m_slotsWitchForest.gamePlayed = m_gamesPlayed;
                                m_slotsWitchForest.gameBet = m_amountBet;
                                m_slotsWitchForest.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.WildWest:
                            {
                                m_slotsWildWest.gamePlayed = m_gamesPlayed;
                                m_slotsWildWest.gameBet = m_amountBet;
                                m_slotsWildWest.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.BeachParty:
                            {
                                m_slotsBeachParty.gamePlayed = m_gamesPlayed;
                                m_slotsBeachParty.gameBet = m_amountBet;
                                m_slotsBeachParty.gameAmountWon = m_amountWon;
                            }
                            break;


                        case Themes.TreasuresEgypt:
                            {
                                m_slotsTreasuresEgypt.gamePlayed = m_gamesPlayed;
                                m_slotsTreasuresEgypt.gameBet = m_amountBet;
                                m_slotsTreasuresEgypt.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.KnightSaga:
                            {
                                m_slotsKnightSaga.gamePlayed = m_gamesPlayed;
                                m_slotsKnightSaga.gameBet = m_amountBet;
                                m_slotsKnightSaga.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.PirateQuest:
                            {
                                m_slotsPirateQuest.gamePlayed = m_gamesPlayed;
                                m_slotsPirateQuest.gameBet = m_amountBet;
                                m_slotsPirateQuest.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.JewelRush:
                            {
                                m_slotsJewelRush.gamePlayed = m_gamesPlayed;
                                m_slotsJewelRush.gameBet = m_amountBet;
                                m_slotsJewelRush.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.PocketHeroes:
                            {
                                m_slotsPocketHeroes.gamePlayed = m_gamesPlayed;
                                m_slotsPocketHeroes.gameBet = m_amountBet;
                                m_slotsPocketHeroes.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.SushiRoll:
                            {
                                m_slotsSushiRoll.gamePlayed = m_gamesPlayed;
                                m_slotsSushiRoll.gameBet = m_amountBet;
                                m_slotsSushiRoll.gameAmountWon = m_amountWon;
                            }
                            break;

                        case Themes.SugarLand:
                            {
                                m_slotsSugarLand.gamePlayed = m_gamesPlayed;
                                m_slotsSugarLand.gameBet = m_amountBet;
                                m_slotsSugarLand.gameAmountWon = m_amountWon;
                            }
                            break;
                    }
                }
                break;
        }

    }

    /// <summary>
    /// A table's or city's statistics go to the cloud save under its name, where
    /// ExtractDownloadUserData reads them back at the next start.
    /// </summary>
    void SaveGamePref(PlayerDataManager.GamePref p_gamePref)
    {
        // Uses UserSetting.Save, with the record name as the key and the nested JSON as the value.
        // It skips the upload when Tools.CheckForInternet reports no connection.
        if (Tools.CheckForInternet())
            FalconClient.Falcon.UserSetting.Save(p_gamePref.gameName, GamePrefDataToString(p_gamePref),
                (p_callback) => { SaveSettingsCallback(p_callback); });
    }
    #endregion

    #region ResetStatistics

    /// <summary>
    /// Zeroes the working counters and the win rate, and replaces only the GamePref selected by
    /// Profile with a fresh one. Nothing is uploaded, so the stored copy changes only on the next
    /// save of that record.
    /// </summary>
    public void ResetStatistics()
    {
        m_gamesPlayed = 0;
        m_amountBet = 0;
        m_amountWon = 0;
        m_winRate = 0;

        switch (Profile.GetGameMode())
        {
            case GameMode.BlackJack:
                {
                    switch (Profile.GetLocation())
                    {

                        case Location.Paris:
                            {
                                m_blackJackParis = new PlayerDataManager.GamePref(BLACKJACK_PARIS_TAG);
                            }
                            break;

                        case Location.Singapore:
                            {
                                m_blackJackSingapore = new PlayerDataManager.GamePref(BLACKJACK_SINGAPORE_TAG);
                            }
                            break;

                        case Location.Sydney:
                            {
                                m_blackJackSydney = new PlayerDataManager.GamePref(BLACKJACK_SYDNEY_TAG);
                            }
                            break;

                        case Location.London:
                            {
                                m_blackJackLondon = new PlayerDataManager.GamePref(BLACKJACK_LONDON_TAG);
                            }
                            break;

                        case Location.Macau:
                            {
                                m_blackJackMacau = new PlayerDataManager.GamePref(BLACKJACK_MACAU_TAG);
                            }
                            break;

                        case Location.Vegas:
                            {
                                m_blackJackLasVegas = new PlayerDataManager.GamePref(BLACKJACK_LASVEGAS_TAG);
                            }
                            break;
                    }
                }
                break;

            case GameMode.Roulette:
                {
                    switch (Profile.GetLocation())
                    {

                        case Location.Paris:
                            {
                                m_rouletteParis = new PlayerDataManager.GamePref(ROULETTE_PARIS_TAG);

                            }
                            break;

                        case Location.Singapore:
                            {
                                m_rouletteSingapore = new PlayerDataManager.GamePref(ROULETTE_SINGAPORE_TAG);
                            }
                            break;

                        case Location.Sydney:
                            {
                                m_rouletteSydney = new PlayerDataManager.GamePref(ROULETTE_SYDNEY_TAG);
                            }
                            break;

                        case Location.London:
                            {
                                m_rouletteLondon = new PlayerDataManager.GamePref(ROULETTE_LONDON_TAG);
                            }
                            break;

                        case Location.Macau:
                            {
                                m_rouletteMacau = new PlayerDataManager.GamePref(ROULETTE_MACAU_TAG);
                            }
                            break;

                        case Location.Vegas:
                            {
                                m_rouletteLasVegas = new PlayerDataManager.GamePref(ROULETTE_LASVEGAS_TAG);
                            }
                            break;
                    }
                }
                break;

            case GameMode.Baccarat:
                {
                    switch (Profile.GetLocation())
                    {

                        case Location.Paris:
                            {
                                m_baccaratParis = new PlayerDataManager.GamePref(BACCARAT_PARIS_TAG);
                            }
                            break;

                        case Location.Singapore:
                            {
                                m_baccaratSingapore = new PlayerDataManager.GamePref(BACCARAT_SINGAPORE_TAG);
                            }
                            break;

                        case Location.Sydney:
                            {
                                m_baccaratSydney = new PlayerDataManager.GamePref(BACCARAT_SYDNEY_TAG);
                            }
                            break;

                        case Location.London:
                            {
                                m_baccaratLondon = new PlayerDataManager.GamePref(BACCARAT_LONDON_TAG);
                            }
                            break;

                        case Location.Macau:
                            {
                                m_baccaratMacau = new PlayerDataManager.GamePref(BACCARAT_MACAU_TAG);
                            }
                            break;

                        case Location.Vegas:
                            {
                                m_baccaratLasVegas = new PlayerDataManager.GamePref(BACCARAT_LASVEGAS_TAG);
                            }
                            break;
                    }

                }
                break;

            case GameMode.VideoPoker:
                {
                    switch (Profile.GetVideoPokerType())
                    {
                        case VideoPokerType.TripleDouble:
                            {
                                m_videoPokerTripleDouble = new PlayerDataManager.GamePref(VIDEOPOKER_TRIPLEDOUBLE_TAG);
                            }
                            break;

                        case VideoPokerType.JacksOrBetter:
                            {
                                m_videoPokerJackOrBetter = new PlayerDataManager.GamePref(VIDEOPOKER_JACKSORBETTER_TAG);
                            }
                            break;

                        case VideoPokerType.DeucesWild:
                            {
                                m_videoPokerDuecesWild = new PlayerDataManager.GamePref(VIDEOPOKER_DUECESWILD_TAG);
                            }
                            break;

                    }
                }
                break;

            case GameMode.Slots:
                {
                    switch (Profile.GetTheme())
                    {
                        case Themes.WitchForest:
                            {
                                m_slotsWitchForest = new PlayerDataManager.GamePref(SLOTS_WITCHFOREST_TAG);
                            }
                            break;

                        case Themes.WildWest:
                            {
                                m_slotsWildWest = new PlayerDataManager.GamePref(SLOTS_WILDWEST_TAG);
                            }
                            break;

                        case Themes.BeachParty:
                            {
                                m_slotsBeachParty = new PlayerDataManager.GamePref(SLOTS_BEACHPARTY_TAG);
                            }
                            break;

                        case Themes.TreasuresEgypt:
                            {
                                m_slotsTreasuresEgypt = new PlayerDataManager.GamePref(SLOTS_TREASURESEGYPT_TAG);
                            }
                            break;

                        case Themes.KnightSaga:
                            {
                                m_slotsKnightSaga = new PlayerDataManager.GamePref(SLOTS_KNIGHTSAGA_TAG);
                            }
                            break;

                        case Themes.PirateQuest:
                            {
                                m_slotsPirateQuest = new PlayerDataManager.GamePref(SLOTS_PIRATEQUEST_TAG);
                            }
                            break;

                        case Themes.JewelRush:
                            {
                                m_slotsJewelRush = new PlayerDataManager.GamePref(SLOTS_JEWELRUSH_TAG);
                            }
                            break;

                        case Themes.PocketHeroes:
                            {
                                m_slotsPocketHeroes = new PlayerDataManager.GamePref(SLOTS_POCKETHEROES_TAG);
                            }
                            break;

                        case Themes.SushiRoll:
                            {
                                m_slotsSushiRoll = new PlayerDataManager.GamePref(SLOTS_SUSHIROLL_TAG);
                            }
                            break;

                        case Themes.SugarLand:
                            {
                                m_slotsSugarLand = new PlayerDataManager.GamePref(SLOTS_SUGARLAND_TAG);
                            }
                            break;
                    }
                }
                break;
        }

        // Listeners are notified after the reset, so a displayed win rate reads 0.
        if (updateWinRate != null)
            updateWinRate.Invoke();
    }

    #endregion

    #endregion

    #region PLAYER SETTING FUNCTIONS

    #region Coins
    /// <summary>
    /// Sets the balance directly without the cap, the peak update or any upload, and then notifies
    /// coin listeners without animation.
    /// </summary>
    public void ForceSetCoins(ulong p_fCoin)
    {
        m_fCoins = p_fCoin;

        if (updateCoins != null)
            updateCoins(false);
    }

    /// <summary>
    /// Caps the balance at 1,999,999,999,999, for example after a large AddPlayerCoins. It notifies
    /// coin listeners, raises the recorded peak balance, and uploads that peak when online.
    /// </summary>
    void ValidateCoins(string p_log)
    {
        DUtil.Log("PlayerDataManager::ValidateCoins");

        if (m_fCoins < 0 || m_fCoins > 1999999999999)
        {
            m_fCoins = 1999999999999;
        }

        if (updateCoins != null)
        {
            updateCoins(false);

            // Sits inside the listener check, so the peak is raised when at least one updateCoins
            // subscriber exists.
            if (m_fCoins > m_biggestCoins)
            {
                m_biggestCoins = m_fCoins;
            }
        }

        if (Tools.CheckForInternet())
            FalconClient.Falcon.UserSetting.SaveData(BIGGEST_COINS_TAG, m_biggestCoins.ToString(), "usersettings/add_biggestcoins",
                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
    }

    /// <summary>
    /// Adds coins unless the balance is already at the cap. Then ValidateCoins clamps the result
    /// and the balance is uploaded when online. For example, 1,999,999,999,000 plus 5000 ends at
    /// 1,999,999,999,999. The achievement check looks at the balance before the addition.
    /// </summary>
    public void AddPlayerCoins(ulong p_fCoins, string p_log)
    {
        if (m_fCoins >= 1000000000)
        {
            CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
        }

        if (m_fCoins < 1999999999999)
        {
            m_fCoins += p_fCoins;

            ValidateCoins(p_log);
        }
        else
        {
            // At or above the cap, nothing is added, validated or uploaded.
            return;
        }

        // The final argument, COIN_TAG, is passed to SaveData here, while most other uploads pass
        // an empty string.
        if (Tools.CheckForInternet())
            FalconClient.Falcon.UserSetting.SaveData("coins", m_fCoins.ToString(), "usersettings/add_coins",
                (p_callback) => { SaveSettingsCallback(p_callback); }, COIN_TAG);
    }

    /// <summary>
    /// Subtracts coins with a floor of zero: 500 coins minus 800 leaves 0, not a wrapped ulong. It
    /// returns early at a zero balance. After validation it uploads when online and otherwise opens
    /// NoInternetOverlay.
    /// </summary>
    public void DeductPlayerCoins(ulong p_fCoins, string p_log)
    {
        if (m_fCoins <= 0)
        {
            return;
        }

        if (p_fCoins > m_fCoins)
            m_fCoins = 0;
        else
            m_fCoins -= p_fCoins;

        ValidateCoins(p_log);

        if (Tools.CheckForInternet())
            FalconClient.Falcon.UserSetting.SaveData("coins", m_fCoins.ToString(), "usersettings/add_coins",
                (p_callback) => { SaveSettingsCallback(p_callback); }, COIN_TAG);
        else
        {
            BaseCanvas<NoInternetOverlay>.Instance.Open();
        }
    }
    #endregion

    #region Favorites
    /// <summary>
    /// Adds the theme only if it is not already listed, and uploads the whole list only when it
    /// actually changed.
    /// </summary>
    public void AddFavorites(int p_theme)
    {
        if (!m_favorites.Contains(p_theme))
        {
            m_favorites.Add(p_theme);

            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(FAVORITES_TAG, Json.Serialize(m_favorites), "usersettings/add_favorites",
                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Removes the theme only if it is present. List.Remove deletes the first match, and
    /// AddFavorites keeps the entries unique.
    /// </summary>
    public void RemoveFavorites(int p_theme)
    {
        if (m_favorites.Contains(p_theme))
        {
            m_favorites.Remove(p_theme);

            if (Tools.CheckForInternet())
                FalconClient.Falcon.UserSetting.SaveData(FAVORITES_TAG, Json.Serialize(m_favorites), "usersettings/add_favorites",
                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }
    #endregion

    #region Slot Machine Unlock
    /// <summary>
    /// Looks the theme up by its text form. It returns false when the theme has no entry or the
    /// machine type is not in its list.
    /// </summary>
    public bool IsMachineUnlockedByDiamonds(int p_theme, int p_machineType)
    {
        if (m_unlockedMachine.ContainsKey(p_theme.ToString()))
        {//if theme
            List<int> l_machineType = m_unlockedMachine[p_theme.ToString()];

            if (l_machineType.Contains(p_machineType))
                return true;
            else
                return false;
        }

        return false;
    }

    /// <summary>
    /// Creates the theme's list on first use, then appends the machine type and uploads the whole
    /// map. The type is not checked for duplicates, so a second call adds it again;
    /// IsMachineUnlockedByDiamonds still answers true either way.
    /// </summary>
    public void SetUnlockedMachine(int p_theme, int p_machineType)
    {
        if (!m_unlockedMachine.ContainsKey(p_theme.ToString()))
        {
            m_unlockedMachine.Add(p_theme.ToString(), new List<int>());
        }

        List<int> l_machineType = m_unlockedMachine[p_theme.ToString()];
        l_machineType.Add(p_machineType);

        if (Tools.CheckForInternet())
            FalconClient.Falcon.UserSetting.SaveData(UNLOCK_TAG, Json.Serialize(m_unlockedMachine), "usersettings/add_unlock",
                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
    }
    #endregion

    #region Diamonds and Keys
    /// <summary>
    /// Returns without adding once the balance has reached 1,999,999,999. The upload happens before
    /// listeners are notified.
    /// </summary>
    public void AddPlayerDiamonds(int p_diamonds)
    {
        if (m_diamonds >= 1999999999)
        {
            return;
        }

        m_diamonds += p_diamonds;

        if (Tools.CheckForInternet())
            FalconClient.Falcon.UserSetting.SaveData(DIAMOND_TAG, m_diamonds.ToString(), "usersettings/add_gems",
                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        if (UpdateDiamonds != null)
            UpdateDiamonds();
    }

    /// <summary>
    /// Returns early at a zero balance. DeltaDNAManager.DiamondTracker is called twice around the
    /// deduction, each time reading PlayerPrefs diamondStartBalance: first with that value, then
    /// with the new balance and the difference between them. Listeners are notified before the
    /// upload.
    /// </summary>
    public void DeductPlayerDiamonds(int p_diamonds)
    {
        if (m_diamonds <= 0)
        {
            return;
        }
        MonoManager<DeltaDNAManager>.Instance.saveDiamondStartBalance();
        MonoManager<DeltaDNAManager>.Instance.DiamondTracker(PlayerPrefs.GetInt("diamondStartBalance"));
        m_diamonds -= p_diamonds;
        MonoManager<DeltaDNAManager>.Instance.DiamondTracker(Diamonds, (Diamonds - PlayerPrefs.GetInt("diamondStartBalance")));
        if (UpdateDiamonds != null)
            UpdateDiamonds();

        if (Tools.CheckForInternet())
            FalconClient.Falcon.UserSetting.SaveData(DIAMOND_TAG, m_diamonds.ToString(), "usersettings/add_gems",
                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
    }
    #endregion

    #region Sync

    /// <summary>
    /// Asks the backend for pending purchases. AsyncSaveChips handles the reply.
    /// </summary>
    public void SyncPurchases()
    {
        FalconClient.Falcon.Purchase.SyncPurchases((p_callback) => AsyncSaveChips(p_callback));
    }

    /// <summary>
    /// Purpose of this method is to sync chips from servers. Listing purchases is expected
    /// to be the only part that communicates to the server for online usage. This will get
    /// the amount to be added to the player.
    /// </summary>
    /// <param name="ret">Lis of purchases.</param>
    public void AsyncSaveChips(FalconCallbackReturn ret)
    {
        DUtil.Log("PlayerDataManager::AsyncSave");
        try
        {
            // Only items whose category equals COIN_TAG count. For each one, a prompt shows the
            // amount and the content is added to the sync total. For example, two coin purchases
            // of 1000 and 5000 give a total of 6000.
            if (ret["data"] != null)
            {
                List<System.Object> retPurchases = ret.Get<List<System.Object>>("data");
                DUtil.Log("PDM: " + retPurchases); m_fSyncedCoins = 0;
                foreach (object item in retPurchases)
                {
                    Dictionary<string, object> _items = item as Dictionary<string, object>;

                    if (_items["category"].ToString() == COIN_TAG)
                    {
                        BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams(_items["content"].ToString(), _items["category"].ToString());
                        BaseCanvas<PromptOverlay>.Instance.Open("Transaction Completed", "Your purchase of {[PARAM]} {[PARAM2]} has been granted.");
                        m_fSyncedCoins += ulong.Parse(_items["content"].ToString());
                    }
                }
                // The total is added to the balance in one step after the loop. An exception in
                // the loop is logged, and coins already counted in the sync total are not added.
                m_fCoins += m_fSyncedCoins;
            }
        }
        catch (Exception e)
        {
            DUtil.Log(e.Message);
        }
        // Runs whether or not the reply parsed, so coin listeners are always notified and the peak
        // is always checked.
        ValidateCoins("Validation");
    }
    #endregion

    #region Experience
    /// <summary>
    /// Listeners receive false from ForceSetExp and true from AddPlayerExp.
    /// </summary>
    public delegate void UpdateExperienceDelegate(bool p_bAnimate);

    public event UpdateExperienceDelegate updateExperience;

    /// <summary>
    /// Sets total experience and derives the level from a curve where level i needs i * 5000 more
    /// than level i - 1, giving cumulative limits of 5000, 15000, 30000 and so on. For example,
    /// 20000 experience gives level 3 at 0.333 progress between 15000 and 30000. Past 100 levels,
    /// it holds at 100 with 0.99999.
    /// </summary>
    public void ForceSetExp(long p_fExperience)
    {
        m_fExperience = p_fExperience;

        int l_lastExp = 0;
        int l_exp = 0;
        int l_level = 100;
        double l_lastpercent = 0;

        for (int i = 1; i <= 100; i++)
        {
            l_lastExp = l_exp;
            l_exp += i * 5000;
            // Integer division gives 0 only while the experience is below the cumulative limit,
            // which marks the first level not yet completed.
            if (m_fExperience / l_exp < 1)
            {
                l_level = i;
                l_lastpercent = Mathf.InverseLerp(l_lastExp, l_exp, m_fExperience);
                break;
            }
        }

        if (l_level >= 100)
        {
            m_level = 100;
            m_fExpPercent = 0.99999f;
        }
        else
        {
            m_level = l_level;
            m_fExpPercent = (float)l_lastpercent;
        }

        if (updateExperience != null)
        {
            updateExperience(false);
        }
    }

    /// <summary>
    /// Adds experience times the sum of the booster multiplier and the event multiplier. For
    /// example, 10 with a multiplier of 2 adds 20. When the result passes the current level's
    /// threshold, the level goes up by exactly one and experience restarts at 0. Otherwise
    /// BurnOutManager checks for burn-out. The new level and experience are uploaded when online.
    /// </summary>
    public void AddPlayerExp(long p_fExperience, string p_log)
    {
        Debug.LogError("EXP to Added: " + m_fExperience);

        long addExpMulti = NonMonoManager<BoosterManager>.Instance.expMultiplier + RemoteSettingsManager.EventExpMultiplier;
        // Used only in the log line below, and it does not include the multiplier.
        long addedTotal = m_fExperience + p_fExperience;
        Debug.LogError("EXP to Added total: " + addedTotal);
        m_fExperience += (p_fExperience * addExpMulti);
        Debug.LogError("EXP to Added + Multiplier: " + m_fExperience);

        long l_PreviousExp = 50;
        long l_exp = 0;
        int l_level = 1;
        double l_percent = 0;

        // Same threshold loop as the Percentage getter, giving for example 150 at level 2 and 450
        // at level 3. The two loops must stay identical.
        for (int i = 3; i <= m_level + 1; i++)
        {
            if (i > 100)
            {
                break;
            }

            if (i <= 4)
            {
                l_PreviousExp *= 3;
            }
            else if (i <= 6)
            {
                l_PreviousExp *= 2;
            }
            else if (i <= 8)
            {
                l_PreviousExp = l_PreviousExp * 15 / 10;
            }
            else if (i <= 100)
            {
                l_PreviousExp = l_PreviousExp * 12 / 10;
            }
        }

        Debug.LogError(l_PreviousExp);

        // At level 2 with a threshold of 150, a total of 160 means level 3. A total of exactly 150
        // stays at level 2, because the test is strictly greater than.
        if (m_fExperience > l_PreviousExp)
        {
            l_level = m_level + 1;
            l_percent = Mathf.InverseLerp(l_exp, l_PreviousExp, m_fExperience);

        }
        else
        {
            l_percent = Mathf.InverseLerp(l_exp, l_PreviousExp, m_fExperience);
        }

        if (l_level >= 999)
        {
            l_level = 999;
            m_fExpPercent = 0.99999f;
        }
        else
        {
            if (l_level > m_level)
            {
                m_level = l_level;
                // Experience restarts at 0 on level-up. Any amount above the threshold does not
                // carry into the new level.
                m_fExperience = 0;
                BaseCanvas<LevelUpOverlay>.Instance.Open();
                Dictionary<string, string> LevelUpListValues = new Dictionary<string, string>();
                LevelUpListValues.Add("value", m_level.ToString());
                // Every level-up is reported to AppsFlyer as LevelUp. Extra events are sent for
                // the Level_3 and Level_5 members of PlayerLevel and for every multiple of ten
                // from Level_10 through Level_50.
                AppsFlyer.trackRichEvent("LevelUp", LevelUpListValues);
                if (m_level == (int)PlayerLevel.Level_3)
                {
                    LevelUpListValues.Clear();
                    LevelUpListValues.Add("value", m_level.ToString());
                    AppsFlyer.trackRichEvent("LevelUp_3", LevelUpListValues);
                }

                if (m_level == (int)PlayerLevel.Level_5)
                {
                    LevelUpListValues.Clear();
                    LevelUpListValues.Add("value", m_level.ToString());
                    AppsFlyer.trackRichEvent("LevelUp_5", LevelUpListValues);
                }
                if (m_level >= (int)PlayerLevel.Level_10 && m_level <= (int)PlayerLevel.Level_50 && m_level % 10 == 0)
                {
                    LevelUpListValues.Clear();
                    LevelUpListValues.Add("value", m_level.ToString());
                    AppsFlyer.trackRichEvent("LevelUp_" + m_level, LevelUpListValues);
                }
            }
            else
                NonMonoManager<BurnOutManager>.Instance.CheckBurnOut();

            // The percentage is computed against the threshold of the level held before this call.
            // Right after a level-up, with experience at 0, it reads 0.
            l_percent = Mathf.InverseLerp(l_exp, l_PreviousExp, m_fExperience);
            m_fExpPercent = (float)l_percent;
        }

        if (updateExperience != null)
        {
            updateExperience(true);
        }

        Dictionary<string, string> GainedEXPListValue = new Dictionary<string, string>();
        GainedEXPListValue.Add("EXP gained", p_fExperience.ToString());
        AppsFlyer.trackRichEvent("Gained EXP", GainedEXPListValue);

        if (Tools.CheckForInternet())
        {
            FalconClient.Falcon.UserSetting.SaveData("playerLevel", m_level.ToString(), "usersettings/add_plevel",
                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
            FalconClient.Falcon.UserSetting.SaveData(EXPERIENCE_TAG, m_fExperience.ToString(), "usersettings/add_exp",
                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
        }
    }

    /// <summary>
    /// Converts a bet into experience at one point per 1000 coins, using integer division. A bet of
    /// 25000 gives 25, and any bet under 1000 gives 0 before the multipliers in AddPlayerExp.
    /// </summary>
    public void ComputeExperience(long p_betValue, string p_log)
    {
        long l_experience = p_betValue / 1000;

        AddPlayerExp(l_experience, p_log);
    }

    #endregion

    #region Slots

    /// <summary>
    /// Stored only in PlayerPrefs, under SlotsBonus_ followed by the chapter number.
    /// </summary>
    public void SaveChapterBonus(int p_chapter, int p_value)
    {
        UnityEngine.PlayerPrefs.SetInt("SlotsBonus_" + p_chapter, p_value);
    }

    /// <summary>
    /// Returns the stored bonus for a chapter. A missing value or any value above 10000 is replaced
    /// by a random number from 850 to 1349, stored, and returned. Random.Range with int arguments
    /// excludes the upper bound, so the offset runs from 0 to 499.
    /// </summary>
    public int GetChapterBonus(int p_chapter)
    {
        if (UnityEngine.PlayerPrefs.HasKey("SlotsBonus_" + p_chapter))
        {
            int intInfo = UnityEngine.PlayerPrefs.GetInt("SlotsBonus_" + p_chapter);

            if (intInfo > 10000)
            {
                int l_temp = UnityEngine.Random.Range(0, 500) + 850;
                UnityEngine.PlayerPrefs.SetInt("SlotsBonus_" + p_chapter, l_temp);
                return l_temp;
            }
            else
            {
                return intInfo;
            }
        }
        else
        {
            int l_temp = UnityEngine.Random.Range(0, 500) + 850;
            UnityEngine.PlayerPrefs.SetInt("SlotsBonus_" + p_chapter, l_temp);
            return l_temp;
        }
    }
    #endregion

    #region TimezLeft

    /// <summary>
    /// Subtracts the seconds between the saved TimeInterval stamp and m_currentTime from both saved
    /// timers. For example, TimeLeft 3600 after 600 seconds away becomes 3000. The result can drop
    /// below 0, and RefreshTimer later clamps it. With no stamp, both timers start at 0.
    /// </summary>
    public void CheckTimeInterval()
    {
        TimeSpan l_timeSpan = m_currentTime - m_baseTime;
        double l_oldInterval, l_newInterval = 0;
        double l_timePassed = 0;

        if (PlayerPrefs.HasKey("TimeInterval"))
        {
            // The stamp is DateTime.ToBinary text written by SaveTime, so FromBinary restores the
            // exact DateTime that was saved.
            Int64 l_previousTime = Convert.ToInt64(PlayerPrefs.GetString("TimeInterval"));
            DateTime l_startTime = DateTime.FromBinary(l_previousTime);
            l_oldInterval = (l_startTime - m_baseTime).TotalSeconds;
            l_newInterval = l_timeSpan.TotalSeconds;
            l_timePassed = l_newInterval - l_oldInterval;

            DUtil.Log("new Interval" + l_newInterval + " old:" + l_oldInterval + " timePassed:" + l_timePassed);

            m_ftimeLeft = PlayerPrefs.GetFloat("TimeLeft") - (float)l_timePassed;
            m_fchestTimer = PlayerPrefs.GetFloat("ChestTimer") - (float)l_timePassed;

        }
        else
        {
            m_ftimeLeft = 0;
            m_fchestTimer = 0;
        }

    }

    /// <summary>
    /// Stores both timers and the current time as ToBinary text, then calls PlayerPrefs.Save so
    /// they are written to disk immediately for CheckTimeInterval to read.
    /// </summary>
    public void SaveTime()
    {
        PlayerPrefs.SetFloat("TimeLeft", m_ftimeLeft);
        PlayerPrefs.SetFloat("ChestTimer", m_fchestTimer);
        PlayerPrefs.SetString("TimeInterval", DateTime.Now.ToBinary().ToString());

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each call lowers each timer by one second until it reaches 0. At 0 or below, the timer is
    /// pinned to 0 and its collect flag is set to false.
    /// </summary>
    public void RefreshTimer()
    {
        if (m_ftimeLeft <= 0)
        {

            m_bCollectCoin = false;
            m_ftimeLeft = 0;

        }
        else
        {
            m_ftimeLeft--;
        }
        if (m_fchestTimer <= 0)
        {

            m_bCollectChest = false;
            m_fchestTimer = 0;

        }
        else
        {
            m_fchestTimer--;
        }
    }

    /// <summary>
    /// Setting true restarts the coin timer at 3600 seconds and, when a user is logged in, saves
    /// the claim time under COINS_LAST_CLAIMED. Setting false changes only the flag.
    /// </summary>
    public bool CollectCoin
    {
        get
        {
            return m_bCollectCoin;
        }
        set
        {
            m_bCollectCoin = value;
            if (value == true)
            {
                m_ftimeLeft = 3600;
                if (FalconClient.Falcon.CurrentUser != null)
                    FalconClient.Falcon.CurrentUser.SaveSetting(COINS_LAST_CLAIMED, DateTime.Now.ToString());
            }
        }
    }

    /// <summary>
    /// Setting true restarts the chest timer at 86400 seconds, one day, and saves the claim time
    /// for a logged-in user.
    /// </summary>
    public bool CollectChest
    {
        get
        {
            return m_bCollectChest;
        }
        set
        {
            m_bCollectChest = value;
            if (value == true)
            {
                m_fchestTimer = 86400;
                if (FalconClient.Falcon.CurrentUser != null)
                    FalconClient.Falcon.CurrentUser.SaveSetting(CHEST_LAST_CLAIMED, DateTime.Now.ToString());
            }
        }
    }

    public float ChestTimer
    {
        get { return m_fchestTimer; }
    }

    public float timeLeft
    {
        get
        {
            return m_ftimeLeft;
        }
    }
    #endregion

    #region Player Name
    /// <summary>
    /// Stored only in memory. SavePlayerData and GetSavePlayerDataInDictionary include it the next
    /// time they run.
    /// </summary>
    public void LinkFacebookID(string p_strFacebookID)
    {
        m_strFacebookID = p_strFacebookID;
    }

    public void SetPlayerName(string p_strPlayerName)
    {
        m_strPlayerName = p_strPlayerName;
    }
    #endregion

    #region Data Version
    /// <summary>
    /// Advances the save counter and uploads both the counter and the cycle flag when online. At
    /// 2000 it wraps to 1 and sets the cycle flag, so the sequence runs 1999, 2000, 1, 2 and
    /// onward.
    /// </summary>
    public void updateDataVersion()
    {
        if (m_iDataVersion == m_iMaxDataVersion)
        {
            m_iDataVersion = 1;
            m_bDidCycle = true;
            if (Tools.CheckForInternet())
            {
                FalconClient.Falcon.UserSetting.SaveData("dataCycle", m_bDidCycle.ToString(), "usersettings/add_datacycle",
                                                     (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
                FalconClient.Falcon.UserSetting.SaveData("data_version_value", m_iDataVersion.ToString(), "usersettings/add_dataverval",
                                                     (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
            }
        }
        else
        {
            m_iDataVersion++;
            if (Tools.CheckForInternet())
            {
                FalconClient.Falcon.UserSetting.SaveData("dataCycle", m_bDidCycle.ToString(), "usersettings/add_datacycle",
                                                     (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
                FalconClient.Falcon.UserSetting.SaveData("data_version_value", m_iDataVersion.ToString(), "usersettings/add_dataverval",
                                                     (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
            }
        }
    }

    /// <summary>
    /// Clears the cycle flag in memory but uploads only the version value. The cleared flag reaches
    /// storage with the next dataCycle upload or file save.
    /// </summary>
    public void ResetDataCycleAndSave()
    {
        m_bDidCycle = false;
        if (Tools.CheckForInternet())
            FalconClient.Falcon.UserSetting.SaveData("data_version_value", m_iDataVersion.ToString(), "usersettings/add_dataverval",
                                                 (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
    }

    /// <summary>
    /// Both getters expose private key names, so other code can read these values without repeating
    /// the literal text.
    /// </summary>
    public string GetDataVersionValueTag()
    {
        return DATA_VERSION_VALUE_TAG;
    }

    public string GetFBLoginBonusTag()
    {
        return FACEBOOK_LOGIN_BONUS;
    }
    #endregion

    #region Claim FB Login Bonus

    /// <summary>
    /// Marks the login bonus as claimed and uploads it without checking for a connection.
    /// </summary>
    public void FBLoginBonusClaim()
    {
        m_bDidFBLoginBonusClaim = true;
        FalconClient.Falcon.UserSetting.SaveData("fb_login", m_bDidFBLoginBonusClaim.ToString(), "usersettings/add_fblogin",
                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
    }

    #endregion

    #region Charged Calls

    /// <summary>
    /// Handles the server clock. On a new day or month compared with LastLoginDate, it refreshes
    /// daily quests and offers, then extends or resets the login streak based on the gap since the
    /// last login. It then seeds the free spin time if unset, stores the server time as
    /// LastLoginDate, and updates the booster displays and VIP check. Finally it sets
    /// m_doneLoadingTime so StartGame can continue.
    /// </summary>
    void ServerTimeCallback(FalconCallbackReturn p_callback)
    {
        foreach (FalconCallbackReturn item in p_callback.GetItems())
        {
            DateTime l_currentDate = System.DateTime.Parse(item.Get<string>("now"));
            DateTime l_oneDayAgo = l_currentDate.AddDays(-1);
            TimeSpan l_timeSpan = l_currentDate - MonoManager<PlayerDataManager>.Instance.LastLoginDate;

            // Only the day and month are compared, so for example the 5th of March and the 6th of
            // March count as different login days.
            if (l_currentDate.Day != MonoManager<PlayerDataManager>.Instance.LastLoginDate.Day || l_currentDate.Month != MonoManager<PlayerDataManager>.Instance.LastLoginDate.Month)
            {

                MonoManager<PlayerDataManager>.Instance.FirstLogin = true;
                MonoManager<CasinoQuestManager>.Instance.FillDailyQuest();
                m_daysLogin++;
                UnityEngine.PlayerPrefs.SetInt("2xOffer", 1);
                UnityEngine.PlayerPrefs.SetInt("isDailyReward", 0);
                NonMonoManager<SettingsManager>.Instance.ResolveShopTier();

                // A gap under 48 hours extends the streak, and a gap over 48 hours resets it to 1.
                // A gap of exactly 48 hours leaves the streak and the day list unchanged.
                if (l_timeSpan.TotalHours < 48)
                {
                    m_dailyLogin++;

                    FalconClient.Falcon.UserSetting.SaveData(DAILY_LOGIN_TAG, m_dailyLogin.ToString(), "usersettings/add_dailylogin",
                                                (p_callback1) => { SaveSettingsCallback(p_callback1); }, string.Empty);

                    // A login in a new month starts the day list over with today's day. Otherwise
                    // today is appended, for example "3_4" becomes "3_4_5". Today here comes from
                    // the device clock, not the server.
                    if (MonoManager<PlayerDataManager>.Instance.LastLoginDate.Month != System.DateTime.Today.Month)
                    {
                        m_loginDays = System.DateTime.Today.Day.ToString();
                    }
                    else
                    {
                        m_loginDays += "_" + System.DateTime.Today.Day.ToString();
                    }

                    FalconClient.Falcon.UserSetting.SaveData(LOGIN_DAYS_TAG, m_loginDays, "usersettings/add_loginDays",
                                                        (p_callback1) => { SaveSettingsCallback(p_callback1); }, string.Empty);
                }
                else if (l_timeSpan.TotalHours > 48)
                {
                    // The old streak is passed to FreeSpinOverlay before the reset so it can still
                    // be shown, and the reset is reported with the old streak and the number of
                    // calendar days missed.
                    BaseBundledOverlay<FreeSpinOverlay>.Instance.previousLoginStreak = m_dailyLogin;
                    m_dailyLogin = 1;
                    MonoManager<DeltaDNAManager>.Instance.RecordDailySpinReset(MonoManager<PlayerDataManager>.Instance.DailyLogin, (l_currentDate.Date - MonoManager<PlayerDataManager>.Instance.LastLoginDate.Date).Days);
                    m_loginDays = System.DateTime.Today.Day.ToString();
                }

                EnhanceManager.Instance.OnEnableLocalNotification();
                MonoManager<DeltaDNAManager>.Instance.DailyLoginStreak(m_dailyLogin);
                UnityEngine.PlayerPrefs.SetInt("FreeCoinsNotif", 0);
                Debug.LogError("FIRST");
            }
            else
            {
                MonoManager<PlayerDataManager>.Instance.FirstLogin = false;
            }

            // A free spin date still at the epoch is set two hours before the server time.
            if (m_freeSpinClaimed == m_baseTime)
                m_freeSpinClaimed = l_currentDate.AddHours(-2);

            // Goes through the setter, so the new login date is also uploaded when online.
            MonoManager<PlayerDataManager>.Instance.LastLoginDate = l_currentDate;
            DateTime now = System.DateTime.Now;
            BaseCanvas<TopBarHUD>.Instance.UpdateXPBooster(now);
            BaseCanvas<TopBarHUD>.Instance.UpdateDropBooster(now);
            BaseCanvas<TopBarHUD>.Instance.UpdateDiamondBooster(now);
            MonoManager<PlayerVipManager>.Instance.CheckForVIP();
        }

        // Set after the loop, even if the reply held no items, so StartGame is never left waiting
        // on an empty reply.
        m_doneLoadingTime = true;
    }

    /// <summary>
    /// On success, reads the Reset value of each item into BannerManager.ResetMin and then requests
    /// the server time, which WelcomeTimerCallback handles. Failure is logged only.
    /// </summary>
    void WelcomeResetCallback(FalconCallbackReturn p_ret)
    {
        Debug.LogError("welcome reset callback");
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            Debug.LogError("werwerwer");
            foreach (FalconCallbackReturn item in p_ret.GetItems())
            {
                MonoManager<BannerManager>.Instance.ResetMin = int.Parse(item.Get<string>("Reset"));
                Debug.LogError("reset min = " + MonoManager<BannerManager>.Instance.ResetMin);
            }
            Falcon.Setting.LoadServerTime(new System.Action<FalconClient.FalconCallbackReturn>(WelcomeTimerCallback));
        }
        else
        {
            Debug.LogError("fail");
        }
    }

    /// <summary>
    /// Passes the server date to BannerManager.GetResetTimer unless the banner's initial_show flag
    /// is already set.
    /// </summary>
    void WelcomeTimerCallback(FalconCallbackReturn p_ret)
    {
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            foreach (FalconCallbackReturn item in p_ret.GetItems())
            {
                DateTime l_currentDate = System.DateTime.Parse(item.Get<string>("now"));
                if (!MonoManager<BannerManager>.Instance.initial_show)
                {
                    MonoManager<BannerManager>.Instance.GetResetTimer(l_currentDate);
                }
            }
        }
        else
        {
            Debug.LogError("WelcomeTimerCallback fail");
        }
    }

    public void SetXPMultiplier(bool p_value)
    {
        m_expmultiplier = p_value;
    }

    /// <summary>
    /// Shared completion handler for the single-value uploads. It only logs one of three outcomes:
    /// success, success with an error, or failure.
    /// </summary>
    void SaveSettingsCallback(FalconCallbackReturn ret)
    {
        if (ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            if (ret.HasError())
            {
                Falcon.Log("FalconCurrentUser::SaveSettingsCallback - SUCCESS but with error");
            }
            else
            {
                Falcon.Log("FalconCurrentUser::SaveSettingsCallback - SUCCESS");
            }
        }
        else
        {
            Falcon.Log("FalconCurrentUser::SaveSettingsCallback - FAILED");
        }
    }

    /// <summary>
    /// Uploads the main profile values one by one without checking for a connection.
    /// </summary>
    public void FbLoginUpload()
    {
        FalconClient.Falcon.UserSetting.SaveData(AVATAR_TAG, m_avatar, "usersettings/add_avatar",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("lastLogin", m_lastLoginDate.ToString("yyyy-MM-dd HH:mm:ss"), "usersettings/add_lastlogin",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(DAILY_LOGIN_TAG, m_dailyLogin.ToString(), "usersettings/add_dailylogin",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(LOGIN_DAYS_TAG, m_loginDays, "usersettings/add_loginDays",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("autodaub", m_autoDaub.ToString(), "usersettings/add_autodaub",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(FREE_SPIN_TAG, m_freeSpinClaimed.ToString("yyyy-MM-dd HH:mm:ss"), "usersettings/add_freespintimer",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("freeCoin", m_freeCoinLobbyClaimed.ToString("yyyy-MM-dd HH:mm:ss"), "usersettings/add_freecoinslobbytimer",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(FREE_COINS_TAG, m_freeCoinsClaimed.ToString("yyyy-MM-dd HH:mm:ss"), "usersettings/add_freecoinstimer",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("tutorial", m_tutorialDone.ToString(), "usersettings/add_tutorial",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(ONE_TIME_OFFER_BOUGHT, oneTimeOfferBought.ToString(), "usersettings/add_onetimeoffer",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("oneTimeIAP", oneTimeIAPBought.ToString(), "usersettings/add_onetimeiap",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(COLLECTIBLES_TAG, Json.Serialize(m_collectibles), "usersettings/add_collectibles",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(PURCHASE_COUNT_TAG, m_purchaseCount.ToString(), "usersettings/add_purchasecount",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(FIRST_SPIN_SLOTS, Json.Serialize(m_firstSpinSlots), "usersettings/add_firstspinslots",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(MYSTERY_GIFTS_TAG, Json.Serialize(m_mysteryGifts), "usersettings/add_mysterygifts",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(DESIGNHOME_FURNITURE_TAG, Json.Serialize(m_furnitureCount), "usersettings/add_furniturecount",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(DESIGNHOME_HISTORY_TAG, Json.Serialize(m_historyFurnitures), "usersettings/add_furniturehistory",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(MUSIC_TAG, m_bIsMusicEnable.ToString(), "usersettings/add_music",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("sfx", m_bIsSFXEnable.ToString(), "usersettings/add_soundeffect",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("biggestWin", m_totalBiggestWin.ToString(), "usersettings/add_biggestwin",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("totalGames", m_totalGamesPlayed.ToString(), "usersettings/add_totalgames",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("totalWins", m_totalWins.ToString(), "usersettings/add_totalwins",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("amountWon", m_amountWon.ToString(), "usersettings/add_totalwon",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        // The "biggestCoins" literal equals BIGGEST_COINS_TAG, which ExtractDownloadUserData
        // reads.
        FalconClient.Falcon.UserSetting.SaveData("biggestCoins", m_biggestCoins.ToString(), "usersettings/add_biggestcoins",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, COIN_TAG);

        FalconClient.Falcon.UserSetting.SaveData("coins", m_fCoins.ToString(), "usersettings/add_coins",
            (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(FAVORITES_TAG, Json.Serialize(m_favorites), "usersettings/add_favorites",
            (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(UNLOCK_TAG, Json.Serialize(m_unlockedMachine), "usersettings/add_unlock",
            (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(DIAMOND_TAG, m_diamonds.ToString(), "usersettings/add_gems",
            (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("playerLevel", m_level.ToString(), "usersettings/add_plevel",
            (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData(EXPERIENCE_TAG, m_fExperience.ToString(), "usersettings/add_exp",
            (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("dataCycle", m_bDidCycle.ToString(), "usersettings/add_datacycle",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("data_version_value", m_iDataVersion.ToString(), "usersettings/add_dataverval",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        FalconClient.Falcon.UserSetting.SaveData("shoptier", m_shopTier.ToString(), "usersettings/add_shopTier",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);

        // Uploads under the literal "burnOutTier", which differs in case from BURN_OUT_TIER, the
        // key ExtractDownloadUserData reads.
        FalconClient.Falcon.UserSetting.SaveData("burnOutTier", m_burnOutTier.ToString(), "usersettings/add_burnouttier",
                                                (p_callback) => { SaveSettingsCallback(p_callback); }, string.Empty);
    }

    /// <summary>
    /// Uploads the quest list in the same two-level form as the save file, a JSON array of
    /// JsonUtility texts, without a completion callback or a connection check.
    /// </summary>
    public void SaveQuestProgress()
    {
        List<string> qstTemp = new List<string>();

        for (int i = 0; i < m_playerQuest.Count; i++)
        {
            qstTemp.Add(JsonUtility.ToJson(m_playerQuest[i]));
        }
        FalconClient.Falcon.UserSetting.SaveData(QUESTS, Json.Serialize(qstTemp), "/usersettings/add_quests",
                                                 null, string.Empty);
    }

    /// <summary>
    /// Each tournament is stored as its own JsonUtility text inside a JSON array in PlayerPrefs
    /// under Tournaments, and PlayerPrefs.Save flushes it to disk immediately.
    /// </summary>
    public void SaveTournamentList()
    {
        List<string> trnTemp = new List<string>();

        for (int i = 0; i < PlayerTournaments.Count; i++)
        {
            trnTemp.Add(JsonUtility.ToJson(PlayerTournaments[i]));
        }
        PlayerPrefs.SetString("Tournaments", Json.Serialize(trnTemp));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses the same array-of-texts format under TournamentsJoined, which LoadTournamentsJoined
    /// reads back.
    /// </summary>
    public void SaveTournamentsJoined()
    {
        List<string> trnTemp = new List<string>();

        for (int i = 0; i < PlayerTournamentJoined.Count; i++)
        {
            trnTemp.Add(JsonUtility.ToJson(PlayerTournamentJoined[i]));
        }
        PlayerPrefs.SetString("TournamentsJoined", Json.Serialize(trnTemp));
        PlayerPrefs.Save();
        Debug.LogError("Save" + Json.Serialize(trnTemp));
    }

    /// <summary>
    /// History entries go to PlayerPrefs under TournamentsHistory in the same format.
    /// </summary>
    public void SaveTournamentsHistory()
    {
        List<string> trnTemp = new List<string>();

        for (int i = 0; i < PlayerTournamentHistory.Count; i++)
        {
            trnTemp.Add(JsonUtility.ToJson(PlayerTournamentHistory[i]));
        }
        PlayerPrefs.SetString("TournamentsHistory", Json.Serialize(trnTemp));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing or empty key returns early and leaves PlayerTournaments unchanged. Otherwise the
    /// list is cleared and rebuilt from each stored text.
    /// </summary>
    public void LoadTournamentList()
    {
        string s = PlayerPrefs.GetString("Tournaments", string.Empty);
        if (s == string.Empty) return;
        Debug.LogError(s.ToString());
        List<System.Object> trnTemp = new List<System.Object>();
        trnTemp = (List<System.Object>)Json.Deserialize((s.ToString()));

        PlayerTournaments.Clear();
        for (int i = 0; i < trnTemp.Count; i++)
        {
            PlayerTournaments.Add(JsonUtility.FromJson<Tournaments>(trnTemp[i].ToString()));
        }
    }

    /// <summary>
    /// Reads TournamentsJoined the same way. Empty text keeps the current joined list.
    /// </summary>
    public void LoadTournamentsJoined()
    {
        string s = PlayerPrefs.GetString("TournamentsJoined", string.Empty);
        if (s == string.Empty) return;
        Debug.LogError(s.ToString());
        List<System.Object> trnTemp = new List<System.Object>();
        trnTemp = (List<System.Object>)Json.Deserialize((s.ToString()));

        PlayerTournamentJoined.Clear();
        for (int i = 0; i < trnTemp.Count; i++)
        {
            PlayerTournamentJoined.Add(JsonUtility.FromJson<TournamentJoined>(trnTemp[i].ToString()));
        }
    }

    /// <summary>
    /// Rebuilds PlayerTournamentHistory from PlayerPrefs. Empty text leaves the list as it was.
    /// </summary>
    public void LoadTournamentsHistory()
    {
        string s = PlayerPrefs.GetString("TournamentsHistory", string.Empty);
        if (s == string.Empty) return;

        List<System.Object> trnTemp = new List<System.Object>();
        trnTemp = (List<System.Object>)Json.Deserialize((s.ToString()));

        PlayerTournamentHistory.Clear();
        for (int i = 0; i < trnTemp.Count; i++)
        {
            PlayerTournamentHistory.Add(JsonUtility.FromJson<TourneyHistory>(trnTemp[i].ToString()));
        }

    }

    /// <summary>
    /// Removes every tournament whose expriteDate, parsed with DateTime.Parse, is at or before the
    /// local time, and counts each removal in expiredTourneyCOunter. The index restarts at 0 after
    /// each removal, so the loop finishes only after a full pass finds nothing expired.
    /// </summary>
    public void CheckExpiredTournaments()
    {
        int i = 0;
        while (i < MonoManager<PlayerDataManager>.Instance.PlayerTournaments.Count)
        {
            DateTime date = System.DateTime.Now;
            if (date >= System.DateTime.Parse(MonoManager<PlayerDataManager>.Instance.PlayerTournaments[i].expriteDate))
            {
                MonoManager<PlayerDataManager>.Instance.PlayerTournaments.RemoveAt(i);
                expiredTourneyCOunter++;
                i = 0;
            }
            else
            {
                i++;
            }
        }
    }

    /// <summary>
    /// Removes joined tournaments that are both expired and rewarded, with isRewarded equal to 1.
    /// Their rankings are cleared first, and lastTourneyExpired is set to the theme index of the
    /// last one removed. Expired entries with any other isRewarded value are kept.
    /// </summary>
    public void CheckExpiredTournamentsJoined()
    {
        int i = 0;
        while (i < PlayerTournamentJoined.Count)
        {
            DateTime date = System.DateTime.Now;
            if (date >= System.DateTime.Parse(PlayerTournamentJoined[i].currentTourney.expriteDate) && PlayerTournamentJoined[i].isRewarded == 1)
            {
                lastTourneyExpired = PlayerTournamentJoined[i].currentTourney.themeIndex;
                PlayerTournamentJoined[i].currentRankings.Clear();
                PlayerTournamentJoined.RemoveAt(i);
                i = 0;
            }
            else
            {
                i++;
            }
        }
    }
    #endregion

    #endregion
}
