/// <summary>
/// Game categories a quest can target, with all last at 11.
/// </summary>
public enum QuestGames
{
    slots,
    baccarat,
    blackJack,
    roulette,
    craps,
    bingo,
    keno,
    dozer,
    videoPoker,
    tableGames,
    otherGames,
    all

}
