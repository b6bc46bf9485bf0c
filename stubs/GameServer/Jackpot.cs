// Stands in for the game's server: one progressive jackpot pool (a game mode, a sub-mode such as a
// slot theme, a prize type and a betting tier), its current prize and its last winner.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A jackpot pool kept in memory; a win resets it to its starting prize.</summary>
    public sealed class Jackpot
    {
        public int Id { get; }
        public string GameMode { get; }
        public string SubMode { get; }
        public string PrizeType { get; }
        public string BettingCategory { get; }
        public long StartingPrize { get; }
        public long CurrentPrize { get; set; }
        public string WinnerName { get; set; }

        public Jackpot(int p_id, JObject p_seed)
        {
            Id = p_id;
            GameMode = (string)p_seed["game_mode"] ?? string.Empty;
            SubMode = (string)p_seed["sub_mode"] ?? string.Empty;
            PrizeType = (string)p_seed["prize_type"] ?? string.Empty;
            BettingCategory = (string)p_seed["betting_category"] ?? string.Empty;
            StartingPrize = (long?)p_seed["current_prize"] ?? 0;
            CurrentPrize = StartingPrize;
            WinnerName = (string)p_seed["winner_name"] ?? string.Empty;
        }

        public JObject ToJson()
        {
            return new JObject
            {
                ["id"] = Id,
                ["game_mode"] = GameMode,
                ["sub_mode"] = SubMode,
                ["prize_type"] = PrizeType,
                ["betting_category"] = BettingCategory,
                ["current_prize"] = CurrentPrize,
                ["winner_name"] = WinnerName,
            };
        }
    }
}
