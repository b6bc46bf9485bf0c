/*
 * Sets the save folder from Application.persistentDataPath in Awake, after the base Awake, and
 * LoadPlayerData appends a fixed file name and returns when that file is absent.
 */
using UnityEngine;
using FalconClient;

public class SaveMngr : MonoManager<SaveMngr> {

	static string SAVE_PATH;
	const string SAVE_PLAYER_DATA = "/SaveData/dEBuRzNyM20zbjBsSQ==.bin";
	const string FACEBOOK_ID_TAG = "facebookID";
	const string COIN_TAG = "coins";
	const string EXPERIENCE_TAG = "experience";

	protected override void Awake() {
		base.Awake ();

		//Set Save Paths
		SAVE_PATH = Application.persistentDataPath;
	}

	public void LoadPlayerData() {
		string fullpath = SAVE_PATH + SAVE_PLAYER_DATA;
	
		if(!System.IO.File.Exists(fullpath)) {
			return;
		}
	}

	public void SavePlayerData() {
	}
}
