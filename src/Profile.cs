using UnityEngine;

/// <summary>
/// The player's current context, kept across screens: the game mode, the slot theme and chapter,
/// its line count and bets, the table location, the bingo card count and the tournament flag.
/// The tournament flag, the last bet index and the location are saved in PlayerPrefs so they
/// survive a restart; the rest lives for the session.
/// </summary>
public static class Profile
{
    /// <summary>
    /// The bet categories a slot machine is played at, in the order of the SLOTS_BET_VALUES rows
    /// and of BettingTier.
    /// </summary>
    public static class BetTierCategory
    {
        public const int Beginner = 0;
        public const int HighLimit = 1;
        public const int HighRoller = 2;
    }

    #region Keys
    private const string ON_TOURNAMENT_KEY = "ProfileOnTournament";
    private const string LAST_BET_INDEX_KEY = "ProfileLastBetIndex";
    private const string LOCATION_KEY = "ProfileLocation";
    #endregion

    #region Session values
    private static GameMode s_gameMode = GameMode.Standby;
    private static Themes s_theme = Themes.WitchForest;
    private static int s_currentChapter = 1;
    private static int s_lineCount = 1;
    private static int s_betCategory = BetTierCategory.Beginner;
    private static int s_betIndex = 0;
    private static int s_startingBet = 0;
    private static BingoCards s_bingoCards;
    private static VideoPokerType s_videoPokerType = VideoPokerType.JacksOrBetter;
    #endregion

    #region Game mode
    public static void SetGameMode(GameMode p_gameMode)
    {
        s_gameMode = p_gameMode;
    }

    public static GameMode GetGameMode()
    {
        return s_gameMode;
    }

    public static void SetOnTournament(int p_onTournament)
    {
        PlayerPrefs.SetInt(ON_TOURNAMENT_KEY, p_onTournament);
    }

    /// <summary>
    /// 1 while the player is in a tournament, 0 otherwise.
    /// </summary>
    public static int GetOnTournament()
    {
        return PlayerPrefs.GetInt(ON_TOURNAMENT_KEY, 0);
    }

    /// <summary>
    /// Set by the video poker menu when a machine is chosen.
    /// </summary>
    public static void SetVideoPokerType(VideoPokerType p_type)
    {
        s_videoPokerType = p_type;
    }

    public static VideoPokerType GetVideoPokerType()
    {
        return s_videoPokerType;
    }
    #endregion

    #region Tables
    public static void SetLocation(Location p_location)
    {
        PlayerPrefs.SetInt(LOCATION_KEY, (int)p_location);
    }

    public static Location GetLocation()
    {
        return (Location)PlayerPrefs.GetInt(LOCATION_KEY, 0);
    }

    public static void SetBingoCards(BingoCards p_cards)
    {
        s_bingoCards = p_cards;
    }

    public static BingoCards GetBingoCards()
    {
        return s_bingoCards;
    }
    #endregion

    #region Slots
    public static void SetTheme(Themes p_theme)
    {
        s_theme = p_theme;
    }

    public static Themes GetTheme()
    {
        return s_theme;
    }

    /// <summary>
    /// The 1-based chapter of the machine being played.
    /// </summary>
    public static void SetCurrentChapter(int p_chapter)
    {
        s_currentChapter = p_chapter;
    }

    public static int GetCurrentChapter()
    {
        return s_currentChapter;
    }

    public static void SetLineCount(int p_lineCount)
    {
        s_lineCount = p_lineCount;
    }

    public static int GetLineCount()
    {
        return s_lineCount;
    }

    /// <summary>
    /// A BetTierCategory value: the row of SLOTS_BET_VALUES the machine is played at.
    /// </summary>
    public static void SetBetCategory(int p_category)
    {
        s_betCategory = p_category;
    }

    public static int GetBetCategory()
    {
        return s_betCategory;
    }

    /// <summary>
    /// The column of SLOTS_BET_VALUES currently bet.
    /// </summary>
    public static void SetBetIndex(int p_index)
    {
        s_betIndex = p_index;
    }

    public static int GetBetIndex()
    {
        return s_betIndex;
    }

    /// <summary>
    /// The bet column the player chose last, kept for the next time a machine opens.
    /// </summary>
    public static void SetLastBetIndex(int p_index)
    {
        PlayerPrefs.SetInt(LAST_BET_INDEX_KEY, p_index);
    }

    public static int GetLastBetIndex()
    {
        return PlayerPrefs.GetInt(LAST_BET_INDEX_KEY, 0);
    }

    /// <summary>
    /// The lowest bet column the current machine allows.
    /// </summary>
    public static void SetStartingBet(int p_index)
    {
        s_startingBet = p_index;
    }

    public static int GetStartingBet()
    {
        return s_startingBet;
    }
    #endregion
}
