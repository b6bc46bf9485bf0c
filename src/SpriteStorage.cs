/*
 * Holds the game's sprite arrays and, per slot theme, the sprites and effect prefabs read from
 * versioned asset bundles, keyed by p_level - 1. Every level URL is SERVER_PATH, the platform
 * name, then level plus the number, with m_assetversion as the cache version, so downloads and
 * cache checks address the same entry. DownloadLevel and DownloadBaseBundle only fill the cache
 * and report progress to the UI. CoroutineDownloadLevel, started by AssignIfCached, empties the
 * theme dictionaries through ClearMemory and then loads one theme's assets into them. City
 * backgrounds follow a separate path into citySprites, keyed by the player's location.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using Sirenix.OdinInspector;
using UnityEngine.UI;

public class SpriteStorage : MonoManager<SpriteStorage>
{
    /// <summary>
    /// Inspector-assigned arrays; no method in this class writes them.
    /// </summary>
    public Sprite[] bingoBalls;
    public Sprite[] tableCity;
	public Sprite[] bingoCity;
	public Sprite[] chips;
	public Sprite[] rouletteChips;
	public Sprite[] cards;
	public Sprite[] bjTable;
	public Sprite[] bacTable;
	public Sprite[] bingoTable;
	public Sprite[] kenoTable;
	public Sprite[] dozerTable;
	public Sprite[] RouletteTable;
	public Sprite[] crapsTable;
	public Sprite[] chestRewards;
	public Sprite[] sounds;
    public GameObject[] m_wheelPuroAnim;

    /// <summary>
    /// The only dictionary not created at its declaration, so it is null until Awake runs;
    /// CoroutineDownloadAsset adds one sprite per location and DownloadCityBackgroundBundle checks
    /// it.
    /// </summary>
    public Dictionary<int, Sprite> citySprites;

    /// <summary>
    /// The theme dictionaries below are keyed by p_level - 1, so level 1 is stored at key 0 and
    /// level 12 at key 11.
    /// </summary>
    public Dictionary<int, Sprite> m_slotsbBG = new Dictionary<int, Sprite>();
    public Dictionary<int, Sprite> m_slotsfBG = new Dictionary<int, Sprite>();

    public Dictionary<int, Sprite> m_chapterWheel = new Dictionary<int, Sprite>();
    public Dictionary<int, GameObject> m_wheelBonusAnim = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_wheelScatterAnim = new Dictionary<int, GameObject>();

    public Dictionary<int, GameObject> m_cellBonusAnim = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_cellScatterAnim = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_cellWildAnim = new Dictionary<int, GameObject>();
    public Dictionary<int, Sprite> m_slotsfullBG = new Dictionary<int, Sprite>();

    public Dictionary<int, Sprite> m_cumulativeHead = new Dictionary<int, Sprite>();
    public Dictionary<int, Sprite> m_cumulativeGoal = new Dictionary<int, Sprite>();
    public Dictionary<int, Sprite> m_cumulativeMiniSymbol = new Dictionary<int, Sprite>();
    public Dictionary<int, GameObject> m_cumulativeHeadAnimation = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_cumulativeGoalAnimation = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_cumulativeSymbolAnimation = new Dictionary<int, GameObject>();

    public Dictionary<int, Sprite> m_progressiveBGSprite = new Dictionary<int, Sprite>();
    public Dictionary<int, GameObject> m_progressiveBG = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_progressiveMega = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_progressiveMajor = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_progressiveMinor = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_progressiveSymbolMega = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_progressiveSymbolMajor = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_progressiveSymbolMinor = new Dictionary<int, GameObject>();

    public Dictionary<int, GameObject> m_stickyWild = new Dictionary<int, GameObject>();

    public Dictionary<int, GameObject> m_wildConverterEffects = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> m_wildConverterIcon = new Dictionary<int, GameObject>();

    public Dictionary<int, GameObject> m_slotsMessageBox = new Dictionary<int, GameObject>();

    public Dictionary<int, Sprite> m_freeAnimSprite = new Dictionary<int, Sprite>();

    /// <summary>
    /// Per theme, an array of cell sprites indexed by SlotSymbol position, built in
    /// CoroutineDownloadLevel.
    /// </summary>
    public Dictionary<int, Sprite[]> m_themeCell = new Dictionary<int, Sprite[]>();

    private const string SERVER_PATH = "https://bundles.example/slots-1/";

    public SpriteAtlas slotsAtlas;
    public SpriteAtlas minigameAtlas;
    public Sprite minigameTitle;
    public Sprite minigameExtraSymbol;

    /// <summary>
    /// Awake sets this to the name of RuntimePlatform.Android, which becomes a folder in every
    /// bundle URL and cache check.
    /// </summary>
    private string m_targetPlatform = "";

    /// <summary>
    /// Version passed to both LoadFromCacheOrDownload and Caching.IsVersionCached; a cached bundle
    /// only counts when stored under this same number, so changing it makes every level and city
    /// bundle download again.
    /// </summary>
    private int m_assetversion = 16;
    private void Awake()
    {
        m_targetPlatform = RuntimePlatform.Android.ToString();
        citySprites = new Dictionary<int, Sprite>();
    }

	/// <summary>
	/// Fills the cache for one level and updates its theme button; nothing is loaded into the
	/// dictionaries here.
	/// </summary>
	public void DownloadLevel(int p_level)
	{
        StartCoroutine( DownloadBundle(p_level));
	}

    /// <summary>
    /// Starts the request, locks the level's theme button and makes it non-interactive, then polls
    /// the request each frame, copying progress to the theme button and bar and, in the tournament
    /// lobby, to the machine selection overlay. p_level must be 1 or more and inside the
    /// ThemesOverlay arrays, since they are indexed at p_level - 1; level 3 uses button and bar 2.
    /// </summary>
    IEnumerator DownloadBundle(int p_level)
    {
        string url = SERVER_PATH + m_targetPlatform + "/level" + p_level.ToString();

        WWW www = WWW.LoadFromCacheOrDownload(url, m_assetversion);

        // These lookups do not check Exist(), so ThemesOverlay must be present when the download
        // starts; the later steps check Exist() on every use.
        Image progressBar = BaseCanvas<ThemesOverlay>.Instance.m_DLProgressBar[p_level - 1];
        Button themeButton = BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].GetComponent<Button>();
        BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].SetDLLock(true);
        BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].SetInteractable(false);

        // On either early exit the button becomes interactive again while its download lock stays
        // on, so the player can tap it again.
        if (!Tools.CheckForInternet())
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Network Error", "No Internet Connection");
            BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].SetInteractable(true);
            yield break;
        }

        // Checked once just after the request starts, so only an error already present is caught
        // here; errors found later are handled after the loop.
        if(www.error != null && www.error != string.Empty)
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Network Error", "Could not connect to host, please check your network settings");
            BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].SetInteractable(true);
            yield break;
        }

        // The lock and progress are re-applied every frame, so a ThemesOverlay that appears during
        // the download still shows the lock and the current progress.
        while (!www.isDone)
        {
            if (BaseCanvas<ThemesOverlay>.Exist())
            {
                BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].SetDLLock(true);
                BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].SetInteractable(false);
                BaseCanvas<ThemesOverlay>.Instance.m_DLProgressBar[p_level - 1].fillAmount = www.progress;
                BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].ProgressBar = www.progress;
            }

            if (BaseCanvas<MachineSelectionOverlay>.Exist() && Profile.GetGameMode() == GameMode.TournamentLobby)
            {
                BaseCanvas<MachineSelectionOverlay>.Instance.DownloadingProgress(www.progress);
            }
            yield return null;
        }

        // On success the button is unlocked and the completion sound plays; if TopBarHUD's
        // activatePopup flag is set, the theme popup opens for index p_level - 1 and the flag is
        // cleared, so only the first finished download opens it.
        if (string.IsNullOrEmpty(www.error))
        {
            if (BaseCanvas<ThemesOverlay>.Exist())
            {
                BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].SetDLLock(false);
                MonoManager<AudioManager>.Instance.PlaySound("completeDownload");

                if (BaseCanvas<TopBarHUD>.Instance.activatePopup)
                {
                    BaseBundledOverlay<ThemePopupOverlay>.Instance.Open(p_level - 1);
                    BaseCanvas<TopBarHUD>.Instance.activatePopup = false;
                }
            }
        }
        else
        {
            if (BaseCanvas<ThemesOverlay>.Exist())
                BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].SetDLLock(true);
        }

        // Reached after success and after failure, so the button is made interactive again
        // whenever the overlay exists.
        if (BaseCanvas<ThemesOverlay>.Exist())
        {
            BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[p_level - 1].SetInteractable(true);
        }

        if (BaseCanvas<MachineSelectionOverlay>.Exist() && Profile.GetGameMode() == GameMode.TournamentLobby)
        {
            BaseCanvas<MachineSelectionOverlay>.Instance.ChangeInteractable(true);
            BaseCanvas<MachineSelectionOverlay>.Instance.SetDLLock(false);
        }

        // Only the cached copy is needed, so the bundle is unloaded together with any objects
        // loaded from it, and the request is disposed; CoroutineDownloadLevel reads the bundle
        // again from the cache.
        yield return www;
        www.assetBundle.Unload(true);
        www.Dispose();
    }


    /// <summary>
    /// Loads one level's theme into the dictionaries. It first empties them and asks the runtime to
    /// free unused memory and assets. It then opens the level's sprite atlas from the bundle and
    /// fills the per-symbol cell array, the backgrounds, the free-spin border and the bonus,
    /// scatter and wild prefabs, and finally the extras for the theme's type.
    /// </summary>
    IEnumerator CoroutineDownloadLevel(int p_level)
    {
        ClearMemory();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        // One entry per SlotSymbol, as cells and the paytable index it by symbol (the jackpot and
        // cumulative symbols too); entries stay null where the atlas has no sprite for that symbol.
        Sprite[] theme = new Sprite[System.Enum.GetValues(typeof(SlotSymbol)).Length];

        string url = SERVER_PATH + m_targetPlatform + "/level" + p_level.ToString();

        WWW www = WWW.LoadFromCacheOrDownload(url, m_assetversion);

        yield return www;                           // coroutine: wait for server respond
        while (!www.isDone) { }                     // custom block: wait until done!


        AssetBundle bundle = www.assetBundle;
        www.Dispose();

        // Every atlas lookup below uses the prefix level<N>_, matching this atlas path inside the
        // bundle.
        slotsAtlas = bundle.LoadAsset<SpriteAtlas>("Assets/Sprites/Theme/Remake/level" + p_level.ToString() + "/" + "level" + p_level.ToString() + "_atlas.spriteatlas");

        Sprite sprite;

        // Each SLOT_PAYOUT name is lowercased and prefixed, so level 2 with a payout name X looks
        // up level2_x; when no sprite is found, that slot of theme stays null.
        for (int a = 0; a < SlotsConstants.SLOT_PAYOUT.Length; a++)
        {
            sprite = slotsAtlas.GetSprite("level" + p_level.ToString() + "_" + SlotsConstants.SLOT_PAYOUT[a].ToLower());
            if (sprite != null)
                theme[a] = sprite;
        }

        // ClearMemory runs first and each entry is written by key, so these dictionaries hold only
        // this level once loading finishes.
        m_themeCell[p_level - 1] = theme;
        m_slotsbBG[p_level - 1] = slotsAtlas.GetSprite("level" + p_level.ToString() + "_background_ipad-b");
        m_slotsfBG[p_level - 1] = slotsAtlas.GetSprite("level" + p_level.ToString() + "_background_ipad-f");
        m_slotsfullBG[p_level - 1] = bundle.LoadAsset<Sprite>("Assets/Sprites/Theme/Remake/BG/level" + p_level.ToString() + ".jpg");

        m_freeAnimSprite[p_level - 1] = slotsAtlas.GetSprite("level" + p_level.ToString() + "_freespin_border");

        m_wheelBonusAnim[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_bonus_effects.prefab");
        m_wheelScatterAnim[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_scatter_effects.prefab");

        m_cellBonusAnim[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_bonus_icon.prefab");
        m_cellScatterAnim[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_scatter_icon.prefab");
        m_cellWildAnim[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_wild_icon.prefab");

        try
        {
            // The level maps to Themes at p_level - 1, and the theme type picks the extra assets;
            // a type without a case loads nothing more. Any exception here is logged with its
            // stack trace, and the minigame and unload steps still run.
            switch (NonMonoManager<SlotsDataManager>.Instance.GetData((Themes)(p_level - 1)).SlotsThemeType)
            {
                case ThemeType.Cumulative:

                    // The atlas sprite names here are spelled cummulative while the prefab paths
                    // below use cumulative; each must match the bundle's asset name exactly.
                    m_cumulativeHead[p_level - 1] = slotsAtlas.GetSprite("level" + p_level.ToString() + "_cummulativeHead");
                    m_cumulativeGoal[p_level - 1] = slotsAtlas.GetSprite("level" + p_level.ToString() + "_cummulativeGoal");
                    m_cumulativeMiniSymbol[p_level - 1] = slotsAtlas.GetSprite("level" + p_level.ToString() + "_cummulativeIcon");

                    m_cumulativeHeadAnimation[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_cumulativeHead.prefab");
                    m_cumulativeGoalAnimation[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_cumulativeGoal.prefab");
                    m_cumulativeSymbolAnimation[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_cumulativeSymbol.prefab");
                    break;

                case ThemeType.ProgressiveJackpot:

                    m_progressiveBGSprite[p_level - 1] = slotsAtlas.GetSprite("level" + p_level.ToString() + "_progressiveBG");
                    m_progressiveBG[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_progressiveBG.prefab");
                    m_progressiveMega[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_progressiveMega.prefab");
                    m_progressiveMajor[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_progressiveMajor.prefab");
                    m_progressiveMinor[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_progressiveMinor.prefab");

                    m_progressiveSymbolMega[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_progressiveMega_Icon.prefab");
                    m_progressiveSymbolMajor[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_progressiveMajor_Icon.prefab");
                    m_progressiveSymbolMinor[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_progressiveMinor_Icon.prefab");

                    break;

                // StickyWild, WildConverter, ExpandedWild and WildMultiplier themes all load the
                // messageBox prefab into m_slotsMessageBox as well.
                case ThemeType.StickyWild:
                    m_stickyWild[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_stickyWild.prefab");
                    m_slotsMessageBox[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_messageBox.prefab");
                    break;

                case ThemeType.WildConverter:
                    m_wildConverterEffects[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_wildConverter_Effects.prefab");
                    m_wildConverterIcon[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_wildConverter_Icon.prefab");
                    m_slotsMessageBox[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_messageBox.prefab");
                    break;

                case ThemeType.ExpandedWild:
                case ThemeType.WildMultiplier:
                    m_slotsMessageBox[p_level - 1] = bundle.LoadAsset<GameObject>("Assets/Prefabs/SlotsTheme/level" + p_level.ToString() + "/level" + p_level.ToString() + "_messageBox.prefab");
                    break;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("Exception caught! Printing stack trace:\n" + ex.StackTrace);
        }

        // Minigame assets come from Resources rather than the bundle, and only for levels up to
        // 18; for level 19 and above, minigameAtlas, minigameTitle and minigameExtraSymbol keep
        // whatever an earlier load set.
        if (p_level <= 18)
        {
            //minigame start
            #region AtlasLoadedFromResources
            {
                minigameAtlas = Resources.Load("Sprites/Minigame/level" + p_level.ToString() + "_minigame_atlas") as SpriteAtlas;
                minigameTitle = minigameAtlas.GetSprite("level" + p_level.ToString() + "_minigame_title");
                minigameExtraSymbol = minigameAtlas.GetSprite("level" + p_level.ToString() + "_minigame_extra_symbol");
            }
            #endregion
        }
        // Unload(false) releases the bundle but keeps the atlas, sprites and prefabs already
        // loaded, which the dictionaries still reference.
        bundle.Unload(false);

        yield return null;
    }


    /// <summary>
    /// Starts the theme load only when the level's bundle is cached at m_assetversion or the level
    /// is one of the first two entries of RemoteSettingsManager.initialThemes; otherwise it does
    /// nothing.
    /// </summary>
    public void AssignIfCached(int p_level)
    {
        if (Caching.IsVersionCached(SERVER_PATH + m_targetPlatform + "/" + "level" + p_level, m_assetversion) 
           || p_level == RemoteSettingsManager.initialThemes[0]
           || p_level == RemoteSettingsManager.initialThemes[1])
        {
            StartCoroutine(CoroutineDownloadLevel(p_level));
        }
    }
    /// <summary>
    /// Same URL and version as the downloads, so a level is reported cached only after a download
    /// under the current m_assetversion.
    /// </summary>
    public bool IsCached(int level)
    {
        return Caching.IsVersionCached(SERVER_PATH + m_targetPlatform + "/" + "level" + level, m_assetversion);
    }
	#region City Transistion

	public void DownloadCityBackgroundBundle(string p_assetName, System.Action<bool> p_onComplete)
	{
        // If a sprite for the current location is already in citySprites, success is reported at
        // once and nothing is loaded.
        if (citySprites.ContainsKey((int)Profile.GetLocation()))
        {
            p_onComplete(true);
            return;
        }

        #region test
        Resources.Load(p_assetName);
		#endregion
    }

    /// <summary>
    /// Downloads the bundle named p_assetName and loads Assets/Sprites/Cities/&lt;name&gt;.png from
    /// it asynchronously. The sprite is stored under the current location and p_onComplete(true) is
    /// called. With no internet or an early request error, a prompt opens and p_onComplete(false)
    /// is called instead.
    /// </summary>
    IEnumerator CoroutineDownloadAsset(string p_assetName, System.Action<bool> p_onComplete)
    {
        m_targetPlatform = RuntimePlatform.Android.ToString();


        string url = SERVER_PATH + m_targetPlatform + "/" + p_assetName;

        WWW www = WWW.LoadFromCacheOrDownload(url, m_assetversion);               //download assetbundle with url

        if (!Tools.CheckForInternet())
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Network Error", "No Internet Connection");
            p_onComplete(false);
            yield break;
        }

        if (www.error != null && www.error != string.Empty)
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Network Error", "Could not connect to host, please check your network settings");
            p_onComplete(false);
            yield break;
        }
        while (!www.isDone)
        {
            Debug.Log(www.progress);
            yield return null;
        }
        yield return www;                           // coroutine: wait for server respond

        AssetBundle bundle = www.assetBundle;

        string assetPath = "Assets/Sprites/Cities/" + p_assetName + ".png";

        AssetBundleRequest request = bundle.LoadAssetAsync(assetPath, typeof(Sprite));
        yield return request;
        // The location is read only after loading finishes, so the sprite goes under the location
        // current at that moment; Add throws if that location already has a sprite.
        citySprites.Add((int)Profile.GetLocation(), request.asset as Sprite);
        
        // Unload(false) keeps the stored sprite usable after the bundle is released.
        bundle.Unload(false);
        www.Dispose();

        p_onComplete(true);
    }

    /// <summary>
    /// Same cache check as the level overload, for a named city bundle.
    /// </summary>
    public bool IsCached(string p_assetName)
    {
        return Caching.IsVersionCached(SERVER_PATH + m_targetPlatform + "/" + p_assetName, m_assetversion);
    }
    #endregion


    /// <summary>
    /// Empties the per-theme dictionaries before a new theme loads; m_slotsMessageBox and
    /// citySprites are not cleared here, so their entries carry over from earlier loads.
    /// </summary>
    void ClearMemory()
    {
        m_wheelBonusAnim.Clear();
        m_wheelScatterAnim.Clear();
        m_cellBonusAnim.Clear();
        m_cellScatterAnim.Clear();
        m_cellWildAnim.Clear();
        m_slotsfullBG.Clear();

        m_cumulativeHead.Clear();
        m_cumulativeGoal.Clear();
        m_cumulativeMiniSymbol.Clear();

        m_cumulativeGoalAnimation.Clear();
        m_cumulativeHeadAnimation.Clear();
        m_cumulativeSymbolAnimation.Clear();

        m_progressiveBGSprite.Clear();
        m_progressiveBG.Clear();
        m_progressiveMega.Clear();
        m_progressiveMajor.Clear();
        m_progressiveMinor.Clear();
        m_progressiveSymbolMega.Clear();
        m_progressiveSymbolMajor.Clear();
        m_progressiveSymbolMinor.Clear();

        m_stickyWild.Clear();

        m_wildConverterEffects.Clear();
        m_wildConverterIcon.Clear();

        m_themeCell.Clear();
        m_slotsbBG.Clear();
        m_slotsfBG.Clear();
        m_freeAnimSprite.Clear();
    }

    /// <summary>
    /// Public coroutine that the caller must run itself. It fills the cache for one level while
    /// showing progress on ProgressLoadingOverlay, then unloads the bundle with its objects, so
    /// only the cached copy remains for CoroutineDownloadLevel.
    /// </summary>
    public IEnumerator DownloadBaseBundle(int p_level)
    {
        string url = SERVER_PATH + m_targetPlatform + "/level" + (p_level);

        WWW www = WWW.LoadFromCacheOrDownload(url, m_assetversion);               //download assetbundle with url

        Debug.LogError(url);
        while (!www.isDone)
        {
            string pack = "1";
            if (p_level == RemoteSettingsManager.initialThemes[1])
            {
                pack = "2";
            }
            BaseCanvas<ProgressLoadingOverlay>.Instance.SetProgress(www.progress, "Preparing Game Tables...");
            yield return null;
        }
        yield return www;                           // coroutine: wait for server respond


        www.assetBundle.Unload(true);
        www.Dispose();
        yield return null;
    }

}
