/*
 * Runs a five-reel slot machine. Initialize loads the theme's strips, paylines, payout tables and
 * art, and fits the background to the camera. CoroutineSpinWheel charges paid spins, rolls an item
 * drop, clears per-spin state and starts SpinWheelSequence. That coroutine sets rigged or random
 * symbols, stops the reels in order with anticipation effects, and calls CheckIfWon to score each
 * payline into m_totalWin in bet units. ShowResultSequence then credits coins and runs the
 * jackpot, minigame, free-spin and big-win overlays, pausing while m_bIsInBonusOverlay is set,
 * before chaining any auto or free spin. DebugProbability reuses the rigging and scoring without
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Other code reaches the single scene instance through
/// MonoManager&lt;SlotsGameController&gt;.Instance, and DebugProbability itself reads
/// ScatterCounter that way.
/// </summary>
public class SlotsGameController : MonoManager<SlotsGameController>
{
    /// <summary>
    /// Inspector toggles for debug buttons; Awake clears this flag and the next two on every load.
    /// </summary>
    public bool isBonusButtons;
    public bool isFreeSpinss;
    public bool isOpenDebug;
    public bool isJackpotDebug;
    public bool m_isRiggedButtons;
    public bool isBigWinRigDebug = false;
    /// <summary>
    /// Jackpot debug flags: SpinWheelSequence clears these three on every spin, before the reels
    /// start.
    /// </summary>
    public bool isMinorDebug;
    public bool isMajorDebug;
    public bool isMegaDebug;
    /// <summary>
    /// When set, the next eligible spin is forced into a BigWin rig using m_debugRigCombination as
    /// the symbol choice, and the flag is cleared once that rig is applied.
    /// </summary>
    public bool m_isBigWinDebug = false;
    /// <summary>
    /// This flag and m_isBonusDebug only let the rig roll run again after a rig has already fired;
    /// they do not choose the rig type.
    /// </summary>
    public bool m_isScatterDebug = false;
    public bool m_isBonusDebug = false;
    /// <summary>
    /// When this is 3 or more, ShowResultSequence copies it into m_bonusCounter after the bonus
    /// minigame has been opened.
    /// </summary>
    private int bonusCountOverride = 0;
    /// <summary>
    /// Symbol choice index handed to RiggedSymbols for a forced BigWin instead of the random value
    /// from 0 to 2.
    /// </summary>
    private int m_debugRigCombination = 0;

    /// <summary>
    /// The item-drop result and the round labels below are only read when ShowResultSequence
    /// reports the round through DeltaDNAManager.SlotsRound.
    /// </summary>
    private bool m_bonusItemGet = false;
    private string m_bonusItemType = "none";
    private string m_bettingTier = "Beginner";
    private string m_roundResult = string.Empty;

    /// <summary>
    /// Number of reels that showed a bonus symbol in the last scored spin; CoroutineSpinWheel
    /// resets it before each spin.
    /// </summary>
    public int BonusCounter
    {
        get { return m_bonusCounter; }
    }

    /// <summary>
    /// Free spins still queued; while it is above zero, CoroutineSpinWheel charges no bet.
    /// </summary>
    public int FreeSpinCounter
    {
        get { return m_freeSpinCounter; }
    }

    GUIStyle myStyle = new GUIStyle();

    [SerializeField]
    private SlotsBGAdjuster m_bgAdjuster;

    [SerializeField]
    private SpriteRenderer m_BG;

    [SerializeField]
    private SpriteRenderer m_cellBG;

    [SerializeField]
    private SpriteRenderer m_minigameBG;

    /// <summary>
    /// Indexed by the integer value of the current theme; InitLineButtons uses the sprite's name to
    /// look up the atlas copy.
    /// </summary>
    [SerializeField]
    private Sprite[] m_lineButtonSprites;

    /// <summary>
    /// InitLineButtons gives every button the same sprite and the same payline count.
    /// </summary>
    [SerializeField]
    private LineCountButton[] m_lineButtons;

    /// <summary>
    /// Payline objects that ShowLine and HideLines toggle; Reset clears this list at runtime.
    /// </summary>
    [SerializeField]
    private List<GameObject> m_lines = new List<GameObject>();

    /// <summary>
    /// The five reels; Initialize passes each one its 1-based index, and every per-reel step below
    /// addresses them in order 1 to 5.
    /// </summary>
    [SerializeField]
    private SlotsWheelSpin m_spinWheel1;

    [SerializeField]
    private SlotsWheelSpin m_spinWheel2;

    [SerializeField]
    private SlotsWheelSpin m_spinWheel3;

    [SerializeField]
    private SlotsWheelSpin m_spinWheel4;

    [SerializeField]
    private SlotsWheelSpin m_spinWheel5;

    /// <summary>
    /// Starting symbol for each cell of reel 1, assigned in cell order by Initialize, so it needs
    /// at least as many entries as the reel has cells; the next four arrays do the same for reels 2
    /// to 5.
    /// </summary>
    [SerializeField]
    private SlotSymbol[] m_wheel1Order;

    [SerializeField]
    private SlotSymbol[] m_wheel2Order;

    [SerializeField]
    private SlotSymbol[] m_wheel3Order;

    [SerializeField]
    private SlotSymbol[] m_wheel4Order;

    [SerializeField]
    private SlotSymbol[] m_wheel5Order;

    /// <summary>
    /// Highlight boxes for reel 1, indexed by row 0 to 2 of a payline pattern; HideBoxes assumes
    /// all five arrays hold at least three boxes.
    /// </summary>
    [SerializeField]
    private SlotsBox[] m_slotBox1;

    [SerializeField]
    private SlotsBox[] m_slotBox2;

    [SerializeField]
    private SlotsBox[] m_slotBox3;

    [SerializeField]
    private SlotsBox[] m_slotBox4;

    [SerializeField]
    private SlotsBox[] m_slotBox5;

    /// <summary>
    /// Per-reel overlay effects; SpinWheelSequence addresses entries 0 to 4 directly, so five
    /// entries are needed.
    /// </summary>
    [SerializeField]
    private WheelAnimations[] m_wheelAnimations;

    [SerializeField]
    private SpriteRenderer m_fullBG;

    /// <summary>
    /// Sticky-wild pool: emptied only on paid spins, activated on every spin and deactivated after
    /// the reels stop in the StickyWild theme.
    /// </summary>
    [SerializeField]
    private StickyPool m_stickyPool;

    /// <summary>
    /// Overwritten from RemoteSettingsManager in Initialize, so the inspector value only matters
    /// before Initialize runs.
    /// </summary>
    [SerializeField]
    private int m_rigMaxCount;

    /// <summary>
    /// Rigs are only rolled for players whose level is at or below this value.
    /// </summary>
    [SerializeField]
    private int m_rigMaxLevel;

    [SerializeField]
    private SlotsLineController m_lineController;

    [SerializeField]
    private SlotsBlackout m_blackout;

    /// <summary>
    /// Machine family of the current theme, read in Initialize to pick payouts, overlays and
    /// per-spin theme actions.
    /// </summary>
    private ThemeType m_themeType;

    /// <summary>
    /// Pool emptied at the start of every spin and destroyed by Reset.
    /// </summary>
    [SerializeField]
    private CumulativePool m_cumulativePool;

    /// <summary>
    /// Effect shown for five seconds in the WildConverter theme when reel 3 lands a wild.
    /// </summary>
    [SerializeField]
    private WildConverterEffects m_wildConverterEffects;

    [SerializeField]
    private WildConverterPool m_wildConverterPool;

    [SerializeField]
    private SlotsBoxAdjuster m_slotsBoxAdjuster;

    /// <summary>
    /// Jackpot tier flags set by CheckIfWon when five matching jackpot symbols line up; each flag
    /// opens its own overlay in ShowResultSequence.
    /// </summary>
    private bool m_bIsJackpotMega;
    private bool m_bIsJackpotMajor;
    private bool m_bIsJackpotMinor;
    private bool m_bIsBonus;
    private bool m_bIsScatter;

    /// <summary>
    /// Gate for ShowResultSequence, which waits while it is true; ApplyBonusWin,
    /// ForcedScatterCallback and the IsInBonusOverlay setter clear it.
    /// </summary>
    private bool m_bIsInBonusOverlay;

    /// <summary>
    /// Remaining free spins; ShowResultSequence decrements it only after CoroutineSpinWheel has
    /// already read it, so a count of 1 still makes the next spin free.
    /// </summary>
    private int m_freeSpinCounter;
    /// <summary>
    /// Mirror of the PlayerPrefs key SlotsSpinCount, refreshed by UpdateSpinCount.
    /// </summary>
    private int m_spinCount;
    private int m_bonusCounter;
    private int m_cumulativeCounter;

    private bool m_bIsWheelSpinning;

    [SerializeField]
    private GameObject m_freeSpinAnimation;

    [SerializeField]
    private SpriteRenderer[] m_freeSpinAnimSprite;

    public SlotsStripDataHolder m_dataHolder;
    public MinigameVisualDataHolder m_minigameDataHolder;

    /// <summary>
    /// Index of the last payline, which is the payline count minus one; scoring loops run 0 to
    /// m_totalLines inclusive and messages show m_totalLines + 1.
    /// </summary>
    int m_totalLines = 0;

    private Transform m_lineBtnTransform;
    /// <summary>
    /// Per reel, the cell index just below the visible window: row r of a payline reads cell
    /// resultCells[reel] - 1 + r, so with the value 3 the visible rows are cells 2, 3 and 4.
    /// </summary>
    private int[] resultCells;

    /// <summary>
    /// CheckIfWon appends a payline index here, the number of matching reels to m_winningCells and
    /// the amount in bet units to m_winningAmount; ShowWinningLines and CycleAnimations read all
    /// three by the same index.
    /// </summary>
    private List<int> m_winningLines = new List<int>();
    private List<int> m_winningCells = new List<int>();
    private List<long> m_winningAmount = new List<long>();

    /// <summary>
    /// Sum of the spin's line wins in bet units during CheckIfWon; ShowResultSequence multiplies it
    /// by BetValue into coins before crediting.
    /// </summary>
    private long m_totalWin;
    /// <summary>
    /// Set by CheckIfWon when a four- or five-reel line matches; the rest of this class only logs
    /// it.
    /// </summary>
    bool m_isPuro;

    /// <summary>
    /// True while auto or free spins remain; SpinWheelSequence compares the old and new value to
    /// decide when to swap the music track.
    /// </summary>
    private bool m_isAutoSpin = false;
    /// <summary>
    /// Incremented by every CheckIfWon call and reset at the start of DebugProbability.
    /// </summary>
    private int m_autoSpinAmount = 0;

    /// <summary>
    /// Counts of winning, bonus and scatter spins tallied by CheckIfWon; DebugProbability zeroes
    /// them before a simulation.
    /// </summary>
    private int m_win;
    private int m_bonus;
    private int m_scatter;

    /// <summary>
    /// False from the start of SpinWheelSequence until ShowResultSequence finishes; ActivateScatter
    /// and ForcedScatterCallback use it to decide whether they may start a spin at once.
    /// </summary>
    private bool m_doneSpinning = true;
    /// <summary>
    /// When true, ShowWinningLines plays all winning cells for 1.8 seconds before it sweeps the
    /// lines; CheckIfWon sets it for bonus, scatter and wild-substituted wins.
    /// </summary>
    private bool m_animating = false;

    private int m_scatterCounter = 0;

    bool isWin = false;

    /// <summary>
    /// Scatter count requested by ActivateScatter or ForcedScatterCallback while a spin is running;
    /// CheckIfWon or ShowResultSequence applies it once and resets it to zero.
    /// </summary>
    private int m_scatterOverride;

    /// <summary>
    /// Once a rig fires, further rigs need one of the debug flags until m_rigCount counts down to
    /// zero and clears this.
    /// </summary>
    private bool m_riggedSet = false;

    private List<SlotReward> m_rewardSounds = new List<SlotReward>();

    /// <summary>
    /// Upper bound of the rig roll: a rig fires when Random.Range(0, m_rigCount) returns 0, so the
    /// chance per eligible spin is 1 in m_rigCount.
    /// </summary>
    int m_rigCount = 7;

    /// <summary>
    /// Divisor chosen per bet tier in TournamentPlayerDataUpdate that turns coins won into
    /// tournament score.
    /// </summary>
    int scoreDerterminant = 0;

    //Payout Tables
    [HideInInspector]
    public int[] m_payout2, m_payout3, m_payout4, m_payout5;

    /// <summary>
    /// Set from remote settings in Initialize and forced off during tournaments.
    /// </summary>
    private bool freeSpinOnFirstOpen;

    /// <summary>
    /// Deactivating here keeps the machine hidden from scene load until Initialize reactivates it.
    /// </summary>
    public void Awake()
    {

            isBonusButtons = false;
            isFreeSpinss = false;
            isOpenDebug = false;
            
        gameObject.SetActive(false);
      
    }

    public StickyPool Pool
    {
        get { return m_stickyPool; }
    }

    public CumulativePool SlotsCumulativePool
    {
        get { return m_cumulativePool; }
    }

    public ThemeType CurrentThemeType
    {
        get { return m_themeType; }
    }

    /// <summary>
    /// Overlays outside this class read the scatter count to size the free-spin award, and
    /// DebugProbability resets it after a free-spin run.
    /// </summary>
    public int ScatterCounter
    {
        get { return m_scatterCounter; }
        set { m_scatterCounter = value; }
    }

    /// <summary>
    /// External overlays clear this to release ShowResultSequence from its waiting loops.
    /// </summary>
    public bool IsInBonusOverlay
    {
        get { return m_bIsInBonusOverlay; }
        set { m_bIsInBonusOverlay = value; }
    }

    /// <summary>
    /// Public entry point: sets up the machine for the line count stored in the profile.
    /// </summary>
    public void init()
    {
        Initialize(Profile.GetLineCount());
        m_bIsWheelSpinning = false;
        Debug.LogError(Profile.GetTheme().ToString());
    }

    /// <summary>
    /// Order matters here: the strip data must load before m_paylines is read for m_totalLines, the
    /// lines and the buttons, and the payout tables must be chosen before the HUD builds its
    /// paytable.
    /// </summary>
    private void Initialize(int p_lineCount)
    {
        // Free spins never carry over from the previously opened machine.
        m_freeSpinCounter = 0;
        if(m_freeSpinAnimation.activeSelf)
        {
            m_freeSpinAnimation.SetActive(false);
        }

        // Outside tournaments the rig limits and the first-open free spin come from the regular
        // remote settings.
        if (Profile.GetOnTournament() == 0)
        {
            m_rigMaxCount = RemoteSettingsManager.MaxRigCount;
            m_rigMaxLevel = RemoteSettingsManager.MaxRigLevel;
            freeSpinOnFirstOpen = RemoteSettingsManager.FreeSpinOnFirstOpen;
        }
        else
        {
            // Tournament play uses its own rig limits and never grants the first-open free spin.
            m_rigMaxCount = RemoteSettingsManager.TournamentMaxRigCount;
            m_rigMaxLevel = RemoteSettingsManager.TournamentMaxRigLevel;
            freeSpinOnFirstOpen = false;
        }

        // The tracker receives the value stored under diamondStartBalance, read after
        // saveDiamondStartBalance has run.
        MonoManager<DeltaDNAManager>.Instance.saveDiamondStartBalance();
        MonoManager<DeltaDNAManager>.Instance.DiamondTracker(PlayerPrefs.GetInt("diamondStartBalance"));

        // Reactivates the object that Awake hid, before any of the reels or children are set up.
        gameObject.SetActive(true);
        Debug.LogError("Theme: " + Profile.GetTheme());

        // Loads the theme's SlotsStripDataHolder and rewrites SlotsConstants.LinePatterns, which
        // CheckIfWon and the highlight code read.
        InitStripData(NonMonoManager<SlotsDataManager>.Instance.GetData(Profile.GetTheme()).SlotsThemeType);
        m_themeType = NonMonoManager<SlotsDataManager>.Instance.GetData(Profile.GetTheme()).SlotsThemeType;

        // Minigame visuals are loaded by a fixed resource path, the same for every theme.
        m_minigameDataHolder = Resources.Load<MinigameVisualDataHolder>("SlotsData/Minigame/MinigameVisualData");

        // All four sprite arrays are indexed by the theme's integer value, so each needs one entry
        // per theme.
        m_BG.sprite = MonoManager<SpriteStorage>.Instance.m_slotsbBG[(int)Profile.GetTheme()];
        m_fullBG.sprite = MonoManager<SpriteStorage>.Instance.m_slotsfullBG[(int)Profile.GetTheme()];
        m_cellBG.sprite = MonoManager<SpriteStorage>.Instance.m_slotsfBG[(int)Profile.GetTheme()];
        m_minigameBG.sprite = MonoManager<SpriteStorage>.Instance.m_slotsfBG[(int)Profile.GetTheme()];

        // Both free-spin animation sprites get the same theme image.
        m_freeSpinAnimSprite[0].sprite = MonoManager<SpriteStorage>.Instance.m_freeAnimSprite[(int)Profile.GetTheme()];
        m_freeSpinAnimSprite[1].sprite = MonoManager<SpriteStorage>.Instance.m_freeAnimSprite[(int)Profile.GetTheme()];

        // The parent scale is one before any child is placed, so the child positions set below are
        // read relative to an unscaled parent.
        m_BG.transform.localScale = Vector3.one;
        // Screens at 16:9 or wider (aspect 1.7 or more, for example 1920/1080 = 1.78) fit the
        // background to 2.05 times the orthographic size; narrower screens use 1.95.
        if (Camera.main.aspect >= 1.7)
        {
            Debug.Log("16:9");
            m_fullBG.transform.localScale = Vector3.one;
            m_BG.transform.localScale = Vector3.one;
            // s1 scales the background so its height matches w1: with orthographic size 5 and a
            // sprite 10 units tall, w1 = 10.25 and s1 = 1.025.
            float s1y = m_BG.sprite.bounds.size.y;
            float w1 = Camera.main.orthographicSize * 2.05f;
            float s1 = w1 / s1y;
            float ws1 = 1.334635f;
            // Children 1 to childCount - 2 are resized, skipping the first child, the last child
            // and child 10; each gets a local scale of ws1 / s1, so once the parent is scaled by
            // s1 its world scale comes out as ws1 whatever the screen.
            for (int i = 1; i < m_BG.transform.childCount - 1; i++)
            {
                if (i != 10)
                {
                    m_BG.transform.GetChild(i).transform.localScale = Vector3.one * (ws1 / s1);
                    if (i == 3)
                    {
                        // Child 3 is placed at height 0.6 × ws1 / s1 while the parent scale is
                        // still one; the later parent scale of s1 cancels the division, leaving it
                        // 0.6 × ws1 above the parent.
                        m_BG.transform.GetChild(i).transform.position = new Vector3(0f, 0.6f * (ws1 / s1), 0f);
                    }
                    else if (i >= 5 && i <= 9)
                    {
                        // Children 5 to 9 are laid out as five columns: i - 7 gives -2 to 2, so
                        // child 5 sits at -3.54 × ws1 / s1 and child 9 at +3.54 × ws1 / s1, spaced
                        // 1.77 apart before scaling.
                        m_BG.transform.GetChild(i).transform.position = new Vector3((i - 7) * 1.77f * (ws1 / s1), 0.56f * (ws1 / s1), 0f);
                    }
                }

            }
            // The parent is scaled only after all children are placed, which keeps the
            // cancellation of s1 described above.
            m_fullBG.transform.localScale = Vector3.one * s1;
            m_BG.transform.localScale = Vector3.one * s1;
        }
        else
        {

            // Same fitting as the wide branch, but with a height of 1.95 times the orthographic
            // size and a child world scale of 1.269531.
            float s1y = m_BG.sprite.bounds.size.y;
            float w1 = Camera.main.orthographicSize * 1.95f;
            float s1 = w1 / s1y;

            float ws1 = 1.269531f;

            for (int i = 1; i < m_BG.transform.childCount - 1; i++)
            {
                if (i != 10)
                {
                    m_BG.transform.GetChild(i).transform.localScale = Vector3.one * (ws1 / s1);
                    if (i == 3)
                    {
                        m_BG.transform.GetChild(i).transform.position = new Vector3(0f, 0.6f * (ws1 / s1), 0f);
                    }
                    else if (i >= 5 && i <= 9)
                    {
                        m_BG.transform.GetChild(i).transform.position = new Vector3((i - 7) * 1.77f * (ws1 / s1), 0.56f * (ws1 / s1), 0f);
                    }
                }

            }
            m_fullBG.transform.localScale = Vector3.one * s1;
            m_BG.transform.localScale = Vector3.one * s1;

            // On screens narrower than aspect 1.35 (4:3 is 1.33) some themes widen the camera
            // view; Close sets the size back to 5.
            if (Camera.main.aspect < 1.35)
            {
                if (Profile.GetTheme() == Themes.WildWest || Profile.GetTheme() == Themes.SugarLand)
                {
                    Camera.main.orthographicSize = 5.25f;
                }
                else if (Profile.GetTheme() == Themes.Camping)
                {
                    Camera.main.orthographicSize = 5.6f;
                }

            }
        }

        // The adjusters run after the background has been scaled and placed.
        m_bgAdjuster.Init();
        m_slotsBoxAdjuster.Init();
        GetComponent<WheelAdjuster>().InitWheel();

        // Each reel learns its 1-based position, the same number TutorialSymbols later receives.
        m_spinWheel1.Init(1);
        m_spinWheel2.Init(2);
        m_spinWheel3.Init(3);
        m_spinWheel4.Init(4);
        m_spinWheel5.Init(5);

        // Fills every cell of each reel from its order array; the loop length is the reel's cell
        // count, so a shorter order array would throw.
        SlotsCell[] cells = m_spinWheel1.ReelWheel.m_cells;
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].SetSymbol(m_wheel1Order[i], true, true);
        }

        cells = m_spinWheel2.ReelWheel.m_cells;
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].SetSymbol(m_wheel2Order[i], true, true);
        }

        cells = m_spinWheel3.ReelWheel.m_cells;
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].SetSymbol(m_wheel3Order[i], true, true);
        }

        cells = m_spinWheel4.ReelWheel.m_cells;
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].SetSymbol(m_wheel4Order[i], true, true);
        }

        cells = m_spinWheel5.ReelWheel.m_cells;
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].SetSymbol(m_wheel5Order[i], true, true);
        }

        // Resets every per-reel effect before the first spin.
        for (int i = 0; i < m_wheelAnimations.Length; i++)
        {
            m_wheelAnimations[i].Init();
        }

        if (m_BG == null) return;
        m_blackout.Close();

        m_totalLines = m_dataHolder.m_paylines.GetLength(1) - 1;

        // The line controller and the buttons both get the full payline count, not m_totalLines.
        InitLines();
        InitLineButtons(m_dataHolder.m_paylines.GetLength(1));

        // Payout tables are picked by machine family and line count; a combination that matches no
        // case leaves the previous arrays in place.
        switch (m_themeType)
        {
            case ThemeType.Cumulative:
                #region Normal Pattern
                switch (p_lineCount)
                {
                    case 25:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_25_Cumulative;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_25_Cumulative;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_25_Cumulative;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_25_Cumulative;
                        break;
                    case 35:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_35_Cumulative;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_35_Cumulative;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_35_Cumulative;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_35_Cumulative;
                        break;
                    case 40:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_40_Cumulative;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_40_Cumulative;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_40_Cumulative;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_40_Cumulative;
                        break;
                    case 50:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_50_Cumulative;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_50_Cumulative;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_50_Cumulative;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_50_Cumulative;
                        break;
                }
                #endregion
                break;
            case ThemeType.ExpandedWild:
                #region Expanded Wild
                switch (p_lineCount)
                {
                    case 15:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_15_ExpandedWild;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_15_ExpandedWild;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_15_ExpandedWild;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_15_ExpandedWild;
                        break;
                    case 20:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_20_ExpandedWild;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_20_ExpandedWild;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_20_ExpandedWild;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_20_ExpandedWild;
                        break;
                    case 30:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_30_ExpandedWild;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_30_ExpandedWild;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_30_ExpandedWild;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_30_ExpandedWild;
                        break;
                    case 40:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_40_ExpandedWild;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_40_ExpandedWild;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_40_ExpandedWild;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_40_ExpandedWild;
                        break;
                    case 50:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_50_ExpandedWild;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_50_ExpandedWild;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_50_ExpandedWild;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_50_ExpandedWild;
                        break;
                }
                #endregion
                break;
            case ThemeType.ProgressiveJackpot:
                #region Progressive Jackpot
                switch (p_lineCount)
                {
                    case 50:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_50_Jackpot;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_50_Jackpot;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_50_Jackpot;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_50_Jackpot;
                        break;
                    case 100:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_100_Jackpot;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_100_Jackpot;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_100_Jackpot;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_100_Jackpot;
                        break;
                }
                #endregion
                break;
            case ThemeType.StickyWild:
                #region Sticky Wild
                switch (p_lineCount)
                {
                    case 15:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_15_StickyWild;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_15_StickyWild;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_15_StickyWild;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_15_StickyWild;
                        break;
                }
                #endregion
                break;
            case ThemeType.WildConverter:
                #region WildConverter
                switch (p_lineCount)
                {
                    case 50:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_50_WildConverter;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_50_WildConverter;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_50_WildConverter;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_50_WildConverter;
                        break;
                }
                #endregion
                break;
            case ThemeType.WildMultiplier:
                #region WildMultiplier
                switch (p_lineCount)
                {
                    case 50:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_50_WildMultiplier;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_50_WildMultiplier;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_50_WildMultiplier;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_50_WildMultiplier;
                        break;
                }
                #endregion
                break;
            case ThemeType.Normal:
                #region Normal
                switch (p_lineCount)
                {
                    case 50:
                        m_payout2 = SlotsConstants.SLOT_PAYOUT2_50_Normal;
                        m_payout3 = SlotsConstants.SLOT_PAYOUT3_50_Normal;
                        m_payout4 = SlotsConstants.SLOT_PAYOUT4_50_Normal;
                        m_payout5 = SlotsConstants.SLOT_PAYOUT5_50_Normal;
                        break;
                }
                #endregion
                break;
        }

        // The machine starts idle, so ActivateScatter can begin a spin right away.
        m_doneSpinning = true;
        // The paytable is built after the payout arrays above are set.
        BaseCanvas<SlotsHUD>.Instance.InitPaytable();

        // Overlays left open by a previously played machine are closed before this theme's own
        // overlay opens.
        if (BaseBundledOverlay<ProgressiveOverlay>.Exist())
            BaseBundledOverlay<ProgressiveOverlay>.Instance.Close();

        if (BaseCanvas<SlotsMessageOverlay>.Exist())
            BaseCanvas<SlotsMessageOverlay>.Instance.Close();

        if(BaseBundledOverlay<CumulativeOverlay>.Exist())        
            BaseBundledOverlay<CumulativeOverlay>.Instance.Close();

        // Only the Cumulative family opens an overlay here; the other cases do nothing.
        switch(m_themeType)
        {
            case ThemeType.Cumulative:

                BaseBundledOverlay<CumulativeOverlay>.Instance.Open();

                break;
            case ThemeType.ProgressiveJackpot:
                break;
            case ThemeType.ExpandedWild:
            case ThemeType.WildConverter:
            case ThemeType.WildMultiplier:
            case ThemeType.StickyWild:
                break;
        }

        // The WildConverter effect is initialised and hidden at once; SpinWheelSequence opens it
        // when reel 3 lands a wild.
        if (m_themeType == ThemeType.WildConverter)
        {
            m_wildConverterEffects.Init();
            m_wildConverterEffects.Close();
        }

        // The bonus banner starts hidden.
        BaseCanvas<SlotsHUD>.Instance.ShowBonus(false);

        // The theme voice plays one second later through Invoke by method name, and PlayThemeVoice
        // skips it during the tutorial.
        Invoke("PlayThemeVoice", 1f);

        // The first-open free spin needs all three conditions: the theme was not opened before, it
        // is not the remote FirstTheme, and the remote flag is on. Enum.Parse throws if the
        // FirstTheme string is not a Themes name.
        if (!NonMonoManager<SlotsDataManager>.Instance.CheckIfFirstOpened((int)Profile.GetTheme()) && Profile.GetTheme() != (Themes)System.Enum.Parse(typeof(Themes), RemoteSettingsManager.FirstTheme) && freeSpinOnFirstOpen)
        {
            Debug.LogError("First Opened");
            // The confirm overlay calls FirstFreeSpin; input stays disabled on this path until
            // that spin runs.
            BaseBundledOverlay<FreeSpinConfirmOverlay>.Instance.Open(FirstFreeSpin, 6f);
            NonMonoManager<SlotsDataManager>.Instance.SetFirstOpened((int)Profile.GetTheme());
        }
        else
        {
            Debug.LogError("Not First Opened");
            // Without the first-open offer the player can spin right away.
            BaseCanvas<SlotsHUD>.Instance.EnableInput(true);
        }

        // The prompt is set last and replaces any earlier message.
        BaseCanvas<SlotsHUD>.Instance.UpdateMessage("Press SPIN to play");

        // Keeps the device awake while the machine is open; Close restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Picks the strip asset by machine family; only the Cumulative family also looks at the
    /// specific theme, and the other families share one asset each.
    /// </summary>
    void InitStripData(ThemeType p_theme)
    {
        switch (p_theme)
        {
            case ThemeType.Cumulative:
                {
                    // Cumulative themes other than the three listed fall back to Machine4.
                    switch (Profile.GetTheme())
                    {
                        case Themes.WildWest:
                            m_dataHolder = Resources.Load<SlotsStripDataHolder>("SlotsData/Machine1");
                            break;

                        case Themes.Ocean:
                            m_dataHolder = Resources.Load<SlotsStripDataHolder>("SlotsData/Machine5");
                            break;
                        case Themes.Wolf:
                            m_dataHolder = Resources.Load<SlotsStripDataHolder>("SlotsData/Machine6");
                            break;

                        default:
                            m_dataHolder = Resources.Load<SlotsStripDataHolder>("SlotsData/Machine4");
                            break;
                    }
                    break;
                }

            case ThemeType.ExpandedWild:
                {
                    m_dataHolder = Resources.Load<SlotsStripDataHolder>("SlotsData/Machine8");
                    break;
                }

            case ThemeType.StickyWild:
                {
                    m_dataHolder = Resources.Load<SlotsStripDataHolder>("SlotsData/Machine2");
                    break;
                }

            case ThemeType.WildMultiplier:
                {
                    m_dataHolder = Resources.Load<SlotsStripDataHolder>("SlotsData/Machine3");
                    break;
                }

            case ThemeType.WildConverter:
                {
                    m_dataHolder = Resources.Load<SlotsStripDataHolder>("SlotsData/Machine6");
                    break;
                }

            case ThemeType.ProgressiveJackpot:
                {
                    m_dataHolder = Resources.Load<SlotsStripDataHolder>("SlotsData/Machine7");
                    break;
                }

            default:
                {
                    m_dataHolder = Resources.Load<SlotsStripDataHolder>("SlotsData/Machine1");
                    break;
                }
        }

        // LinePatterns must be rebuilt every time a new strip asset is loaded.
        InitStripPayline();
    }

    void InitStripPayline()
    {
        // The second dimension of m_paylines is the line count, and the first must have at least
        // five entries, one per reel.
        int allLines = m_dataHolder.m_paylines.GetLength(1);
        int[,] dataLines = new int[allLines, 5];

        for (int i = 0; i < allLines; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                // Each stored value is a row 0 to 2 that indexes the three visible cells of a reel
                // in CheckIfWon.
                dataLines[i, j] = m_dataHolder.m_paylines[j, i];
            }
        }

        // A static table, so every reader sees the lines of the machine loaded last.
        SlotsConstants.LinePatterns = dataLines;
    }

    /// <summary>
    /// Every line button gets the theme's button sprite and the full line count.
    /// </summary>
    void InitLineButtons(int p_lineCount)
    {
        for (int i = 0; i < m_lineButtons.Length; i++)
        {
            // The serialized sprite is only used for its name; the drawn sprite comes from the
            // shared slots atlas.
            m_lineButtons[i].UpdateSprite(MonoManager<SpriteStorage>.Instance.slotsAtlas.GetSprite(m_lineButtonSprites[(int)Profile.GetTheme()].name));
            m_lineButtons[i].UpdateLineCount(p_lineCount);
        }
    }

    /// <summary>
    /// The line controller builds one line per payline in the strip data.
    /// </summary>
    void InitLines()
    {
        m_lineController.Init(m_dataHolder.m_paylines.GetLength(1));
    }

    /// <summary>
    /// Starts one spin; ShowResultSequence, ActivateScatter, ForcedScatterCallback and
    /// FirstFreeSpin also call it.
    /// </summary>
    public void CoroutineSpinWheel()
    {
        // Drops any pending retry queued below, so the retry and a direct call cannot both start a
        // spin.
        CancelInvoke("CoroutineSpinWheel");

        // While a bonus or big-win display is up, or an overlay holds the flag, the spin is
        // retried once a second instead of starting.
        if(BaseCanvas<SlotsHUD>.Instance.ShowingBonusOrBigWin() || m_bIsInBonusOverlay)
        {
            this.Invoke("CoroutineSpinWheel", 1f);
            return;
        }

        // Only paid spins grant diamonds, roll an item drop, take the bet and clear the sticky
        // pool.
        if(m_freeSpinCounter == 0)
        {
            // One diamond per full million of total bet, times the booster plus event multipliers:
            // a total bet of 2,500,000 gives 2, and with multipliers summing to 2 the player gets
            // 4.
            ulong diamondGranter = BaseCanvas<SlotsHUD>.Instance.TotalBet / 1000000;
            MonoManager<PlayerDataManager>.Instance.AddPlayerDiamonds(((int)diamondGranter *(NonMonoManager<BoosterManager>.Instance.diamondMultiplier + RemoteSettingsManager.EventDiamondMultiplier)));
            
            // The diamond animation only plays when at least one million was bet.
            if((int)diamondGranter > 0)
			{ 
				BaseCanvas<SlotsHUD>.Instance.AnimateDiamond();
			}
            {
                // dropRoll decides whether an item drops and flip chooses between furniture (0)
                // and a collectible (1).
                float dropRoll = UnityEngine.Random.Range(0f, 1f);
                int flip = UnityEngine.Random.Range(0, 2);
                float dropChance = 0f;

                // The drop chance is the ratio of the total bet to the last bet value in the
                // tier's row, scaled by 5%, 7.5% or 10% for tiers 0, 1 and 2; any other tier keeps
                // a chance of 0.
                switch (Profile.GetBetCategory())
                {
                    case 0:
                        dropChance = ((float)(BaseCanvas<SlotsHUD>.Instance.TotalBet / SlotsConstants.SLOTS_BET_VALUES[0, SlotsConstants.SLOTS_BET_VALUES.GetLength(1) - 1]) * 0.05f);
                        break;

                    case 1:
						dropChance = ((float)(BaseCanvas<SlotsHUD>.Instance.TotalBet / SlotsConstants.SLOTS_BET_VALUES[1, SlotsConstants.SLOTS_BET_VALUES.GetLength(1) - 1]) * 0.075f);
                        break;

                    case 2:
						dropChance = ((float)(BaseCanvas<SlotsHUD>.Instance.TotalBet / SlotsConstants.SLOTS_BET_VALUES[2, SlotsConstants.SLOTS_BET_VALUES.GetLength(1) - 1]) * 0.1f);
                        break;
                }

                // Booster and event multipliers scale the chance: a base of 0.1 with multipliers
                // summing to 2 gives 0.2.
                dropChance *= NonMonoManager<BoosterManager>.Instance.dropMultiplier + RemoteSettingsManager.EventDropMultiplier;

                Debug.LogError("Checker DropRate = " + dropChance);
                // A roll at or below the chance wins a drop, so a chance of 1 or more always
                // drops.
                if (dropRoll <= dropChance)
                {
                    if(flip == 0)
                    {
                        FurnitureType furnType = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureType();
                        FurnitureClass furnClass;
                        // Players below level 5 get furniture class from the Rig variant of the
                        // random pick.
                        if (MonoManager<PlayerDataManager>.Instance.Level < 5)
                        {
                            furnClass = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureClassRig();
                        }
                        else
                        {
                            furnClass = BundledManager<DesignHomeManager>.Instance.GetRandomFurnitureClass();
                        }

                        BundledManager<DesignHomeManager>.Instance.AddFurniture(furnType, furnClass, 1);

                        BaseCanvas<TopBarHUD>.Instance.AnimateFurniture(furnType, furnClass, BaseCanvas<SlotsHUD>.Instance.GetSpinPosition());
                        m_bonusItemType = "Furniture";
                    }
                    else
                    {
                        // Entry 0 to 4 and collectible type 0 to 9, since integer Random.Range
                        // excludes its maximum; the choice is cast straight to CollectiblesType.
                        int entryRoll = UnityEngine.Random.Range(0, 5);
                        int collectibleChoice = UnityEngine.Random.Range(0, 10);
                        CollectiblesType collectiblesType = (CollectiblesType)collectibleChoice;

                        MonoManager<CollectiblesManager>.Instance.AddCollectible(collectiblesType, entryRoll, 1);
                        BaseCanvas<TopBarHUD>.Instance.AnimateCollection(collectiblesType, entryRoll, BaseCanvas<SlotsHUD>.Instance.GetSpinPosition());
                        m_bonusItemType = "Collection";
                    }

                    // The drop flag and item type are reported with the round in
                    // ShowResultSequence.
                    m_bonusItemGet = true;
                }
                else
                {
                    // A missed roll reports no item for this round.
                    m_bonusItemType = "none";
                }
            }
            
            // The bet is taken after the drop roll, once per paid spin.
            MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(BaseCanvas<SlotsHUD>.Instance.TotalBet, "Slots");
            // Emptying the sticky pool only on paid spins keeps its contents through a run of free
            // spins.
            m_stickyPool.EmptyPool();
        }

        // Activating every spin and emptying the cumulative pool resets both effects for the new
        // result.
        m_stickyPool.ActivatePool();
        m_cumulativePool.EmptyPool();

        // Every spin, paid or free, counts toward the spin challenge.
        NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.Slots, (int)DailyChallenge_Slots.Spin, 1, true);

        StopWheelAnimations();
        m_lineController.ResetAll();
        m_blackout.Close();

        StopCellAnimations();

        // Ends CycleAnimations, which never stops on its own, and any result coroutine; when
        // ShowResultSequence itself made this call, it ends at its next yield.
        StopAllCoroutines();

        // The winning lists are cleared here because CheckIfWon only appends to them.
        m_winningLines.Clear();
        m_winningCells.Clear();
        m_winningAmount.Clear();
        HideLines();
        HideBoxes();

        // Clears the flags and counters CheckIfWon sets, so only the coming spin's symbols count.
        m_animating = false;
        m_bIsWheelSpinning = true;
        isWin = false;

        m_bIsBonus = false;
        m_bIsScatter = false;
        m_bIsJackpotMega = false;
        m_bIsJackpotMajor = false;
        m_bIsJackpotMinor = false;

        m_bonusCounter = 0;
        m_scatterCounter = 0;
        m_cumulativeCounter = 0;

        BaseCanvas<SlotsHUD>.Instance.ShowBonus(false);

        // The message shows the payline count, m_totalLines + 1.
        BaseCanvas<SlotsHUD>.Instance.UpdateMessage("Playing " + (m_totalLines + 1).ToString() + " lines. Good luck!");
        MonoManager<AudioManager>.Instance.PlaySound("spinning", true);

        // Started by name; its first part runs at once, up to the first wait for reel 1.
        StartCoroutine("SpinWheelSequence");
    }

    /// <summary>
    /// Chooses the symbols, spins the reels and reveals them one by one, then runs theme actions,
    /// scores the result and hands over to ShowResultSequence.
    /// </summary>
    IEnumerator SpinWheelSequence()
    {
        resultCells = new int[5];
        // The previous auto state is kept so the music is only swapped when auto play starts or
        // ends.
        bool wasAutoSpin = m_isAutoSpin;
        m_isAutoSpin = false;

        // Auto play covers both HUD auto spins and queued free spins; ResumeMusic picks the auto
        // track when either remains.
        if (BaseCanvas<SlotsHUD>.Instance.AutoSpinCount + m_freeSpinCounter > 0)
        {
            m_isAutoSpin = true;
            if (!wasAutoSpin)
            {
                ResumeMusic();
            }
        }
        else
        {
            // When auto play has just ended, the normal track is restored.
            if(wasAutoSpin && !m_isAutoSpin)
            {
                ResumeMusic();
            }
        }



        // The player's slots spin count is only raised on spins made while the free-spin counter
        // is nonzero.
        if(m_freeSpinCounter != 0)
        {
            MonoManager<PlayerDataManager>.Instance.SlotsSpinCount = MonoManager<PlayerDataManager>.Instance.SlotsSpinCount + 1;
        }


        // Read before ShowResultSequence decrements the counter, so the last queued free spin is
        // still treated as free.
        bool isFreeSpin = m_freeSpinCounter > 0;
        m_doneSpinning = false;
        // Every reel uses cell 3 as its anchor, so the visible rows are cells 2 to 4.
        int targetCell = 3;

        resultCells[0] = targetCell;
        resultCells[1] = targetCell;
        resultCells[2] = targetCell;
        resultCells[3] = targetCell;
        resultCells[4] = targetCell;

        // During the tutorial each reel shows fixed symbols and no rig roll or countdown happens.
        if (BaseCanvas<TutorialOverlay>.Exist() && BaseCanvas<TutorialOverlay>.Instance.m_isOnTutorial)
        {
            m_spinWheel1.TutorialSymbols(1);
            m_spinWheel2.TutorialSymbols(2);
            m_spinWheel3.TutorialSymbols(3);
            m_spinWheel4.TutorialSymbols(4);
            m_spinWheel5.TutorialSymbols(5);
        }
        else
        {
            // When the countdown reaches zero, rigging is re-armed and the countdown reloads from
            // m_rigMaxCount.
            if (m_rigCount == 0)
            {
                m_riggedSet = false;
                m_rigCount = m_rigMaxCount;
            }

            #region Turn On Rig
            //Turning off the Rig Feature
            m_rigCount = 100000;
            #endregion

            // With the count set to 100000 just above on every spin, a rig fires with probability
            // 1 in 100000, and the decrement at the end leaves 99999, so the re-arm above never
            // runs.
            if (!m_riggedSet || m_isBigWinDebug || m_isBonusDebug || m_isScatterDebug)
            {
                // Rigs are only rolled on paid spins and for players at or below m_rigMaxLevel;
                // every other spin gets random symbols.
                if (m_freeSpinCounter <= 0 && MonoManager<PlayerDataManager>.Instance.Level <= m_rigMaxLevel)
                {
                    // An int Random.Range excludes its maximum, so chance is 0 for exactly one of
                    // m_rigCount values.
                    int chance = Random.Range(0, m_rigCount);
                    if (chance == 0 || m_isBigWinDebug)
                    {
                        SlotsRigType rigType = SlotsRigType.BigWin;
                        m_riggedSet = true;

                        // Weighted pick: the weights are summed in order until the sum reaches the
                        // roll. With weights 0.5, 0.3, 0.2 and a roll of 0.65, the sum reaches 0.8
                        // at index 1, so type 1 is chosen; if the sum never reaches the roll, the
                        // type stays BigWin.
                        float probability = Random.Range(0f, 1f);
                        float sum = 0f;

                        for (int i = 0; i < SlotsConstants.RIG_PROBABILITY.Length; i++)
                        {
                            sum += SlotsConstants.RIG_PROBABILITY[i];

                            if (sum >= probability)
                            {
                                rigType = (SlotsRigType)i;

                                break;
                            }
                        }

                        // The debug flag overrides the weighted pick.
                        if (m_isBigWinDebug) rigType = SlotsRigType.BigWin;

                        // For bonus and scatter rigs this holds how many trigger symbols are still
                        // needed; each reel that reports one after rigging lowers it, so later
                        // reels get the reduced target.
                        int targetScatterCount = 3;

                        switch (rigType)
                        {
                            case SlotsRigType.BigWin:
                                {
                                    // Win rigs get the payline count, m_totalLines + 1, and a
                                    // symbol choice from 0 to 2, the same for all five reels.
                                    int symbolChoiceIndex = Random.Range(0, 3);
                                    if (m_isBigWinDebug)
                                    {
                                        symbolChoiceIndex = m_debugRigCombination;
                                    }
                                    m_isBigWinDebug = false;
                                    m_spinWheel1.RiggedSymbols(m_totalLines + 1, SlotsRigType.BigWin, symbolChoiceIndex);
                                    m_spinWheel2.RiggedSymbols(m_totalLines + 1, SlotsRigType.BigWin, symbolChoiceIndex);
                                    m_spinWheel3.RiggedSymbols(m_totalLines + 1, SlotsRigType.BigWin, symbolChoiceIndex);
                                    m_spinWheel4.RiggedSymbols(m_totalLines + 1, SlotsRigType.BigWin, symbolChoiceIndex);
                                    m_spinWheel5.RiggedSymbols(m_totalLines + 1, SlotsRigType.BigWin, symbolChoiceIndex);
                                    break;
                                }
                            case SlotsRigType.SmallWin:
                                {
                                    // SmallWin draws its own symbol choice from 0 to 2 and has no
                                    // debug override.
                                    int symbolChoiceIndex = Random.Range(0, 3);
                                    m_spinWheel1.RiggedSymbols(m_totalLines + 1, SlotsRigType.SmallWin, symbolChoiceIndex);
                                    m_spinWheel2.RiggedSymbols(m_totalLines + 1, SlotsRigType.SmallWin, symbolChoiceIndex);
                                    m_spinWheel3.RiggedSymbols(m_totalLines + 1, SlotsRigType.SmallWin, symbolChoiceIndex);
                                    m_spinWheel4.RiggedSymbols(m_totalLines + 1, SlotsRigType.SmallWin, symbolChoiceIndex);
                                    m_spinWheel5.RiggedSymbols(m_totalLines + 1, SlotsRigType.SmallWin, symbolChoiceIndex);
                                    break;
                                }
                            case SlotsRigType.BonusThree:
                                {
                                    // Example: with a target of 3, if reels 1 and 2 each report a
                                    // bonus after rigging, reel 3 is rigged with a target of 1.
                                    targetScatterCount = 3;
                                    m_spinWheel1.RiggedSymbols(m_totalLines, SlotsRigType.BonusThree, targetScatterCount);
                                    if (m_spinWheel1.HasBonus) targetScatterCount--;

                                    m_spinWheel2.RiggedSymbols(m_totalLines, SlotsRigType.BonusThree, targetScatterCount);
                                    if (m_spinWheel2.HasBonus) targetScatterCount--;


                                    m_spinWheel3.RiggedSymbols(m_totalLines, SlotsRigType.BonusThree, targetScatterCount);
                                    if (m_spinWheel3.HasBonus) targetScatterCount--;

                                    m_spinWheel4.RiggedSymbols(m_totalLines, SlotsRigType.BonusThree, targetScatterCount);
                                    if (m_spinWheel4.HasBonus) targetScatterCount--;

                                    m_spinWheel5.RiggedSymbols(m_totalLines, SlotsRigType.BonusThree, targetScatterCount);
                                    if (m_spinWheel5.HasBonus) targetScatterCount--;

                                    break;
                                }

                            case SlotsRigType.ScatterThree:
                                {
                                    targetScatterCount = 3;
                                    m_spinWheel1.RiggedSymbols(m_totalLines, SlotsRigType.ScatterThree, targetScatterCount);
                                    if (m_spinWheel1.HasScatter) targetScatterCount--;

                                    m_spinWheel2.RiggedSymbols(m_totalLines, SlotsRigType.ScatterThree, targetScatterCount);
                                    if (m_spinWheel2.HasScatter) targetScatterCount--;

                                    m_spinWheel3.RiggedSymbols(m_totalLines, SlotsRigType.ScatterThree, targetScatterCount);
                                    if (m_spinWheel3.HasScatter) targetScatterCount--;

                                    m_spinWheel4.RiggedSymbols(m_totalLines, SlotsRigType.ScatterThree, targetScatterCount);
                                    if (m_spinWheel4.HasScatter) targetScatterCount--;

                                    m_spinWheel5.RiggedSymbols(m_totalLines, SlotsRigType.ScatterThree, targetScatterCount);
                                    if (m_spinWheel5.HasScatter) targetScatterCount--;

                                    break;
                                }

                            case SlotsRigType.ScatterFour:
                                {
                                    targetScatterCount = 4;
                                    m_spinWheel1.RiggedSymbols(m_totalLines, SlotsRigType.ScatterFour, targetScatterCount);
                                    if (m_spinWheel1.HasScatter) targetScatterCount--;

                                    m_spinWheel2.RiggedSymbols(m_totalLines, SlotsRigType.ScatterFour, targetScatterCount);
                                    if (m_spinWheel2.HasScatter) targetScatterCount--;

                                    m_spinWheel3.RiggedSymbols(m_totalLines, SlotsRigType.ScatterFour, targetScatterCount);
                                    if (m_spinWheel3.HasScatter) targetScatterCount--;

                                    m_spinWheel4.RiggedSymbols(m_totalLines, SlotsRigType.ScatterFour, targetScatterCount);
                                    if (m_spinWheel4.HasScatter) targetScatterCount--;

                                    m_spinWheel5.RiggedSymbols(m_totalLines, SlotsRigType.ScatterFour, targetScatterCount);
                                    if (m_spinWheel5.HasScatter) targetScatterCount--;

                                    break;
                                }
                        }
                    }
                    else
                    {
                        // Eligible spins that lose the rig roll get random symbols.
                        m_spinWheel1.RandomizeSymbols(isFreeSpin);
                        m_spinWheel2.RandomizeSymbols(isFreeSpin);
                        m_spinWheel3.RandomizeSymbols(isFreeSpin);
                        m_spinWheel4.RandomizeSymbols(isFreeSpin);
                        m_spinWheel5.RandomizeSymbols(isFreeSpin);
                    }
                }
                else
                {
                    m_spinWheel1.RandomizeSymbols(isFreeSpin);
                    m_spinWheel2.RandomizeSymbols(isFreeSpin);
                    m_spinWheel3.RandomizeSymbols(isFreeSpin);
                    m_spinWheel4.RandomizeSymbols(isFreeSpin);
                    m_spinWheel5.RandomizeSymbols(isFreeSpin);
                }
            }
            else
            {
                m_spinWheel1.RandomizeSymbols(isFreeSpin);
                m_spinWheel2.RandomizeSymbols(isFreeSpin);
                m_spinWheel3.RandomizeSymbols(isFreeSpin);
                m_spinWheel4.RandomizeSymbols(isFreeSpin);
                m_spinWheel5.RandomizeSymbols(isFreeSpin);
            }

            // The rig countdown only advances on paid spins.
            if(m_freeSpinCounter <= 0)
            {
                m_rigCount--;
            }
        }

        // Jackpot debug flags apply to at most one spin.
        isMajorDebug = false;
        isMinorDebug = false;
        isMegaDebug = false;
        // respin counts reels that raise the anticipation level and is passed to each following
        // reel's Spin call.
        int respin = 0;

        int bonusCount = 0;
        int scatterCount = 0;

        // HasBonus and HasScatter are read right after Spin is called and reflect the symbols
        // already chosen above, before any reel visibly stops.
        m_spinWheel1.Spin(m_isAutoSpin, false, 0);
        // Reel 1 raises the level if it holds a bonus or scatter; for example, a bonus here makes
        // reel 2 spin with (auto, true, 1).
        if (m_spinWheel1.HasBonus || m_spinWheel1.HasScatter)
        {
            respin++;
            if (m_spinWheel1.HasBonus)
            {
                bonusCount++;
            }
            if (m_spinWheel1.HasScatter)
            {
                scatterCount++;
            }
        }
        // Reels 2 and 3 also raise the level once two of either symbol have been seen.
        m_spinWheel2.Spin(m_isAutoSpin, respin > 0, respin);
        if (m_spinWheel2.HasBonus || m_spinWheel2.HasScatter || bonusCount >= 2 || scatterCount >= 2)
        {
            respin++;
            if (m_spinWheel2.HasBonus)
            {
                bonusCount++;
            }
            if (m_spinWheel2.HasScatter)
            {
                scatterCount++;
            }
        }
        m_spinWheel3.Spin(m_isAutoSpin, respin > 0, respin);
        if (m_spinWheel3.HasBonus || m_spinWheel3.HasScatter || bonusCount >= 2 || scatterCount >= 2)
        {
            respin++;
            if (m_spinWheel3.HasBonus)
            {
                bonusCount++;
            }
            if (m_spinWheel3.HasScatter)
            {
                scatterCount++;
            }
        }
        // Reel 4 adds its symbols to the counts but raises the level only through the check below.
        m_spinWheel4.Spin(m_isAutoSpin, respin > 0 , respin);
        if (m_spinWheel4.HasBonus)
        {
            bonusCount++;
        }
        if (m_spinWheel4.HasScatter)
        {
            scatterCount++;
        }
        // Two of either symbol by reel 4 adds 3 to the level that reel 5 receives.
        if (bonusCount >= 2 || scatterCount >= 2)
        {
            respin = respin + 3;
        }
        m_spinWheel5.Spin(m_isAutoSpin, respin > 0 , respin);



        // Counts restart so the reveal below tallies symbols as each reel actually stops.
        bonusCount = 0;
        scatterCount = 0;

        #region WheelSpinSequence
        // Reels are awaited in order 1 to 5; a later reel that finishes early is only handled
        // after the earlier ones.
        while (!m_spinWheel1.DoneSpinning)
        {
            yield return null;
        }

        // Reels 1 to 3 always flash any bonus or scatter they land.
        if (m_spinWheel1.HasBonus)
        {
            m_wheelAnimations[0].PlayBonus();
            bonusCount++;
        }
        if (m_spinWheel1.HasScatter)
        {
            m_wheelAnimations[0].PlayScatter();
            scatterCount++;
        }

        while (!m_spinWheel2.DoneSpinning)
        {
            yield return null;
        }

        if (m_spinWheel2.HasBonus)
        {
            m_wheelAnimations[1].PlayBonus();
            bonusCount++;
        }
        if (m_spinWheel2.HasScatter)
        {
            m_wheelAnimations[1].PlayScatter();
            scatterCount++;
        }

        // Two of either symbol after reel 2 starts the anticipation effect and looping sound on
        // reel 3.
        if(bonusCount >= 2 || scatterCount >= 2)
        {
            MonoManager<AudioManager>.Instance.PlaySound("puro34", true);
            m_wheelAnimations[2].PlayPuro();
        }

        
        while (!m_spinWheel3.DoneSpinning)
        {
            yield return null;
        }
        // The reel 3 anticipation effect and sound end as soon as reel 3 stops.
        m_wheelAnimations[2].StopPuro();
        MonoManager<AudioManager>.Instance.StopSoundEffects();
        
        if (m_spinWheel3.HasBonus)
        {
            m_wheelAnimations[2].PlayBonus();
            bonusCount++;
        }
        if (m_spinWheel3.HasScatter)
        {
            m_wheelAnimations[2].PlayScatter();
            scatterCount++;
        }

        // The same anticipation step repeats for reel 4 after reel 3 is revealed.
        if (bonusCount >= 2 || scatterCount >= 2)
        {
            MonoManager<AudioManager>.Instance.PlaySound("puro34", true);
            m_wheelAnimations[3].PlayPuro();
        }

        while (!m_spinWheel4.DoneSpinning)
        {
            yield return null;
        }
        m_wheelAnimations[3].StopPuro();
        MonoManager<AudioManager>.Instance.StopSoundEffects();

        // A reel 4 symbol only counts and flashes when an earlier reel already has one.
        if (m_spinWheel4.HasBonus && bonusCount >= 1)
        {
            m_wheelAnimations[3].PlayBonus();
            bonusCount++;
        }

        if (m_spinWheel4.HasScatter && scatterCount >= 1)
        {
            m_wheelAnimations[3].PlayScatter();
            scatterCount++;
        }

        // With one or no symbols so far, every flash of that kind is cleared, so a lone symbol
        // does not stay lit.
        if (bonusCount <= 1)
        {
            for (int i = 0; i < m_wheelAnimations.Length; i++)
            {
                m_wheelAnimations[i].StopBonus();
            }
        }

        if (scatterCount <= 1)
        {
            for (int i = 0; i < m_wheelAnimations.Length; i++)
            {
                m_wheelAnimations[i].StopScatter();
            }
        }
        Debug.LogError("m_isPuro: " + m_isPuro);
        // Two of either symbol after reel 4 starts the anticipation effect on reel 5, with a sound
        // that does not loop.
        if (bonusCount >= 2 || scatterCount >= 2)
        {
            MonoManager<AudioManager>.Instance.PlaySound("puro5", false);
            m_wheelAnimations[4].PlayPuro();
        }

        while (!m_spinWheel5.DoneSpinning)
        {
            yield return null;
        }

        MonoManager<AudioManager>.Instance.PlaySound("finishedspin", false);

        yield return new WaitForSeconds(0.05f);
        m_wheelAnimations[4].StopPuro();
        // A reel 5 symbol only counts when two are already showing, so it can complete a trigger
        // of three.
        if (m_spinWheel5.HasBonus && bonusCount >= 2)
        {
            bonusCount++;
            m_wheelAnimations[4].PlayBonus();
        }
        if (m_spinWheel5.HasScatter && scatterCount >= 2)
        {
            scatterCount++;
            m_wheelAnimations[4].PlayScatter();
        }
        // With two or fewer of a kind, the flashes of that kind are cleared, leaving only full
        // triggers lit.
        if (bonusCount <= 2)
        {
            for (int i = 0; i < m_wheelAnimations.Length; i++)
            {
                m_wheelAnimations[i].StopBonus();
            }
        }

        if (scatterCount <= 2)
        {
            for (int i = 0; i < m_wheelAnimations.Length; i++)
            {
                m_wheelAnimations[i].StopScatter();
            }
        }
        #endregion

        #region Theme Specific Actions
        // Per-family actions run after every reel has stopped and before scoring.
        switch (m_themeType)
        {
            case ThemeType.StickyWild:
                {
                    // Sticky wilds stop following the reels once they have settled.
                    m_stickyPool.DeactivatePool();
                    break;
                }
            case ThemeType.WildConverter:
                // A wild on reel 3 triggers the converter: a five-second effect, then 3 or 4 extra
                // wilds.
                if (m_spinWheel3.HasWild)
                {
                    m_wildConverterEffects.Open();
                    MonoManager<AudioManager>.Instance.PlaySound("slotsWildConverter", false);
                    yield return new WaitForSeconds(5f);
                    m_wildConverterEffects.Close();

                    // An int Random.Range excludes its maximum, so 3 or 4 cells are converted.
                    int wildCount = Random.Range(3, 5);
                    List<int> selected = new List<int>();

                    m_wildConverterPool.EmptyPool();
                    for (int i = 0; i < wildCount; i++)
                    {
                        // Positions 0 to 13 are drawn without repeats, which covers every visible
                        // cell except the bottom row of reel 5; the loop ends because at most four
                        // of the fourteen are ever taken.
                        int choice = Random.Range(0, 14);
                        while (selected.Contains(choice))
                        {
                            choice = Random.Range(0, 14);
                        }
                        selected.Add(choice);

                        // position / 3 gives the reel and the remainder gives the row: position 11
                        // is reel 4 (index 3), row 2, which is cell 2 + 2 = 4.
                        int wheelIndex = choice / 3;
                        int cellIndex = choice - (wheelIndex * 3);

                        switch (wheelIndex)
                        {
                            case 0:
                                // The converted cell and the marker placed on it use the same cell
                                // index, so the marker lands over the new wild.
                                m_spinWheel1.ConvertToWild(2 + cellIndex, true);
                                m_wildConverterPool.PlaceObject(m_spinWheel1.ReelWheel.m_cells[2 + cellIndex].gameObject.transform.position);
                                break;

                            case 1:
                                m_spinWheel2.ConvertToWild(2 + cellIndex, true);
                                m_wildConverterPool.PlaceObject(m_spinWheel2.ReelWheel.m_cells[2 + cellIndex].gameObject.transform.position);
                                break;

                            case 2:
                                m_spinWheel3.ConvertToWild(2 + cellIndex, true);
                                m_wildConverterPool.PlaceObject(m_spinWheel3.ReelWheel.m_cells[2 + cellIndex].gameObject.transform.position);
                                break;

                            case 3:
                                m_spinWheel4.ConvertToWild(2 + cellIndex, true);
                                m_wildConverterPool.PlaceObject(m_spinWheel4.ReelWheel.m_cells[2 + cellIndex].gameObject.transform.position);
                                break;

                            case 4:
                                m_spinWheel5.ConvertToWild(2 + cellIndex, true);
                                m_wildConverterPool.PlaceObject(m_spinWheel5.ReelWheel.m_cells[2 + cellIndex].gameObject.transform.position);
                                break;
                        }
                    }

                    // Markers stay two seconds before the pool is emptied.
                    yield return new WaitForSeconds(2f);
                    m_wildConverterPool.EmptyPool();
                }
                break;
            case ThemeType.Cumulative:
                // Every Cumulative spin adds twice the bet value to the overlay's reward.
                BaseBundledOverlay<CumulativeOverlay>.Instance.AddReward((long)BaseCanvas<SlotsHUD>.Instance.BetValue * 2);
                break;
        }
        #endregion

        // The message is cleared before scoring fills in any results.
        BaseCanvas<SlotsHUD>.Instance.UpdateMessage(string.Empty);

        // Scoring runs after the theme actions, so wilds made by the converter count toward lines.
        CheckIfWon(resultCells);

        // The free-spin animation follows the counter: shown while free spins remain, hidden when
        // none do.
        if (m_freeSpinCounter == 0 && m_freeSpinAnimation.activeSelf)
        {
            m_freeSpinAnimation.SetActive(false);
        }
        else if (m_freeSpinCounter > 0 && !m_freeSpinAnimation.activeSelf)
        {
            m_freeSpinAnimation.SetActive(true);
        }

        // Started by name after scoring, since it reads the flags and lists CheckIfWon fills.
        StartCoroutine("ShowResultSequence");
    }

    /// <summary>
    /// Scores every payline of the current symbols, counts bonus and scatter reels, and appends
    /// each paying line to the winning lists, adding its amount in bet units to m_totalWin.
    /// </summary>
    void CheckIfWon(int[] p_result)
    {
        // Win sounds are rebuilt for each scoring pass.
        m_rewardSounds.Clear();

        // The three visible cells of a reel are resultCell - 1, resultCell and resultCell + 1;
        // with the anchor 3 that is cells 2, 3 and 4.
        int wheel1Index = p_result[0] - 1;
        int wheel2Index = p_result[1] - 1;
        int wheel3Index = p_result[2] - 1;
        int wheel4Index = p_result[3] - 1;
        int wheel5Index = p_result[4] - 1;

        string w1 = m_spinWheel1.ReelWheel.m_cells[wheel1Index].Symbol.ToString();

        Debug.LogError(w1);

        string w2 = m_spinWheel2.ReelWheel.m_cells[wheel2Index].Symbol.ToString();
        string w3 = m_spinWheel3.ReelWheel.m_cells[wheel3Index].Symbol.ToString();
        string w4 = m_spinWheel4.ReelWheel.m_cells[wheel4Index].Symbol.ToString();
        string w5 = m_spinWheel5.ReelWheel.m_cells[wheel5Index].Symbol.ToString();

        // Despite the names, the variables ending in _up hold the anchor cell itself.
        string w1_up = m_spinWheel1.ReelWheel.m_cells[p_result[0]].Symbol.ToString();
        string w2_up = m_spinWheel2.ReelWheel.m_cells[p_result[1]].Symbol.ToString();
        string w3_up = m_spinWheel3.ReelWheel.m_cells[p_result[2]].Symbol.ToString();
        string w4_up = m_spinWheel4.ReelWheel.m_cells[p_result[3]].Symbol.ToString();
        string w5_up = m_spinWheel5.ReelWheel.m_cells[p_result[4]].Symbol.ToString();

        int w1_down_index = p_result[0] + 1;
        int w2_down_index = p_result[1] + 1;
        int w3_down_index = p_result[2] + 1;
        int w4_down_index = p_result[3] + 1;
        int w5_down_index = p_result[4] + 1;

        string w1_down = m_spinWheel1.ReelWheel.m_cells[w1_down_index].Symbol.ToString();
        string w2_down = m_spinWheel2.ReelWheel.m_cells[w2_down_index].Symbol.ToString();
        string w3_down = m_spinWheel3.ReelWheel.m_cells[w3_down_index].Symbol.ToString();
        string w4_down = m_spinWheel4.ReelWheel.m_cells[w4_down_index].Symbol.ToString();
        string w5_down = m_spinWheel5.ReelWheel.m_cells[w5_down_index].Symbol.ToString();

        // Each array is ordered by payline row: entry r is cell resultCell - 1 + r, so a
        // LinePatterns value of 0 to 2 picks the row directly.
        string[] w1Results = { w1, w1_up, w1_down };
        string[] w2Results = { w2, w2_up, w2_down };
        string[] w3Results = { w3, w3_up, w3_down };
        string[] w4Results = { w4, w4_up, w4_down };
        string[] w5Results = { w5, w5_up, w5_down };

        // Cell multipliers in the same row order, used to scale line prizes.
        int[] multiplier1 = { m_spinWheel1.ReelWheel.m_cells[wheel1Index].Multiplier, m_spinWheel1.ReelWheel.m_cells[p_result[0]].Multiplier, m_spinWheel1.ReelWheel.m_cells[w1_down_index].Multiplier };
        int[] multiplier2 = { m_spinWheel2.ReelWheel.m_cells[wheel1Index].Multiplier, m_spinWheel2.ReelWheel.m_cells[p_result[0]].Multiplier, m_spinWheel2.ReelWheel.m_cells[w1_down_index].Multiplier };
        int[] multiplier3 = { m_spinWheel3.ReelWheel.m_cells[wheel1Index].Multiplier, m_spinWheel3.ReelWheel.m_cells[p_result[0]].Multiplier, m_spinWheel3.ReelWheel.m_cells[w1_down_index].Multiplier };
        int[] multiplier4 = { m_spinWheel4.ReelWheel.m_cells[wheel1Index].Multiplier, m_spinWheel4.ReelWheel.m_cells[p_result[0]].Multiplier, m_spinWheel4.ReelWheel.m_cells[w1_down_index].Multiplier };
        int[] multiplier5 = { m_spinWheel5.ReelWheel.m_cells[wheel1Index].Multiplier, m_spinWheel5.ReelWheel.m_cells[p_result[0]].Multiplier, m_spinWheel5.ReelWheel.m_cells[w1_down_index].Multiplier };

        // Each reel adds at most one to the bonus and scatter counts, however many such symbols it
        // shows.
        if (m_spinWheel1.HasBonus) m_bonusCounter++;
        if (m_spinWheel2.HasBonus) m_bonusCounter++;
        if (m_spinWheel3.HasBonus) m_bonusCounter++;
        if (m_spinWheel4.HasBonus) m_bonusCounter++;
        if (m_spinWheel5.HasBonus) m_bonusCounter++;

        if (m_spinWheel1.HasScatter) m_scatterCounter++;
        if (m_spinWheel2.HasScatter) m_scatterCounter++;
        if (m_spinWheel3.HasScatter) m_scatterCounter++;
        if (m_spinWheel4.HasScatter) m_scatterCounter++;
        if (m_spinWheel5.HasScatter) m_scatterCounter++;

        // Three or more bonus reels trigger the bonus and make the winning cells animate first.
        if (m_bonusCounter >= 3)
        {
            m_bIsBonus = true;
            m_animating = true;
        }

        // Three or more scatter reels trigger free spins; below that, a pending override of 3 or
        // more from ActivateScatter is applied once and then cleared.
        if (m_scatterCounter >= 3)
        {
            m_bIsScatter = true;
            m_animating = true;
        }
        else
        {
            if(m_scatterOverride >= 3)
            {
                m_scatterCounter = m_scatterOverride;
                m_bIsScatter = true;
                m_animating = true;
                m_scatterOverride = 0;
            }
        }

        // The flag restarts for every scoring pass.
        m_isPuro = false;

        Debug.LogError("m_totalWin Before Check: " + m_totalWin);
        // Jackpot and line prizes are summed from zero in bet units.
        m_totalWin = 0;

        // Every payline from 0 to m_totalLines is scored on its own, and more than one line can
        // pay.
        for (int i = 0; i <= m_totalLines; i++)
        {
            // The set holds the distinct symbol names along the line: one name means all five
            // match, and two names including Wild means a wild-substituted match.
            HashSet<string> matchingSet = new HashSet<string>();

            matchingSet.Add(w1Results[SlotsConstants.LinePatterns[i, 0]]);
            matchingSet.Add(w2Results[SlotsConstants.LinePatterns[i, 1]]);
            matchingSet.Add(w3Results[SlotsConstants.LinePatterns[i, 2]]);
            matchingSet.Add(w4Results[SlotsConstants.LinePatterns[i, 3]]);
            matchingSet.Add(w5Results[SlotsConstants.LinePatterns[i, 4]]);

            // Multipliers of the five cells this line passes through, in reel order.
            int[] currentMultiplier = { multiplier1[SlotsConstants.LinePatterns[i, 0]], multiplier2[SlotsConstants.LinePatterns[i, 1]], multiplier3[SlotsConstants.LinePatterns[i, 2]], multiplier4[SlotsConstants.LinePatterns[i, 3]], multiplier5[SlotsConstants.LinePatterns[i, 4]] };

            // Builds running products: afterwards entry n holds the product of entries 0 to n.
            // Going from k = 4 downward makes each step multiply by entries not yet changed.
            // Example: {1, 2, 1, 3, 1} becomes {1, 2, 2, 6, 6}, so a 3-reel win uses 2 and a
            // 5-reel win uses 6.
            for (int k = 4; k >= 0; k--)
            {
                for (int j = 0; j < k; j++)
                {
                    currentMultiplier[k] *= currentMultiplier[j];
                }
            }

            // Five of one symbol, where Bonus and Scatter never count as a line win. Five Wilds
            // also land here and pay the Wild entry of the payout table.
            if (matchingSet.Count == 1 &&
                    !matchingSet.Contains("Bonus") &&
                    !matchingSet.Contains("Scatter"))
            {
                //5 in a Row same symbol
                m_isPuro = true;
                Debug.LogError("m_isPuro: " + m_isPuro);

                // Unlike the other branches, this branch adds the line and its reel count before
                // any prize check.
                m_rewardSounds.Add(SlotReward.FiveLines);

                m_winningLines.Add(i);
                m_winningCells.Add(5);

                // Jackpot symbols are checked from Mega down to Minor; any other symbol pays from
                // the payout table.
                if (matchingSet.Contains("Mega"))
                {
                    m_bIsJackpotMega = true;
                    // The jackpot is divided by the bet value because ShowResultSequence later
                    // multiplies the total by it. Integer division drops the remainder: a prize of
                    // 1,000,050 with a bet value of 100 becomes 10,000 units and is credited as
                    // 1,000,000.
                    m_totalWin += MonoManager<ProgressiveJackpotManager>.Instance.GetJackpotSlotsDataPrize(Profile.GetTheme(), (BettingTier)Profile.GetBetCategory(), PrizeType.Mega).CurrentPrize / (long)BaseCanvas<SlotsHUD>.Instance.BetValue;

                    long prize = MonoManager<ProgressiveJackpotManager>.Instance.GetJackpotSlotsDataPrize(Profile.GetTheme(), (BettingTier)Profile.GetBetCategory(), PrizeType.Mega).CurrentPrize / (long)BaseCanvas<SlotsHUD>.Instance.BetValue;

                    // The prize value is read before WinSlotsJackpot is called for the tier.
                    MonoManager<ProgressiveJackpotManager>.Instance.WinSlotsJackpot(Profile.GetTheme(),
                                                                                     PrizeType.Mega);

                    m_winningAmount.Add(prize);
                    Debug.LogError(prize);
                }
                else if (matchingSet.Contains("Major"))
                {
                    m_bIsJackpotMajor = true;
                    m_totalWin += MonoManager<ProgressiveJackpotManager>.Instance.GetJackpotSlotsDataPrize(Profile.GetTheme(), (BettingTier)Profile.GetBetCategory(), PrizeType.Major).CurrentPrize / (long)BaseCanvas<SlotsHUD>.Instance.BetValue;

                    long prize = MonoManager<ProgressiveJackpotManager>.Instance.GetJackpotSlotsDataPrize(Profile.GetTheme(), (BettingTier)Profile.GetBetCategory(), PrizeType.Major).CurrentPrize / (long)BaseCanvas<SlotsHUD>.Instance.BetValue;
                    MonoManager<ProgressiveJackpotManager>.Instance.WinSlotsJackpot(Profile.GetTheme(), PrizeType.Major);

                    m_winningAmount.Add(prize);
                    Debug.LogError(prize);
                }
                else if (matchingSet.Contains("Minor"))
                {
                    m_bIsJackpotMinor = true;
                    m_totalWin += MonoManager<ProgressiveJackpotManager>.Instance.GetJackpotSlotsDataPrize(Profile.GetTheme(), (BettingTier)Profile.GetBetCategory(), PrizeType.Minor).CurrentPrize / (long)BaseCanvas<SlotsHUD>.Instance.BetValue;

                    long prize = MonoManager<ProgressiveJackpotManager>.Instance.GetJackpotSlotsDataPrize(Profile.GetTheme(), (BettingTier)Profile.GetBetCategory(), PrizeType.Minor).CurrentPrize / (long)BaseCanvas<SlotsHUD>.Instance.BetValue;
                    MonoManager<ProgressiveJackpotManager>.Instance.WinSlotsJackpot(Profile.GetTheme(), PrizeType.Minor);

                    m_winningAmount.Add(prize);
                    Debug.LogError(prize);
                }
                else
                {
                    // Priced from the reel 1 symbol on this line's row (cell row + 2) times the
                    // product of all five multipliers.
                    long prize = m_dataHolder.m_payoutTable.GetPayout(m_spinWheel1.ReelWheel.m_cells[(SlotsConstants.LinePatterns[i, 0] + 2)].Symbol).Payout5 * currentMultiplier[4];
                    
                    // Symbols whose five-reel payout is zero add nothing.
                    if (prize > 0)
                    {
                        m_winningAmount.Add(prize);
                        m_totalWin += prize;
                        Debug.LogError(prize);
                    }
                }
            }
            else if (matchingSet.Count == 2 &&
                     matchingSet.Contains("Wild") &&
                   !matchingSet.Contains("Bonus") && !matchingSet.Contains("Scatter"))
            {
                //5 in a row different symbol
                m_isPuro = true;
                Debug.LogError("m_isPuro: " + m_isPuro);
                // Wild-substituted wins animate the winning cells before the lines are swept.
                m_animating = true;

                m_rewardSounds.Add(SlotReward.FiveLines);

                // The non-Wild name in the set decides the prize; the loop stops at the first one
                // found.
                foreach (string rowString in matchingSet)
                {
                    if (rowString != "Wild")
                    {
                        // A jackpot symbol mixed with Wild also ends up here and is priced from
                        // the payout table, not the jackpot.
                        SlotSymbol currentSymbol = (SlotSymbol)System.Enum.Parse(typeof(SlotSymbol), rowString);
                        long prize = m_dataHolder.m_payoutTable.GetPayout(currentSymbol).Payout5 * currentMultiplier[4];
                       
                        if(prize > 0)
                        {
                            m_winningLines.Add(i);
                            m_winningCells.Add(5);
                            m_winningAmount.Add(prize);
                            m_totalWin += prize;
                            Debug.LogError(prize);
                        }

                        break;
                    }
                }
            }
            else
            {
                //macthing set less than 5
                HashSet<string> matchingSetFour = new HashSet<string>();
                // Only checked when five reels did not match: the same test on reels 1 to 4, using
                // Payout4 and the product of the first four multipliers.
                matchingSetFour.Add(w1Results[SlotsConstants.LinePatterns[i, 0]]);
                matchingSetFour.Add(w2Results[SlotsConstants.LinePatterns[i, 1]]);
                matchingSetFour.Add(w3Results[SlotsConstants.LinePatterns[i, 2]]);
                matchingSetFour.Add(w4Results[SlotsConstants.LinePatterns[i, 3]]);

                // Four of one symbol; Bonus and Scatter are excluded, as in the five-reel test.
                if (matchingSetFour.Count == 1 &&
                    !matchingSetFour.Contains("Bonus") && !matchingSetFour.Contains("Scatter"))
                {
                    //4 in a row same symbol

                    m_isPuro = true;
                    Debug.LogError("m_isPuro: " + m_isPuro + " ");
                    m_rewardSounds.Add(SlotReward.FourLines);
                    long prize = m_dataHolder.m_payoutTable.GetPayout(m_spinWheel1.ReelWheel.m_cells[(SlotsConstants.LinePatterns[i, 0] + 2)].Symbol).Payout4 * currentMultiplier[3];
                    
                    if(prize > 0)
                    {
                        m_winningLines.Add(i);
                        m_winningCells.Add(4);
                        m_winningAmount.Add(prize);
                        m_totalWin += prize;
                        Debug.LogError(prize);
                    }

                }
                else if (matchingSetFour.Count == 2 &&
                    matchingSetFour.Contains("Wild") && !matchingSetFour.Contains("Bonus") && !matchingSetFour.Contains("Scatter"))
                {
                    //4 in a row different symbol
                    m_isPuro = true;
                    Debug.LogError("m_isPuro: " + m_isPuro);
                    // Wild-substituted four-reel wins also animate the cells first.
                    m_animating = true;
                    m_rewardSounds.Add(SlotReward.FourLines);
                    foreach (string rowString in matchingSetFour)
                    {
                        if (rowString != "Wild")
                        {
                            SlotSymbol currentSymbol = (SlotSymbol)System.Enum.Parse(typeof(SlotSymbol), rowString);
                            long prize = m_dataHolder.m_payoutTable.GetPayout(currentSymbol).Payout4 * currentMultiplier[3];
                           
                            if(prize > 0)
                            {
                                m_winningLines.Add(i);
                                m_winningCells.Add(4);
                                m_winningAmount.Add(prize);
                                m_totalWin += prize;
                                Debug.LogError(prize);
                            }
                           
                            break;
                        }
                    }
                }
                else
                {
                    //macthing set less than 4

                    HashSet<string> matchingSetThree = new HashSet<string>();

                    // Next the first three reels are tested with Payout3. From here down only
                    // Bonus is excluded, so a Scatter line is priced by the table like any other
                    // symbol.
                    matchingSetThree.Add(w1Results[SlotsConstants.LinePatterns[i, 0]]);
                    matchingSetThree.Add(w2Results[SlotsConstants.LinePatterns[i, 1]]);
                    matchingSetThree.Add(w3Results[SlotsConstants.LinePatterns[i, 2]]);

                    // Example: if the line reads A, Wild, A, B, C, the five- and four-reel sets
                    // hold several names, the three-reel set is {A, Wild}, so A's Payout3 times
                    // the product of the first three multipliers is paid.
                    if (matchingSetThree.Count == 1 &&
                       !matchingSetThree.Contains("Bonus"))
                    {
                        //3 in a row

                        //If not Bonus

                        m_rewardSounds.Add(SlotReward.Regular);

                        // As with the other same-symbol cases, the reel 1 symbol on the line's row
                        // gives the prize.
                        long prize = m_dataHolder.m_payoutTable.GetPayout(m_spinWheel1.ReelWheel.m_cells[(SlotsConstants.LinePatterns[i, 0] + 2)].Symbol).Payout3 * currentMultiplier[2];
                       
                        if(prize > 0)
                        {
                            m_winningLines.Add(i);
                            m_winningCells.Add(3);
                            m_winningAmount.Add(prize);
                            m_totalWin += prize;
                            Debug.LogError(prize);
                        }

                    }
                    else if (matchingSetThree.Count == 2 &&
                        matchingSetThree.Contains("Wild") && !matchingSetThree.Contains("Bonus"))
                    {
                        //3 in a row with Wild

                        //If not Bonus

                        m_animating = true;
                        // Wild-substituted three-reel wins animate the cells first and use the
                        // wild win sound.
                        m_rewardSounds.Add(SlotReward.Wild);

                        foreach (string rowString in matchingSetThree)
                        {

                            if (rowString != "Wild")
                            {
                                SlotSymbol currentSymbol = (SlotSymbol)System.Enum.Parse(typeof(SlotSymbol), rowString);
                                long prize = m_dataHolder.m_payoutTable.GetPayout(currentSymbol).Payout3 * currentMultiplier[2];
                               
                                if(prize > 0)
                                {
                                    m_winningLines.Add(i);
                                    m_winningCells.Add(3);
                                    m_winningAmount.Add(prize);
                                    m_totalWin += prize;
                                    Debug.LogError(prize);
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        //macthing set less than 3

                        HashSet<string> matchingSetTwo = new HashSet<string>();

                        // Last test: the first two reels, priced with Payout2 and the product of
                        // the first two multipliers.
                        matchingSetTwo.Add(w1Results[SlotsConstants.LinePatterns[i, 0]]);
                        matchingSetTwo.Add(w2Results[SlotsConstants.LinePatterns[i, 1]]);

                        // Two of one symbol pays only when the table has a nonzero Payout2 for it.
                        if (matchingSetTwo.Count == 1 &&
                          !matchingSetTwo.Contains("Bonus"))
                        {
                            //If not Bonus

                            m_rewardSounds.Add(SlotReward.Regular);

                            //2 in a row
                            long prize = m_dataHolder.m_payoutTable.GetPayout(m_spinWheel1.ReelWheel.m_cells[(SlotsConstants.LinePatterns[i, 0] + 2)].Symbol).Payout2 * currentMultiplier[1];
                           
                            if(prize > 0)
                            {
                                m_winningLines.Add(i);
                                m_winningCells.Add(2);
                                m_winningAmount.Add(prize);
                                m_totalWin += prize;
                                Debug.LogError(prize);
                            }

                        }
                        else if (matchingSetTwo.Count == 2 &&
                          matchingSetTwo.Contains("Wild") && !matchingSetTwo.Contains("Bonus"))
                        {
                            //If not Bonus
                            m_animating = true;
                            // Two-reel wins with a wild animate the cells first and use the wild
                            // win sound.
                            m_rewardSounds.Add(SlotReward.Wild);

                            foreach (string rowString in matchingSetTwo)
                            {

                                if (rowString != "Wild")
                                {
                                    // Enum.Parse turns the symbol name back into the SlotSymbol
                                    // that the payout table is keyed by.
                                    SlotSymbol currentSymbol = (SlotSymbol)System.Enum.Parse(typeof(SlotSymbol), rowString);
                                    long prize = m_dataHolder.m_payoutTable.GetPayout(currentSymbol).Payout2 * currentMultiplier[1];
                                    
                                    if(prize > 0)
                                    {
                                        m_winningLines.Add(i);
                                        m_winningCells.Add(2);
                                        m_winningAmount.Add(prize);
                                        m_totalWin += prize;
                                        Debug.LogError(prize);
                                    }
                                   

                                    break;
                                }
                            }
                        }
                    }
                }
                    
            }


        }

        // These tallies feed DebugProbability's statistics as well as the round report.
        if (m_winningLines.Count > 0)
        {
            isWin = true;
            m_win++;
        }
        if (m_bIsBonus)
        {
            m_bonus++;
        }
        if (m_bIsScatter)
        {
            m_scatter++;
        }
        // The auto-spin tally and the stored spin count rise on every scoring pass, simulated
        // spins included.
        m_autoSpinAmount++;
        // Each scoring pass also raises the spin count stored in PlayerPrefs.
        UpdateSpinCount();
    }

    /// <summary>
    /// Shows and pays out the scored spin, then waits for overlays and either reenables input or
    /// chains the next auto or free spin.
    /// </summary>
    IEnumerator ShowResultSequence()
    {
        // The total bet is cast to int once and used for statistics and experience.
        int totalBet = (int)BaseCanvas<SlotsHUD>.Instance.TotalBet;

        // A bonus trigger plays bonus animations on every reel; each reel's own code decides which
        // cells animate.
        if (m_bIsBonus)
        {
            m_spinWheel1.PlayBonus();
            m_spinWheel2.PlayBonus();
            m_spinWheel3.PlayBonus();
            m_spinWheel4.PlayBonus();
            m_spinWheel5.PlayBonus();
            m_animating = true;
        }

        if (m_bIsScatter)
        {
            m_spinWheel1.PlayScatter();
            m_spinWheel2.PlayScatter();
            m_spinWheel3.PlayScatter();
            m_spinWheel4.PlayScatter();
            m_spinWheel5.PlayScatter();
            m_animating = true;
        }

        // Cumulative symbols across all reels are summed; if any landed, they animate for two
        // seconds before the overlay's progress is raised by that count.
        if (m_themeType == ThemeType.Cumulative)
        {
            int cumulativeCount = 0;
            cumulativeCount += m_spinWheel1.CumulativeCount;
            cumulativeCount += m_spinWheel2.CumulativeCount;
            cumulativeCount += m_spinWheel3.CumulativeCount;
            cumulativeCount += m_spinWheel4.CumulativeCount;
            cumulativeCount += m_spinWheel5.CumulativeCount;

            Debug.LogError(m_spinWheel1.CumulativeCount + " " + m_spinWheel2.CumulativeCount + " " + m_spinWheel3.CumulativeCount + " " + m_spinWheel4.CumulativeCount + " " + m_spinWheel5.CumulativeCount);
            // The overlay only gets progress when at least one cumulative symbol landed.
            if (cumulativeCount > 0)
            {
                m_spinWheel1.PlayCumulative();
                m_spinWheel2.PlayCumulative();
                m_spinWheel3.PlayCumulative();
                m_spinWheel4.PlayCumulative();
                m_spinWheel5.PlayCumulative();
                Debug.LogError("hi");
                yield return new WaitForSeconds(2f);
                // update cumulative
                BaseBundledOverlay<CumulativeOverlay>.Instance.AddProgress(cumulativeCount);
            }
        }

        // A paying spin is counted once, with its gain, below.
        if (m_totalWin <= 0)
            MonoManager<PlayerDataManager>.Instance.SetStatistics(totalBet, 0);

        // Wins are converted to coins, credited and reported; a losing spin only shows zero
        // winnings.
        if (m_totalWin > 0)
        {
            Debug.LogError("m_totalwins: " + m_totalWin);

            // Converts bet units to coins: 35 units at a bet value of 100 credits 3,500 coins.
            m_totalWin *= (long)BaseCanvas<SlotsHUD>.Instance.BetValue;

            MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)m_totalWin, "Slots");
            // In a tournament the win also feeds the prize pool and the player's score.
            if (Profile.GetOnTournament() == 1)
            {
                TournamentPlayerDataUpdate();
            }
            
            // The HUD shows the coin amount just credited.
            BaseCanvas<SlotsHUD>.Instance.UpdateWinnings((ulong)m_totalWin);
            NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.Slots, (int)DailyChallenge_Slots.Win, 1, true);
            // Challenge amounts are passed as int, so totals above int's range do not fit.
            NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.Slots, (int)DailyChallenge_Slots.WinningSpin, (int)m_totalWin, true);                                                                                                                                               
            NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.Slots, (int)DailyChallenge_Slots.UniqueCoinEarned, (int)m_totalWin, false);
            // The net gain; a win below the total bet gains nothing.
            MonoManager<PlayerDataManager>.Instance.SetStatistics(totalBet, m_totalWin > totalBet ? (ulong)m_totalWin - (ulong)totalBet : 0);
            // The sequence waits for the line display to finish before opening any overlay.
            yield return ShowWinningLines();
        }
        else
        {
            // A losing spin shows zero winnings.
            BaseCanvas<SlotsHUD>.Instance.UpdateWinnings(0);
        }

        // Each jackpot tier that hit shows its overlay in turn, Mega for four seconds and Major or
        // Minor for three, each with an analytics event.
        if (m_bIsJackpotMega)
        {
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("Jackpot Type", "Mega");
            AppsFlyer.trackRichEvent("Slots Result: Jackpot", eventValue);
            MonoManager<AudioManager>.Instance.PlaySound("slotsjackpot", false);
            BaseBundledOverlay<MegaJackpotOverlay>.Instance.Open();
            yield return new WaitForSeconds(4f);
            BaseBundledOverlay<MegaJackpotOverlay>.Instance.Close();
        }

        if (m_bIsJackpotMajor)
        {
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("Jackpot Type", "Major");
            AppsFlyer.trackRichEvent("Slots Result: Jackpot", eventValue);
            MonoManager<AudioManager>.Instance.PlaySound("slotsjackpot", false);
            BaseBundledOverlay<MajorJackpotOverlay>.Instance.Open();
            yield return new WaitForSeconds(3f);
            BaseBundledOverlay<MajorJackpotOverlay>.Instance.Close();
        }

        if (m_bIsJackpotMinor)
        {
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("Jackpot Type", "Minor");
            AppsFlyer.trackRichEvent("Slots Result: Jackpot", eventValue);
            MonoManager<AudioManager>.Instance.PlaySound("slotsjackpot", false);
            BaseBundledOverlay<MinorJackpotOverlay>.Instance.Open();
            yield return new WaitForSeconds(3f);
            BaseBundledOverlay<MinorJackpotOverlay>.Instance.Close();
        }

        // Waits for any overlay that set the flag while jackpots were shown.
        while (m_bIsInBonusOverlay)
        {
            yield return null;
        }

        // An override that arrived after CheckIfWon ran is applied here, so the free-spin award
        // sees at least three scatters.
        if (m_scatterOverride > 0 && m_scatterCounter < 3)
        {
            m_scatterCounter = m_scatterOverride;
            m_scatterOverride = 0;
        }

        // Themes with index 17 or lower open their own minigame. Higher themes turn the bonus into
        // free spins: the scatter flag is set and the scatter count is raised to at least the
        // bonus count.
        if (m_bIsBonus)
        {
            string MiniGameTheme = "default";
            // The bonus banner shows for two seconds before the minigame opens.
            if ((int)Profile.GetTheme() <= 17)
            {
                MonoManager<AudioManager>.Instance.PlaySound("Bonus", false);
                BaseCanvas<SlotsHUD>.Instance.ShowBonus(true);
                yield return new WaitForSeconds(2);
                BaseCanvas<SlotsHUD>.Instance.ShowBonus(false);
            }

            // Raised before the minigame opens; ApplyBonusWin clears it when the minigame ends.
            m_bIsInBonusOverlay = true;

            if ((int)Profile.GetTheme() <= 17)
            {
                Debug.Log("<color=yellow> [MINIGAME] OPEN MINIGAME!!!</color>");
                m_minigameBG.gameObject.SetActive(true);
                BaseCanvas<SlotsHUD>.Instance.EnableInput(false);

                // Waits until any previous minigame overlay is gone before opening a new one.
                while (BaseBundledOverlay<MinigameOverlay>.Exist())
                {
                    yield return null;
                }

                // The minigame receives m_bonusCounter, so the count must still hold the number of
                // bonus reels at this point.
                OpenThemeMinigame();

                if (m_freeSpinAnimation.activeSelf)
                {
                    m_freeSpinAnimation.SetActive(false);
                }
            }
            else
            {
                // Without a minigame nothing would clear the flag, so it is cleared here.
                m_bIsScatter = true;
                m_scatterCounter = Mathf.Max(m_scatterCounter, m_bonusCounter);
                m_bIsInBonusOverlay = false;
            }

            // A debug bonus count of 3 or more replaces the real count after the minigame has
            // opened.
            if (bonusCountOverride >= 3)
            {
                m_bonusCounter = bonusCountOverride;
            }

            // The analytics event always sends the value "default" as the minigame theme.
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("MiniGame Theme", MiniGameTheme);
            AppsFlyer.trackRichEvent("MiniGame Trigger", eventValue);

        }

        // Waits for the minigame to end before the scatter award.
        while (m_bIsInBonusOverlay)
        {
            yield return null;
        }

        // A scatter trigger opens the extra-spin overlay and waits, flag raised, until something
        // clears it, such as ForcedScatterCallback.
        if (m_bIsScatter)
        {
            MonoManager<AudioManager>.Instance.PlaySound("FreeSpin", false);
            BaseBundledOverlay<AdditionalSpinOverlay>.Instance.Open();
            m_bIsInBonusOverlay = true;
        }

        // The HUD free-spin label updates only after every overlay has closed.
        while (m_bIsInBonusOverlay)
        {
            yield return null;
        }

        // The label shows the count before the decrement made when the next spin is chained.
        BaseCanvas<SlotsHUD>.Instance.UpdateFreeSpinLabel(m_freeSpinCounter);

        bool bigwin = false;
        // A big win is at least ten times the line count times the bet value: with 50 lines and a
        // bet value of 100, 50,000 coins or more. m_totalWin is in coins here only when the spin
        // paid; otherwise it is 0.
        if (m_totalWin >= 10f * (m_totalLines + 1) * (float)BaseCanvas<SlotsHUD>.Instance.BetValue)
        {

            MonoManager<AudioManager>.Instance.PlaySound("Bonus", false);

            MonoManager<AudioManager>.Instance.PlaySound("BigWin", false);
            // The overlay gets the win and the total bet; the loop below waits until it is closed
            // or deactivated.
            BaseCanvas<BigWinOverlay>.Instance.Open((ulong)m_totalWin, BaseCanvas<SlotsHUD>.Instance.TotalBet);

            NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.Slots, (int)DailyChallenge_Slots.BigWin, 1, true);

            // Exist is checked first so the wait ends if the overlay has been destroyed.
            while (BaseCanvas<BigWinOverlay>.Exist() && BaseCanvas<BigWinOverlay>.Instance.gameObject.activeInHierarchy)
            {
                yield return null;
            }

            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("Amount", m_totalWin.ToString());
            AppsFlyer.trackRichEvent("Big Win Trigger", eventValue);

            bigwin = true;

            CasinoGPGManager.Instance.UpdatePlayerAchievement("YOUR_BIG_WIN_ACHIEVEMENT_ID_1");
            CasinoGPGManager.Instance.UpdatePlayerAchievement("YOUR_BIG_WIN_ACHIEVEMENT_ID_2");
            CasinoGPGManager.Instance.UpdatePlayerAchievement("YOUR_BIG_WIN_ACHIEVEMENT_ID_3");
        }

        // Tutorial spins grant a flat 20 experience; other spins compute experience from the total
        // bet.
        if (BaseCanvas<TutorialOverlay>.Exist() && BaseCanvas<TutorialOverlay>.Instance.m_isOnTutorial)
        {
            MonoManager<PlayerDataManager>.Instance.AddPlayerExp(20, "Slots");
        }
        else
        {
            MonoManager<PlayerDataManager>.Instance.ComputeExperience(totalBet, "Slots");
        }


        //DELTADNA STUFF
        long amtLost = m_totalWin - (long)BaseCanvas<SlotsHUD>.Instance.TotalBet;

        // amtLost is the bet minus the win when that is positive, otherwise 0: a total bet of
        // 5,000 with a win of 2,000 gives 3,000, and a win of 8,000 gives 0.
        if (amtLost < 0)
        {
            amtLost = amtLost * -1;
        }
        else
        {
            amtLost = 0;
        }

        // Bet categories 0, 1 and 2 map to tier labels; any other value keeps the previous label.
        switch (Profile.GetBetCategory())
        {
            case 0:
                m_bettingTier = "Beginner";
                break;
            case 1:
                m_bettingTier = "High Limit";
                break;
            case 2:
                m_bettingTier = "High Roller";
                break;
        }

        // One label per round, by priority: jackpot, then big win, then free spins still queued,
        // then a regular win, else lost.
        if(m_bIsJackpotMajor || m_bIsJackpotMega || m_bIsJackpotMinor)
        {
            m_roundResult = "Jackpot";
        }
        else if(bigwin)
        {
            m_roundResult = "Big Win";
        }
        else if(m_freeSpinCounter > 0)
        {
            m_roundResult = "Free Spin";
        }
        else if(m_totalWin > 0)
        {
            m_roundResult = "Regular Win";
        }
        else
        {
            m_roundResult = "Lost";
        }

        // Bet value, win and loss are cast to int for the report.
        MonoManager<DeltaDNAManager>.Instance.SlotsRound("Slots", 
                                                              "None",
                                                               Profile.GetTheme().ToString(), 
                                                              (int)BaseCanvas<SlotsHUD>.Instance.BetValue, 
                                                              (int)m_totalWin, 
                                                              (int)amtLost, 
                                                              m_bIsBonus, 
                                                              m_winningLines.Count, 
                                                              m_bIsScatter, 
                                                              bigwin,
                                                              m_bonusItemGet,
                                                              m_bonusItemType,
                                                              m_bettingTier,
                                                              Profile.GetTheme().ToString(),
                                                              m_roundResult);

        // Quest progress gets one play, the win in coins and whether the round won, triggered the
        // bonus or the scatter.
        MonoManager<CasinoQuestManager>.Instance.AddProgress(QuestGames.slots,QuestGames.slots,1,(ulong)(m_totalWin),m_totalWin>0,m_bIsBonus,m_bIsScatter);
        // Cleared so the next spin and ApplyBonusWin start from zero.
        m_totalWin = 0;

        // Waits for any overlay opened while the round was being reported.
        while (m_bIsInBonusOverlay)
        {
            yield return null;
        }

        
        // The rating prompt raises the flag itself, waits a second, opens, and holds the sequence
        // until something clears the flag.
        if (BaseCanvas<RateOverlay>.Instance.shouldOpen)
        {
            m_bIsInBonusOverlay = true;
            yield return new WaitForSeconds(1f);
            BaseCanvas<RateOverlay>.Instance.Open();
        }
        while (m_bIsInBonusOverlay)
        {
            yield return null;
        }
        
        // Collection completion is checked after the rating prompt, followed by another wait in
        // case an overlay was raised.
        MonoManager<CollectiblesManager>.Instance.CollectionCompleteCheck();

        while (m_bIsInBonusOverlay)
        {
            yield return null;
        }

        // In the tutorial the next tutorial screen takes over and no spin is chained.
        if (BaseCanvas<TutorialOverlay>.Exist() && BaseCanvas<TutorialOverlay>.Instance.m_isOnTutorial)
        {
            BaseCanvas<SlotsHUD>.Instance.EnableInput(true);
            BaseCanvas<TutorialOverlay>.Instance.NextScreen();
            m_blackout.Close();
        }
        else
        {
            // Marked idle before chaining, so ActivateScatter can start a spin directly from here
            // on.
            m_doneSpinning = true;
            
            // With no auto or free spins left, input returns to the player and any winning lines
            // cycle until the next spin stops them.
            if(BaseCanvas<SlotsHUD>.Instance.AutoSpinCount + m_freeSpinCounter <= 0)
            {
                BaseCanvas<SlotsHUD>.Instance.EnableInput(true);
                // CycleAnimations never returns, so this coroutine stays suspended here until
                // StopAllCoroutines is called, for example by the next CoroutineSpinWheel.
                if (m_winningLines.Count > 0)
                    yield return CycleAnimations();
            }
            else
            {
                // Auto or free play: a one-second pause, then a check that the coins cover the
                // total bet times the remaining auto spins.
                yield return new WaitForSeconds(1f);

                // Example: a total bet of 1,000 with 10 auto spins needs 10,000 coins; with 8,000
                // the bet is lowered. During free spins with no auto spins left the product is 0,
                // so the spin always goes ahead.
                if((ulong)((long)BaseCanvas<SlotsHUD>.Instance.TotalBet * BaseCanvas<SlotsHUD>.Instance.AutoSpinCount) > MonoManager<PlayerDataManager>.Instance.Coins)
                {
                    // At the lowest bet index auto play stops, the gold offer opens and input
                    // comes back.
                    if(Profile.GetBetIndex() == 0)
                    {
                        BaseCanvas<SlotsHUD>.Instance.AutoSpinCount = 0;
                        BaseBundledOverlay<GetGoldOverlay>.Instance.Open(BaseCanvas<SlotsHUD>.Instance.TotalBet * (ulong)BaseCanvas<SlotsHUD>.Instance.AutoSpinCount);
                        StopAllCoroutines();
                        BaseCanvas<SlotsHUD>.Instance.OnClickStop();
                        BaseCanvas<SlotsHUD>.Instance.EnableInput(true);
                    }
                    else
                    {
                        // The bet is lowered one step at a time until a single spin is affordable
                        // or the lowest index is reached.
                        while(BaseCanvas<SlotsHUD>.Instance.TotalBet > MonoManager<PlayerDataManager>.Instance.Coins )
                        {
                            if (Profile.GetBetIndex() == 0)
                            {
                                BaseCanvas<SlotsHUD>.Instance.AutoSpinCount = 0;
                                BaseBundledOverlay<GetGoldOverlay>.Instance.Open(BaseCanvas<SlotsHUD>.Instance.TotalBet * (ulong)BaseCanvas<SlotsHUD>.Instance.AutoSpinCount);
                                StopAllCoroutines();
                                BaseCanvas<SlotsHUD>.Instance.OnClickStop();
                                BaseCanvas<SlotsHUD>.Instance.EnableInput(true);
                                break;
                            }
                            // Each pass lowers the bet by one step through the HUD.
                            BaseCanvas<SlotsHUD>.Instance.OnClickLessBet();
                        }

                        // Only a bet the player can now afford starts the next spin.
                        if(BaseCanvas<SlotsHUD>.Instance.TotalBet <= MonoManager<PlayerDataManager>.Instance.Coins)
                        {
                            CoroutineSpinWheel();
                            m_totalWin = 0;

                            // The counter is decremented after CoroutineSpinWheel has already read
                            // it, so a count of 1 still makes that spin free before it drops to 0.
                            if (m_freeSpinCounter > 0)
                            {
                                BaseCanvas<SlotsHUD>.Instance.UpdateFreeSpinLabel(m_freeSpinCounter);
                                m_freeSpinCounter--;
                            }
                        }
                    }

                    yield return null;
                }
                else
                {
                    // Affordable auto play chains the next spin directly, with the same free-spin
                    // bookkeeping.
                    CoroutineSpinWheel();
                    m_totalWin = 0;

                    if (m_freeSpinCounter > 0)
                    {
                        BaseCanvas<SlotsHUD>.Instance.UpdateFreeSpinLabel(m_freeSpinCounter);
                        m_freeSpinCounter--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Displays the scored lines once: optional cell animations, then a sweep of all winning lines,
    /// or highlight boxes and a pay message for a single line.
    /// </summary>
    IEnumerator ShowWinningLines()
    {
        // The line challenge gets the number of winning lines.
        NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge(ChallengeGameMode.Slots, (int)DailyChallenge_Slots.Lines, m_winningLines.Count, false);

        ulong currentBet = BaseCanvas<SlotsHUD>.Instance.BetValue;
        // Animated wins play every winning line's cells together for 1.8 seconds, then all cell
        // and reel effects stop.
        if (m_animating)
        {
            for (int i = 0; i < m_winningLines.Count; i++)
            {
                PlayWinningCells(m_winningLines[i], m_winningCells[i]);
            }

            yield return new WaitForSeconds(1.8f);
            StopCellAnimations();
            StopWheelAnimations();
        }

        // The blackout opens before any line is shown.
        m_blackout.Open();

        // Several lines are swept one after another, with the short sound for fewer than ten; 12
        // lines take 0.84 seconds, then stay for 0.9 seconds before they reset.
        if (m_winningLines.Count > 1)
        {
            if (m_winningLines.Count < 10)
            {
                MonoManager<AudioManager>.Instance.PlaySound("WinningPaylinesShort", false);
            }
            else
            {
                MonoManager<AudioManager>.Instance.PlaySound("WinningPaylines", false);
            }

            // Lines light in scoring order, 0.07 seconds apart.
            for (int i = 0; i < m_winningLines.Count; ++i)
            {
                m_lineController.ActivateLine(m_winningLines[i]);
                yield return new WaitForSeconds(0.07f);
            }

            // All lines stay lit for 0.9 seconds before the controller resets them.
            yield return new WaitForSeconds(0.9f);
            m_lineController.ResetAll();
        }
        else if (m_winningLines.Count == 1)
        {
            // A single line shows a box on each matching reel, at the row its pattern gives for
            // that reel.
            for (int i = 0; i < m_winningCells[0]; i++)
            {
                switch (i)
                {
                    // For example, a three-reel win on a line whose pattern starts 1, 0, 0 boxes
                    // row 1 of reel 1 and row 0 of reels 2 and 3.
                    case 0: m_slotBox1[SlotsConstants.LinePatterns[m_winningLines[0], i]].ShowBox(); break;
                    case 1: m_slotBox2[SlotsConstants.LinePatterns[m_winningLines[0], i]].ShowBox(); break;
                    case 2: m_slotBox3[SlotsConstants.LinePatterns[m_winningLines[0], i]].ShowBox(); break;
                    case 3: m_slotBox4[SlotsConstants.LinePatterns[m_winningLines[0], i]].ShowBox(); break;
                    case 4: m_slotBox5[SlotsConstants.LinePatterns[m_winningLines[0], i]].ShowBox(); break;
                }
            }

            // The amount is converted to coins with the bet value; the icon is the reel 1 symbol
            // on the line's row and the count is the number of matching reels.
            BaseCanvas<SlotsHUD>.Instance.UpdateMessageIcons("Pays " + (m_winningAmount[0] * (long)currentBet).ToString(), (short)m_spinWheel1.ReelWheel.m_cells[resultCells[0] + SlotsConstants.LinePatterns[m_winningLines[0], 0] - 1].Symbol, m_winningCells[0]);

            // Cell animation and the line run for one second, then the line turns off.
            PlayWinningCells(m_winningLines[0], m_winningCells[0]);
            m_lineController.ActivateLine(m_winningLines[0]);
            yield return new WaitForSeconds(1f);
            m_lineController.DeactivateLine(m_winningLines[0]);
        }
    }

    /// <summary>
    /// Repeats the per-line display forever, one second per line, until StopAllCoroutines ends it
    /// from CoroutineSpinWheel, Reset or the gold-offer path.
    /// </summary>
    IEnumerator CycleAnimations()
    {
        ulong currentBet = BaseCanvas<SlotsHUD>.Instance.BetValue;
        // With no yield outside the inner loop, this relies on at least one winning line;
        // ShowResultSequence only starts it when the list is not empty.
        while (true)
        {
            for (int i = 0; i < m_winningLines.Count; i++)
            {
                if (i <= m_winningCells.Count)
                {
                    // Boxes mark the matching reels of the current line at the rows its pattern
                    // gives.
                    for (int j = 0; j < m_winningCells[i]; j++)
                    {
                        switch (j)
                        {
                            case 0: m_slotBox1[SlotsConstants.LinePatterns[m_winningLines[i], j]].ShowBox(); break;
                            case 1: m_slotBox2[SlotsConstants.LinePatterns[m_winningLines[i], j]].ShowBox(); break;
                            case 2: m_slotBox3[SlotsConstants.LinePatterns[m_winningLines[i], j]].ShowBox(); break;
                            case 3: m_slotBox4[SlotsConstants.LinePatterns[m_winningLines[i], j]].ShowBox(); break;
                            case 4: m_slotBox5[SlotsConstants.LinePatterns[m_winningLines[i], j]].ShowBox(); break;
                        }
                    }

                    PlayWinningCells(m_winningLines[i], m_winningCells[i]);
                    // Each line's message shows its own amount in coins and the reel 1 symbol on
                    // that line.
                    BaseCanvas<SlotsHUD>.Instance.UpdateMessageIcons("Pays " + (m_winningAmount[i] * (long)currentBet).ToString(), (short)m_spinWheel1.ReelWheel.m_cells[resultCells[0] + SlotsConstants.LinePatterns[m_winningLines[i], 0] - 1].Symbol, m_winningCells[i]);
                    m_lineController.ActivateLine(m_winningLines[i]);
                    // After one second the line, cell animations and boxes are cleared before the
                    // next line.
                    yield return new WaitForSeconds(1f);
                    m_lineController.DeactivateLine(m_winningLines[i]);
                    StopCellAnimations();
                    HideBoxes();
                }
            }
        }
    }

    /// <summary>
    /// Plays the win animation on the first columns reels of a line, so a three-reel win animates
    /// reels 1 to 3 only.
    /// </summary>
    void PlayWinningCells(int line, int columns)
    {
        // Reels are gathered into an array so the column number can index them.
        SlotsWheel[] wheels = new SlotsWheel[5];
        wheels[0] = m_spinWheel1.ReelWheel;
        wheels[1] = m_spinWheel2.ReelWheel;
        wheels[2] = m_spinWheel3.ReelWheel;
        wheels[3] = m_spinWheel4.ReelWheel;
        wheels[4] = m_spinWheel5.ReelWheel;

        for (int i = 0; i < columns; ++i)
        {
            SlotsCell[] cells = wheels[i].m_cells;
            // The row from the line pattern offsets the anchor: anchor 3 and row 0 give cell 2,
            // the top visible cell.
            int index = resultCells[i] + SlotsConstants.LinePatterns[line, i] - 1;

            // In the ExpandedWild family a wild on the line also plays that reel's wild effect.
            if (cells[index].Symbol == SlotSymbol.Wild && m_themeType == ThemeType.ExpandedWild)
            {
                switch (i)
                {
                    case 0: m_spinWheel1.PlayWild(); break;
                    case 1: m_spinWheel2.PlayWild(); break;
                    case 2: m_spinWheel3.PlayWild(); break;
                    case 3: m_spinWheel4.PlayWild(); break;
                    case 4: m_spinWheel5.PlayWild(); break;
                }
            }

            // Every cell on the winning part of the line animates, wild or not.
            cells[index].PlayWinAnimation();
        }
    }

    /// <summary>
    /// Called when a minigame ends. Clearing m_bIsInBonusOverlay lets ShowResultSequence continue.
    /// The spin's line win in m_totalWin was credited already, so only the bonus is credited here;
    /// the shown win is both.
    /// </summary>
    public void ApplyBonusWin(int p_multiplier, long p_add)
    {
        // m_totalWin already holds the line win in coins here, so the sum is the amount shown.
        m_totalWin += p_add;
        // Only the minigame amount is credited, as coins.
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)p_add, "Slots");
        if (Profile.GetOnTournament() == 1)
        {
            TournamentPlayerDataUpdate();
        }
        BaseCanvas<SlotsHUD>.Instance.UpdateWinnings((ulong)m_totalWin);
        // Clearing the flag lets ShowResultSequence move on to the scatter and big-win steps.
        m_bIsInBonusOverlay = false;
        m_totalWin = 0;

        // The minigame background shown in ShowResultSequence is hidden again.
        if (m_minigameBG.gameObject.activeSelf)
        {
            m_minigameBG.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the bonus minigame of the theme being played (themes 0 to 17), built from the prefab
    /// of its level, the theme's index plus one. It ends through ApplyBonusWin.
    /// </summary>
    private void OpenThemeMinigame()
    {
        // Example: a theme whose index is 4 opens its minigame at level 5.
        int level = (int)Profile.GetTheme() + 1;
        // Every minigame gets the total bet and the bonus count, after its controller's static
        // level is set.
        ulong bet = BaseCanvas<SlotsHUD>.Instance.TotalBet;
        switch (Profile.GetTheme())
        {
            case Themes.WitchForest:
                // Each case sets the controller's static level before calling Open; themes not
                // listed open nothing.
                ForestFriendsController.s_level = level;
                ForestFriendsController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.WildWest:
                HighNoonController.s_level = level;
                HighNoonController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.BeachParty:
                SurfsUpController.s_level = level;
                SurfsUpController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.TreasuresEgypt:
                NileMysteryController.s_level = level;
                NileMysteryController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.KnightSaga:
                KnightsQuestController.s_level = level;
                KnightsQuestController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.PirateQuest:
                JGCardsTemplate.BlackPearlController.s_level = level;
                JGCardsTemplate.BlackPearlController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.JewelRush:
                GemSearchController.s_level = level;
                GemSearchController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.PocketHeroes:
                MonsterHatchController.s_level = level;
                MonsterHatchController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.SushiRoll:
                WasabiBlitzController.s_level = level;
                WasabiBlitzController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.SugarLand:
                SugarRushController.s_level = level;
                SugarRushController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.Fairy:
                FaerieRingsController.s_level = level;
                FaerieRingsController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.Viking:
                TavernBrawlController.s_level = level;
                TavernBrawlController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.Clash:
                PotionPumpController.s_level = level;
                PotionPumpController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.Detective:
                CrimeSceneInvestigationController.s_level = level;
                CrimeSceneInvestigationController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.Ocean:
                ClownfishCatchController.s_level = level;
                ClownfishCatchController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.Wolf:
                RedHoodController.s_level = level;
                RedHoodController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.Easter:
                JGCardsTemplate.BurrowBopController.s_level = level;
                JGCardsTemplate.BurrowBopController.Instance.Open(m_bonusCounter, bet);
                break;
            case Themes.CincoMayo:
                PinataPopController.s_level = level;
                PinataPopController.Instance.Open(m_bonusCounter, bet);
                break;
        }
    }

    /// <summary>
    /// Builds the track name from an optional auto prefix and the theme's track, then restarts
    /// music with it.
    /// </summary>
    public void ResumeMusic()
    {
        string trackName = string.Empty;
        // Auto or free play plays the auto version: WildWest becomes autoWildWestBGM.
        if (BaseCanvas<SlotsHUD>.Instance.AutoSpinCount + m_freeSpinCounter > 0)
        {
            trackName += "auto";
        }
        switch (Profile.GetTheme())
        {
            case Themes.WitchForest:
                trackName += "WitchForestBGM";
                break;
            case Themes.WildWest:
                trackName += "WildWestBGM";
                break;
            case Themes.BeachParty:
                trackName += "BeachPartyBGM";
                break;
            case Themes.TreasuresEgypt:
                trackName += "TreasuresEgyptBGM";
                break;
            case Themes.KnightSaga:
                trackName += "KnightSagaBGM";
                break;
            case Themes.PirateQuest:
                trackName += "PirateQuestBGM";
                break;
            case Themes.JewelRush:
                trackName += "JewelRushBGM";
                break;
            case Themes.PocketHeroes:
                trackName += "PocketHeroesBGM";
                break;
            case Themes.SushiRoll:
                trackName += "SushiRollBGM";
                break;
            case Themes.SugarLand:
                trackName += "SugarLandBGM";
                break;
            case Themes.Fairy:
                trackName += "FairyMagicBGM";
                break;
            case Themes.Viking:
                trackName += "VikingWarBGM";
                break;
            case Themes.Clash:
                trackName += "RoyalClashBGM";
                break;
            case Themes.Detective:
                trackName += "InspectorWildBGM";
                break;
            case Themes.Ocean:
                trackName += "OceanFunBGM";
                break;
            case Themes.Wolf:
                trackName += "RedHoodBGM";
                break;
            case Themes.Easter:
                trackName += "EasterBGM";
                break;
            case Themes.CincoMayo:
                trackName += "CincoMayoBGM";
                break;
            case Themes.Golf:
                trackName += "GolfBGM";
                break;
            case Themes.Halloween:
                trackName += "HalloweenBGM";
                break;
            case Themes.Football:
                trackName += "FootballBGM";
                break;
            case Themes.Thanksgiving:
                trackName += "ThanksgivingBGM";
                break;
            case Themes.Winter:
                trackName += "WinterBGM";
                break;
            case Themes.Spring:
                trackName += "SpringBGM";
                break;
            case Themes.Summer:
                trackName += "SummerBGM";
                break;
            case Themes.Fall:
                // Fall uses plain assignment, so its track never carries the auto prefix.
                trackName = "FallBGM";
                break;
            case Themes.Camping:
                trackName += "CampingBGM";
                break;
			case Themes.Dinosaur:
                trackName += "DinosaurBGM";
                break;

            // Themes without a case use the Easter track.
            default:
                trackName += "EasterBGM";
                break;
        }

        Debug.LogError(trackName);
        // Music is stopped before the new track starts.
        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic(trackName, true);
    }

    public void ShowLine(int p_index)
    {
        for (int i = 0; i < m_lines.Count; i++)
        {
            if (i <= p_index)
                m_lines[i].SetActive(true);
            else m_lines[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides all three row boxes on all five reels.
    /// </summary>
    void HideBoxes()
    {
        for (int i = 0; i < 3; i++)
        {
            m_slotBox1[i].HideBox();
            m_slotBox2[i].HideBox();
            m_slotBox3[i].HideBox();
            m_slotBox4[i].HideBox();
            m_slotBox5[i].HideBox();
        }
    }

    /// <summary>
    /// Hides every line object in m_lines.
    /// </summary>
    public void HideLines()
    {
        for (int i = 0; i < m_lines.Count; i++)
        {
            m_lines[i].SetActive(false);
        }
    }

    public Transform LineButtons
    {
        get { return m_lineBtnTransform; }
    }

    /// <summary>
    /// Queues free spins, shows their animation, updates the HUD label and reports the award to
    /// AppsFlyer.
    /// </summary>
    public void AddFreeSpin(int p_val)
    {
        if(!m_freeSpinAnimation.activeSelf)
        {
            m_freeSpinAnimation.SetActive(true);
        }
        // Adds to any free spins already queued.
        m_freeSpinCounter += p_val;
        BaseCanvas<SlotsHUD>.Instance.UpdateFreeSpinLabel(m_freeSpinCounter);

        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("Counter", p_val.ToString());
        AppsFlyer.trackRichEvent("Free Spin Trigger", eventValue);
    }

    /// <summary>
    /// Clears the spin state, effects and pools when the machine closes. Unity's editor also calls
    /// a method with this name when the component is reset.
    /// </summary>
    void Reset()
    {
        // Holds until the next Initialize sets it from the strip data.
        m_totalLines = 1;

        HideLines();
        HideBoxes();

        // The serialized line list is emptied, so ShowLine and HideLines have nothing to iterate
        // afterwards.
        m_lines.Clear();
        m_winningLines.Clear();
        m_winningCells.Clear();

        m_bIsBonus = false;
        m_bIsScatter = false;
        m_bIsJackpotMega = false;
        m_bIsJackpotMajor = false;
        m_bIsJackpotMinor = false;
        m_bIsInBonusOverlay = false;
        m_bonusCounter = 0;
        m_scatterCounter = 0;

        StopCellAnimations();
        // Stops any running spin, result or line-cycle coroutine.
        StopAllCoroutines();

        // The sticky, cumulative and converter pools are destroyed rather than emptied.
        m_stickyPool.DestroyPool();
        m_cumulativePool.DestroyPool();

        m_wildConverterEffects.Reset();
        m_wildConverterPool.DestroyPool();

        m_blackout.Close();
    }

    /// <summary>
    /// Leaves the machine: restores the camera and sleep setting, switches to home music, closes
    /// the family's overlay, resets state and hides the object.
    /// </summary>
    public void Close()
    {
        // Undoes the larger view Initialize sets for narrow screens in some themes.
        Camera.main.orthographicSize = 5f;
        // Initialize set the screen to never sleep; this returns control to the system setting.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic("home", true);
        switch (m_themeType)
        {
            case ThemeType.Cumulative:
                BaseBundledOverlay<CumulativeOverlay>.Instance.Close();
                break;
            case ThemeType.ProgressiveJackpot:
                break;
            case ThemeType.ExpandedWild:
            case ThemeType.WildConverter:
            case ThemeType.WildMultiplier:
            case ThemeType.StickyWild:
                BaseCanvas<SlotsMessageOverlay>.Instance.Close();
                break;
        }

        // Reset runs before the object is deactivated.
        Reset();
        this.gameObject.SetActive(false);

        // The jackpot side overlay is closed for every theme.
        BaseBundledOverlay<JackpotSideOverlay>.Instance.Close();
    }

    /// <summary>
    /// Turns off bonus, anticipation and scatter effects on every reel overlay.
    /// </summary>
    void StopWheelAnimations()
    {
        for (int i = 0; i < m_wheelAnimations.Length; i++)
        {
            m_wheelAnimations[i].StopBonus();
            m_wheelAnimations[i].StopPuro();
            m_wheelAnimations[i].StopScatter();
        }
    }

    /// <summary>
    /// Stops every kind of cell animation on all five reels: bonus, scatter, wild, win and jackpot.
    /// </summary>
    void StopCellAnimations()
    {
        m_spinWheel1.StopBonus();
        m_spinWheel2.StopBonus();
        m_spinWheel3.StopBonus();
        m_spinWheel4.StopBonus();
        m_spinWheel5.StopBonus();

        //Scatter Portion
        m_spinWheel1.StopScatter();
        m_spinWheel2.StopScatter();
        m_spinWheel3.StopScatter();
        m_spinWheel4.StopScatter();
        m_spinWheel5.StopScatter();

        m_spinWheel1.StopWilds();
        m_spinWheel2.StopWilds();
        m_spinWheel3.StopWilds();
        m_spinWheel4.StopWilds();
        m_spinWheel5.StopWilds();

        m_spinWheel1.StopAnimations();
        m_spinWheel2.StopAnimations();
        m_spinWheel3.StopAnimations();
        m_spinWheel4.StopAnimations();
        m_spinWheel5.StopAnimations();

        m_spinWheel1.StopJackpots();
        m_spinWheel2.StopJackpots();
        m_spinWheel3.StopJackpots();
        m_spinWheel4.StopJackpots();
        m_spinWheel5.StopJackpots();
    }

    /// <summary>
    /// Simulates spins without reel animation: each pass sets symbols the same way
    /// SpinWheelSequence does, scores them with CheckIfWon and adds the coin payout. The rig
    /// countdown starts from the simulator's value, and there is no level check.
    /// </summary>
    public void DebugProbability(SpinSimulator spinSim)
    {
        Debug.Log("<color=green> [DebugProbability] <color>");
        Debug.Log("<color=green> [DebugProbability] TOTAL BET = " + BaseCanvas<SlotsHUD>.Instance.TotalBet + "</color>");
        Debug.Log("<color=green> [DebugProbability] BET VALUE = " + BaseCanvas<SlotsHUD>.Instance.BetValue + "</color>");
        // The simulator's rig count replaces the live value.
        m_rigCount = spinSim.rigCount;

        // isFreeSpin marks a running free-spin run and is passed to RandomizeSymbols like in a
        // real spin.
        bool isFreeSpin = false;
        bool isFreeSpined = false;
        int indexSimulation = 0;
        int indexFreeSpin = 0;
        int freeSpinNum = 0;
        m_autoSpinAmount = 0;
        m_win = 0;
        m_bonus = 0;
        m_scatter = 0;
        m_freeSpinCounter = 0;

        List<int> resultWinAmounts = new List<int>();
        List<int> resultWinLines = new List<int>();
        List<int> resultWinCells = new List<int>();

        long payout = 0;
        long winningAmount = 0;
        long payoutFreeSpin = 0;
        long winningAmountFreeSpin = 0;
        long spinPayout = 0;
        // Scatter triggers raise this bound by the free spins won, so the loop can exceed the
        // requested spin count.
        int numberOfSpin = spinSim.spinCount;
        for (int i = 0; i < numberOfSpin; i++)
        {
            m_winningLines.Clear();
            m_winningCells.Clear();

            m_bonusCounter = 0;
            m_scatterCounter = 0;

            m_bIsBonus = false;
            m_bIsScatter = false;
            m_bIsJackpotMega = false;
            m_bIsJackpotMajor = false;
            m_bIsJackpotMinor = false;

            int targetScatterCount = 3;

            resultCells = new int[5];
            resultCells[0] = 3;
            resultCells[1] = 3;
            resultCells[2] = 3;
            resultCells[3] = 3;
            resultCells[4] = 3;

            // The rig countdown, re-arm and weighted pick match SpinWheelSequence, without the
            // fixed 100000 count.
            if (m_rigCount == 0)
            {
                m_riggedSet = false;
                m_rigCount = m_rigMaxCount;
            }

            if (!m_riggedSet || m_isBigWinDebug || m_isBonusDebug || m_isScatterDebug)
            {
                // Rigs only apply outside a free-spin run.
                if (m_freeSpinCounter <= 0)
                {
                    int chance = Random.Range(0, m_rigCount);
                    if (chance == 0 || m_isBigWinDebug)
                    {
                        SlotsRigType rigType = SlotsRigType.BigWin;
                        m_riggedSet = true;

                        float probability = Random.Range(0f, 1f);
                        float sum = 0f;

                        for (int j = 0; j < SlotsConstants.RIG_PROBABILITY.Length; j++)
                        {
                            sum += SlotsConstants.RIG_PROBABILITY[j];

                            if (sum >= probability)
                            {
                                rigType = (SlotsRigType)j;

                                break;
                            }
                        }

                        if (m_isBigWinDebug) rigType = SlotsRigType.BigWin;

                        switch (rigType)
                        {
                            case SlotsRigType.BigWin:
                                {
                                    int symbolChoiceIndex = Random.Range(0, 3);
                                    if (m_isBigWinDebug)
                                    {
                                        symbolChoiceIndex = m_debugRigCombination;
                                    }
                                    m_isBigWinDebug = false;
                                    m_spinWheel1.RiggedSymbols(m_totalLines + 1, SlotsRigType.BigWin, symbolChoiceIndex);
                                    m_spinWheel2.RiggedSymbols(m_totalLines + 1, SlotsRigType.BigWin, symbolChoiceIndex);
                                    m_spinWheel3.RiggedSymbols(m_totalLines + 1, SlotsRigType.BigWin, symbolChoiceIndex);
                                    m_spinWheel4.RiggedSymbols(m_totalLines + 1, SlotsRigType.BigWin, symbolChoiceIndex);
                                    m_spinWheel5.RiggedSymbols(m_totalLines + 1, SlotsRigType.BigWin, symbolChoiceIndex);
                                    break;
                                }
                            case SlotsRigType.SmallWin:
                                {
                                    isFreeSpined = true;
                                    // SmallWin rigs here take their third argument from the
                                    // simulator's multiplier instead of a random symbol choice.
                                    int multiplier = spinSim.GetRigMultiplier();

                                    m_isBigWinDebug = false;
                                    m_spinWheel1.RiggedSymbols(m_totalLines + 1, SlotsRigType.SmallWin, multiplier);
                                    m_spinWheel2.RiggedSymbols(m_totalLines + 1, SlotsRigType.SmallWin, multiplier);
                                    m_spinWheel3.RiggedSymbols(m_totalLines + 1, SlotsRigType.SmallWin, multiplier);
                                    m_spinWheel4.RiggedSymbols(m_totalLines + 1, SlotsRigType.SmallWin, multiplier);
                                    m_spinWheel5.RiggedSymbols(m_totalLines + 1, SlotsRigType.SmallWin, multiplier);
                                    break;
                                }
                            case SlotsRigType.BonusThree:
                                {
                                    targetScatterCount = 3;
                                    m_spinWheel1.RiggedSymbols(m_totalLines, SlotsRigType.BonusThree, targetScatterCount);
                                    if (m_spinWheel1.HasBonus) targetScatterCount--;

                                    m_spinWheel2.RiggedSymbols(m_totalLines, SlotsRigType.BonusThree, targetScatterCount);
                                    if (m_spinWheel2.HasBonus) targetScatterCount--;


                                    m_spinWheel3.RiggedSymbols(m_totalLines, SlotsRigType.BonusThree, targetScatterCount);
                                    if (m_spinWheel3.HasBonus) targetScatterCount--;

                                    m_spinWheel4.RiggedSymbols(m_totalLines, SlotsRigType.BonusThree, targetScatterCount);
                                    if (m_spinWheel4.HasBonus) targetScatterCount--;

                                    m_spinWheel5.RiggedSymbols(m_totalLines, SlotsRigType.BonusThree, targetScatterCount);
                                    if (m_spinWheel5.HasBonus) targetScatterCount--;

                                    break;
                                }

                            case SlotsRigType.ScatterThree:
                                {
                                    targetScatterCount = 3;
                                    m_spinWheel1.RiggedSymbols(m_totalLines, SlotsRigType.ScatterThree, targetScatterCount);
                                    if (m_spinWheel1.HasScatter) targetScatterCount--;

                                    m_spinWheel2.RiggedSymbols(m_totalLines, SlotsRigType.ScatterThree, targetScatterCount);
                                    if (m_spinWheel2.HasScatter) targetScatterCount--;

                                    m_spinWheel3.RiggedSymbols(m_totalLines, SlotsRigType.ScatterThree, targetScatterCount);
                                    if (m_spinWheel3.HasScatter) targetScatterCount--;

                                    m_spinWheel4.RiggedSymbols(m_totalLines, SlotsRigType.ScatterThree, targetScatterCount);
                                    if (m_spinWheel4.HasScatter) targetScatterCount--;

                                    m_spinWheel5.RiggedSymbols(m_totalLines, SlotsRigType.ScatterThree, targetScatterCount);
                                    if (m_spinWheel5.HasScatter) targetScatterCount--;

                                    break;
                                }

                            case SlotsRigType.ScatterFour:
                                {
                                    targetScatterCount = 4;
                                    m_spinWheel1.RiggedSymbols(m_totalLines, SlotsRigType.ScatterFour, targetScatterCount);
                                    if (m_spinWheel1.HasScatter) targetScatterCount--;

                                    m_spinWheel2.RiggedSymbols(m_totalLines, SlotsRigType.ScatterFour, targetScatterCount);
                                    if (m_spinWheel2.HasScatter) targetScatterCount--;

                                    m_spinWheel3.RiggedSymbols(m_totalLines, SlotsRigType.ScatterFour, targetScatterCount);
                                    if (m_spinWheel3.HasScatter) targetScatterCount--;

                                    m_spinWheel4.RiggedSymbols(m_totalLines, SlotsRigType.ScatterFour, targetScatterCount);
                                    if (m_spinWheel4.HasScatter) targetScatterCount--;

                                    m_spinWheel5.RiggedSymbols(m_totalLines, SlotsRigType.ScatterFour, targetScatterCount);
                                    if (m_spinWheel5.HasScatter) targetScatterCount--;

                                    break;
                                }
                        }
                    }
                    else
                    {
                        m_spinWheel1.RandomizeSymbols(isFreeSpin);
                        m_spinWheel2.RandomizeSymbols(isFreeSpin);
                        m_spinWheel3.RandomizeSymbols(isFreeSpin);
                        m_spinWheel4.RandomizeSymbols(isFreeSpin);
                        m_spinWheel5.RandomizeSymbols(isFreeSpin);
                    }
                }
                else
                {
                    m_spinWheel1.RandomizeSymbols(isFreeSpin);
                    m_spinWheel2.RandomizeSymbols(isFreeSpin);
                    m_spinWheel3.RandomizeSymbols(isFreeSpin);
                    m_spinWheel4.RandomizeSymbols(isFreeSpin);
                    m_spinWheel5.RandomizeSymbols(isFreeSpin);
                }
            }
            else
            {
                m_spinWheel1.RandomizeSymbols(isFreeSpin);
                m_spinWheel2.RandomizeSymbols(isFreeSpin);
                m_spinWheel3.RandomizeSymbols(isFreeSpin);
                m_spinWheel4.RandomizeSymbols(isFreeSpin);
                m_spinWheel5.RandomizeSymbols(isFreeSpin);
            }

            // The countdown advances only outside a free-spin run.
            if (m_freeSpinCounter <= 0)
            {
                m_rigCount--;
            }

            // Scores whatever the reels hold after the randomize or rig call above; no Spin call
            // is made.
            CheckIfWon(resultCells);

            // Bet units times the bet value give the spin's coin payout.
            spinPayout = m_totalWin * (long)BaseCanvas<SlotsHUD>.Instance.BetValue;
            payout += spinPayout;

            // Spins outside a free-spin run advance the spin index directly; during a run the
            // index only advances when the run ends.
            if (indexSimulation < spinSim.spinCount)
            {
                if (!isFreeSpin)
                {
                    indexSimulation++;
                }
                else
                {
                    // During a run each pass uses one free spin; when the counter hits 0 the run
                    // ends and the scatter count is reset.
                    m_freeSpinCounter--;
                    payoutFreeSpin += spinPayout;
                    Debug.Log("<color=green> [FREE SPIN COUNT]" + m_freeSpinCounter +"</color>");
                    // Ending the run counts as one more step toward the requested spin count.
                    if (m_freeSpinCounter == 0)
                    {
                        Debug.Log("<color=green> [FREE SPIN INDEX]" + (indexSimulation + 1) + "</color>");
                        isFreeSpin = false;
                        payoutFreeSpin = 0;
                        freeSpinNum = 0;
                        indexSimulation++;
                        MonoManager<SlotsGameController>.Instance.ScatterCounter = 0;
                    }
                }
            }
            isFreeSpined = false;
            m_totalWin = 0;
            spinPayout = 0;

            // Each bonus trigger adds the simulator's flat minigame payout instead of playing a
            // minigame.
            if (m_bIsBonus)
            {
                payout += (long)spinSim.minigamePayout;
            }

            // Scatter triggers grant free spins by the scatter count: 3 gives 5, 4 gives 10, and 5
            // or any other count gives 15.
            if (m_bIsScatter)
            {
                int scatterNum = MonoManager<SlotsGameController>.Instance.ScatterCounter;
                int freeSpinGained = 0;
                switch (scatterNum)
                {
                    case 3:
                        freeSpinGained = 5;
                        break;
                    case 4:
                        freeSpinGained = 10;
                        break;
                    case 5:
                        freeSpinGained = 15;
                        break;
                    default:
                        freeSpinGained = 15;
                        break;
                }
                m_freeSpinCounter += freeSpinGained;
                // The loop bound grows by the free spins won so they fit within the loop.
                numberOfSpin += freeSpinGained;
                freeSpinNum += freeSpinGained;
                isFreeSpin = true;
                Debug.Log("<color=green> [FREE SPINS]" + freeSpinGained + "</color>");
            }

            // The simulation stops as soon as the spin index reaches the requested count.
            if (indexSimulation == spinSim.spinCount)
            {
                Debug.Log("<color=red> 1 [FREE SPINS]" + indexSimulation + "</color>");
                Debug.Log("<color=red> 2 [FREE SPINS]" + numberOfSpin + "</color>");
                break;
            }
        }

        Debug.Log("<color=green> [FREE SPINS]" + numberOfSpin + "</color>");

        spinSim.totalPayout.text = payout.ToString("N0");
        // Only the requested spins are charged, at the current total bet, since free spins cost
        // nothing.
        ulong deductedSum = (ulong)spinSim.spinCount * BaseCanvas<SlotsHUD>.Instance.TotalBet;
        if(deductedSum >(ulong)payout)
        {
            ulong amountLost = deductedSum - (ulong)payout;
            // The value is the payout divided by the average loss per spin, using integer
            // division: 100 spins at 1,000 deduct 100,000, a payout of 80,000 loses 20,000, or 200
            // per spin, giving 400. It is only computed when the player lost overall.
            float tempRVE = (deductedSum - amountLost) / (amountLost / (ulong)spinSim.spinCount);
            spinSim.rateOfExhaustion.text = tempRVE.ToString();
        }
        
    }

    /// <summary>
    /// Plays the theme's voice clip, queued by Initialize one second after setup.
    /// </summary>
    private void PlayThemeVoice()
    {
        // No voice plays during the tutorial.
        if (BaseCanvas<TutorialOverlay>.Exist() && BaseCanvas<TutorialOverlay>.Instance.m_isOnTutorial)
            return;

        string voiceClip = string.Empty;

        switch (Profile.GetTheme())
        {
            case Themes.BeachParty:
                voiceClip = "BeachParty";
                break;

            case Themes.Clash:
                voiceClip = "RoyalClash";
                break;

            case Themes.Detective:
                voiceClip = "Inspector";
                break;

            case Themes.Fairy:
                voiceClip = "Fairy";
                break;

            case Themes.JewelRush:
                voiceClip = "Jewel";
                break;

            case Themes.KnightSaga:
                voiceClip = "KnightSaga";
                break;

            case Themes.Ocean:
                voiceClip = "OceanFun";
                break;

            case Themes.PirateQuest:
                voiceClip = "PirateQuest";
                break;

            case Themes.PocketHeroes:
                voiceClip = "PocketHeroes2";
                break;

            case Themes.SugarLand:
                voiceClip = "SugarLand";
                break;

            case Themes.SushiRoll:
                voiceClip = "SushiRoll";
                break;

            case Themes.TreasuresEgypt:
                voiceClip = "TreasuresEgypt";
                break;

            case Themes.Viking:
                voiceClip = "Viking";
                break;

            case Themes.WildWest:
                voiceClip = "WildWest";
                break;

            case Themes.WitchForest:
                voiceClip = "WitchForest";
                break;

            case Themes.Wolf:
                voiceClip = "BigBadWolf";
                break;

            case Themes.Easter:
                voiceClip = "Easter";
                break;

            case Themes.Spring:
                voiceClip = "Spring";
                break;

            case Themes.Summer:
                voiceClip = "Summer";
                break;

            case Themes.Winter:
                voiceClip = "Winter";
                break;

        }

        // Themes without a case leave the clip empty and play nothing.
        if(voiceClip != string.Empty)
        {
            MonoManager<AudioManager>.Instance.PlaySound(voiceClip, false);
        }
    }

    /// <summary>
    /// Grants free spins from outside: when idle it queues 4 and spins at once; during a spin it
    /// requests a three-scatter trigger for CheckIfWon or ShowResultSequence to apply.
    /// </summary>
    public void ActivateScatter()
    {
        if (m_doneSpinning)
        {
            AddFreeSpin(4);
            CoroutineSpinWheel();
        }
        else
        {
            // Also setting the scatter flag directly covers a spin whose scoring has already run.
            m_scatterOverride = 3;
            m_bIsScatter = true;
        }
    }

    /// <summary>
    /// Works like ActivateScatter, then also releases ShowResultSequence from its wait on the
    /// overlay flag.
    /// </summary>
    public void ForcedScatterCallback()
    {
        if (m_doneSpinning)
        {
            AddFreeSpin(4);
            CoroutineSpinWheel();
        }
        else
        {
            m_scatterOverride = 3;
            m_bIsScatter = true;
        }

        // Cleared in both cases, so a waiting result sequence continues.
        m_bIsInBonusOverlay = false;
    }

    /// <summary>
    /// Callback from the first-open free-spin offer made in Initialize.
    /// </summary>
    void FirstFreeSpin()
    {
        BaseCanvas<SlotsHUD>.Instance.EnableInput(false);
        BaseCanvas<SlotsHUD>.Instance.FirstFreeSpin();
        // With 4 free spins queued before the spin starts, CoroutineSpinWheel charges no bet.
        AddFreeSpin(4);
        CoroutineSpinWheel();
    }

    /// <summary>
    /// Raises the spin count kept in PlayerPrefs; the first log shows the field's value from the
    /// previous call.
    /// </summary>
    public void UpdateSpinCount()
    {
        Debug.LogError("countAfterGet = " + m_spinCount);
        // The stored value is read, raised by one and written back, so the field only mirrors
        // PlayerPrefs.
        m_spinCount = PlayerPrefs.GetInt("SlotsSpinCount");
        m_spinCount ++;
        Debug.LogError("countAfterIncrement = " + m_spinCount);
        PlayerPrefs.SetInt("SlotsSpinCount", m_spinCount);
        Debug.LogError("countAfterSet = " + m_spinCount);
    }

    /// <summary>
    /// Adds the current win to the tournament: 1.5% goes to the prize pool and the player's score
    /// rises by the win divided by a per-tier divisor.
    /// </summary>
    public void TournamentPlayerDataUpdate()
    {
        // Divisors by bet category: 1,000, 200,000 or 5,000,000; any other category keeps the last
        // value.
        switch (Profile.GetBetCategory())
        {
            case 0: scoreDerterminant = 1000;break;
            case 1: scoreDerterminant = 200000; break;
            case 2: scoreDerterminant = 5000000; break;
        }

        // 1.5% of the win goes to the pool, truncated: a win of 10,000 adds 150.
        MonoManager<PlayerDataManager>.Instance.CurrentTournament.prizePool += (ulong)((double)m_totalWin * 0.015);
        for (int i = 0; i < MonoManager<PlayerDataManager>.Instance.PlayerTournamentRanking.Count; i++)
        {
            if (MonoManager<PlayerDataManager>.Instance.PlayerTournamentRanking[i].m_isPlayer)
            {
                // Only the player's own entry gains score: in tier 1 a win of 1,000,000 adds 5.
                MonoManager<PlayerDataManager>.Instance.PlayerTournamentRanking[i].m_score += (int)(m_totalWin / scoreDerterminant);
            }
        }
        
    }

    /// <summary>
    /// Stops anticipation on reels 3 to 5, the only reel overlays PlayPuro is called on.
    /// </summary>
    public void StopAllPuro()
    {
        m_wheelAnimations[2].StopPuro();
        m_wheelAnimations[3].StopPuro();
        m_wheelAnimations[4].StopPuro();
    }

    /// <summary>
    /// Converts a minigame prize into coins and ends the minigame with that amount.
    /// </summary>
    public void MinigamePrize(long p_prize)
    {
        // The multiplier index is the bonus count minus 3: 3 bonus reels use entry 0 and 5 use
        // entry 2, so this needs m_bonusCounter of at least 3.
        long multiplier = m_dataHolder.m_minigameData.m_multiplier[m_bonusCounter - 3];
        // Prize times total bet times multiplier: a prize of 4 with a total bet of 500 and a
        // multiplier of 2 gives 4,000.
        long prizeWithBet = p_prize * (long)BaseCanvas<SlotsHUD>.Instance.TotalBet * multiplier;
        BaseCanvas<MinigameGameOverlay>.Instance.EndMinigame(prizeWithBet);
    }
}
