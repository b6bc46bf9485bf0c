/// <summary>
/// A joined tournament's isRewarded number. TournamentUnFinished must not be 1: PlayerDataManager
/// drops an expired joined tournament only when isRewarded is 1.
/// </summary>
public enum TournamentRewardState
{
    TournamentUnFinished = 0
}
