/// <summary>
/// The screen or game the player is in. Standby is 0, the top of the lobby, so an unset mode is
/// the lobby; TopBarHUD's back button treats Standby as "nowhere further back". NewsOverlay matches
/// a link against the names with "menu", "sublobby" or "lobby" appended, and analytics send the
/// names, so they must stay as they are.
/// </summary>
public enum GameMode
{
    Standby,
    MainLobby,
    MainMenu,
    Favorites,
    TableGamesSubLobby,
    OtherGamesSubLobby,
    SlotsMenu,
    Slots,
    ClassicSlotMenu,
    ClassicSlot,
    Classic,
    BlackJackMenu,
    BlackJack,
    RouletteMenu,
    Roulette,
    BaccaratMenu,
    Baccarat,
    CrapsMenu,
    Craps,
    VideoPokerMenu,
    VideoPoker,
    KenoMenu,
    Keno,
    BingoMainMenu,
    BingoMenu,
    Bingo,
    DozerMenu,
    Dozer,
    TournamentLobby,
    DesignHome,
    MansionLawn,
    MansionRoom,
    MansionUpgrade
}
