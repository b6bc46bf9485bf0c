/*
 * Hosts the keno table. Opening resets the KenoController on the same object, starts the music,
 * picks a default stake, sets the city and subscribes to ad results. Closing unsubscribes, resets
 * again and returns to the city list with home music.
 */
using UnityEngine;

public class KenoHUD : BaseBundledOverlay<KenoHUD>
{
    public KenoController controller = new KenoController();
    
    public override void Open()
    {
        base.Open();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        controller = this.gameObject.GetComponent<KenoController>();
        controller.onClose();

        MonoManager<AudioManager>.Instance.PlaySound("A-Welcome to the Keno Room", false, 1f);
        PlayBGM();

        // Keeps the last column before the first one whose value × 100 exceeds the player's coins.
        // For example, with values 10, 50 and 100 and 5,000 coins, it keeps index 1.
        for (int i = 0; i < Constants.bjDen.GetLength(1); i++)
        {
            if (MonoManager<PlayerDataManager>.Instance.Coins < (Constants.bjDen[((int)Profile.GetLocation()), i] * 100))
                break;

            controller.betValueIndex = i;
        }

        controller.UpdateTotalBet();
        controller.bet_cities = (int)(Profile.GetLocation());
        controller.UpdateCityBanner();
        controller.InitializeAd();
    }

    public override void Close()
    {
        controller.DisposeAd();
        controller.onClose();
        base.Close();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
		BaseCanvas<TopBarHUD>.Instance.HideFooter(false);
        Profile.SetGameMode(GameMode.KenoMenu);
		BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.Keno);
        BaseBundledOverlay<CitiesOverlay>.Instance.Open();
        controller.CloseExit();
        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic("home", true);
    }

    public void PlayBGM()
    {
        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic("kenoBGM", true);
    }
}
