/*
 * Runs the horizontally scrolling menu of slot theme buttons. Open sets the panel position,
 * refreshes every button's lock state through UpdateInfo (whose first call also reorders the
 * buttons from a remote arrangement string), and polls progressive jackpots every second. A tap
 * goes through OnTapTheme or OnClickSlotsTheme: a locked button plays its lock animation, a cached
 * or initial theme starts LoadingWaitCoroutine, and any other theme starts a download.
 * LoadingWaitCoroutine maps the chapter to music and a Themes value, writes them to Profile and
 * launches slots through LoadingCoroutine. Holding a button for two seconds shows the add-favorite
 * panel. currentThemeButton, m_currentCoroutine and m_isHold tie the tap, the hold and AddFavorite
 * together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/* ************************************************** *
 * Themes Menu									     *
 * ************************************************** */
public class ThemesOverlay : BaseOverlay<ThemesOverlay>
{
    /// <summary>
    /// Theme buttons. UpdateInfo and OnValueChange use the array index i for level requirements and
    /// i + 1 for cache checks. The tap handlers use each button's 1-based Chapter instead.
    /// </summary>
    [SerializeField]
    private ThemeButton[] m_buttons;

    [SerializeField]
    private RectTransform m_content;

    [SerializeField]
    public Image[] m_DLProgressBar;

    [SerializeField]
    private ProgressiveJackpotIndicator[] m_progressiveIndicators;

    [SerializeField]
    private Text m_themeTitle;

    [SerializeField]
    private GameObject m_addPanel;

    [SerializeField]
    private ScrollRect m_scrollRect;

    [SerializeField]
    private GameObject m_alphaRight;

    [SerializeField]
    private GameObject m_alphaLeft;

    [SerializeField]
    private ScrollRect m_messageScrollRect;

    [SerializeField]
    private RectTransform m_messageHolder;

    /// <summary>
    /// X threshold on m_messageHolder's local position that toggles the left fade in
    /// OnDragScrollRect. Open replaces it with m_phoneAlphaValue on non-iPad devices.
    /// </summary>
    [SerializeField]
    private float m_alphaValue = 0f;

    [SerializeField]
    private float m_phoneAlphaValue = 0f;

    [SerializeField]
    private RectTransform m_openPosition;

    [SerializeField]
    private RectTransform m_closePosition;

    [SerializeField]
    private GameObject m_panel;

    /// <summary>
    /// Set once the hold prompt appears. While it is set, OnClickSlotsTheme returns early, so the
    /// tap that ends a long press does not also launch the theme.
    /// </summary>
    private bool m_isHold;
    /// <summary>
    /// PlayerPrefs key prefix; the button index is appended to record that its unlock animation has
    /// played.
    /// </summary>
    private const string UNLOCKED_THEMES_TAG = "themeUnlocked";
    /// <summary>
    /// The button last tapped or held. The coroutines and AddFavorite read it later.
    /// </summary>
    private ThemeButton currentThemeButton;
    /// <summary>
    /// The pending ShowPrompt coroutine. It is stopped when a tap, a release or a new hold comes
    /// before two seconds pass.
    /// </summary>
    private Coroutine m_currentCoroutine;
    public GameObject AddPanel
    {
        get
        {
            return m_addPanel;
        }
    }
    /// <summary>
    /// Tokens of the remote arrangement string, split on '_'. Each token is the name of a child
    /// under m_content.
    /// </summary>
    string[] themes;
    [SerializeField]
    Image alphaSprite;
    /// <summary>
    /// Maps a sibling index to the 0-based chapter of the button that held that slot when the array
    /// was built.
    /// </summary>
    int[] originalPositions;
    /// <summary>
    /// Makes the remote reordering run only once per instance.
    /// </summary>
    bool isArranged = false;
    /// <summary>
    /// Index of the button that is unlocked regardless of level. It starts at 8 and becomes the
    /// first remote initial theme minus one once arranged.
    /// </summary>
    int firstThemeIndex = 8;
    private void Start()
    {
        // The fade sprite is tinted only when a remote game theme is set, that is, one other than
        // "none" and not empty.
        if (!RemoteSettingsManager.GameTheme.Equals("none") && !RemoteSettingsManager.GameTheme.Equals(string.Empty))
        {
            this.alphaSprite.color = MonoManager<GameThemeManager>.Instance.currentAlphaColor;
        }

    }
    public override void Open()
    {
        base.Open();
        gameObject.SetActive(true);
        // The panel position follows the top-bar drawer state.
        if (BaseCanvas<TopBarHUD>.Instance.GetDrawerActive())
        {
            OpenPanel();
            Debug.LogError("OPEN THEMES OVERLAY");
        }
        else
        {
            ClosePanel();
        }
        m_addPanel.SetActive(false);
        m_isHold = false;

        // The drawer is enabled only when not in a tournament (GetOnTournament() returns 0).
        if (Profile.GetOnTournament() == 0)
        {
            BaseCanvas<TopBarHUD>.Instance.SetActiveDrawer(true);
        }
        // UpdateInfo also does the one-time reorder on the first open and schedules the unlock
        // animations.
        UpdateInfo();
        // Jackpots are requested immediately and then every second.
        InvokeRepeating("LoadAllJackpot", 0, 1.0f);
        // Restores the scroll position saved by OnClickSlotsTheme when a theme was last launched.
        if (PlayerPrefs.HasKey("scrollPos"))
            m_scrollRect.horizontalNormalizedPosition = PlayerPrefs.GetFloat("scrollPos");
        if (!GameLoader.Instance.isIpad)
            m_alphaValue = m_phoneAlphaValue;

        // After one second, Invoke looks up EnableToggle by name on this component.
        Invoke("EnableToggle", 1f);
    }

    private void RearrangeThemeButtons()
    {
        // Records, for each current sibling slot, the 0-based chapter of the button in it. For
        // example, a button with Chapter 5 at sibling 2 gives originalPositions[2] = 4.
        originalPositions = new int[m_buttons.Length];
        for (int i = 0; i < originalPositions.Length; i++)
        {
            
            originalPositions[m_buttons[i].transform.GetSiblingIndex()] = (m_buttons[i].Chapter - 1);
        }
        // "default" keeps the scene order. Otherwise each name in turn is found under m_content
        // and moved to sibling index themes.Length - 1.
        string themeArrange = RemoteSettingsManager.CurrentThemeArrangement;
            if(!themeArrange.Equals("default"))
            {
                themes = (themeArrange).Split('_');
                foreach (string t in themes)
                {
                    m_content.Find(t).SetSiblingIndex((themes.Length - 1));
                }
                // The first remote initial theme is converted from a 1-based chapter to a 0-based
                // button index.
                firstThemeIndex = RemoteSettingsManager.initialThemes[0] -1 ;
            }
        
            isArranged = true;
        
       
    }
    /**
     * Close overlay
     */
    public override void Close()
    {
        // The drawer is disabled before the base close runs.
        BaseCanvas<TopBarHUD>.Instance.SetActiveDrawer(false);
        base.Close();
    }

    public void OpenPanel()
    {
        // Tweens the panel to the open anchor over 0.6 s. The size changes only when the tween
        // completes, through OnCompleteOpenPanel on this object.
        iTween.MoveTo(m_panel, iTween.Hash("position", m_openPosition.position, "time", 0.6f, "oncomplete", "OnCompleteOpenPanel", "oncompletetarget", gameObject));
    }

    public void ClosePanel()
    {
        // Stops any running panel tween first, so an open tween still in progress cannot complete
        // and apply the open size after the close.
        iTween.Stop(m_panel);
        iTween.MoveTo(m_panel, iTween.Hash("position", m_closePosition.position, "time", 0.6f, "oncomplete", "OnCompleteClosePanel", "oncompletetarget", gameObject));
    }

    private void OnCompleteClosePanel()
    {
        // Copies the anchor's sizeDelta so the panel takes that anchor's size.
        m_panel.gameObject.GetComponent<RectTransform>().sizeDelta = m_closePosition.sizeDelta;
    }

    private void OnCompleteOpenPanel()
    {
        m_panel.gameObject.GetComponent<RectTransform>().sizeDelta = m_openPosition.sizeDelta;
    }

    public void OnDragScrollRect()
    {
        // The left fade hides when the message holder is to the right of m_alphaValue and shows
        // when it is to the left. At exactly the threshold the fade is left unchanged.
        if (m_messageHolder.transform.localPosition.x > m_alphaValue)
            m_alphaLeft.gameObject.SetActive(false);

        if (m_messageHolder.transform.localPosition.x < m_alphaValue)
        {
            m_alphaLeft.gameObject.SetActive(true);
        }
    }

    public void UpdateInfo()
    {
        if (!isArranged)
            RearrangeThemeButtons();
        for (int i = 0; i < m_buttons.Length; i++)
        {
            // The download lock is cleared for every button before its state is computed.
            m_buttons[i].SetDLLock(false);
                bool isAnyLevelUnlocked = false;
                // A theme counts as unlocked if any of its machine levels 0 to 2 was bought with
                // diamonds.
                for (int j = 0; j < 3; j++)
                {
                    if (MonoManager<PlayerDataManager>.Instance.IsMachineUnlockedByDiamonds(m_buttons[i].Chapter - 1, j))
                    {
                        isAnyLevelUnlocked = true;
                    }
                }
                // A button is unlocked if the player level reaches the requirement for index i, if
                // it is diamond-unlocked, or if i equals firstThemeIndex. For example, requirement
                // 10 at level 9 with no diamonds stays locked and shows "10".
                if (MonoManager<PlayerDataManager>.Instance.Level >= NonMonoManager<SlotsDataManager>.Instance.GetLevelRequirement(i, 0)
                    || isAnyLevelUnlocked || i == firstThemeIndex)
                {
                    m_buttons[i].SetLock(false);
                    m_buttons[i].SetReqLevel(string.Empty);
                    Debug.LogWarning(MonoManager<SpriteStorage>.Instance.IsCached(i + 1));
                    
                }
                else
                {
                    m_buttons[i].SetLock(true);
                    m_buttons[i].SetReqLevel(NonMonoManager<SlotsDataManager>.Instance.GetLevelRequirement(i, 0).ToString());
                }

                if (MonoManager<SpriteStorage>.Instance.IsCached(i + 1))
                {
                    m_buttons[i].SetDLLock(false);
                }
        }
        // OnValueChange checks for unlock animations 1.7 s later.
        Invoke("OnValueChange", 1.7f);
    }

    public void SetBettingCategory(int p_value)
    {
        // With category 0, LoadingWaitCoroutine later derives the starting bet from the chapter.
        Profile.SetBetCategory(p_value);
    }
    

    public void OnClickSlotsTheme(ThemeButton p_button)
    {
        // Stored before the hold check, so AddFavorite still targets this button even when the tap
        // is ignored.
        currentThemeButton = p_button;

        // The tap that follows a shown hold prompt is ignored. m_isHold stays true until
        // AddFavorite, OpenAddPrompt or Open clears it.
        if (m_isHold)//touch hold
            return;

        // A tap before two seconds cancels the pending prompt.
        if (m_currentCoroutine != null)//stop holding
            StopCoroutine(m_currentCoroutine);

        if (currentThemeButton.Lock)//if lock animate
        {
            currentThemeButton.PlayLockAnim();
            return;
        }
      // Cached themes and the two remote initial themes launch directly and save the scroll
      // position for the next Open. Other themes start a download and stay on the menu.
      if (MonoManager<SpriteStorage>.Instance.IsCached(currentThemeButton.Chapter) || currentThemeButton.Chapter == RemoteSettingsManager.initialThemes[0] || currentThemeButton.Chapter == RemoteSettingsManager.initialThemes[1])//if cached
        {
            PlayerPrefs.SetFloat("scrollPos", m_scrollRect.horizontalNormalizedPosition);
            StartCoroutine(LoadingWaitCoroutine());
        }
        else
        {
            MonoManager<SpriteStorage>.Instance.DownloadLevel(currentThemeButton.Chapter);
            Debug.LogError("downloading again");
            if (currentThemeButton.DLLock) return;
        }
    }

    public void OpenAddPrompt(ThemeButton p_button)
    {
        currentThemeButton = p_button;

        // Chapter is 1-based and SLOT_NAME is 0-based.
        m_themeTitle.text = SlotsConstants.SLOT_NAME[currentThemeButton.Chapter - 1].ToUpper();

        m_isHold = false;

        // The prompt is armed only for cached or initial themes that are unlocked and not already
        // favorites. Favorites are stored as Chapter - 1.
        if(MonoManager<SpriteStorage>.Instance.IsCached(currentThemeButton.Chapter) || currentThemeButton.Chapter == RemoteSettingsManager.initialThemes[0] || currentThemeButton.Chapter == RemoteSettingsManager.initialThemes[1])//if cached
        {
            if (!currentThemeButton.Lock && !MonoManager<PlayerDataManager>.Instance.SlotFavorites.Contains(currentThemeButton.Chapter - 1))
            {
                if (m_currentCoroutine != null)//if current holding exist stop
                    StopCoroutine(m_currentCoroutine);

                // Restarting the coroutine means only the latest hold counts.
                m_currentCoroutine = StartCoroutine(ShowPrompt());
            }
        }
    }

    public void StopAddPrompt()
    {
        // Cancels the pending prompt but leaves m_isHold unchanged.
        if (m_currentCoroutine != null)
            StopCoroutine(m_currentCoroutine);
    }

    IEnumerator ShowPrompt()
    {
        // After two uninterrupted seconds, marks the hold and shows the favorite panel.
        yield return new WaitForSeconds(2f);
        m_isHold = true;
        m_addPanel.SetActive(true);
    }

    public void AddFavorite()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);

        // With no button chosen, this only hides the panel.
        if (currentThemeButton == null)
        {
            m_addPanel.SetActive(false);
            return;
        }

        MonoManager<PlayerDataManager>.Instance.AddFavorites(currentThemeButton.Chapter - 1);
        currentThemeButton.SetActiveFavAnim();
        m_isHold = false;
        m_addPanel.SetActive(false);
        // The tracker receives the button's GameObject name, not its chapter.
        MonoManager<DeltaDNAManager>.Instance.FavoriteTracker(currentThemeButton.name);
    }

    void OpenGameMode()
    {
        StartCoroutine(LoadingCoroutine());
    }

    IEnumerator LoadingCoroutine()
    {
        // Waits one second after starting the loading screen before switching the mode and the
        // HUDs.
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.Slots);
        yield return new WaitForSeconds(1f);

        BaseCanvas<TopBarHUD>.Instance.HideFooter(true);
        Profile.SetGameMode(GameMode.Slots);
        BaseCanvas<TopBarHUD>.Instance.UpdateMode();

        // SlotsHUD and SlotsGameController are created under this overlay's parent the first time
        // they are needed.
        if (BaseCanvas<SlotsHUD>.Instance == null)
        {
            BaseCanvas<SlotsHUD>.Create(transform.parent);
        }
        BaseCanvas<SlotsHUD>.Instance.Open();

        // The controller is created and initialised one frame after the HUD opens.
        yield return null;

        if (MonoManager<SlotsGameController>.Instance == null)
        {
            MonoManager<SlotsGameController>.Create(transform.parent);
        }
        MonoManager<SlotsGameController>.Instance.init();
        // A tournament's slots get its HUD (clock, pot, ranking) over the slots HUD, which it
        // leaves with.
        if (Profile.GetOnTournament() == 1)
        {
            Tools.InstantiateCanvas<TournamentHUD>("TournamentHUD", BaseCanvas<SlotsHUD>.Instance.transform);
        }
        this.Close();
    }
    IEnumerator LoadingWaitCoroutine()
    {
        // A zero-second wait still moves the rest of the work to a later frame.
        yield return new WaitForSeconds(0f);
        Debug.LogError("play loading called");
        string themename = "default";
        Debug.LogError("theme button called");
        // Assigns the chapter's cached sprites before the music and profile are set.
        MonoManager<SpriteStorage>.Instance.AssignIfCached(currentThemeButton.Chapter);
        Debug.LogError("sprite cache done");
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        string musicToPlay;
        Themes themeToLoad;

        // Maps the 1-based chapter to background music, a Themes value and the name used in the
        // analytics event. Chapters outside 1 to 28 use the default case.
        switch (currentThemeButton.Chapter)
        {
            case 1:
                musicToPlay = "WitchForestBGM";
                themeToLoad = Themes.WitchForest;
                themename = "WitchForest";
                break;
            case 2:
                musicToPlay = "WildWestBGM";
                themeToLoad = Themes.WildWest;
                themename = "WildWest";
                break;
            case 3:
                musicToPlay = "BeachPartyBGM";
                themeToLoad = Themes.BeachParty;
                themename = "BeachPary";
                break;
            case 4:
                musicToPlay = "TreasuresEgyptBGM";
                themeToLoad = Themes.TreasuresEgypt;
                themename = "TreasuresEgypt";
                break;
            case 5:
                musicToPlay = "KnightSagaBGM";
                themeToLoad = Themes.KnightSaga;
                themename = "KnightSaga";
                break;
            case 6:
                musicToPlay = "PirateQuestBGM";
                themeToLoad = Themes.PirateQuest;
                themename = "PirateQuest";
                break;
            case 7:
                musicToPlay = "JewelRushBGM";
                themeToLoad = Themes.JewelRush;
                themename = "JewelRush";
                break;
            case 8:
                musicToPlay = "PocketHeroesBGM";
                themeToLoad = Themes.PocketHeroes;
                themename = "PocketHeroes";
                break;
            case 9:
                musicToPlay = "SushiRollBGM";
                themeToLoad = Themes.SushiRoll;
                themename = "SushiRoll";
                break;
            case 10:
                musicToPlay = "SugarLandBGM";
                themeToLoad = Themes.SugarLand;
                themename = "SugarLand";
                break;
            case 11:
                musicToPlay = "FairyMagicBGM";
                themeToLoad = Themes.Fairy;
                themename = "FairyMagic";
                break;
			case 12:
				musicToPlay = "VikingWarBGM";
				themeToLoad = Themes.Viking;
                themename = "VikingWar";
                break;
            case 13:
                musicToPlay = "RoyalClashBGM";
                themeToLoad = Themes.Clash;
                themename = "RoyalClash";
                break;
            case 14:
                musicToPlay = "InspectorWildBGM";
                themeToLoad = Themes.Detective;
                themename = "InspectorWild";
                break;
            case 15:
                musicToPlay = "OceanFunBGM";
                themeToLoad = Themes.Ocean;
                themename = "OceanFun";
                break;
            case 16:
                musicToPlay = "RedHoodBGM";
                themeToLoad = Themes.Wolf;
                themename = "RedHood";
                break;
            case 17:
                musicToPlay = "EasterBGM";
                themeToLoad = Themes.Easter;
                themename = "Easter";
                break;
            case 18:
                musicToPlay = "CincoMayoBGM";
                themeToLoad = Themes.CincoMayo;
                themename = "CincoMayo";
                break;
            case 19:
                musicToPlay = "GolfBGM";
                themeToLoad = Themes.Golf;
                themename = "Golf";
                break;
            case 20:
                musicToPlay = "HalloweenBGM";
                themeToLoad = Themes.Halloween;
                themename = "Halloween";
                break;
            case 21:
                musicToPlay = "FootballBGM";
                themeToLoad = Themes.Football;
                themename = "Football";
                break;
            case 22:
                musicToPlay = "ThanksgivingBGM";
                themeToLoad = Themes.Thanksgiving;
                themename = "Thanksgiving";
                break;
            case 23:
                musicToPlay = "WinterBGM";
                themeToLoad = Themes.Winter;
                themename = "Winter";
                break;
            case 24:
                musicToPlay = "SpringBGM";
                themeToLoad = Themes.Spring;
                themename = "Spring";
                break;
            case 25:
                musicToPlay = "SummerBGM";
                themeToLoad = Themes.Summer;
                themename = "Summer";
                break;
            case 26:
                musicToPlay = "FallBGM";
                themeToLoad = Themes.Fall;
                themename = "Fall";
                break;
            case 27:
                musicToPlay = "CampingBGM";
                themeToLoad = Themes.Camping;
                themename = "Classic";
                break;
            case 28:
                musicToPlay = "DinosaurBGM";
                themeToLoad = Themes.Dinosaur;
                themename = "Dinosaur";
                break;
            default:
                musicToPlay = "RedHoodBGM";
                themeToLoad = Themes.PirateQuest;
                themename = "RedHood";
                break;
        }
        Debug.LogError("switch done ");
        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic(musicToPlay, true);

        Profile.SetTheme(themeToLoad);
        Profile.SetLineCount(currentThemeButton.LineCount);
        // Bet category 0 uses chapter / 10 with integer division, so chapters 1 to 9 give 0, 10 to
        // 19 give 1 and 20 to 28 give 2. Every other category starts at 0.
        if (Profile.GetBetCategory() == 0)
        {
            int quotient = currentThemeButton.Chapter / 10;
            Profile.SetStartingBet(quotient);
        }
        else
        {
            Profile.SetStartingBet(0);
        }
        Profile.SetCurrentChapter(currentThemeButton.Chapter);


        BaseCanvas<LoadingOverlay>.Instance.Play(false,GameMode.Slots);
        Debug.LogError("profile set done");
        OpenGameMode();
        Debug.LogError("open game mode called");
        // The analytics event records the move from the slots menu to this slot.
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("Going", "Slot " + themename);
        eventValue.Add("From", "Slots Menu");
        AppsFlyer.trackRichEvent("Location: Slot " + themename, eventValue);
        Debug.LogError("appsflyer done");
       
    }

    /// <summary>
    /// Exposes the button array itself. ThemePopupOverlay indexes it through GetThemeLevelByIndex.
    /// </summary>
    public ThemeButton[] ThemeButtons
    {
        get
        {
            return m_buttons;
        }
    }

    public void UpdateJackpots()
    {
        for (int i = 0; i < m_progressiveIndicators.Length; i++)
        {
            // Refreshes what each indicator displays.
            m_progressiveIndicators[i].UpdateJackpot();
        }
    }
    public void LoadAllJackpot()
    {
        for (int i = 0; i < m_progressiveIndicators.Length; i++)
        {

            // Called every second after Open. It asks the manager to load each indicator's theme
            // jackpot.
            MonoManager<ProgressiveJackpotManager>.Instance.LoadSlotsJackpot(m_progressiveIndicators[i].m_theme);
        }
    }
    public void OnValueChange()
    {
        for (int i = 0; i < m_buttons.Length; i++)
        {
            // Each unlock animation plays at most once, because its PlayerPrefs flag is set right
            // after it plays.
            if (PlayerPrefs.GetInt(UNLOCKED_THEMES_TAG + i) != 1)
            {
                // Themes that require level 1 or lower never animate.
                if(NonMonoManager<SlotsDataManager>.Instance.GetLevelRequirement(i, 0) > 1)
                {
                    // Only buttons with viewport x below 0.85 animate. This includes buttons
                    // scrolled off the left edge but not those near or past the right edge.
                    Vector3 viewPointPosition = Camera.main.WorldToViewportPoint(m_buttons[i].transform.position);
                    if (viewPointPosition.x < .85f)
                    {
                        bool isAnyLevelUnlocked = false;
                        for (int j = 0; j < 3; j++)
                        {
                            if (MonoManager<PlayerDataManager>.Instance.IsMachineUnlockedByDiamonds(m_buttons[i].Chapter - 1, j))
                            {
                                isAnyLevelUnlocked = true;
                            }
                        }
                        // Uses the same unlock rule as UpdateInfo, except that firstThemeIndex
                        // does not count here.
                        if (MonoManager<PlayerDataManager>.Instance.Level >= NonMonoManager<SlotsDataManager>.Instance.GetLevelRequirement(i, 0) ||
                        isAnyLevelUnlocked)
                        {
                            Debug.LogError("THEME:" + i + " Level: " + NonMonoManager<SlotsDataManager>.Instance.GetLevelRequirement(i, 0));
                            m_buttons[i].PlayUnlockAnim();
                            PlayerPrefs.SetInt(UNLOCKED_THEMES_TAG + i, 1);
                        }
                    }
                }
                
            }
        }
    }

    public void OnTapTheme(ThemeButton p_button)
    {
        // ThemePopupOverlay forwards its tap here.
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        // A theme that meets its level requirement but is neither cached nor an initial theme goes
        // to OnClickSlotsTheme, which downloads it unless the button is locked. Every other theme
        // opens MachineSelectionOverlay with the 0-based chapter.
        if (MonoManager<PlayerDataManager>.Instance.Level >= NonMonoManager<SlotsDataManager>.Instance.GetLevelRequirement((p_button.Chapter - 1), 0)
            && !MonoManager<SpriteStorage>.Instance.IsCached(p_button.Chapter)
            &&p_button.Chapter != RemoteSettingsManager.initialThemes[0]
            && p_button.Chapter != RemoteSettingsManager.initialThemes[1])
        {
            OnClickSlotsTheme(p_button);
        }
        else
        {
            BaseCanvas<MachineSelectionOverlay>.Instance.Open(p_button.Chapter - 1);
        }
    }

    /**
     * Return GameObject contents
     */
    public GameObject GetThemesContainer()
    {
        return m_content.gameObject;
    }

    /**
     * Get theme index base on theme name
     */
    public int GetThemeIndex (string p_theme)
    {
        // Matches on the button's GameObject name. An unmatched name returns 8.
        for (int i = 0; i < m_buttons.Length; i++)
        {
            if (m_buttons[i].name.Equals(p_theme))
            {
                return i;
            }
        }
        return 8;
    }

    public int GetThemePositions  (int p_index)
    {
        // Builds originalPositions lazily if UpdateInfo has not built it yet. When that happens
        // after a reorder, it records the rearranged order.
        if (originalPositions == null)
        {
            originalPositions = new int[m_buttons.Length];
            for (int i = 0; i < originalPositions.Length; i++)
            {
                originalPositions[m_buttons[i].transform.GetSiblingIndex()] = (m_buttons[i].Chapter - 1);
            }
        }
        // Finds the button whose 0-based chapter equals p_index and returns the chapter stored for
        // its current sibling slot. For example, if chapter 5 now sits at sibling 2, which first
        // held chapter 3, the result is 2. Returns 0 if no button matches.
        for (int i = 0; i < m_buttons.Length; i ++)
        {
            if(m_buttons[i].Chapter - 1 == p_index)
            {
                return originalPositions[m_buttons[i].transform.GetSiblingIndex()];
            }
        }
        return 0;
    }

    public int GetArrangedPositions(int p_index)
    {
        // Splits the arrangement string again and returns the current sibling index of token
        // p_index + 4. For example, p_index 0 looks up the fifth name.
        string themeArrange = RemoteSettingsManager.CurrentThemeArrangement;
        themes = (themeArrange).Split('_');
        return m_content.Find(themes[(p_index + 4)]).GetSiblingIndex();
    }


}


/* ************************************************** *
 * End Themes Menu								     *
 * ************************************************** */
