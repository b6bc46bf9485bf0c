/// <summary>
/// The ten collections, 0 to 9 with no gaps: slot bonuses draw Random.Range(0, 10), the briefcases
/// draw uids 0 to 9 (the rarest tier 6 to 9), and the collection rows and saved data are cast from
/// 0 to Count-1. The name is shown as the collection's title (Stones as "Gems") and is the key of
/// the saved counts.
/// </summary>
public enum CollectiblesType
{
    Stones,
    Shells,
    Stamps,
    Coins,
    Cards,
    Dice,
    Watches,
    Perfumes,
    Crowns,
    Trophies
}
