using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The meter of a Cumulative theme. Every spin adds to the reward pot, and every collected symbol
/// moves the head one step toward the goal; reaching the goal pays the pot and starts over. The
/// meter and pot are kept per theme between visits.
/// </summary>
public class CumulativeOverlay : BaseBundledOverlay<CumulativeOverlay>
{
    private const string PROGRESS_KEY = "CumulativeProgress_";
    private const string REWARD_KEY = "CumulativeReward_";

    /// <summary>
    /// Collected symbols needed to pay the pot.
    /// </summary>
    [SerializeField]
    private int m_goal = 100;
    [SerializeField]
    private Image m_headImage;
    [SerializeField]
    private Image m_goalImage;
    [SerializeField]
    private Transform m_trackStart;
    [SerializeField]
    private Image m_meter;
    [SerializeField]
    private Text m_rewardText;

    private int m_progress;
    private long m_reward;

    /// <summary>
    /// Shows the current theme's head and goal and its saved meter and pot.
    /// </summary>
    public override void Open()
    {
        base.Open();

        int theme = (int)Profile.GetTheme();
        m_headImage.sprite = MonoManager<SpriteStorage>.Instance.m_cumulativeHead[theme];
        m_goalImage.sprite = MonoManager<SpriteStorage>.Instance.m_cumulativeGoal[theme];

        m_progress = PlayerPrefs.GetInt(PROGRESS_KEY + Profile.GetTheme());
        m_reward = long.Parse(PlayerPrefs.GetString(REWARD_KEY + Profile.GetTheme(), "0"));
        UpdateDisplay();
    }

    /// <summary>
    /// Where collected symbols fly to.
    /// </summary>
    public Vector3 GetHeadPosition()
    {
        return m_headImage.transform.position;
    }

    public void AddReward(long p_amount)
    {
        m_reward += p_amount;
        Save();
        UpdateDisplay();
    }

    /// <summary>
    /// Reaching the goal credits the pot, shows it won, and empties both the meter and the pot.
    /// </summary>
    public void AddProgress(int p_count)
    {
        m_progress += p_count;

        if (m_progress < m_goal)
        {
            Save();
            UpdateDisplay();
            return;
        }

        // The meter and pot are emptied and saved before the pot is paid, so it is paid once.
        ulong won = (ulong)m_reward;
        m_progress = 0;
        m_reward = 0;
        Save();
        UpdateDisplay();

        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(won, "Slots Cumulative");
        MonoManager<AudioManager>.Instance.PlaySound("gen_youwin");
        BaseCanvas<TopBarHUD>.Instance.SpawnCoins(m_headImage.transform.position, 10);
        BaseBundledOverlay<ResultOverlay>.Instance.Open("GOAL REACHED", "You've won " + Tools.ConvertChips(won) + " Coins");
    }

    private void Save()
    {
        PlayerPrefs.SetInt(PROGRESS_KEY + Profile.GetTheme(), m_progress);
        PlayerPrefs.SetString(REWARD_KEY + Profile.GetTheme(), m_reward.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The head sits along the track from its start to the goal in step with the meter.
    /// </summary>
    private void UpdateDisplay()
    {
        float fill = Mathf.Clamp01((float)m_progress / m_goal);
        m_meter.fillAmount = fill;
        m_headImage.transform.position = Vector3.Lerp(m_trackStart.position, m_goalImage.transform.position, fill);
        m_rewardText.text = Tools.ConvertChips((ulong)m_reward);
    }
}
