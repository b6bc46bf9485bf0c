/*
 * Central store of game-wide values: storage keys for player statistics, audio settings, VIP state
 * and rating counters, plus timing and sorting constants. It also holds per-tier tables of bet
 * limits, denominations and XP for the table games, and slot payouts, colours and name lookups.
 * Many tables are parallel arrays: entries at the same index, or in the same row of a
 * two-dimensional table, belong together. Editing one array therefore means editing its partners
 * in step.
 */
using System.Collections.Generic;

public static class Constants
{
    //Sorting Order
    public const int SORTORDER_OVERLAY = 100;
    /// <summary>
    /// The layers are 100 apart, so a new layer needs a value inside one of those gaps. Loading at
    /// 300 ranks above the HUD at 200 and the overlay at 100.
    /// </summary>
    public const int SORTORDER_HUD = 200;
    public const int SORTORDER_LOADING = 300;

    //Sound/Music Status PlayerPref Key
    public const string SOUND_STATUS = "SoundEffects";
    /// <summary>
    /// These strings are storage keys, not display text. Changing either one leaves earlier saved
    /// sound and music settings under the old key, where they can no longer be read.
    /// </summary>
    public const string MUSIC_STATUS = "BackgroundSounds";

    //Player Stats PlayerPref Key
    public const string TOTAL_GAMES = "TotalGames";
    /// <summary>
    /// Totals are stored under these keys. A renamed key reads as absent, so stats saved under the
    /// old name are lost to the game.
    /// </summary>
    public const string TOTAL_WINS = "TotalWins";
    public const string TOTAL_WON = "TotalWinnings";
    public const string TOTAL_BIGGEST_WIN = "TotalBiggestWin";

    //Blackjack (City 1) PlayerPref Key
    public const string BLACKJACK_ATLANTIC_GAMES = "BlackJackAtlanticGames";
    /// <summary>
    /// Each city block repeats the same Games, Win and Bet suffixes after "BlackJack" and the city.
    /// The eight cities follow the order of CITY_BG_NAMES keys 1 to 8.
    /// </summary>
    public const string BLACKJACK_ATLANTIC_WIN = "BlackJackAtlanticWin";
    public const string BLACKJACK_ATLANTIC_BET = "BlackJackAtlanticBet";

    //Blackjack (City 2) PlayerPref Key
    public const string BLACKJACK_CARIBBEAN_GAMES = "BlackJackCaribbeanGames";
    public const string BLACKJACK_CARIBBEAN_WIN = "BlackJackCaribbeanWin";
    public const string BLACKJACK_CARIBBEAN_BET = "BlackJackCaribbeanBet";

    //Blackjack (City 3) PlayerPref Key
    public const string BLACKJACK_MOSCOW_GAMES = "BlackJackMoscowGames";
    public const string BLACKJACK_MOSCOW_WIN = "BlackJackMoscowWin";
    public const string BLACKJACK_MOSCOW_BET = "BlackJackMoscowBet";

    //Blackjack (City 4) PlayerPref Key
    public const string BLACKJACK_MACAO_GAMES = "BlackJackMacaoGames";
    public const string BLACKJACK_MACAO_WIN = "BlackJackMacaoWin";
    public const string BLACKJACK_MACAO_BET = "BlackJackMacaoBet";

    //Blackjack (City 5) PlayerPref Key
    public const string BLACKJACK_LONDON_GAMES = "BlackJackLondonGames";
    public const string BLACKJACK_LONDON_WIN = "BlackJackLondonWin";
    public const string BLACKJACK_LONDON_BET = "BlackJackLondonBet";

    //Blackjack (City 6) PlayerPref Key
    public const string BLACKJACK_PARIS_GAMES = "BlackJackParisGames";
    public const string BLACKJACK_PARIS_WIN = "BlackJackParisWin";
    public const string BLACKJACK_PARIS_BET = "BlackJackParisBet";

    //Blackjack (City 7) PlayerPref Key
    public const string BLACKJACK_DUBAI_GAMES = "BlackJackDubaiGames";
    public const string BLACKJACK_DUBAI_WIN = "BlackJackDubaiWin";
    public const string BLACKJACK_DUBAI_BET = "BlackJackDubaiBet";

    //Blackjack (City 8) PlayerPref Key
    public const string BLACKJACK_LASVEGAS_GAMES = "BlackJackLasVegasGames";
    public const string BLACKJACK_LASVEGAS_WIN = "BlackJackLasVegasWin";
    public const string BLACKJACK_LASVEGAS_BET = "BlackJackLasVegasBet";

    //Roulette (City 1) PlayerPref Key
    public const string ROULETTE_ATLANTIC_GAMES = "RouletteAtlanticGames";
    /// <summary>
    /// Roulette uses the same eight cities and suffixes with a "Roulette" prefix. This keeps every
    /// key distinct from the blackjack ones in the shared store.
    /// </summary>
    public const string ROULETTE_ATLANTIC_WIN = "RouletteAtlanticWin";
    public const string ROULETTE_ATLANTIC_BET = "RouletteAtlanticBet";

    //Roulette (City 2) PlayerPref Key
    public const string ROULETTE_CARIBBEAN_GAMES = "RouletteCaribbeanGames";
    public const string ROULETTE_CARIBBEAN_WIN = "RouletteCaribbeanWin";
    public const string ROULETTE_CARIBBEAN_BET = "RouletteCaribbeanBet";

    //Roulette (City 3) PlayerPref Key
    public const string ROULETTE_MOSCOW_GAMES = "RouletteMoscowGames";
    public const string ROULETTE_MOSCOW_WIN = "RouletteMoscowWin";
    public const string ROULETTE_MOSCOW_BET = "RouletteMoscowBet";

    //Roulette (City 4) PlayerPref Key
    public const string ROULETTE_MACAO_GAMES = "RouletteMacaoGames";
    public const string ROULETTE_MACAO_WIN = "RouletteMacaoWin";
    public const string ROULETTE_MACAO_BET = "RouletteMacaoBet";

    //Roulette (City 5) PlayerPref Key
    public const string ROULETTE_LONDON_GAMES = "RouletteLondonGames";
    public const string ROULETTE_LONDON_WIN = "RouletteLondonWin";
    public const string ROULETTE_LONDON_BET = "RouletteLondonBet";

    //Roulette (City 6) PlayerPref Key
    public const string ROULETTE_PARIS_GAMES = "RouletteParisGames";
    public const string ROULETTE_PARIS_WIN = "RouletteParisWin";
    public const string ROULETTE_PARIS_BET = "RouletteParisBet";

    //Roulette (City 7) PlayerPref Key
    public const string ROULETTE_DUBAI_GAMES = "RouletteDubaiGames";
    public const string ROULETTE_DUBAI_WIN = "RouletteDubaiWin";
    public const string ROULETTE_DUBAI_BET = "RouletteDubaiBet";

    //Roulette (City 8) PlayerPref Key
    public const string ROULETTE_LASVEGAS_GAMES = "RouletteLasVegasGames";
    public const string ROULETTE_LASVEGAS_WIN = "RouletteLasVegasWin";
    public const string ROULETTE_LASVEGAS_BET = "RouletteLasVegasBet";

    //VideoPoker (JacksOrBetter) PlayerPref Key
    public const string VIDEOPOKER_JACKSORBETTER_GAMES = "VideoPokerJacksOrBetterGames";
    /// <summary>
    /// Each video poker variant gets one Games, Win and Bet triple, built the same way as the city
    /// blocks.
    /// </summary>
    public const string VIDEOPOKER_JACKSORBETTER_WIN = "VideoPokerJacksOrBetterWin";
    public const string VIDEOPOKER_JACKSORBETTER_BET = "VideoPokerJacksOrBetterBet";

    //VideoPoker (DeucesWild) PlayerPref Key
    public const string VIDEOPOKER_DUECESWILD_GAMES = "VideoPokerDeucesWildGames";
    public const string VIDEOPOKER_DUECESWILD_WIN = "VideoPokerDeucesWildWin";
    public const string VIDEOPOKER_DUECESWILD_BET = "VideoPokerDeucesWildBet";

    //VideoPoker (AllAmerican) PlayerPref Key
    public const string VIDEOPOKER_ALLAMERICAN_GAMES = "VideoPokerAllAmericanGames";
    public const string VIDEOPOKER_ALLAMERICAN_WIN = "VideoPokerAllAmericanWin";
    public const string VIDEOPOKER_ALLAMERICAN_BET = "VideoPokerAllAmericanBet";

    //VideoPoker (BonusPoker) PlayerPref Key
    public const string VIDEOPOKER_BONUSPOKER_GAMES = "VideoPokerBonusPokerGames";
    public const string VIDEOPOKER_BONUSPOKER_WIN = "VideoPokerBonusPokerWin";
    public const string VIDEOPOKER_BONUSPOKER_BET = "VideoPokerBonusPokerBet";

    //VideoPoker (AcesAndFacesPoker) PlayerPref Key
    public const string VIDEOPOKER_ACESANDFACESPOKER_GAMES = "VideoPokerAcesAndFacesPokerGames";
    public const string VIDEOPOKER_ACESANDFACESPOKER_WIN = "VideoPokerAcesAndFacesPokerWin";
    public const string VIDEOPOKER_ACESANDFACESPOKER_BET = "VideoPokerAcesAndFacesPokerBet";

    //VideoPoker (DoubleBonusPoker) PlayerPref Key
    public const string VIDEOPOKER_DOUBLEBONUSPOKER_GAMES = "VideoPokerDoubleBonusPokerGames";
    public const string VIDEOPOKER_DOUBLEBONUSPOKER_WIN = "VideoPokerDoubleBonusPokerWin";
    public const string VIDEOPOKER_DOUBLEBONUSPOKER_BET = "VideoPokerDoubleBonusPokerBet";

    //VideoPoker (DoubleDoubleBonusPoker) PlayerPref Key
    public const string VIDEOPOKER_DOUBLEDOUBLEBONUSPOKER_GAMES = "VideoPokerDoubleDoubleBonusPokerGames";
    public const string VIDEOPOKER_DOUBLEDOUBLEBONUSPOKER_WIN = "VideoPokerDoubleDoubleBonusPokerWin";
    public const string VIDEOPOKER_DOUBLEDOUBLEBONUSPOKER_BET = "VideoPokerDoubleDoubleBonusPokerBet";

    //VideoPoker (SuperAcesBonusPoker) PlayerPref Key
    public const string VIDEOPOKER_SUPERACESBONUSPOKER_GAMES = "VideoPokerSuperAcesBonusPokerGames";
    public const string VIDEOPOKER_SUPERACESBONUSPOKER_WIN = "VideoPokerSuperAcesBonusPokerWin";
    public const string VIDEOPOKER_SUPERACESBONUSPOKER_BET = "VideoPokerSuperAcesBonusPokerBet";

    //TIMER
    public const float ANIMATED_OVERLAY_CLOSE_DURATION = 2f;
    public const float ANIMATED_SPIN_DURATION = 4.76f;
    public const float CHEST_COLLECT_CLOSE_DURATION = 2f;
    public const float BONUS_SPIN_CLOSE_DURATION = 1.5f;

    //FILE PATH
    public const string SAVE_DATA_DIRECTORY = "/SaveData";

    //Flag Check
    public const string CITY_SPRITES = "citysprites";

    // VIP
    public const string VIP_SHOP_TIER = "VIPshopTier";
    /// <summary>
    /// VIP tier, expiry, type, daily-reward flag, status and multiplier are each saved under one of
    /// these keys. Like every key here, each string has to stay unique in the store.
    /// </summary>
    public const string VIP_EXPIRATION = "VIPexpiration";
    public const string VIP_TYPE = "VIPtype";
    public const string IS_VIP_DAILY_REWARD = "isDailyReward";
    public const string IS_VIP = "isVIP";
    public const string VIP_MULTIPLIER = "VipMultiplier";

    //Rate (FOR RATING OVERLAY)
    public const string SLOTS_SPIN_COUNT = "SlotsSpinCount";
    public const string INFO_BUTTON_COUNT = "InfoButtonCount";
    public const string FURNITURE_BUTTON_COUNT = "FurnitureButtonCount";
    public const string SHARE_BUTTON_COUNT = "ShareButtonCount";

    /// <summary>
    /// Twelve chip values rise from 2 to 100000. static readonly fixes the array reference but not
    /// its elements, so a write to any element changes it for every reader.
    /// </summary>
    public static readonly ulong[] chipAmounts = { 2, 10, 50, 100, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
    
    /// <summary>
    /// There are six tiers, indexed 0 to 5, shared by baccaratMax, the rows of baccaratDen and
    /// baccaratExp, and baccaratLvls. Each maximum is 250 times its minimum; for tier 0, 500 × 250
    /// = 125000.
    /// </summary>
    public static readonly ulong[] baccaratMin = { 500, 2000, 10000, 50000, 200000, 2000000 };
    public static readonly ulong[] baccaratMax = { 125000, 500000, 2500000, 12500000, 50000000, 500000000 };
    /// <summary>
    /// Each tier has five denominations, and the first column equals that tier's baccaratMin. For
    /// example, row 2 starts at 10000, the same as baccaratMin[2].
    /// </summary>
    public static readonly ulong[,] baccaratDen = {
            { 500, 2500, 5000, 10000, 50000 },
            { 2000, 10000, 20000, 40000, 100000 },
            { 10000, 50000, 100000, 200000, 500000 },
            { 50000, 250000, 500000, 1000000, 2500000 },
            { 200000, 1000000, 2000000, 4000000, 10000000 },
            { 2000000, 10000000, 20000000, 40000000, 100000000 }
        };
    /// <summary>
    /// This table is laid out cell for cell like baccaratDen, 6 rows of 5. For example, [0, 0]
    /// holds 31 where baccaratDen holds 500.
    /// </summary>
    public static readonly long[,] baccaratExp = {
            { 31, 83, 126, 192, 505 },
            { 67, 192, 289, 469, 768 },
            { 192, 505, 768, 1165, 2023 },
            { 505, 1327, 2023, 3072, 5333 },
            { 1165, 3072, 4662, 7077, 12288 },
            { 4662, 12288, 18651, 37302, 93255 }
        };

    /// <summary>
    /// Each blackjack maximum is 50 times its minimum; for tier 1, 10000 × 50 = 500000.
    /// blackJackLvls differs from the level list the other games share.
    /// </summary>
    public static readonly ulong[] bjMin = { 500, 10000, 20000, 200000, 1000000, 10000000 };
    public static readonly ulong[] bjMax = { 25000, 500000, 1000000, 10000000, 50000000, 500000000 };
    /// <summary>
    /// Each row holds 14 denominations. In every row, column 0 equals bjMin and column 13 equals
    /// bjMax; row 3, for example, runs from 200000 to 10000000.
    /// </summary>
    public static readonly ulong[,] bjDen = {
            { 500, 1000, 1500, 2000, 2500, 3750, 5000, 7500, 10000, 12500, 15000, 17500, 20000, 25000 },
            { 10000, 20000, 30000, 40000, 50000, 75000, 100000, 150000, 200000, 250000, 300000, 350000, 400000, 500000 },
            { 20000, 40000, 60000, 80000, 100000, 150000, 200000, 300000, 400000, 500000, 600000, 700000, 800000, 1000000 },
            { 200000, 400000, 600000, 800000, 1000000, 1500000, 2000000, 3000000, 4000000, 5000000, 6000000, 7000000, 8000000, 10000000 },
            { 1000000, 2000000, 3000000, 4000000, 5000000, 7500000, 10000000, 15000000, 20000000, 25000000, 30000000, 35000000, 40000000, 50000000 },
            { 10000000, 20000000, 30000000, 40000000, 50000000, 75000000, 100000000, 150000000, 200000000, 250000000, 300000000, 350000000, 400000000, 500000000 }
        };
    /// <summary>
    /// This table has the same 6 by 14 shape as bjDen, so a column added to one needs a column in
    /// the other.
    /// </summary>
    public static readonly long[,] bjExp = {
            { 31, 48, 58, 67, 83, 105, 126, 159, 192, 225, 245, 267, 289, 333 },
            { 192, 289, 433, 469, 505, 645, 768, 980, 1165, 1327, 1488, 1628, 1769, 2023 },
            { 289, 469, 575, 706, 768, 980, 1165, 1488, 1769, 2023, 2258, 2472, 2685, 3072 },
            { 1165, 1769, 2258, 2685, 3072, 3921, 4662, 5952, 7077, 8095, 8841, 9587, 10985, 12288 },
            { 3072, 4662, 5952, 7077, 8095, 10192, 12288, 15468, 18651, 23314, 27977, 32640, 37302, 46628 },
            { 12288, 18651, 27977, 37302, 46628, 69942, 93255, 169508, 245760, 307200, 368640, 430080, 491520, 614400 }
        };

    /// <summary>
    /// The roulette maximum is again 50 times the minimum, for example 1000 up to 50000.
    /// </summary>
    public static readonly ulong[] roulletteMin = { 1000, 10000, 20000, 200000, 1000000, 10000000 };
    public static readonly ulong[] roulletteMax = { 50000, 500000, 1000000, 10000000, 50000000, 500000000 };
    /// <summary>
    /// Each tier's four denominations are 1, 2, 5 and 10 times the tier minimum. Row 1, for
    /// example, reads 10000, 20000, 50000, 100000.
    /// </summary>
    public static readonly ulong[,] rouletteDen = {
            { 1000, 2000, 5000, 10000 },
            { 10000, 20000, 50000, 100000 },
            { 20000, 40000, 100000, 200000 },
            { 200000, 400000, 1000000, 2000000 },
            { 1000000, 2000000, 5000000, 10000000 },
            { 10000000, 20000000, 50000000, 100000000 }
        };
    /// <summary>
    /// This table has the same 6 by 4 shape as rouletteDen.
    /// </summary>
    public static readonly long[,] rouletteExp = {
            { 48, 67, 126, 192 },
            { 192, 289, 505, 768 },
            { 289, 469, 768, 1165 },
            { 1165, 1769, 3072, 4662 },
            { 3072, 4662, 8095, 12288 },
            { 12888, 18651, 46628, 93255 }
        };

    /// <summary>
    /// This is a flat list rather than per-tier rows: 19 denominations from 500 to 500000000. It is
    /// matched index for index by the 19 entries of vpExp; index 2, for example, pairs 2500 with
    /// 83.
    /// </summary>
    public static readonly ulong[] vpDen = { 500, 1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 2500000, 5000000, 10000000, 25000000, 50000000, 100000000, 250000000, 500000000 };
    public static readonly long[] vpExp = { 31, 48, 83, 126, 196, 333, 505, 768, 1327, 2023, 3072, 5333, 8095, 12288, 23314, 46628, 93255, 307200, 614400 };
    public static readonly long[] vpProgressiveBase = { 50000, 10000000, 250000000 };
    /// <summary>
    /// Eleven ascending bet values are held as int, unlike the ulong chip tables.
    /// </summary>
    public static readonly int[] VP_BET_VALUES = { 1, 5, 10, 25, 50, 100, 200, 500, 1000, 2000, 5000 };
    public static readonly ulong[] bingoCardPrice = { 500, 5000, 50000, 500000, 5000000, 50000000 };
    /// <summary>
    /// Each entry is four times the entry at the same index of bingoCardPrice; for example, 5000 ×
    /// 4 = 20000. A change to one array needs a matching change in the other.
    /// </summary>
    public static readonly ulong[] bingoCardPriceTimesFour = { 2000, 20000, 200000, 2000000, 20000000, 200000000 };
    /// <summary>
    /// Six entries, the same count as the tier tables.
    /// </summary>
    public static readonly int[] Keno_number_of_bets = { 1, 3, 5, 10, 15, 20 };
    //slot 
    public static readonly string[] SLOT_PAYOUT = { "Diamond", "Seven", "Star", "Lemon", "Apple", "A", "K", "Q", "J", "Ten", "Bonus", "Wild", "Scatter" };
    /// <summary>
    /// SLOT_PAYOUT2 to SLOT_PAYOUT5 each hold 13 values, read by the same index as the names in
    /// SLOT_PAYOUT. For example, "Seven" at index 1 gives 4, 30, 150 and 400. "Bonus" and "Scatter"
    /// are 0 in all four arrays, and "Wild" is the highest entry in each.
    /// </summary>
    public static readonly int[] SLOT_PAYOUT2 = { 5, 4, 3, 2, 1, 0, 0, 0, 0, 0, 0, 10, 0 };
    public static readonly int[] SLOT_PAYOUT3 = { 50, 30, 20, 15, 12, 10, 8, 7, 6, 5, 0, 100, 0 };
    public static readonly int[] SLOT_PAYOUT4 = { 250, 150, 125, 100, 75, 50, 40, 30, 25, 20, 0, 1000, 0 };
    public static readonly int[] SLOT_PAYOUT5 = { 800, 400, 300, 250, 200, 100, 80, 70, 60, 50, 0, 5000, 0 };
    //dozer
    public static readonly ulong[] dozerCoin = { 500, 2000, 10000, 50000, 200000, 2000000 };
    /// <summary>
    /// These six entries run parallel to dozerCoin. The two lists repeat baccaratMin and the first
    /// column of baccaratExp, but as separate arrays they do not follow edits made to those.
    /// </summary>
    public static readonly long[] dozerXp = { 31, 67, 192, 505, 1165, 4662 };

    /// <summary>
    /// One value for each of the six bingoCardPrice entries.
    /// </summary>
    public static readonly long[] Bingo_XP = { 31, 126, 505, 2023, 8095, 46628 };

    //cards
    public static readonly string[] cardCombinationTitles = { "JACKS OR BETTER", "TWO PAIRS", "THREE OF A KIND", "STRAIGHT", "FLUSH", "FULL HOUSE", "FOUR OF A KIND", "FOUR FIVE-KINGS", "FOUR 2-10", "FOUR 2S, 3S, 4S", "FOUR 2, 3 OR 4 W/ A", "FOUR J, Q, OR K", "FOUR ACES", "FOUR ACES W/ 2-4", "STRAIGHT FLUSH", "FIVE OF A KIND", "WILD ROYAL FLUSH", "FOUR DEUCES", "ROYAL FLUSH" };
    public static readonly string[] VideoPokerTypeTitles = { "JACKS OR BETTER", "DEUCES WILD", "TRIPLE DOUBLE" };
    //hexes
    public static readonly string[] tableFrameHex = { "#701a00", "#00a694", "#801200", "#00aaf1", "#eeca00", "#e89300" };
    /// <summary>
    /// Each entry is a "#RRGGBB" colour string, a form Unity's ColorUtility.TryParseHtmlString
    /// accepts. This array and tableFrameHex both have six entries.
    /// </summary>
    public static readonly string[] tableBGHex = { "#006029", "#a80082", "#008db6", "#6000f1", "#6d0000", "#f1cc00" };

    //MusicChangeBySlots
    public static readonly Dictionary<int, string> BGM_NAMES = new Dictionary<int, string>()
    {
        {1, "pirates"},
        {2, "classic"},
        {3, "samurai"},
        {4, "egypt"},
        {5, "dragon"},
        {6, "outerspace"},
        {7, "sugarrush"},
        {8, "pimpmyride"},
        {9, "castle"},
        {10, "emoji"},
        {11, "allamerican"},
        {12, "richlife"},
        {13, "wildwest"},
        {14, "hiphop"},
        {15, "aroundtheworld"},
        {16, "tropicana"}
    };

    /// <summary>
    /// Keys run 1 to 8 in the same city order as the key blocks above, just as BGM_NAMES keys run 1
    /// to 16. The indexer throws KeyNotFoundException for 0 or 9, so a zero-based index needs
    /// adding 1.
    /// </summary>
    public static readonly Dictionary<int, string> CITY_BG_NAMES = new Dictionary<int, string>()
    {
        {1, "bg_atlantic"},
        {2, "bg_caribbean"},
        {3, "bg_moscow"},
        {4, "bg_macao"},
        {5, "bg_london"},
        {6, "bg_paris"},
        {7, "bg_dubai"},
        {8, "bg_lasvegas"}
    };

    //Lvl Req
    public static readonly int[] blackJackLvls = { 0, 0, 6, 8, 10, 12 };
    /// <summary>
    /// Each game has six level requirements, one per tier index like the Min and Max arrays. Tiers
    /// 0 and 1 need level 0. blackJackLvls differs from these only in its last two entries, 10 and
    /// 12.
    /// </summary>
    public static readonly int[] baccaratLvls = { 0, 0, 6, 8, 16, 20 };
    public static readonly int[] rouletteLvls = { 0, 0, 6, 8, 16, 20 };
    public static readonly int[] crapsLvls = { 0, 0, 6, 8, 16, 20 };
    public static readonly int[] kenoLvls = { 0, 0, 6, 8, 16, 20 };
    public static readonly int[] dozerLvls = { 0, 0, 6, 8, 16, 20 };
    public static readonly int[] bingoLvls = { 0, 0, 6, 8, 16, 20 };
}
