using UnityEngine;

/// <summary>
/// The coin pusher table's overlay: opening it starts play at the dozer (GameManager runs the
/// machine, DozerUI its menus), and its info table pauses play while it shows.
/// </summary>
public class DozerController : BaseBundledOverlay<DozerController>
{
    #region Variables
    public InfoTable m_infoTable;
    #endregion

    #region Overrides
    public override void Open()
    {
        base.Open();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        m_infoTable.gameObject.SetActive(false);

        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic("OtherGamesBGM", true);
        GameManager.Instance.gameMode = DozerGameMode.Playing;
    }

    public override void Close()
    {
        // The table's coins are saved as the pusher is left.
        GameManager.Instance.Save();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        base.Close();
    }
    #endregion

    /// <summary>
    /// Info button; the top bar's back closes the table and DozerUI's window again.
    /// </summary>
    public void OnClickInfo()
    {
        DozerUI.instance.OpenInfoWindow();
        m_infoTable.Open();
    }
}
