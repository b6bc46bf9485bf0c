/// <summary>
/// Normal is last at 6, so the default value is ProgressiveJackpot, not Normal.
/// </summary>
public enum ThemeType
{
    ProgressiveJackpot,
    Cumulative,
    ExpandedWild,
    WildConverter,
    WildMultiplier,
    StickyWild,
    Normal,

    // Bonus games by slot chapter: SlotsPaytable compares chapter - 1 with these, so each is its
    // chapter's Themes index (0 to 17), and the first seven share their numbers with the values
    // above. No switch on a ThemeType may name both members of such a pair.
    WitchForest = (int)Themes.WitchForest,
    HighNoon = (int)Themes.WildWest,
    SurfsUp = (int)Themes.BeachParty,
    MysteryOfTheNile = (int)Themes.TreasuresEgypt,
    KnightsQuest = (int)Themes.KnightSaga,
    TheBlackPearl = (int)Themes.PirateQuest,
    GemSearch = (int)Themes.JewelRush,
    MonsterHatcher = (int)Themes.PocketHeroes,
    WasabiBlitz = (int)Themes.SushiRoll,
    SugarRush = (int)Themes.SugarLand,
    FaerieMagic = (int)Themes.Fairy,
    TavernBrawl = (int)Themes.Viking,
    TowerBombers = (int)Themes.Clash,
    CSI = (int)Themes.Detective,
    ClownfishCatch = (int)Themes.Ocean,
    RedHood = (int)Themes.Wolf,
    BunnyBop = (int)Themes.Easter,
    VivaLaPuebla = (int)Themes.CincoMayo
}
