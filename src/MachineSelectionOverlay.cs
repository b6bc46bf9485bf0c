/*
 * Drives an overlay for one slot theme with three betting-category buttons. Opening it resets the
 * layout, the diamond prices and the buttons for that theme. Tapping a category can enter the
 * machine, start a theme download in tournament lobby mode, or run a two-tap diamond unlock. In
 * tournament mode, InitializeTournamentData must run before UpdatePrizeAndActivePlayersText or
 * SetPotValue, because both read the stored tournament item and index. Download progress and the
 * download lock go to the button recorded in m_categoryTap, which the download branch of
 * OnTapCategory sets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MachineSelectionOverlay : BaseOverlay<MachineSelectionOverlay> {
    [SerializeField]
    private Sprite[] m_slotSprites;
    [SerializeField]
    private Text m_popupText;
    [SerializeField]
    private GameObject m_popupObject;
    [SerializeField]
    private RectTransform[] m_popupPositions;
    [SerializeField]
    private CategoryButton[] m_catbutton;
    [SerializeField]
    private ProgressiveJackpotIndicator[] m_jackpotIndicator;
    
    private int m_theme;
    private int m_themeIndex;
    private int m_categoryTap;
    /// <summary>
    /// Works with m_categoryTap: the first tap on a locked category only shows a popup, and a
    /// second tap on that same category spends the diamonds.
    /// </summary>
    private bool m_isFirstTap = true;
    /// <summary>
    /// Diamond price for each category, indexed 0 to 2; Init fills it.
    /// </summary>
    private int[] m_diamonds = new int[3];

    [SerializeField]
    private RectTransform machineParent;
    [SerializeField]
    private RectTransform popupObject;
    /// <summary>
    /// Together with IsAdjusted, this lets the two panels be shifted up by 2 at most once per
    /// instance, whichever branch of Init runs first.
    /// </summary>
    private bool oneTimeOnly;

    [SerializeField]
    private Text m_timeText;
    private TimeSpan m_span;

    [SerializeField]
    private GameObject timer;
    [SerializeField]
    private GameObject title;


    private int m_activePlayers;
    private ulong m_potValue;
    int m_tournamentIndex;

    /// <summary>
    /// Set at the end of every Init, so the jackpot-theme shift can only happen on the first Init.
    /// </summary>
    private bool IsAdjusted = false;

    private DateTime expireDate;

    public Sprite[] SlotImages { get { return m_slotSprites; } }

    public void Open(int p_theme) {
        Init(p_theme);
        Open();
    }

    private void Init(int p_theme) {
        // Themes where p_theme + 1 is 11, 13 or 14 have their jackpot indicators assigned the
        // theme here but left hidden.
        if (p_theme + 1 == 11 || p_theme + 1 == 14 || p_theme + 1 == 13) {
            for (int i = 0; i < m_jackpotIndicator.Length; i++) {
                m_jackpotIndicator[i].m_theme = (Themes)p_theme;
                m_jackpotIndicator[i].gameObject.SetActive(false);
            }

            if (!IsAdjusted)
            {
                machineParent.position = new Vector3(machineParent.position.x, machineParent.position.y + 2, machineParent.position.z);
                popupObject.position = new Vector3(popupObject.position.x, popupObject.position.y + 2, popupObject.position.z);
                oneTimeOnly = true;
            }     
        } else {
            // In the tournament lobby the first Init skips the shift. Because IsAdjusted becomes
            // true right after, a later jackpot theme does not shift either.
            if (!oneTimeOnly && Profile.GetGameMode() != GameMode.TournamentLobby) {
                machineParent.position = new Vector3(machineParent.position.x, machineParent.position.y + 2, machineParent.position.z);
                popupObject.position = new Vector3(popupObject.position.x, popupObject.position.y + 2, popupObject.position.z);
                oneTimeOnly = true;
            }
            for (int i = 0; i < m_jackpotIndicator.Length; i++) {
                m_jackpotIndicator[i].gameObject.SetActive(false);
            }
        }

        ClosePopup();
        m_theme = p_theme;
        m_isFirstTap = true;
        m_themeIndex = SlotsDataManager.Instance.GetThemeIndex(p_theme);
        // A theme index of 20 or more doubles the prices, so index 20 gives 20/40/60 and index 5
        // gives 10/20/30.
        if (m_themeIndex >= 20) {
            m_diamonds[0] = 20;
            m_diamonds[1] = 40;
            m_diamonds[2] = 60;
        }
        else {
            m_diamonds[0] = 10;
            m_diamonds[1] = 20;
            m_diamonds[2] = 30;
        }

        for (int i = 0; i < m_catbutton.Length; i++) {
            m_catbutton [i].Init (m_theme,i);
		}

        // Title and timer are only switched here, for lobby mode. Outside the lobby they keep
        // their last state.
        if (Profile.GetGameMode() == GameMode.TournamentLobby) {
            title.gameObject.SetActive(false);
            timer.gameObject.SetActive(true);
        }

        IsAdjusted = true;
    }

    /// <summary>
    /// Clearing the tournament item stops UpdateTimeText from writing after the overlay closes.
    /// </summary>
    public override void Close() {
        m_tournamentItem = null;
        AudioManager.Instance.PlaySound("tapbt", false, 0f);
        base.Close();
        if (FavoriteOverlay.Exist() && ThemesOverlay.Exist())
            ThemesOverlay.Instance.Close();
        if (Profile.GetOnTournament() == 0) {
            TopBarHUD.Instance.SetActiveDrawer (true);
		}
    }

    public void OnTapCategory(int p_category) {
        // A category counts as open if the player's level meets its requirement or it was bought
        // with diamonds.
        if (PlayerDataManager.Instance.Level >= SlotsDataManager.Instance.GetLevelRequirement(m_theme, p_category) || PlayerDataManager.Instance.IsMachineUnlockedByDiamonds(m_theme, p_category)) {
			if (Profile.GetGameMode() == GameMode.TournamentLobby) {
                // The theme can be entered only when its sprites are cached or it is one of the
                // two initial themes. Otherwise it has to download first.
                if (SpriteStorage.Instance.IsCached(m_theme+ 1) || m_theme + 1 == RemoteSettingsManager.initialThemes[0] || m_theme + 1 == RemoteSettingsManager.initialThemes[1]) {
                    // base.Close skips this class's Close, so there is no tap sound and the
                    // tournament item stays set.
                    base.Close();
                    ThemesOverlay.Instance.SetBettingCategory(p_category);
                    ThemesOverlay.Instance.OnClickSlotsTheme(ThemesOverlay.Instance.ThemeButtons[m_theme]);
                    PlayerDataManager.Instance.CurrentTournament.betTier = p_category;
                    TournamentLobby.Instance.Close();
                    SetPotValue();
                }
                else {
                    // Stores the category so DownloadingProgress and SetDLLock target its button.
                    // All buttons are disabled while the download runs.
                    m_categoryTap = p_category;
                    SetDLLock(true);
                    ChangeInteractable(false);
                    SpriteStorage.Instance.DownloadLevel(m_theme + 1);
                }			
			} else {
				base.Close ();
				ThemesOverlay.Instance.SetBettingCategory (p_category);
				ThemesOverlay.Instance.OnClickSlotsTheme (ThemesOverlay.Instance.ThemeButtons [m_theme]);
			}

			if (FavoriteOverlay.Exist ()) 
				FavoriteOverlay.Instance.Close ();
		}
		else { 
			// Either a first tap or a tap on a different category shows the prompt. If the player
			// cannot pay, m_isFirstTap stays unchanged, so the next tap prompts again.
			if ((m_isFirstTap || (!m_isFirstTap && m_categoryTap != p_category))) {
                if (PlayerDataManager.Instance.Diamonds >= m_diamonds[p_category])
                {
                    OpenPopup(p_category, "Tap again to unlock!");
                    m_isFirstTap = false;
                    m_categoryTap = p_category;
                }
                else {
                    OpenPopup(p_category, "Not enough diamonds" );
                }
			} else {
				AudioManager.Instance.PlaySound ("unlocktheme2", false, 0f);
				PlayerDataManager.Instance.DeductPlayerDiamonds (m_diamonds [p_category]);
				PlayerDataManager.Instance.SetUnlockedMachine (m_theme, p_category);
				DeltaDNAManager.Instance.DiamondUnlockTracker (((Themes)m_theme).ToString (), ((BettingTier)p_category).ToString());
				// Re-running Init refreshes the buttons, closes the popup and resets m_isFirstTap.
				Init (m_theme);
				ThemesOverlay.Instance.UpdateInfo ();
				m_catbutton [p_category].PlayUnlockAnimation ();
			}
		}
    }

    private void OpenPopup(int p_category, string p_text) {
        m_popupText.text = p_text;
        m_popupObject.SetActive(true);
        // The popup moves to the anchor for the tapped category, so m_popupPositions needs one
        // entry per category.
        m_popupObject.transform.position = m_popupPositions[p_category].position;
    }

    private void ClosePopup() {
        m_popupObject.SetActive(false);
    }

    public void UpdateJackpots() {
        // Only the three jackpot themes refresh their indicators.
        if (m_theme + 1 == 11 || m_theme + 1 == 14 || m_theme + 1 == 13) {
            for (int i = 0; i < m_jackpotIndicator.Length; i++) {
                m_jackpotIndicator[i].UpdateJackpot();
            }
        }
    }

    /// <summary>
    /// Relies on m_categoryTap still holding the category whose download was started.
    /// </summary>
    public void DownloadingProgress(float value) {
        m_catbutton[m_categoryTap].fillDownload(value);
    }

    public void ChangeInteractable(bool value) {

        for (int i = 0; i < m_catbutton.Length; i++) {
            m_catbutton[i].ChangeInteractable(value);
        }
    }

    public void SetDLLock(bool value) {
        m_catbutton[m_categoryTap].m_DLLock.gameObject.SetActive(value);
    }

    TournamentItem m_tournamentItem;

    public void InitializeTournamentData(TournamentItem tourney) {  

        m_tournamentItem = tourney;
        // The shown tournament's place in the list, whose pot SetPotValue reads.
        m_tournamentIndex = PlayerDataManager.Instance.PlayerTournaments.IndexOf(tourney.Tournament);
        UpdateTimeText();
        UpdatePrizeAndActivePlayersText();
    }


    public void UpdateTimeText() {
        if (m_tournamentItem != null) {
            m_timeText.text = "ENDS IN:" + m_tournamentItem.m_timeText.text;
        }
    }

    public void UpdatePrizeAndActivePlayersText() {

        // With no active players, every tier shows 0.
        if (m_tournamentItem.m_activePlayers == 0) {
            m_catbutton[0].m_activePlayerText.text = "0";
            m_catbutton[1].m_activePlayerText.text = "0";
            m_catbutton[2].m_activePlayerText.text = "0";
        }
        else {
            // Splits the players at random: tier 0 gets 25–35%, tier 1 30–50%, and tier 2 the
            // rest. For example, 100 players with factors 0.3 and 0.4 gives 30, 40 and 30. Calling
            // this again can give different numbers.
            int part1 = (int)(Math.Round(m_tournamentItem.m_activePlayers * UnityEngine.Random.Range(.25f, .35f)));
            int part2 = (int)(Math.Round(m_tournamentItem.m_activePlayers * UnityEngine.Random.Range(.3f, .5f)));

            m_catbutton[0].m_activePlayerText.text = part1.ToString();
            m_catbutton[1].m_activePlayerText.text = part2.ToString();
            m_catbutton[2].m_activePlayerText.text = (m_tournamentItem.m_activePlayers - (part1 + part2)).ToString();
        }

        // Tier 0 shows a 500th of the pool, tier 1 a tenth, and tier 2 the whole pool. A pool of
        // 50,000 shows 100, 5,000 and 50,000.
        m_catbutton[0].m_potValue.text = (m_tournamentItem.m_prizePool / 500).ToString("N0");
        m_catbutton[1].m_potValue.text = (m_tournamentItem.m_prizePool / 10).ToString("N0");
        m_catbutton[2].m_potValue.text = m_tournamentItem.m_prizePool.ToString("N0");

    }

    /// <summary>
    /// Uses the same divisors as the display. It parses the shown player count back from the button
    /// text, so the stored count matches what the player saw. A bet category outside 0 to 2 changes
    /// nothing.
    /// </summary>
    public void SetPotValue()
    {
        switch (Profile.GetBetCategory())
        {
            case 0:
                PlayerDataManager.Instance.CurrentTournament.prizePool = PlayerDataManager.Instance.PlayerTournaments[m_tournamentIndex].prizePool / 500;
                PlayerDataManager.Instance.CurrentTournament.activePlayers = int.Parse(m_catbutton[0].m_activePlayerText.text);
                break;
            case 1:
                PlayerDataManager.Instance.CurrentTournament.prizePool = PlayerDataManager.Instance.PlayerTournaments[m_tournamentIndex].prizePool / 10;
                PlayerDataManager.Instance.CurrentTournament.activePlayers = int.Parse(m_catbutton[1].m_activePlayerText.text);
                break;
            case 2:
                PlayerDataManager.Instance.CurrentTournament.prizePool = PlayerDataManager.Instance.PlayerTournaments[m_tournamentIndex].prizePool;
                PlayerDataManager.Instance.CurrentTournament.activePlayers = int.Parse(m_catbutton[2].m_activePlayerText.text);
                break;
        }
    }
}
