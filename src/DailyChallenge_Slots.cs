/// <summary>
/// The slot events SlotsGameController reports to the daily challenges. Each is cast to the
/// challenge id, which ChallengeData reads back as a SlotsChallenges value, so each value is the
/// number of the matching SlotsChallenges entry.
/// </summary>
public enum DailyChallenge_Slots
{
    Spin = (int)SlotsChallenges.Spin,
    Win = (int)SlotsChallenges.Win,
    BigWin = (int)SlotsChallenges.BigWin,
    WinningSpin = (int)SlotsChallenges.TotalChips,
    Lines = (int)SlotsChallenges.Line,
    UniqueCoinEarned = (int)SlotsChallenges.Chips
}
