/// <summary>
/// Kinds of view text, valued Coin 0 through Prize 7.
/// </summary>
public enum ViewText
{
    Coin,
    BonusCoin,
    CoinsWall,
    CoinsShower,
    GiantCoins,
    Gift,
    BonusXP,
    Prize
}
