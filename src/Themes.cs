using System.Linq;

//NOTE: Don't change the sorted values because it is according to the 28 themes index.Start from WitchForest
public enum Themes
{
    /// <summary>
    /// Each value is the theme index, from WitchForest 0 to Dinosaur 27, so new themes go only at
    /// the end.
    /// </summary>
    WitchForest,
    WildWest,
    BeachParty,
    TreasuresEgypt,
    KnightSaga,
    PirateQuest,
    JewelRush,
    PocketHeroes,
    SushiRoll,
    SugarLand,
    Fairy,
    Viking,
    Clash,
    Detective,
    Ocean,
    Wolf,
    Easter,
    CincoMayo,
    Golf,
    Halloween,
    Football,
    Thanksgiving,
    Winter,
    Spring,
    Summer,
    Fall,
    Camping,
    Dinosaur,
}
