/// <summary>
/// Where an inbox gift comes from: a Facebook friend, a referral, or the game's admin.
/// </summary>
public enum GiftTypeEnum
{
    FB_GIFT,
    REFER_GIFT,
    ADMIN_GIFT
}
