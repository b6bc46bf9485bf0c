using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fixed slot tables: bets per category, paylines, payouts per theme type and line count, the
/// preset reel outcomes used when a spin is rigged, and the keys of the server's slot data.
/// </summary>
public static class SlotsConstants
{
    #region Server data keys
    public const string THEME_TAG = "theme";
    public const string THEME_TYPE_TAG = "theme_type";
    /// <summary>
    /// Key of each symbol's probability; with the reel number appended ("probability1" to
    /// "probability5") it is also the key of that reel's probability list.
    /// </summary>
    public const string PROBABILITY_TAG = "probability";
    public const string SYMBOL_TAG = "symbol";
    public const string MULTIPLIER_TAG = "multiplier";
    public const string EXTRA_TAG = "extra";
    #endregion

    #region Names
    /// <summary>
    /// Display name of each slot theme, indexed by chapter - 1 (the Themes order).
    /// </summary>
    public static readonly string[] SLOT_NAME =
    {
        "Witch Forest", "Wild West", "Beach Party", "Treasures of Egypt", "Knight Saga", "Pirate Quest",
        "Jewel Rush", "Pocket Heroes", "Sushi Roll", "Sugar Land", "Fairy", "Viking", "Clash", "Detective",
        "Ocean", "Wolf", "Easter", "Cinco de Mayo", "Golf", "Halloween", "Football", "Thanksgiving",
        "Winter", "Spring", "Summer", "Fall", "Camping", "Dinosaur"
    };

    /// <summary>
    /// Collection name of each holiday furniture type, indexed by the FurnitureType value - 5 (the
    /// holiday types follow the five regular ones).
    /// </summary>
    public static readonly string[] HOLIDAY_NAME =
    {
        "Halloween", "Thanksgiving", "Christmas", "Valentine's", "Easter", "Summer"
    };
    #endregion

    #region Bets
    /// <summary>
    /// Total bet values: one row per bet category (Beginner, High Limit, High Roller), columns in
    /// increasing order.
    /// </summary>
    public static readonly ulong[,] SLOTS_BET_VALUES =
    {
        { 1000, 2000, 5000, 10000, 20000, 30000, 50000, 75000, 100000, 200000 },
        { 200000, 300000, 500000, 750000, 1000000, 2000000, 3000000, 5000000, 7500000, 10000000 },
        { 5000000, 7500000, 10000000, 15000000, 20000000, 30000000, 40000000, 50000000, 75000000, 100000000 }
    };
    #endregion

    #region Paylines
    /// <summary>
    /// [line, reel] = row (0 top, 1 middle, 2 bottom) of a five-reel payline. The controller
    /// replaces it with the paylines of the machine it loads.
    /// </summary>
    public static int[,] LinePatterns = BuildLinePatterns(100, REELS);

    /// <summary>
    /// [line, reel] = row (0 top, 1 middle, 2 bottom) of a three-reel classic payline.
    /// </summary>
    public static readonly int[,] ClassicLinePatterns =
    {
        { 1, 1, 1 },
        { 0, 0, 0 },
        { 2, 2, 2 },
        { 0, 1, 2 },
        { 2, 1, 0 },
        { 1, 0, 1 },
        { 1, 2, 1 },
        { 0, 1, 0 },
        { 2, 1, 2 }
    };
    #endregion

    #region Payouts
    /// <summary>
    /// Symbol names in SlotSymbol order; the payout arrays below are indexed the same way.
    /// </summary>
    public static readonly string[] SLOT_PAYOUT = Constants.SLOT_PAYOUT;

    public static readonly int[] SLOT_PAYOUT2_25_Cumulative = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_25_Cumulative = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_25_Cumulative = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_25_Cumulative = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_35_Cumulative = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_35_Cumulative = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_35_Cumulative = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_35_Cumulative = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_40_Cumulative = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_40_Cumulative = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_40_Cumulative = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_40_Cumulative = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_50_Cumulative = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_50_Cumulative = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_50_Cumulative = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_50_Cumulative = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_15_ExpandedWild = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_15_ExpandedWild = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_15_ExpandedWild = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_15_ExpandedWild = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_20_ExpandedWild = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_20_ExpandedWild = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_20_ExpandedWild = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_20_ExpandedWild = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_30_ExpandedWild = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_30_ExpandedWild = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_30_ExpandedWild = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_30_ExpandedWild = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_40_ExpandedWild = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_40_ExpandedWild = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_40_ExpandedWild = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_40_ExpandedWild = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_50_ExpandedWild = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_50_ExpandedWild = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_50_ExpandedWild = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_50_ExpandedWild = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_50_Jackpot = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_50_Jackpot = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_50_Jackpot = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_50_Jackpot = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_100_Jackpot = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_100_Jackpot = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_100_Jackpot = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_100_Jackpot = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_15_StickyWild = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_15_StickyWild = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_15_StickyWild = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_15_StickyWild = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_50_WildConverter = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_50_WildConverter = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_50_WildConverter = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_50_WildConverter = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_50_WildMultiplier = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_50_WildMultiplier = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_50_WildMultiplier = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_50_WildMultiplier = (int[])Constants.SLOT_PAYOUT5.Clone();

    public static readonly int[] SLOT_PAYOUT2_50_Normal = (int[])Constants.SLOT_PAYOUT2.Clone();
    public static readonly int[] SLOT_PAYOUT3_50_Normal = (int[])Constants.SLOT_PAYOUT3.Clone();
    public static readonly int[] SLOT_PAYOUT4_50_Normal = (int[])Constants.SLOT_PAYOUT4.Clone();
    public static readonly int[] SLOT_PAYOUT5_50_Normal = (int[])Constants.SLOT_PAYOUT5.Clone();
    #endregion

    #region Outcome cells
    private const int ROWS = 3;
    private const int REELS = 5;

    /// <summary>
    /// Cells outside a win, per reel. No two reels share a symbol, so nothing but the preset win
    /// lines up from the first reel.
    /// </summary>
    private static readonly FlagSlotSymbol[] s_filler =
    {
        FlagSlotSymbol.Diamond | FlagSlotSymbol.Ten,
        FlagSlotSymbol.Seven | FlagSlotSymbol.J,
        FlagSlotSymbol.Star | FlagSlotSymbol.Q,
        FlagSlotSymbol.Lemon | FlagSlotSymbol.K,
        FlagSlotSymbol.Apple | FlagSlotSymbol.A
    };

    private static readonly FlagSlotSymbol[] s_lowSymbols =
    {
        FlagSlotSymbol.A, FlagSlotSymbol.K, FlagSlotSymbol.Q, FlagSlotSymbol.J, FlagSlotSymbol.Ten
    };
    #endregion

    #region Rigging
    /// <summary>
    /// Chance of each rigged outcome, indexed by SlotsRigType (BonusThree, ScatterThree,
    /// ScatterFour, SmallWin, BigWin); the entries add up to 1.
    /// </summary>
    public static readonly float[] RIG_PROBABILITY = { 0.2f, 0.2f, 0.1f, 0.4f, 0.1f };

    /// <summary>
    /// Sets the chance of one rigged outcome. The last entry takes whatever the others leave of 1,
    /// so the table still adds up to 1.
    /// </summary>
    public static void AdjustRigChance(float p_chance, int p_index)
    {
        int l_last = RIG_PROBABILITY.Length - 1;
        RIG_PROBABILITY[p_index] = p_chance;
        if (p_index == l_last)
        {
            return;
        }

        float l_rest = 1f;
        for (int i = 0; i < l_last; i++)
        {
            l_rest -= RIG_PROBABILITY[i];
        }
        RIG_PROBABILITY[l_last] = Mathf.Max(0f, l_rest);
    }

    // Every preset outcome below is indexed [combination 0 to 2, row 0 (top) to 2 (bottom), reel
    // 0 to 4]. A cell holding several flags shows one of them at random.

    // Big wins: the first reels show the winning symbol on every row, so every payline pays.
    public static readonly FlagSlotSymbol[,,] RIGGED_NORMAL_50 = BigWins();
    public static readonly FlagSlotSymbol[,,] RIGGED_CUMULATIVE_25 = BigWins();
    public static readonly FlagSlotSymbol[,,] RIGGED_CUMULATIVE_35 = BigWins();
    public static readonly FlagSlotSymbol[,,] RIGGED_CUMULATIVE_40 = BigWins();
    public static readonly FlagSlotSymbol[,,] RIGGED_CUMULATIVE_50 = BigWins();
    public static readonly FlagSlotSymbol[,,] RIGGED_JACKPOT_50 = BigWins();
    public static readonly FlagSlotSymbol[,,] RIGGED_JACKPOT_100 = BigWins();

    // The wild themes land a wild inside the winning block: a top-row wild on the second reel
    // expands down the reel; the other wild features take a middle-row wild on the third reel.
    public static readonly FlagSlotSymbol[,,] RIGGED_EXPANDED_15 = BigWins(0, 1);
    public static readonly FlagSlotSymbol[,,] RIGGED_EXPANDED_20 = BigWins(0, 1);
    public static readonly FlagSlotSymbol[,,] RIGGED_EXPANDED_30 = BigWins(0, 1);
    public static readonly FlagSlotSymbol[,,] RIGGED_EXPANDED_40 = BigWins(0, 1);
    public static readonly FlagSlotSymbol[,,] RIGGED_EXPANDED_50 = BigWins(0, 1);
    public static readonly FlagSlotSymbol[,,] RIGGED_STICKYWILD_15 = BigWins(1, 2);
    public static readonly FlagSlotSymbol[,,] RIGGED_WILDCONVERTER_50 = BigWins(1, 2);
    public static readonly FlagSlotSymbol[,,] RIGGED_WILDMULTIPLIER_50 = BigWins(1, 2);

    // Small wins, one table per machine: three of a kind of a low symbol along the middle, top or
    // bottom row.
    public static readonly FlagSlotSymbol[,,] MACHINE_1 = SmallWins(0);
    public static readonly FlagSlotSymbol[,,] MACHINE_2 = SmallWins(1);
    public static readonly FlagSlotSymbol[,,] MACHINE_3 = SmallWins(2);
    public static readonly FlagSlotSymbol[,,] MACHINE_4 = SmallWins(3);
    public static readonly FlagSlotSymbol[,,] MACHINE_5 = SmallWins(4);
    public static readonly FlagSlotSymbol[,,] MACHINE_6 = SmallWins(5);
    public static readonly FlagSlotSymbol[,,] MACHINE_7 = SmallWins(6);
    public static readonly FlagSlotSymbol[,,] MACHINE_8 = SmallWins(7);
    #endregion

    #region Builders
    /// <summary>
    /// Three of a kind of Star, three of a kind of Seven and four of a kind of Diamond on every
    /// row, without a wild.
    /// </summary>
    private static FlagSlotSymbol[,,] BigWins()
    {
        return Combine(Outcome(FlagSlotSymbol.Star, 0, ROWS, 3),
                       Outcome(FlagSlotSymbol.Seven, 0, ROWS, 3),
                       Outcome(FlagSlotSymbol.Diamond, 0, ROWS, 4));
    }

    /// <summary>
    /// The same big wins with a wild at [p_wildRow, p_wildReel] of the winning block.
    /// </summary>
    private static FlagSlotSymbol[,,] BigWins(int p_wildRow, int p_wildReel)
    {
        FlagSlotSymbol[,,] l_outcomes = BigWins();
        for (int i = 0; i < l_outcomes.GetLength(0); i++)
        {
            l_outcomes[i, p_wildRow, p_wildReel] = FlagSlotSymbol.Wild;
        }
        return l_outcomes;
    }

    /// <summary>
    /// Three of a kind along the middle, top and bottom rows; machine p_machine starts at its own
    /// low symbol so each machine pays with different symbols.
    /// </summary>
    private static FlagSlotSymbol[,,] SmallWins(int p_machine)
    {
        int l_count = s_lowSymbols.Length;
        return Combine(Outcome(s_lowSymbols[p_machine % l_count], 1, 1, 3),
                       Outcome(s_lowSymbols[(p_machine + 1) % l_count], 0, 1, 3),
                       Outcome(s_lowSymbols[(p_machine + 2) % l_count], 2, 1, 3));
    }

    /// <summary>
    /// p_symbol on p_rowCount rows from p_firstRow across the first p_reels reels; every other
    /// cell shows its reel's filler without p_symbol.
    /// </summary>
    private static FlagSlotSymbol[,] Outcome(FlagSlotSymbol p_symbol, int p_firstRow, int p_rowCount, int p_reels)
    {
        FlagSlotSymbol[,] l_outcome = new FlagSlotSymbol[ROWS, REELS];
        for (int row = 0; row < ROWS; row++)
        {
            for (int reel = 0; reel < REELS; reel++)
            {
                bool l_isWin = reel < p_reels && row >= p_firstRow && row < p_firstRow + p_rowCount;
                l_outcome[row, reel] = l_isWin ? p_symbol : s_filler[reel] & ~p_symbol;
            }
        }
        return l_outcome;
    }

    private static FlagSlotSymbol[,,] Combine(params FlagSlotSymbol[][,] p_outcomes)
    {
        FlagSlotSymbol[,,] l_table = new FlagSlotSymbol[p_outcomes.Length, ROWS, REELS];
        for (int i = 0; i < p_outcomes.Length; i++)
        {
            for (int row = 0; row < ROWS; row++)
            {
                for (int reel = 0; reel < REELS; reel++)
                {
                    l_table[i, row, reel] = p_outcomes[i][row, reel];
                }
            }
        }
        return l_table;
    }

    /// <summary>
    /// p_lines paylines over p_reels reels: first the straight rows (middle, top, bottom), then
    /// lines that move one row at a time with the least movement first, then steeper ones.
    /// </summary>
    private static int[,] BuildLinePatterns(int p_lines, int p_reels)
    {
        List<int[]> l_all = new List<int[]>();
        int l_total = (int)Mathf.Pow(ROWS, p_reels);
        for (int n = 0; n < l_total; n++)
        {
            int[] l_line = new int[p_reels];
            int l_value = n;
            for (int reel = p_reels - 1; reel >= 0; reel--)
            {
                // Digit order 0, 1, 2 stands for the middle, top and bottom rows.
                int l_digit = l_value % ROWS;
                l_line[reel] = l_digit == 0 ? 1 : l_digit == 1 ? 0 : 2;
                l_value /= ROWS;
            }
            l_all.Add(l_line);
        }

        // List.Sort is not stable, so the generation index breaks ties to keep the order fixed.
        List<int> l_order = new List<int>();
        for (int i = 0; i < l_all.Count; i++)
        {
            l_order.Add(i);
        }
        l_order.Sort((a, b) =>
        {
            int l_compare = MaxStep(l_all[a]).CompareTo(MaxStep(l_all[b]));
            if (l_compare == 0) l_compare = Movement(l_all[a]).CompareTo(Movement(l_all[b]));
            if (l_compare == 0) l_compare = a.CompareTo(b);
            return l_compare;
        });

        int[,] l_patterns = new int[p_lines, p_reels];
        for (int line = 0; line < p_lines; line++)
        {
            int[] l_line = l_all[l_order[line]];
            for (int reel = 0; reel < p_reels; reel++)
            {
                l_patterns[line, reel] = l_line[reel];
            }
        }
        return l_patterns;
    }

    private static int MaxStep(int[] p_line)
    {
        int l_max = 0;
        for (int i = 1; i < p_line.Length; i++)
        {
            l_max = Mathf.Max(l_max, Mathf.Abs(p_line[i] - p_line[i - 1]));
        }
        return l_max;
    }

    private static int Movement(int[] p_line)
    {
        int l_sum = 0;
        for (int i = 1; i < p_line.Length; i++)
        {
            l_sum += Mathf.Abs(p_line[i] - p_line[i - 1]);
        }
        return l_sum;
    }
    #endregion
}
