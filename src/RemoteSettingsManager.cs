/*
 * Publishes remotely tunable game values as static properties: Awake seeds them from instance
 * defaults, then Unity RemoteSettings values replace them on a first direct call and on every
 * Updated event. A GameTheme other than "none" is handed to GameThemeManager and reverted to
 * "none" if refused. A ThemeArrangement other than "default" is split into two Themes names that
 * replace the static initialThemes array. remoteLoadCount tallies handled updates up to 2.
 */
using UnityEngine;

public class RemoteSettingsManager : MonoBehaviour
{
    /// <summary>
    /// Overwritten by LoadFirstTheme with Themes enum values plus one; being static, the change is
    /// seen by every reader.
    /// </summary>
    public static int[] initialThemes = new int[2]{ 9, 11 };
    /// <summary>
    /// Counts handled updates across all instances and stops at 2.
    /// </summary>
    public static int remoteLoadCount = 0;

    /// <summary>
    /// Stays false while the arrangement is "default", so a later update carrying a real
    /// arrangement can still apply it.
    /// </summary>
    bool themesLoaded = false;

    /// <summary>
    /// These three multipliers, like the two tournament rig limits below, are never assigned, so
    /// their fallback is 0; PostTutorialBanner falls back to false.
    /// </summary>
    int defaultEventDiamondMultiplier;
    int defaultEventDropMultiplier;
    int defaultEventExpMultiplier;
    bool defaultPostTutorialBanner;
    /// <summary>
    /// "none" marks no theme override and is what HandleRemoteUpdate restores when the theme
    /// manager rejects a name.
    /// </summary>
    string defaultGameTheme = "none";
    int defaultMaxRigCount = 7;
    int defaultMaxRigLevel = 40;
    bool defaultFreeSpinOnFirstOpen = true;
    string defaultFirstTheme = "SushiRoll";
    /// <summary>
    /// "default" keeps initialThemes as they are; any other value must be two Themes names joined
    /// by an underscore.
    /// </summary>
    string defaultThemeArrangement = "default";
    bool defaultPopupAutoClose = true;
    int defaultPopupDelayClose = 10;
    int defaultTournamentDuration = 16;
    int defaultTournamentInterval = 4;
    float defaultBotPointCoefficient = 0.25f;
    int defaultTournamentMaxRigCount;
    int defaultTournamentMaxRigLevel;
    int defaultBotScoreMultiplier = 1;
    int defaultTournamentBeginnerBotMaxBet = 200000;
    int defaultTournamentBeginnerBotMinBet = 1000;
    int defaultTournamentBeginnerBotScoreDeterminant = 1000;
    int defaultTournamentHighLimitBotMaxBet = 10000000;
    int defaultTournamentHighLimitBotMinBet = 200000;
    int defaultTournamentHighLimitBotScoreDeterminant = 200000;
    int defaultTournamentHighRollerBotMaxBet = 100000000;
    int defaultTournamentHighRollerBotMinBet = 5000000;
    int defaultTournamentHighRollerBotScoreDeterminant = 5000000;
    string defaultNewsLink = "default";
    string defaultSideLink = "default";

    /// <summary>
    /// Static with private setters: only this class writes them, and every reader shares the
    /// values, so a second instance would overwrite the first.
    /// </summary>
    public static int EventDiamondMultiplier
    {
        get;
        private set;
    }
    public static int EventDropMultiplier
    {
        get;
        private set;
    }
    public static int EventExpMultiplier
    {
        get;
        private set;
    }
    public static bool PostTutorialBanner
    {
        get;
        private set;
    }
    public static string GameTheme
    {
        get;
        private set;
    }
    /// <summary>
    /// Comes from the same GameTheme key but keeps its remote casing; Awake does not seed it, so it
    /// is first set by the HandleRemoteUpdate call there.
    /// </summary>
    public static string FurnitureTheme
    {
        get;
        private set;
    }
    public static int MaxRigCount
    {
        get;
        private set;
    }
    public static int MaxRigLevel
    {
        get;
        private set;
    }
    public static bool FreeSpinOnFirstOpen
    {
        get;
        private set;
    }
    public static string FirstTheme
    {
        get;
        private set;
    }
    public static string CurrentThemeArrangement
    {
        get;
        private set;
    }
    public static bool PopupAutoClose
    {
        get;
        private set;
    }
    public static int PopupDelayClose
    {
        get;
        private set;
    }
    public static float BotPointCoefficient
    {
        get;
        private set;
    }
    public static int TournamentDuration
    {
        get;
        private set;
    }
    public static int TournamentInterval
    {
        get;
        private set;
    }
    public static int TournamentMaxRigCount
    {
        get;
        private set;
    }
    public static int TournamentMaxRigLevel
    {
        get;
        private set;
    }
    public static int BotScoreMultiplier
    {
        get;
        private set;
    }
    public static int TournamentBeginnerBotMaxBet
    {
        get;
        private set;
    }
    public static int TournamentBeginnerBotMinBet
    {
        get;
        private set;
    }
    public static int TournamentBeginnerBotScoreDeterminant
    {
        get;
        private set;
    }
    public static int TournamentHighLimitBotMaxBet
    {
        get;
        private set;
    }
    public static int TournamentHighLimitBotMinBet
    {
        get;
        private set;
    }
    public static int TournamentHighLimitBotScoreDeterminant
    {
        get;
        private set;
    }
    public static int TournamentHighRollerBotMaxBet
    {
        get;
        private set;
    }
    public static int TournamentHighRollerBotMinBet
    {
        get;
        private set;
    }
    public static int TournamentHighRollerBotScoreDeterminant
    {
        get;
        private set;
    }
    /// <summary>
    /// Like SideLink, not seeded in Awake; both fall back to "default".
    /// </summary>
    public static string NewsLink
    {
        get;
        private set;
    }
    public static string SideLink
    {
        get;
        private set;
    }

    /// <summary>
    /// Order matters: the theme manager is created, the statics get their defaults, then the update
    /// handler is subscribed and run once.
    /// </summary>
    void Awake()
    {
        // Created first because HandleRemoteUpdate calls MonoManager<GameThemeManager>.Instance
        // whenever a theme name is set.
        MonoManager<GameThemeManager>.Create(null);

        // These assignments are repeated by the HandleRemoteUpdate call at the end of Awake, which
        // falls back to the same defaults.
        EventDiamondMultiplier = defaultEventDiamondMultiplier;
        EventDropMultiplier = defaultEventDropMultiplier;
        EventExpMultiplier = defaultEventExpMultiplier;
        PostTutorialBanner = defaultPostTutorialBanner;
        MaxRigCount = defaultMaxRigCount;
        MaxRigLevel = defaultMaxRigLevel;
        FreeSpinOnFirstOpen = defaultFreeSpinOnFirstOpen;
        FirstTheme = defaultFirstTheme;
        CurrentThemeArrangement = defaultThemeArrangement;
        PopupAutoClose = defaultPopupAutoClose;
        PopupDelayClose = defaultPopupDelayClose;
        GameTheme = defaultGameTheme;
        BotPointCoefficient = defaultBotPointCoefficient;
        TournamentDuration = defaultTournamentDuration;
        TournamentInterval = defaultTournamentInterval;
        TournamentMaxRigCount = defaultTournamentMaxRigCount;
        TournamentMaxRigLevel = defaultTournamentMaxRigLevel;
        BotScoreMultiplier = defaultBotScoreMultiplier;
        TournamentBeginnerBotMaxBet = defaultTournamentBeginnerBotMaxBet;
        TournamentBeginnerBotMinBet = defaultTournamentBeginnerBotMinBet;
        TournamentBeginnerBotScoreDeterminant = defaultTournamentBeginnerBotScoreDeterminant;
        TournamentHighLimitBotMaxBet = defaultTournamentHighLimitBotMaxBet;
        TournamentHighLimitBotMinBet = defaultTournamentHighLimitBotMinBet;
        TournamentHighLimitBotScoreDeterminant = defaultTournamentHighLimitBotScoreDeterminant;
        TournamentHighRollerBotMaxBet = defaultTournamentHighRollerBotMaxBet;
        TournamentHighRollerBotMinBet = defaultTournamentHighRollerBotMinBet;
        TournamentHighRollerBotScoreDeterminant = defaultTournamentHighRollerBotScoreDeterminant;

        // The direct call applies values at once rather than waiting for the first Updated event;
        // later events rerun the whole handler.
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
        HandleRemoteUpdate();
    }

    /// <summary>
    /// Every key falls back to its field default when absent, e.g. a missing MaxRigCount gives 7;
    /// all statics are rewritten on each call.
    /// </summary>
    private void HandleRemoteUpdate()
    {
        EventDiamondMultiplier = RemoteSettings.GetInt("EventDiamondMultiplier", defaultEventDiamondMultiplier);
        EventDropMultiplier = RemoteSettings.GetInt("EventDropMultiplier", defaultEventDropMultiplier);
        EventExpMultiplier = RemoteSettings.GetInt("EventExpMultiplier", defaultEventExpMultiplier);
        PostTutorialBanner = RemoteSettings.GetBool("PostTutorialBanner", defaultPostTutorialBanner);
        // GameTheme is lowercased for the "none" check and the theme manager, e.g. "Halloween"
        // becomes "halloween", while FurnitureTheme keeps "Halloween".
        GameTheme = RemoteSettings.GetString("GameTheme", defaultGameTheme).ToLower();
        FurnitureTheme = RemoteSettings.GetString("GameTheme", defaultGameTheme);
        MaxRigCount = RemoteSettings.GetInt("MaxRigCount", defaultMaxRigCount);
        MaxRigLevel = RemoteSettings.GetInt("MaxRigLevel", defaultMaxRigLevel);
        FreeSpinOnFirstOpen = RemoteSettings.GetBool("FreeSpinOnFirstOpen", defaultFreeSpinOnFirstOpen);
        FirstTheme = RemoteSettings.GetString("FirstTheme", defaultFirstTheme);
        CurrentThemeArrangement = RemoteSettings.GetString("ThemeArrangement", defaultThemeArrangement);
        PopupAutoClose = RemoteSettings.GetBool("PopupAutoClose", defaultPopupAutoClose);
        PopupDelayClose = RemoteSettings.GetInt("PopupDelayClose", defaultPopupDelayClose);
        BotPointCoefficient = RemoteSettings.GetFloat("BotPointCoefficient", defaultBotPointCoefficient);
        TournamentDuration = RemoteSettings.GetInt("TournamentDuration", defaultTournamentDuration);
        TournamentInterval = RemoteSettings.GetInt("TournamentInterval", defaultTournamentInterval);
        TournamentMaxRigCount = RemoteSettings.GetInt("TournamentMaxRigCount", defaultTournamentMaxRigCount);
        TournamentMaxRigLevel = RemoteSettings.GetInt("TournamentMaxRigLevel", defaultTournamentMaxRigLevel);
        BotScoreMultiplier = RemoteSettings.GetInt("BotScoreMultiplier", defaultBotScoreMultiplier);
        TournamentBeginnerBotMaxBet = RemoteSettings.GetInt("TournamentBeginnerBotMaxBet", defaultTournamentBeginnerBotMaxBet);
        TournamentBeginnerBotMinBet = RemoteSettings.GetInt("TournamentBeginnerBotMinBet", defaultTournamentBeginnerBotMinBet);
        TournamentBeginnerBotScoreDeterminant = RemoteSettings.GetInt("TournamentBeginnerBotScoreDeterminant", defaultTournamentBeginnerBotScoreDeterminant);
        TournamentHighLimitBotMaxBet = RemoteSettings.GetInt("TournamentHighLimitBotMaxBet", defaultTournamentHighLimitBotMaxBet);
        TournamentHighLimitBotMinBet = RemoteSettings.GetInt("TournamentHighLimitBotMinBet", defaultTournamentHighLimitBotMinBet);
        TournamentHighLimitBotScoreDeterminant = RemoteSettings.GetInt("TournamentHighLimitBotScoreDeterminant", defaultTournamentHighLimitBotScoreDeterminant);
        TournamentHighRollerBotMaxBet = RemoteSettings.GetInt("TournamentHighRollerBotMaxBet", defaultTournamentHighRollerBotMaxBet);
        TournamentHighRollerBotMinBet = RemoteSettings.GetInt("TournamentHighRollerBotMinBet", defaultTournamentHighRollerBotMinBet);
        TournamentHighRollerBotScoreDeterminant = RemoteSettings.GetInt("TournamentHighRollerBotScoreDeterminant", defaultTournamentHighRollerBotScoreDeterminant);
        NewsLink =  RemoteSettings.GetString("NewsLink", defaultNewsLink);
        SideLink =  RemoteSettings.GetString("SideLink", defaultSideLink);

        Debug.LogError("EventDIamond = " + EventDiamondMultiplier);
        Debug.LogError("EventDrop = " + EventDropMultiplier);
        Debug.LogError("EventExp = " + EventExpMultiplier);
        Debug.LogError("PostTutorialBanner = " + PostTutorialBanner);
        Debug.LogError("GameTheme = " + GameTheme);
        Debug.LogError("MaxRigCount = " + MaxRigCount);
        Debug.LogError("MaxRigLevel = " + MaxRigLevel);
        Debug.LogError("FreeSpinOnFirstOpen = " + FreeSpinOnFirstOpen);
        Debug.LogError("Current Arrangement = " + CurrentThemeArrangement);
        Debug.LogError("PopupAutoClose = " + PopupAutoClose);
        Debug.LogError("PopupDelayClose = " + PopupDelayClose);
        Debug.LogError("PopupAutoClose = " + PopupAutoClose);
        Debug.LogError("BotPointCoefficient = " + BotPointCoefficient);
        Debug.LogError("SideLink = " + SideLink);
        Debug.Log("FirstTheme = " + FirstTheme);

        // Because of the lowercasing, "None" and "NONE" are also skipped, as is an empty string.
        if (!GameTheme.Equals("none") && GameTheme != string.Empty)
        {
            // A name the theme manager rejects reverts to "none", so readers of GameTheme see
            // "none" rather than the refused name.
            if (!MonoManager<GameThemeManager>.Instance.UpdateGameThemes(GameTheme))
                GameTheme = "none";
        }

        // Runs on every update but applies an arrangement at most once per instance.
        LoadFirstTheme();
        if (remoteLoadCount < 2)
        remoteLoadCount++;
    }
        

    /// <summary>
    /// Example: "A_B", where A has Themes value 3 and B value 5, sets initialThemes to {4, 6}.
    /// There must be at least two parts and parts after the second are ignored; names must match
    /// Themes members exactly, since Enum.Parse is called without ignoring case.
    /// </summary>
    void LoadFirstTheme()
    {
        if(!themesLoaded)
        {
            if (CurrentThemeArrangement != "default")
            {
                string[] buffTheme = CurrentThemeArrangement.Split('_');
                initialThemes[0] = (int)(Themes)System.Enum.Parse(typeof(Themes), buffTheme[0]) + 1;
                initialThemes[1] = (int)(Themes)System.Enum.Parse(typeof(Themes), buffTheme[1]) + 1;
                // Set only after both parses succeed, so an arrangement that fails to parse is
                // tried again on the next update.
                themesLoaded = true;
            }
        }
    }

}
