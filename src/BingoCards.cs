/// <summary>
/// How many bingo cards the player plays: the value is the count minus one (BingoController
/// prices and loops over value + 1 cards), and BingoMenuOverlay casts 0, 1, 2.
/// </summary>
public enum BingoCards
{
    ONE_CARD,
    TWO_CARD,
    THREE_CARD
}
