/*
 * Blocks play when there is no connection: opening saves the free-spin bet if free spins remain
 * and almost stops game time, and Okay restores time and reloads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NoInternetOverlay : BaseOverlay<NoInternetOverlay> {
	[SerializeField] private Text m_txtTitle;
	[SerializeField] private Text m_txtMessage;
	private System.Action m_callback;

	public void Open () {

		if (BaseCanvas<SlotsHUD> .Exist() 
			&& MonoManager<SlotsGameController>.Instance.FreeSpinCounter > 0)
		{
			PlayerPrefs.SetString ("FreeSpinBet", BaseCanvas<SlotsHUD> .Instance.TotalBet.ToString ());
		}

		gameObject.SetActive (true);
		Time.timeScale = 0.00000001f;
	}

	public void OnClickOkay () {
		gameObject.SetActive (false);
		Time.timeScale = 1;
		SceneManager.LoadScene (0);
		Close ();
	}
}
