/*
 * Reports Google Play Games achievement progress through a scene singleton, choosing the call that
 * fits each achievement's kind.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class CasinoGPGManager : MonoBehaviour
{
	// -------
	// Fields
	// -------

	private static CasinoGPGManager _instance;
	public static CasinoGPGManager Instance { get { return _instance; } }

	// --------------
	// Core Methods.
	// --------------

	private void Awake()
	{
		// Each Awake overwrites the static reference, so the last instance to wake wins, and
		// Instance is null until one has woken.
		_instance = this;
	}

	// ---------------------
	// Public Interaction.
	// ---------------------

	public void UpdatePlayerAchievement(string p_achievementID)
	{
		if(PlayGamesPlatform.Instance.IsAuthenticated())
		{
			// Depending on which method we use, we need to call diff callbacks.
			// e.g. increment versus reporting progress.

			bool isIncrement = PlayGamesPlatform.Instance.GetAchievement(p_achievementID).IsIncremental;

			// Incremental achievements advance by one step; standard ones are reported at 100
			// percent, which unlocks them.
			if(isIncrement)
			{
				// True if success, false otherwise.
				PlayGamesPlatform.Instance.IncrementAchievement(p_achievementID, 1, (bool success) => { 
					// Both outcomes log the achievement's name; only the success flag changes the
					// message.
					if(success)
						Debug.Log("<color=green> [GOOGLE PLAY GAMES] Update Incremental Achievement: " + PlayGamesPlatform.Instance.GetAchievement(p_achievementID).Name + "--- SUCCESS! </color>");
					else
						Debug.Log("<color=green> [GOOGLE PLAY GAMES] Update Incremental Achievement: " + PlayGamesPlatform.Instance.GetAchievement(p_achievementID).Name + "--- FAIL! </color>");
				});
			}
			else
			{
				// true if successfully.
				Social.ReportProgress(p_achievementID, 100.0, (bool success) => {
					if(success)
						Debug.Log("<color=green> [GOOGLE PLAY GAMES] Update Standard Achievement: " + PlayGamesPlatform.Instance.GetAchievement(p_achievementID).Name + "--- SUCCESS! </color>");
					else
						Debug.Log("<color=green> [GOOGLE PLAY GAMES] Update Standard Achievement: " + PlayGamesPlatform.Instance.GetAchievement(p_achievementID).Name + "--- FAIL! </color>");
				});
			}
		}
		else
		{
			// Without authentication nothing is reported or retried, and only this log line is
			// written.
			Debug.Log("<color=green> [GOOGLE PLAY GAMES] NOT LOGGED IN! </color>");
		}
	}
}
