/// <summary>
/// What the mansion rooms are built and upgraded with: the common materials come from the shop
/// briefcases, the rest are each unique to one room and come from quests (named as the quests'
/// item rewards, QuestReward).
/// </summary>
public enum MansionMaterials
{
    Bricks,
    Wood,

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
