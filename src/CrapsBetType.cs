/// <summary>
/// The kind of a craps bet spot, set on each spot in the scene; CrapsGameController settles a spot
/// by its kind.
/// </summary>
public enum CrapsBetType
{
    PassLine,
    NotPassLine,
    Come,
    NoCome,
    ComePoint,
    NoComePoint,
    ComeOdds,
    NoComeOdds,
    Field,
    Big,
    PlaceBet,
    LayBet,
    Hard,
    AnyCraps,
    Seven,
    Craps,
    CrapsEleven
}
