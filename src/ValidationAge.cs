/// <summary>
/// The answer kept in PlayerPrefs "AgePermitted": AgeRangeOverlay stores 2 for an underage player
/// (and 1 once the age check closes). GameLoader asks again when the key is missing or Underage.
/// </summary>
public enum ValidationAge
{
    Underage = 2
}
