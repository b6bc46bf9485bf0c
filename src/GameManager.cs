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

    /// <summary>
    /// Opening the pusher again brings back the coins saved when it was last left; on the first
    /// play the table keeps the coins it came with.
    /// </summary>
    private void Start()
    {
        if (!SaveManager.Instance.FirstPlay())
        {
            LoadCoins(SaveManager.Instance.LoadData());
        }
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
            Save();
        }
    }

    #region Save
    /// <summary>
    /// Saves the table's coins (when the pusher is left or the app pauses) under the level
    /// PlayerPrefs "SelectedLevel" names, as the save's path does; the count is the coins on the
    /// table and the score the player's coins.
    /// </summary>
    public void Save()
    {
        ScoreData scoreData = new ScoreData();
        scoreData.Level = PlayerPrefs.GetInt("SelectedLevel").ToString();
        scoreData.CoinsCount = CoinsList.Count.ToString();
        scoreData.Score = MonoManager<PlayerDataManager>.Instance.Coins.ToString();
        SaveManager.Instance.SaveData(scoreData, new PrizeRootTypeList());
    }

    /// <summary>
    /// Replaces the table's coins with the saved ones, each in its saved place; a new coin lists
    /// itself when it starts.
    /// </summary>
    private void LoadCoins(UserData p_userData)
    {
        for (int i = 0; i < CoinsList.Count; i++)
        {
            Destroy(CoinsList[i].gameObject);
        }
        CoinsList.Clear();

        for (int i = 0; i < p_userData.Coins.Count; i++)
        {
            CoinData data = p_userData.Coins[i];
            DozerCoin coin = new GameObject(data.CoinName).AddComponent<DozerCoin>();
            coin.transform.SetParent(transform, false);
            coin.coinType = data.CoinType;
            coin.prizeType = (PrizeType)data.PrizeType;
            coin.prizeSubType = (PrizeSubType)data.PrizeSubType;
            coin.transform.position = new Vector3(data.PositionX, data.PositionY, data.PositionZ);
            coin.transform.rotation = new Quaternion(data.RotationX, data.RotationY, data.RotationZ, data.RotationW);
        }
    }
    #endregion

    /// <summary>
    /// When the game last went into pause (seconds since start), for the offline reward.
    /// </summary>
    public float GetPauseTime()
    {
        return m_pauseTime;
    }
}
