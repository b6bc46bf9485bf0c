using System.Collections.Generic;

/// <summary>
/// A tournament the player has entered, with its ranking rows as last saved. isRewarded is a
/// TournamentRewardState number while the tournament runs and 1 once its result has been given,
/// after which PlayerDataManager drops it when it has expired.
/// </summary>
[System.Serializable]
public class TournamentJoined
{
    public Tournaments currentTourney;
    public List<TournamentRanking> currentRankings = new List<TournamentRanking>();
    public int isRewarded;
}
