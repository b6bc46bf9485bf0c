/*
 * Builds GET requests for leaderboards, either ranked by game statistics under a sort field or by
 * a user setting key.
 */
using UnityEngine;

namespace FalconClient
{
    public class FalconLeaderboards
    {
        public FalconLeaderboards()
        {
        }

        public void LoadByTopGame(string key, GameSortBy sortBy, System.Action<FalconCallbackReturn> callback)
        {
            // Maps the enum to the server's sort text; GameSortBy.GamesWon, for example, becomes
            // games_won. Any value outside the three cases leaves an empty string, and that string
            // is still sent as sortby.
            string falconSortBy = string.Empty;

            switch (sortBy)
            {
                case GameSortBy.GameBet:
                    falconSortBy = "game_bet";
                    break;
                case GameSortBy.GamePlayed:
                    falconSortBy = "game_played";
                    break;
                case GameSortBy.GamesWon:
                    falconSortBy = "games_won";
                    break;
            }

            GetRequest request = new GetRequest("leaderboard/top_game");
            request.AddData("key", key);
            request.AddData("sortby", falconSortBy);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Sends only the key to leaderboard/top_usersetting, with no sort field.
        /// </summary>
        public void LoadByUserSetting(string key, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("leaderboard/top_usersetting");
            request.AddData("key", key);
            request.SetCallback(callback);
            request.Send();
        }
    }
}
