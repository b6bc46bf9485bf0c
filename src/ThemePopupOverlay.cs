/*
 * Shows a popup for a single slot theme, taking its picture from m_themeSprites. Open() chooses
 * the theme from the player's level, and Open(int) takes a theme id directly. A tap runs
 * OnTapTheme, which closes whatever HUD the current game mode has open, switches to the slots
 * menu, opens ThemesOverlay and passes the tap on to that theme's button. m_themeIndex is the
 * shared state: an Open call sets it and OnTapTheme reads it, so an Open call must come before the
 * tap. Close also clears flags on the slot controllers and resumes the roulette HUD tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemePopupOverlay : BaseBundledOverlay<ThemePopupOverlay>
{
    [SerializeField]
    private Image m_themeImage;

    [SerializeField]
    private Sprite[] m_themeSprites;

    [SerializeField]
    private GameObject m_Download;

    private int m_themeIndex;

    /**
     * Open overlay
     */
    public override void Open()
    {
		//tutorial tag
		if(MonoManager<PlayerDataManager>.Instance.Level == 2 && MonoManager<PlayerDataManager>.Instance.TutorialOpened)
		{
			// At level 2 with the tutorial opened, sprite index 1 is shown whatever the level
			// mapping says.
			m_themeIndex = 1;
			m_themeImage.sprite = m_themeSprites[m_themeIndex];
			base.Open();
		}
		else if(MonoManager<PlayerDataManager>.Instance.Level <= 23 &&
				NonMonoManager<SlotsDataManager>.Instance.GetThemeIndexByLevel(MonoManager<PlayerDataManager>.Instance.Level) !=-1&&
				!MonoManager<PlayerDataManager>.Instance.IsMachineUnlockedByDiamonds(NonMonoManager<SlotsDataManager>.Instance.GetThemeIndexByLevel(MonoManager<PlayerDataManager>.Instance.Level),0)
				&& MonoManager<PlayerDataManager>.Instance.Level >2)
		{
            // This branch covers levels 3 to 23 whose level maps to a theme (index not -1) and
            // whose machine level 0 is not diamond-unlocked. That theme's sprite is shown.
            m_themeIndex = NonMonoManager<SlotsDataManager>.Instance.GetThemeIndexByLevel(MonoManager<PlayerDataManager>.Instance.Level);
			m_themeImage.sprite = m_themeSprites[m_themeIndex];
            if (BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[NonMonoManager<SlotsDataManager>.Instance.GetThemeLevelByIndex(m_themeIndex)].DLLock)
            {
            }
			base.Open();
		}
		else
		{
			// Every other case closes instead of showing, for example level 24 or a theme already
			// unlocked with diamonds.
			Close();
		}
        // This check runs after every branch. Invoke calls Close by name after delayClose seconds.
        if (GameLoader.Instance.isAutoClose)
        {
            Invoke("Close", GameLoader.Instance.delayClose);
        }
    }

    public void Open(int theme)
    {
        // Unlike Open(), this shows the given theme with no level check. GetThemeIndex maps the
        // theme id to a sprite index, which must fall inside m_themeSprites.
        m_themeIndex = NonMonoManager<SlotsDataManager>.Instance.GetThemeIndex(theme);
        m_themeImage.sprite = m_themeSprites[m_themeIndex];
        base.Open();
        if (GameLoader.Instance.isAutoClose)
        {
            Invoke("Close", GameLoader.Instance.delayClose);
        }
    }

    public void ChangeDownloadButton()
    {
        // This only shows the download object; nothing in this class hides it again.
        m_Download.SetActive(true);
    }

    /**
     * Close overlay
     */
    public override void Close()
    {
        base.Close();

        // Each singleton is null-checked because the popup can close in any game mode, where these
        // controllers and HUDs may not exist.
        if (MonoManager<SlotsGameController>.Instance != null)
        {
            MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;
        }
        if (BaseBundledOverlay<RouletteHUD>.Exist() && BaseBundledOverlay<RouletteHUD>.Instance != null)
        {
            BaseBundledOverlay<RouletteHUD>.Instance.ResumeTween();
        }

        if (MonoManager<ClassicSlotsGameController>.Instance != null)
        {
            MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = false;
        }
    }

    /**
     * Take player to Slots Machine Selection view
     */
    public void OnTapTheme()
    {
        // Closes the HUD and controllers of the current mode before leaving it. Modes with no
        // case, such as SlotsMenu, close nothing.
        switch (Profile.GetGameMode())
        {
            case GameMode.Baccarat:
                BaseBundledOverlay<BaccaratHUD>.Instance.Close();
                break;
            case GameMode.Bingo:
                BaseBundledOverlay<BingoHUD>.Instance.Close();
                break;
            case GameMode.Slots:
                MonoManager<SlotsGameController>.Instance.Close();
                BaseCanvas<SlotsHUD>.Instance.Close();
                break;
            case GameMode.ClassicSlotMenu:
                MonoManager<ClassicSlotsGameController>.Instance.Close();
                BaseCanvas<ClassicSlotsHUD>.Instance.Close();
                break;
            case GameMode.Keno:
                BaseBundledOverlay<KenoHUD>.Instance.Close();
                BaseBundledOverlay<CitiesOverlay>.Instance.Close();
                break;
            case GameMode.Craps:
                BaseBundledOverlay<CrapsHUD>.Instance.Close();
                break;
            case GameMode.Dozer:
                BaseBundledOverlay<DozerController>.Instance.Close();
                break;
            case GameMode.VideoPoker:
                BaseBundledOverlay<VideoPokerHUD>.Instance.Close();
                break;
            case GameMode.Roulette:
                BaseBundledOverlay<RouletteGameController>.Instance.Close();
                BaseBundledOverlay<RouletteHUD>.Instance.Close();
                break;
            case GameMode.BlackJack:
                BaseBundledOverlay<BlackjackHUD>.Instance.Close();
                break;
            case GameMode.ClassicSlot:
                MonoManager<ClassicSlotsGameController>.Instance.Close();
                BaseCanvas<ClassicSlotsHUD>.Instance.Close();
                break;
        }

        // The mode is set before UpdateMode so the top bar reflects the slots menu.
        Profile.SetGameMode(GameMode.SlotsMenu);
        BaseCanvas<TopBarHUD>.Instance.UpdateMode();
        BaseCanvas<ThemesOverlay>.Instance.Open();
        BaseCanvas<TopBarHUD>.Instance.HideFooter(false);

        // m_themeIndex is turned into a ThemeButtons index by GetThemeLevelByIndex. The forwarded
        // tap then runs ThemesOverlay's own level, cache and download checks.
        BaseCanvas<ThemesOverlay>.Instance.OnTapTheme(BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[NonMonoManager<SlotsDataManager>.Instance.GetThemeLevelByIndex(m_themeIndex)]);
        if (BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[NonMonoManager<SlotsDataManager>.Instance.GetThemeLevelByIndex(m_themeIndex)].DLLock)
        {
            BaseCanvas<TopBarHUD>.Instance.activatePopup = true;
        }
        Close();
    }

    protected override void FadeOut()
    {
        // Hides at once by zeroing alpha rather than fading, then calls OnClose directly.
        gameObject.GetComponent<CanvasGroup>().alpha = 0;

        OnClose();
    }
}
