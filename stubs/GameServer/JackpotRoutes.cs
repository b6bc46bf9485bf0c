// Stands in for the game's server: the jackpot/* routes. The jackpot pools per game mode, sub-mode
// (slot theme), prize type and betting tier are kept in memory; a reported win names the winner and
// starts that pool again from its seeded prize.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>Progressive jackpots and their winners.</summary>
    public static class JackpotRoutes
    {
        public static void Register(RouteTable p_table, ServerState p_state)
        {
            p_table.Add("jackpot/fetch_all_jackpot", false, r => ServerReply.Ok(Answer(p_state.Jackpots)));
            p_table.Add("jackpot/new_fetch_jackpot", false, r => ServerReply.Ok(Answer(Matching(p_state, r))));
            p_table.Add("jackpot/update_winner", false, r => UpdateWinner(p_state, r));
        }

        private static JArray Answer(IEnumerable<Jackpot> p_jackpots)
        {
            return new JArray(p_jackpots.Select(j => j.ToJson()));
        }

        /// <summary>The pools matching the gamemode, submode, prizetype and tier sent (those not sent
        /// match any).</summary>
        private static List<Jackpot> Matching(ServerState p_state, ServerRequest p_request)
        {
            string gameMode = p_request.GetText("gamemode");
            string subMode = p_request.GetText("submode");
            string prizeType = p_request.GetText("prizetype");
            string tier = p_request.GetText("tier");
            return p_state.Jackpots.Where(j =>
                (gameMode == null || j.GameMode == gameMode)
                && (subMode == null || j.SubMode == subMode)
                && (prizeType == null || j.PrizeType == prizeType)
                && (tier == null || j.BettingCategory == tier)).ToList();
        }

        /// <summary>name, gamemode, submode, prizetype or tier: the matching pools get the winner's
        /// name and start again from their seeded prize; answers them.</summary>
        private static ServerReply UpdateWinner(ServerState p_state, ServerRequest p_request)
        {
            if (p_request.GetText("gamemode") == null || p_request.GetText("submode") == null) return ServerReply.Fail("gamemode and submode required");
            List<Jackpot> won = Matching(p_state, p_request);
            if (won.Count == 0) return ServerReply.Fail("no such jackpot");
            string name = p_request.GetText("name") ?? "Guest";
            foreach (Jackpot jackpot in won)
            {
                jackpot.WinnerName = name;
                jackpot.CurrentPrize = jackpot.StartingPrize;
            }
            return ServerReply.Ok(Answer(won));
        }
    }
}
