/// <summary>
/// A tournament the player finished in the top five: the theme, its display name, the place and
/// the coins won. PlayerDataManager keeps the last ten in PlayerPrefs through JsonUtility.
/// </summary>
[System.Serializable]
public class TourneyHistory
{
    public int themeIndex;
    public string name;
    public int rank;
    public ulong coins;
}
