/// <summary>
/// Card suits in alphabetical order, valued Clubs 0 to Spades 3.
/// </summary>
public enum Suit
{
    Clubs,
    Diamonds,
    Hearts,
    Spades,
}
