using UnityEngine;

/// <summary>
/// Side menu of the lobby. Open shows it with its panel slid out of view; OpenPanel slides the
/// panel in, and isOpen tells whether it is in. The panel leads to the settings.
/// </summary>
public class SideMenuOverlay : BaseBundledOverlay<SideMenuOverlay>
{
    #region Fields
    private const float SLIDE_TIME = 0.6f;

    [SerializeField] private GameObject m_panel;
    [SerializeField] private RectTransform m_openPosition;
    [SerializeField] private RectTransform m_closePosition;

    /// <summary>
    /// True while the panel is slid in.
    /// </summary>
    public static bool isOpen;
    #endregion

    #region Public methods
    public override void Open()
    {
        base.Open();
        if (!isOpen)
        {
            ClosePanel();
        }
    }

    /// <summary>
    /// Shows the menu first when it is not up yet.
    /// </summary>
    public void OpenPanel()
    {
        if (!gameObject.activeInHierarchy)
        {
            base.Open();
        }
        isOpen = true;
        iTween.Stop(m_panel);
        iTween.MoveTo(m_panel, iTween.Hash("position", m_openPosition.position, "time", SLIDE_TIME));
    }

    public void ClosePanel()
    {
        isOpen = false;
        iTween.Stop(m_panel);
        iTween.MoveTo(m_panel, iTween.Hash("position", m_closePosition.position, "time", SLIDE_TIME));
    }

    /// <summary>
    /// Slides the panel out and closes the menu.
    /// </summary>
    public override void Close()
    {
        ClosePanel();
        base.Close();
    }

    public void OnClickSettings()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        ClosePanel();
        BaseBundledOverlay<SettingsOverlay>.Instance.Open();
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        ClosePanel();
    }
    #endregion

    #region Life cycle
    protected override void OnDestroy()
    {
        base.OnDestroy();
        isOpen = false;
    }
    #endregion
}
