using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's settings: music, sound effects and notifications. The toggles show the values
/// PlayerDataManager keeps and write changes back through it.
/// </summary>
public class SettingsOverlay : BaseBundledOverlay<SettingsOverlay>
{
    #region Fields
    [SerializeField] private Toggle m_musicToggle;
    [SerializeField] private Toggle m_soundEffectsToggle;
    [SerializeField] private Toggle m_notificationToggle;
    #endregion

    #region Life cycle
    private void Start()
    {
        m_musicToggle.onValueChanged.AddListener(OnToggleMusic);
        m_soundEffectsToggle.onValueChanged.AddListener(OnToggleSoundEffects);
        m_notificationToggle.onValueChanged.AddListener(OnToggleNotification);
    }
    #endregion

    #region Public methods
    public override void Open()
    {
        LoadCurrentSettings();
        base.Open();
    }

    /// <summary>
    /// Sets the toggles to the stored settings without saving them again.
    /// </summary>
    public void LoadCurrentSettings()
    {
        m_musicToggle.SetIsOnWithoutNotify(MonoManager<PlayerDataManager>.Instance.IsMusicEnable);
        m_soundEffectsToggle.SetIsOnWithoutNotify(MonoManager<PlayerDataManager>.Instance.isSFXEnable);
        m_notificationToggle.SetIsOnWithoutNotify(MonoManager<PlayerDataManager>.Instance.isNotificationEnable);
    }

    /// <summary>
    /// The music that is on carries on muted while switched off and is heard again when switched
    /// back on.
    /// </summary>
    public void OnToggleMusic(bool p_enable)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        MonoManager<PlayerDataManager>.Instance.EnableMusic(p_enable);
    }

    /// <summary>
    /// The tap plays before the change when switching off and after it when switching on, so it
    /// is heard either way.
    /// </summary>
    public void OnToggleSoundEffects(bool p_enable)
    {
        if (!p_enable)
        {
            MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        }
        MonoManager<PlayerDataManager>.Instance.EnableSFX(p_enable);
        if (p_enable)
        {
            MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        }
    }

    public void OnToggleNotification(bool p_enable)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        MonoManager<PlayerDataManager>.Instance.EnableNotification(p_enable);
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }
    #endregion
}
