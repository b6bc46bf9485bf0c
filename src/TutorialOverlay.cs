using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// First-play slots tutorial, shown to a new player until it is done once, on the first theme's
/// machine. It runs through screens 0 to 9. On the spin screens (2, 5 and 8) the player spins the
/// slot machine, which lands on the tutorial's fixed symbols for that screen and calls NextScreen
/// when the spin is over; every other screen moves on with a tap. The last tap marks the tutorial
/// done and closes it.
/// </summary>
public class TutorialOverlay : BaseOverlay<TutorialOverlay>
{
    #region Fields
    private const int LAST_SCREEN = 9;

    /// <summary>
    /// The dialog line of each screen, by screen number.
    /// </summary>
    private static readonly string[] s_dialogs =
    {
        "Welcome to the casino! Let me show you how to win on the slots.",
        "Every spin bets on each line you play. Matching symbols on a line pay out.",
        "Tap SPIN to play!",
        "You won! A line pays when its symbols match from the leftmost reel.",
        "Wild symbols stand in for any other symbol to complete a line.",
        "Let's see the wilds at work. Tap SPIN!",
        "Nice win! Every spin also gives you experience to level up.",
        "The more lines you play, the more ways you have to win.",
        "One more spin for luck. Tap SPIN!",
        "You're all set! Have fun and good luck!",
    };

    [SerializeField] private Text m_txtDialog;
    [SerializeField] private GameObject m_tapAnywhere;

    /// <summary>
    /// True from Open until the last screen ends the tutorial. The slot game plays its tutorial
    /// spins while it is set.
    /// </summary>
    public bool m_isOnTutorial;

    /// <summary>
    /// Starts at -1 so that the first NextScreen lands on screen 0.
    /// </summary>
    public int m_currentScreen = -1;
    #endregion

    #region Public methods
    /// <summary>
    /// Both the start of the game and the login prompt open the tutorial for a new player; a
    /// tutorial already running goes on where it is.
    /// </summary>
    public override void Open()
    {
        if (m_isOnTutorial)
        {
            return;
        }
        base.Open();
        m_isOnTutorial = true;
        MonoManager<PlayerDataManager>.Instance.TutorialOpened = true;
        m_currentScreen = -1;
        NextScreen();
        // The tutorial's spins are real spins of the first theme's machine, opened from the slots
        // menu as a tap on its button would open it.
        BaseCanvas<ThemesOverlay>.Instance.Open();
        BaseCanvas<ThemesOverlay>.Instance.OnClickSlotsTheme(BaseCanvas<ThemesOverlay>.Instance.ThemeButtons[RemoteSettingsManager.initialThemes[0] - 1]);
    }

    /// <summary>
    /// Moves to the next screen. Past the last screen the tutorial is over: it is saved as done
    /// and the overlay closes.
    /// </summary>
    public void NextScreen()
    {
        m_currentScreen++;

        if (m_currentScreen > LAST_SCREEN)
        {
            EndTutorial();
            return;
        }

        m_txtDialog.text = s_dialogs[m_currentScreen];
        // The tap hint shows only where a tap moves on, not where the player has to spin.
        m_tapAnywhere.SetActive(!IsSpinScreen());
    }

    /// <summary>
    /// A tap on the overlay moves on, except on a spin screen, which waits for the spin.
    /// </summary>
    public void OnClickNext()
    {
        if (!m_isOnTutorial || IsSpinScreen())
        {
            return;
        }

        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        NextScreen();
    }
    #endregion

    #region Private methods
    private bool IsSpinScreen()
    {
        return m_currentScreen == 2 || m_currentScreen == 5 || m_currentScreen == 8;
    }

    private void EndTutorial()
    {
        m_isOnTutorial = false;
        MonoManager<PlayerDataManager>.Instance.TutorialDone = true;
        MonoManager<DeltaDNAManager>.Instance.Tutorial("Slots");
        // The machine closes with the tutorial; the start goes on to the lobby.
        MonoManager<SlotsGameController>.Instance.Close();
        BaseCanvas<SlotsHUD>.Instance.Close();
        Close();
    }
    #endregion
}
