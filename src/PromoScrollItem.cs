/*
 * Sends the player from a promo item to the destination named by a serialized tag. It first closes
 * the menu overlay that matches the current game mode, then opens the main menu overlay, and then
 * calls the main-menu or shop routine that the tag selects. A mode or tag that no case matches
 * simply skips that step, which leaves the main menu open.
 */
using UnityEngine;

public class PromoScrollItem : MonoBehaviour
{
    /// <summary>
    /// Set per instance and matched in Redirect by exact, case-sensitive comparison, for example
    /// "keno" or "iap"; "iap" opens the shop rather than a game section.
    /// </summary>
    [SerializeField] private string redirection_tag;

    private void Start()
    {

    }

    public void Redirect()
    {
        // A mode with no case here closes nothing, but the main menu still opens below.
        switch (Profile.GetGameMode())
        {
            case GameMode.BlackJackMenu:
            case GameMode.BaccaratMenu:
            case GameMode.RouletteMenu:
            case GameMode.CrapsMenu:
            case GameMode.KenoMenu:
            case GameMode.DozerMenu:
            // The bingo main menu closes the same overlay as the table games, while BingoMenu
            // closes its own overlay.
            case GameMode.BingoMainMenu:
                CitiesOverlay.Instance.Close();
                break;

            case GameMode.BingoMenu:
                BingoMenuOverlay.Instance.Close();
                break;

            case GameMode.VideoPokerMenu:
                VideoPokerMenuOverlay.Instance.Close();
                break;

            case GameMode.SlotsMenu:
                ThemesOverlay.Instance.Close();
                break;
        }

        // Opened before the tag switch so each redirect routine runs with the main menu already
        // up; the shop opens on top of it.
        MainMenuOverlay.Instance.Open();

        switch (redirection_tag)
        {
            case "blackjack":
                MainMenuOverlay.Instance.RedirectBlackjack();
                break;

            case "slots":
                MainMenuOverlay.Instance.OnClickSlots();
                break;

            case "videopoker":
                MainMenuOverlay.Instance.RedirectVideoPoker();
                break;

            case "iap":
                ShopOverlay.Instance.Open();
                break;

            case "roulette":
                MainMenuOverlay.Instance.RedirectRoulette();
                break;

            case "bingo":
                MainMenuOverlay.Instance.RedirectBingo();
                break;

            case "keno":
                MainMenuOverlay.Instance.RedirectKeno();
                break;

            case "dozer":
                MainMenuOverlay.Instance.RedirectDozer();
                break;

            case "craps":
                MainMenuOverlay.Instance.RedirectCraps();
                break;

            case "baccarat":
                MainMenuOverlay.Instance.RedirectBacarrat();
                break;
        }
    }
}
