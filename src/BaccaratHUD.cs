/*
 * Runs the baccarat table screen. Open keeps the screen awake and starts a coroutine that waits 2
 * s, closes the loading overlay, shows this overlay, and gets the attached controller. It then
 * styles the table for the current location, initialises and runs the controller, and switches to
 * the table music. Close restores the sleep setting and stops the controller. Exit reports the
 * session result, returns to the baccarat menu through the cities overlay, and frees unused assets
 * and memory.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BaccaratHUD : BaseBundledOverlay<BaccaratHUD>
{
    /// <summary>
    /// The attached BaccaratController component replaces this value when the open coroutine runs.
    /// Close stops the controller only if the field is non-null.
    /// </summary>
    public BaccaratController Controller = new BaccaratController();
    [SerializeField]
    private Button[] playerChipButtons;
    [SerializeField]
    private Image m_leftTableCity;
    [SerializeField]
    private Image m_rightTableCity;
    [SerializeField]
    private Image m_tableFrame;
    [SerializeField]
    private Image m_tableBG;
    public long m_expToEarn;
    private bool isFirstOpen = true;
    /// <summary>
    /// base.Open is not called here, so the overlay becomes visible only after the 2 s wait in the
    /// coroutine.
    /// </summary>
    public override void Open()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(OpenBaccaratController());
    }
    IEnumerator OpenBaccaratController()
    {
        yield return new WaitForSeconds(2.0f);
        LoadingOverlay.Instance.Close();
        base.Open();
        CloseExit();
        // The controller must be fetched before the table is styled and before Initialize and Run.
        this.Controller = GetComponent<BaccaratController>();
        InitializedCustomTable();
        this.Controller.Initialize();
        StartCoroutine(Controller.Run());
        AudioManager.Instance.StopMusic();
        AudioManager.Instance.PlayMusic("OtherGamesBGM");
    }
    public override void Close()
    {
        base.Close();
        this.CloseExit();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        if (this.Controller != null)
        {
            this.Controller.Stop();
        }
    }
    private void InitializedCustomTable(){
        // The location enum, cast to int, indexes the sprite array and both hex colour arrays, so
        // each needs an entry for every location.
        m_leftTableCity.sprite = SpriteStorage.Instance.tableCity[(int)Profile.GetLocation()];
        m_rightTableCity.sprite = SpriteStorage.Instance.tableCity[(int)Profile.GetLocation()];
        Color col;
        col = new Color();
        ColorUtility.TryParseHtmlString(Constants.tableBGHex[(int)Profile.GetLocation()], out col);
        m_tableBG.color = col;
        ColorUtility.TryParseHtmlString(Constants.tableFrameHex[(int)Profile.GetLocation()], out col);
        m_tableFrame.color = col;
    }
    public void Exit()
    {
        // The mode is captured before SetGameMode so that backButtonTracking receives both the
        // mode being left and the new one.
        GameMode previousMode = Profile.GetGameMode();
        TopBarHUD.Instance.HideFooter(false);
        AudioManager.Instance.StopMusic();
        AudioManager.Instance.PlayMusic("home");
        // The balance change is current coins minus the stored startBalance, both as int. For
        // example, 12000 coins after a start of 10000 reports 2000.
        DeltaDNAManager.Instance.TableEnded(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), (int)PlayerDataManager.Instance.Coins, (int)PlayerDataManager.Instance.Coins - PlayerPrefs.GetInt("startBalance"), 0);
        Profile.SetGameMode(GameMode.BaccaratMenu);
        CitiesOverlay.Instance.Open();
        Close();
        TopBarHUD.Instance.UpdateMode();
        TopBarHUD.Instance.backButtonTracking(previousMode, Profile.GetGameMode());
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    public void CloseExit()
    {
        TopBarHUD.Instance.EnableButtons(true);
    }
    /// <summary>
    /// Does the same as Open: keeps the screen awake and runs the delayed opening coroutine.
    /// </summary>
    public void StartController()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(OpenBaccaratController());
    }
    /// <summary>
    /// m_expToEarn is a running total, raised here and lowered by DeductExpToEarn.
    /// </summary>
    public void AddExpToEarn(long p_exp)
    {
        m_expToEarn+= p_exp;
    }
    public void DeductExpToEarn(long p_exp)
    {
        m_expToEarn-= p_exp;
    }
}
