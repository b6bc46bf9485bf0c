/// <summary>
/// Quest modes, valued daily 0, weekly 1 and mansion 2.
/// </summary>
public enum QuestMode
{
    daily,
    weekly,
    mansion,
}
