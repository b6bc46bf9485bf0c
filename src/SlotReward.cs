/// <summary>
/// Slot reward kinds, valued Regular 0 through FiveLines 3.
/// </summary>
public enum SlotReward
{
    Regular,
    Wild,
    FourLines,
    FiveLines
}
