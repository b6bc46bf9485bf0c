/*
 * Opens and closes the bingo table screen. Open takes the BingoController on the same object,
 * subscribes its ad and purchase handlers, then runs Initialize and Run. Close only tears down
 * when the controller's endGame is set; otherwise it pauses the round and asks the player to
 * confirm, with OnClickExit setting endGame and calling Close again.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class BingoHUD : BaseBundledOverlay<BingoHUD>
{
    [SerializeField, SceneObjectsOnly, Required]
    private Image cityImage;

    #region Variable
    /// <summary>
    /// Replaced in Open by the BingoController component on this object, so Open must run before
    /// Close uses it.
    /// </summary>
    public BingoController controller = new BingoController();
    #endregion

    #region Overrides
    public override void Open() {
        base.Open();

        controller = this.GetComponent<BingoController>();
        // Keeps the screen awake during play; Close restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        AudioManager.Instance.PlaySound("welcome-bingo", false, 2f);
        controller.InitializeAd();
        IAPManager.OnPurchaseSucceed += controller.OnPurchaseSucceed;
        IAPManager.OnPurchaseBad += controller.OnPurchaseFailed;

        controller.Initialize();
        controller.Run();

        UpdateCities();
    }

    public override void Close()
    {
        if (controller.endGame)
        {
            // Handlers are removed before the controller stops, so purchase results arriving
            // afterwards do not restart the round.
            IAPManager.OnPurchaseSucceed -= controller.OnPurchaseSucceed;
            IAPManager.OnPurchaseBad -= controller.OnPurchaseFailed;
            controller.Stop();

            BaseCanvas<TopBarHUD>.Instance.HideFooter(false);

            // Reports final coins and the change from the "startBalance" value stored in
            // PlayerPrefs.
            DeltaDNAManager.Instance.TableEnded(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), (int)PlayerDataManager.Instance.Coins, (int)PlayerDataManager.Instance.Coins - PlayerPrefs.GetInt("startBalance"), 0);
            Profile.SetGameMode(GameMode.BingoMenu);
            BaseBundledOverlay<BingoMenuOverlay>.Instance.Open();

            BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.Bingo);

            base.Close();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            controller.DisposeAd();
        }
        else
        {
            // Pauses the round under the confirmation dialog; OnCancelExit resumes it, and
            // OnClickExit ends it.
            controller.EnablePrompts(false);
            controller.Continue(false);

            BaseCanvas<ConfirmationOverlay>.Instance.Open("LEAVING?", "This will forfeit your current bet. Continue?", controller.OnClickExit, controller.OnCancelExit);
        }
    }
    #endregion

    private void UpdateCities()
    {
       // City art is indexed by the location's int value.
       cityImage.sprite = SpriteStorage.Instance.bingoCity[(int)Profile.GetLocation()];
    }
}
