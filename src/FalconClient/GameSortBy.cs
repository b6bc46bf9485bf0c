/*
 * Sort keys, valued GamePlayed 0, GamesWon 1 and GameBet 2.
 */
namespace FalconClient
{
    public enum GameSortBy
    {
        GamePlayed,
        GamesWon,
        GameBet,
    }
}
