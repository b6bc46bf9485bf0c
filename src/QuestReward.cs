/// <summary>
/// Quest rewards: bronze, silver and gold at 0 to 2, then named items from Chandelier at 3 to
/// Countertop at 20.
/// </summary>
public enum QuestReward
{
    bronze,
    silver,
    gold,
    Chandelier,
    Statue,
    Tiles,
    Couch,
    Table,
    Piano,
    Bed,
    Lamp,
    TV,
    PokerTable,
    Bar,
    BilliardTable,
    Shrubs,
    Fountain,
    OrnamentalPlants,
    Car,
    Motorcycle,
    Countertop
}
