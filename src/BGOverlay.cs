/*
 * Sets up the lobby background canvas. At start, a remote game theme other than "none" or empty
 * puts the theme's lobby sprite on both background images and enables only the particle object
 * named after that theme. ChangeToBlue tints both images cyan and hides every particle object,
 * while ChangeToPurple restores white and shows them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGOverlay : BaseCanvas<BGOverlay>{
    [SerializeField]
    private Image[] lobbyBG;
    [SerializeField]
    private GameObject[] lobbyParticles;

    void Start(){
        if(!RemoteSettingsManager.GameTheme.Equals("none") && !RemoteSettingsManager.GameTheme.Equals(string.Empty)){
            Debug.Log("<color=green> [REMOTE SETTINGS] LOADING </color>");
            lobbyBG[0].sprite = GameThemeManager.Instance.mainLobbyBG;
            lobbyBG[1].sprite = GameThemeManager.Instance.mainLobbyBG;

            for (int i = 0; i < lobbyParticles.Length; i++)
            {
                // A particle object matches when its name is the theme name followed by
                // "_particles". Every other particle object is turned off.
                if (lobbyParticles[i].name == RemoteSettingsManager.GameTheme+"_particles")
                {
                    lobbyParticles[i].SetActive(true);
                }
                else{
                    lobbyParticles[i].SetActive(false);
                }
            }
        }
    }
    public override void Close(){
        base.Close();
    }
    public override void Open(){
        base.Open();
    }

    public void ChangeToBlue(){
        lobbyBG[0].color = new Color32(0, 255, 255, 255);
        lobbyBG[1].color = new Color32(0, 255, 255, 255);
        for (int i = 0; i < lobbyParticles.Length; i++){
            lobbyParticles[i].SetActive(false);
        }
    }

    public void ChangeToPurple(){
        lobbyBG[0].color = new Color32(255, 255, 255, 255);
        lobbyBG[1].color = new Color32(255, 255, 255, 255);
        for (int i = 0; i < lobbyParticles.Length; i++){
            lobbyParticles[i].SetActive(true);
        }
    }
}
