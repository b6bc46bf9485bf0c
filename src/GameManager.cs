using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The coin dozer's game state: whether it is playing or showing a menu, the coins lying on the
/// table, the sound setting and when the game was last paused. SaveManager saves it.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public DozerGameMode gameMode = DozerGameMode.Playing;

    /// <summary>
    /// The coins on the table; each coin adds itself when it comes into play and leaves when it
    /// falls off or is removed.
    /// </summary>
    public List<DozerCoin> CoinsList = new List<DozerCoin>();

    private float m_pauseTime;

    public bool Mute
    {
        get { return !MonoManager<PlayerDataManager>.Instance.IsMusicEnable; }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void OnApplicationPause(bool p_paused)
    {
        if (p_paused)
        {
            m_pauseTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// When the game last went into pause (seconds since start), for the offline reward.
    /// </summary>
    public float GetPauseTime()
    {
        return m_pauseTime;
    }
}
