/// <summary>
/// One tournament as the lobby lists it and as the player plays it (PlayerDataManager's
/// CurrentTournament). Saved through JsonUtility in PlayerPrefs, so the fields are public and keep
/// the saved key names. themeIndex is the slot theme's index (SlotsDataManager.GetThemeIndex);
/// expriteDate and lastLogin are local date texts read back with DateTime.Parse.
/// </summary>
[System.Serializable]
public class Tournaments
{
    public int themeIndex;
    public string expriteDate;
    public string lastLogin;
    public double prizePool;
    public int activePlayers;
    public int betTier;
}
