using UnityEngine;

/// <summary>
/// The lobby's views on the main menu: the main lobby and its two sub-lobbies, table games
/// (blackjack, roulette, baccarat, craps) and other games (video poker, bingo, keno, dozer). Each
/// switch shows its view and sets the matching game mode, which the top bar's back button follows.
/// </summary>
public class NewMainMenu : MonoBehaviour
{
    #region Fields
    private static NewMainMenu s_instance;

    [SerializeField] private GameObject m_mainLobby;
    [SerializeField] private GameObject m_tableGames;
    [SerializeField] private GameObject m_otherGames;
    #endregion

    #region Properties
    /// <summary>
    /// The views live on the main menu; the first use adds them there when the menu did not bring
    /// them.
    /// </summary>
    public static NewMainMenu instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = BaseBundledOverlay<MainMenuOverlay>.Instance.gameObject.AddComponent<NewMainMenu>();
            }
            return s_instance;
        }
    }
    #endregion

    #region Life cycle
    private void Awake()
    {
        s_instance = this;
    }
    #endregion

    #region Public methods
    public void GoToMainLobby()
    {
        ShowView(m_mainLobby);
        Profile.SetGameMode(GameMode.Standby);
        BaseCanvas<TopBarHUD>.Instance.UpdateMode();
    }

    public void TableGames()
    {
        ShowView(m_tableGames);
        Profile.SetGameMode(GameMode.TableGamesSubLobby);
        BaseCanvas<TopBarHUD>.Instance.UpdateMode();
    }

    public void OtherGames()
    {
        ShowView(m_otherGames);
        Profile.SetGameMode(GameMode.OtherGamesSubLobby);
        BaseCanvas<TopBarHUD>.Instance.UpdateMode();
    }
    #endregion

    #region Private methods
    private void ShowView(GameObject p_view)
    {
        m_mainLobby.SetActive(p_view == m_mainLobby);
        m_tableGames.SetActive(p_view == m_tableGames);
        m_otherGames.SetActive(p_view == m_otherGames);
    }
    #endregion
}
