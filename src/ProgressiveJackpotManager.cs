/*
 * Holds a client-side cache of progressive jackpot data fetched from the Falcon.Jackpot service.
 * Slots entries are keyed by theme, betting tier and prize type, and classic entries by theme and
 * tier. Load methods send asynchronous requests, and their callbacks parse each returned item into
 * these dictionaries. The getters index the dictionaries directly, so a callback must have stored
 * the requested keys before any getter is used. LoadSlotsJackpotCallback also overwrites entries,
 * flags winner-name changes and refreshes whichever overlays exist, while the Win methods report
 * the local player as a winner to the service.
 */
using System.Collections.Generic;
using FalconClient;

/// <summary>
/// One prize record per theme, betting tier and prize type. It is stored in the innermost slots
/// dictionary.
/// </summary>
public class JackpotSlotsData
{
    public Themes Theme;
    public PrizeType Prize;
    public string WinnerName;
    public long CurrentPrize;
    public BettingTier Betting;

    public JackpotSlotsData(Themes p_theme, PrizeType p_prizeType, string p_winner, long p_currentPrize, BettingTier p_betting)
    {
        Theme = p_theme;
        Prize = p_prizeType;
        WinnerName = p_winner;
        CurrentPrize = p_currentPrize;
        Betting = p_betting;
    }
}

/// <summary>
/// Classic records have no prize type, so there is one per classic theme and betting tier.
/// </summary>
public class ClassicJackpotSlotsData
{
    public ClassicThemes Theme;
    public string WinnerName;
    public long CurrentPrize;
    public BettingTier Betting;

    public ClassicJackpotSlotsData(ClassicThemes p_theme, string p_winner, long p_currentPrize, BettingTier p_betting)
    {
        Theme = p_theme;
        WinnerName = p_winner;
        CurrentPrize = p_currentPrize;
        Betting = p_betting;
    }
}

public class ProgressiveJackpotManager : MonoManager<ProgressiveJackpotManager>
{
    /// <summary>
    /// Field names read from each item the jackpot service returns.
    /// </summary>
    private const string GAMEMODE_TAG = "game_mode";
    private const string SUBMODE_TAG = "sub_mode";
    private const string PRIZETYPE_TAG = "prize_type";
    private const string CURRENT_PRIZE_TAG = "current_prize";
    private const string WINNER_TAG = "winner_name";
    private const string BETTING_TAG = "betting_category";

    /// <summary>
    /// Nested as theme, then betting tier, then prize type. The inner dictionaries are created as
    /// items arrive.
    /// </summary>
    Dictionary<Themes, Dictionary<BettingTier, Dictionary<PrizeType, JackpotSlotsData>>> m_slotsJackpot = new Dictionary<Themes, Dictionary<BettingTier, Dictionary<PrizeType, JackpotSlotsData>>>();
    Dictionary<ClassicThemes, Dictionary<BettingTier, ClassicJackpotSlotsData>> m_classicSlotsJackpot = new Dictionary<ClassicThemes, Dictionary<BettingTier, ClassicJackpotSlotsData>>();

    public void LoadAllJackpots()
    {
        // The reply is handled by LoadAllJackpotsCallback, which only adds entries that are
        // missing.
        Falcon.Jackpot.GetAllJackpot(LoadAllJackpotsCallback);
    }

    public void LoadSlotsJackpot(Themes p_theme)
    {
        // "Slots" must match the game_mode case label in the callbacks for the reply to be stored.
        Falcon.Jackpot.GetJackpotSubMode("Slots", p_theme.ToString(), LoadSlotsJackpotCallback);
    }

    public void LoadClassicSlotsJackpot(ClassicThemes p_theme)
    {
        // Classic requests share LoadSlotsJackpotCallback. Each item's game_mode value, not the
        // request, chooses the branch.
        Falcon.Jackpot.GetJackpotSubMode("ClassicSlots", p_theme.ToString(), LoadSlotsJackpotCallback);
    }

    public void WinSlotsJackpot(Themes p_theme, PrizeType p_prizetype)
    {
        string name = MonoManager<PlayerDataManager>.Instance.PlayerName;
        // A null or empty player name is reported as "Guest".
        if (string.IsNullOrEmpty(name))
        {
            name = "Guest";
        }
        // Sends theme and prize type but no betting tier, then refreshes the progressive overlay's
        // text for that prize.
        Falcon.Jackpot.UpdateWinner(name, "Slots", p_theme.ToString(), p_prizetype.ToString());

        BaseBundledOverlay<ProgressiveOverlay>.Instance.UpdateTextDisplays(p_prizetype);
    }

    public void WinClassicSlotsJackpot(ClassicThemes p_theme, BettingTier p_betting)
    {
        string name = MonoManager<PlayerDataManager>.Instance.PlayerName;
        if (string.IsNullOrEmpty(name))
        {
            name = "Guest";
        }
        // Classic wins are reported per betting tier instead of per prize type. No overlay is
        // refreshed here.
        Falcon.Jackpot.UpdateWinnerByTier(name, "ClassicSlots", p_theme.ToString(), p_betting.ToString());
    }

    void LoadAllJackpotsCallback(FalconCallbackReturn p_ret)
    {
        if (!p_ret.HasError())
        {
            foreach (FalconCallbackReturn _jackpot in p_ret.GetItems())
            {
                string game_mode = _jackpot.Get<string>(GAMEMODE_TAG);
                string sub_mode = _jackpot.Get<string>(SUBMODE_TAG);
                string prize_type = _jackpot.Get<string>(PRIZETYPE_TAG);
                long current_prize = _jackpot.Get<long>(CURRENT_PRIZE_TAG);
                string winner_name = _jackpot.Get<string>(WINNER_TAG);
                string betting = _jackpot.Get<string>(BETTING_TAG);

                // Enum.Parse throws on a name not defined in BettingTier. It runs before the
                // switch, so every item needs a valid betting value. Items with any other
                // game_mode fall through the switch without being stored.
                BettingTier tier = (BettingTier)System.Enum.Parse(typeof(BettingTier), betting);

                switch (game_mode)
                {
                    case "Slots":
                        {
                            Themes theme = (Themes)System.Enum.Parse(typeof(Themes), sub_mode);
                            PrizeType prize = (PrizeType)System.Enum.Parse(typeof(PrizeType), prize_type);
                            JackpotSlotsData slotsJackpot = new JackpotSlotsData(theme
                                                                                , prize
                                                                                , winner_name
                                                                                , current_prize
                                                                                , tier);
                            if (!m_slotsJackpot.ContainsKey(theme))
                            {
                                m_slotsJackpot.Add(theme, new Dictionary<BettingTier, Dictionary<PrizeType, JackpotSlotsData>>());
                            }

                            if (!m_slotsJackpot[theme].ContainsKey(tier))
                            {
                                m_slotsJackpot[theme].Add(tier, new Dictionary<PrizeType, JackpotSlotsData>());
                            }

                            // Only the first record for a theme, tier and prize is kept. Later
                            // duplicates and entries already stored by an earlier load are left
                            // unchanged.
                            if (!m_slotsJackpot[theme][tier].ContainsKey(prize))
                            {
                                m_slotsJackpot[theme][tier].Add(prize, slotsJackpot);
                            }
                        }
                        break;
                    case "ClassicSlots":
                        {

                            // This sub mode is skipped before ClassicThemes parsing; continue
                            // moves straight to the next item.
                            if (sub_mode == "777Deluxe")
                            {
                                continue;
                            }
                            else
                            {
                            ClassicThemes theme = (ClassicThemes)System.Enum.Parse(typeof(ClassicThemes), sub_mode);
                            ClassicJackpotSlotsData classicSlotsJackpot = new ClassicJackpotSlotsData(theme
                                                                                                     , winner_name
                                                                                                     , current_prize
                                                                                                     , tier);
                            if (!m_classicSlotsJackpot.ContainsKey(theme))
                            {
                                m_classicSlotsJackpot.Add(theme, new Dictionary<BettingTier, ClassicJackpotSlotsData>());
                            }

                            // As with slots, an existing classic entry is not replaced here.
                            if (!m_classicSlotsJackpot[theme].ContainsKey(tier))
                            {
                                m_classicSlotsJackpot[theme].Add(tier, classicSlotsJackpot);
                            }
                            }
                        }
                        break;
                }
            }
        }
        else
        {
            // A failed request opens the no-internet overlay, and nothing in the cache changes.
            BaseCanvas<NoInternetOverlay>.Instance.Open();
        }
    }

    void LoadSlotsJackpotCallback(FalconCallbackReturn p_ret)
    {
        // Winner-change flags indexed as Mega = 0, Major = 1, Minor = 2. They are reported once
        // all items are processed.
        bool[] hasWinner = new bool[3];
        // On error this callback changes nothing and shows nothing.
        if (!p_ret.HasError())
        {
            foreach (FalconCallbackReturn _jackpot in p_ret.GetItems())
            {
                string game_mode = _jackpot.Get<string>(GAMEMODE_TAG);
                string sub_mode = _jackpot.Get<string>(SUBMODE_TAG);
                string prize_type = _jackpot.Get<string>(PRIZETYPE_TAG);
                long current_prize = _jackpot.Get<long>(CURRENT_PRIZE_TAG);
                string winner_name = _jackpot.Get<string>(WINNER_TAG);
                string betting = _jackpot.Get<string>(BETTING_TAG);

                BettingTier tier = (BettingTier)System.Enum.Parse(typeof(BettingTier), betting);

                switch (game_mode)
                {
                    case "Slots":
                        {
                            Themes theme = (Themes)System.Enum.Parse(typeof(Themes), sub_mode);
                            PrizeType prize = (PrizeType)System.Enum.Parse(typeof(PrizeType), prize_type);
                            JackpotSlotsData slotsJackpot = new JackpotSlotsData(theme
                                                                                , prize
                                                                                , winner_name
                                                                                , current_prize
                                                                                , tier);
                            if (!m_slotsJackpot.ContainsKey(theme))
                            {
                                m_slotsJackpot.Add(theme, new Dictionary<BettingTier, Dictionary<PrizeType, JackpotSlotsData>>());
                            }

                            if (!m_slotsJackpot[theme].ContainsKey(tier))
                            {
                                m_slotsJackpot[theme].Add(tier, new Dictionary<PrizeType, JackpotSlotsData>());
                            }

                            // The entry for this prize, if stored by an earlier load, is compared
                            // before the overwrite below so that a change of winner
                            // name can be detected.
                            if (m_slotsJackpot[theme][tier].ContainsKey(prize) && m_slotsJackpot[theme][tier][prize].WinnerName != slotsJackpot.WinnerName)
                            {
                                // Example: Mega stored with winner "A" and the new item names "B",
                                // so flag 0 is set and UpdateWinner(Mega) runs later. A prize type
                                // seen for the first time never sets a flag.
                                switch (prize)
                                {
                                    case PrizeType.Mega:
                                        hasWinner[0] = true;
                                        break;
                                    case PrizeType.Major:
                                        hasWinner[1] = true;
                                        break;
                                    case PrizeType.Minor:
                                        hasWinner[2] = true;
                                        break;
                                }
                            }

                            // Replaces or adds the record, so the cache holds the newest prize
                            // value and winner.
                            m_slotsJackpot[theme][tier][prize] = slotsJackpot;
                        }
                        break;
                    case "ClassicSlots":
                        {
                            ClassicThemes theme = (ClassicThemes)System.Enum.Parse(typeof(ClassicThemes), sub_mode);
                            ClassicJackpotSlotsData classicSlotsJackpot = new ClassicJackpotSlotsData(theme
                                                                                                     , winner_name
                                                                                                     , current_prize
                                                                                                     , tier);
                            if (!m_classicSlotsJackpot.ContainsKey(theme))
                            {
                                m_classicSlotsJackpot.Add(theme, new Dictionary<BettingTier, ClassicJackpotSlotsData>());
                            }

                            if (!m_classicSlotsJackpot[theme].ContainsKey(tier))
                            {
                                m_classicSlotsJackpot[theme].Add(tier, classicSlotsJackpot);
                            }

                            // Whether or not the add above ran, the entry ends up holding this
                            // latest classic record.
                            m_classicSlotsJackpot[theme][tier] = classicSlotsJackpot;
                        }
                        break;
                }
            }

            // Each UI is refreshed only if it exists. On the progressive overlay, the display
            // refresh runs before any winner updates.
            if (BaseBundledOverlay<ProgressiveOverlay>.Exist())
            {
                BaseBundledOverlay<ProgressiveOverlay>.Instance.UpdateDisplay();

                if (hasWinner[0]) { BaseBundledOverlay<ProgressiveOverlay>.Instance.UpdateWinner(PrizeType.Mega); }
                if (hasWinner[1]) { BaseBundledOverlay<ProgressiveOverlay>.Instance.UpdateWinner(PrizeType.Major); }
                if (hasWinner[2]) { BaseBundledOverlay<ProgressiveOverlay>.Instance.UpdateWinner(PrizeType.Minor); }
            }

            if (BaseCanvas<ThemesOverlay>.Exist())
            {
                BaseCanvas<ThemesOverlay>.Instance.UpdateJackpots();
            }

            if (BaseCanvas<MachineSelectionOverlay>.Exist())
            {
                BaseCanvas<MachineSelectionOverlay>.Instance.UpdateJackpots();
            }

            // The classic HUD is refreshed only when it exists and is active in the hierarchy.
            if (BaseCanvas<ClassicSlotsHUD>.Exist() && BaseCanvas<ClassicSlotsHUD>.Instance.gameObject.activeInHierarchy)
            {
                BaseCanvas<ClassicSlotsHUD>.Instance.UpdateJackpot();
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if the theme or tier was never loaded. The returned dictionary
    /// is the cached one, so later loads show through it.
    /// </summary>
    public Dictionary<PrizeType, JackpotSlotsData> GetSlotsPrizes(Themes p_theme, BettingTier p_tier)
    {
        return m_slotsJackpot[p_theme][p_tier];
    }

    public JackpotSlotsData GetJackpotSlotsDataPrize(Themes p_theme, BettingTier p_tier, PrizeType p_prize)
    {
        // Throws if any of the three keys is missing, which happens before the first load callback
        // completes.
        return m_slotsJackpot[p_theme][p_tier][p_prize];
    }

    public Dictionary<BettingTier, Dictionary<PrizeType, JackpotSlotsData>> GetSlotsPrizesByBettingTier(Themes p_theme)
    {
        return m_slotsJackpot[p_theme];
    }

    public ClassicJackpotSlotsData GetClassicJackpotSlot(ClassicThemes p_theme, BettingTier p_betting)
    {
        // Throws if the theme or tier was never loaded. A "777Deluxe" sub mode is never stored by
        // LoadAllJackpotsCallback.
        return m_classicSlotsJackpot[p_theme][p_betting];
    }
}
