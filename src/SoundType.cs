/// <summary>
/// Sound effect identifiers, with Sound_None as the zero default and the 16 others running from
/// Sound_BonusXPCollected at 1 to Sound_dozerGiftandCoins at 16.
/// </summary>
public enum SoundType
{
    Sound_None,
    Sound_BonusXPCollected,
    Sound_CoinOnTable,
    Sound_CoinCollected,
    Sound_GiantActivated,
    Sound_Levelup,
    Sound_PrizeGenerated,
    Sound_Regeneration,
    Sound_PrizeCollected,
    Sound_Shake,
    Sound_OpenWall,
    Sound_CloseWall,
    Sound_GiftCoins,
    Sound_TurnSpecialCoins,
    Sound_FallingGiant,
    Sound_SilverCoin,
    Sound_dozerGiftandCoins,

}
