/*
 * Wraps jackpot calls. GETs read all jackpots or a filtered set, POSTs record a winner, and one
 * GET fetches a random avatar. Each request carries only the fields its method adds, plus the
 * caller's callback.
 */
using UnityEngine;

namespace FalconClient
{
    public class FalconJackpot
    {
        public FalconJackpot()
        {
        }

        /// <summary>
        /// Unfiltered fetch from jackpot/fetch_all_jackpot.
        /// </summary>
        public void GetAllJackpot(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("jackpot/fetch_all_jackpot");
            request.SetCallback(callback);
            request.Send();
        }
        /// <summary>
        /// GetJackpot, GetJackpotSubMode and GetJackpotGameMode all hit jackpot/new_fetch_jackpot.
        /// They send gamemode, submode and prizetype in turn fewer fields, so each fetch is broader
        /// than the one before.
        /// </summary>
        public void GetJackpot(string p_gamemode, string p_submode, string p_prizetype, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("jackpot/new_fetch_jackpot");
            request.AddData("gamemode", p_gamemode);
            request.AddData("submode", p_submode);
            request.AddData("prizetype", p_prizetype);
            request.SetCallback(callback);
            request.Send();
        }
        public void GetJackpotSubMode(string p_gamemode, string p_submode, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("jackpot/new_fetch_jackpot");
            request.AddData("gamemode", p_gamemode);
            request.AddData("submode", p_submode);
            request.SetCallback(callback);
            request.Send();
        }
        public void GetJackpotGameMode(string p_gamemode, System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("jackpot/new_fetch_jackpot");
            request.AddData("gamemode", p_gamemode);
            request.SetCallback(callback);
            request.Send();
        }


        /// <summary>
        /// UpdateWinner and UpdateWinnerByTier post to the same jackpot/update_winner endpoint. The
        /// first sends prizetype and the second sends tier in its place, with name, gamemode and
        /// submode common to both.
        /// </summary>
        public void UpdateWinner(string p_name, string p_gamemode, string p_submode, string p_prizetype, System.Action<FalconCallbackReturn> callback)
        {
            PostRequest request = new PostRequest("jackpot/update_winner");
            request.AddData("name", p_name);
            request.AddData("gamemode", p_gamemode);
            request.AddData("submode", p_submode);
            request.AddData("prizetype", p_prizetype);
            request.SetCallback(callback);
            request.Send();
        }

        public void UpdateWinnerByTier(string p_name, string p_gamemode, string p_submode, string p_tier, System.Action<FalconCallbackReturn> callback)
        {
            PostRequest request = new PostRequest("jackpot/update_winner");
            request.AddData("name", p_name);
            request.AddData("gamemode", p_gamemode);
            request.AddData("submode", p_submode);
            request.AddData("tier", p_tier);
            request.SetCallback(callback);
            request.Send();
        }

        /// <summary>
        /// Reads from usersettings/fetch_Aimg rather than a jackpot endpoint.
        /// </summary>
        public void GetRandomAvatar(System.Action<FalconCallbackReturn> callback)
        {
            GetRequest request = new GetRequest("usersettings/fetch_Aimg");
            request.SetCallback(callback);
            request.Send();
        }
    }
}
