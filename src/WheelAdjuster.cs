using UnityEngine;

/// <summary>
/// Sits on the slots controller and readies its reels for the theme being opened.
/// </summary>
public class WheelAdjuster : MonoBehaviour
{
    /// <summary>
    /// Builds every reel's cells (only the first time) and sets up their cell animations for the
    /// current theme. The controller calls this after the theme type is known and before it lays
    /// out the start symbols.
    /// </summary>
    public void InitWheel()
    {
        SlotsWheel[] wheels = GetComponentsInChildren<SlotsWheel>(true);
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].Init();
        }
    }
}
