using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a slots tournament's leaderboard: rank, avatar, name and score, with the player's own
/// row marked.
/// </summary>
public class SlotsTournamentRanking : MonoBehaviour
{
    [SerializeField]
    private Text m_rankText;
    [SerializeField]
    private Image m_avatarImage;
    [SerializeField]
    private Text m_nameText;
    [SerializeField]
    private Text m_scoreText;
    [SerializeField]
    private GameObject m_playerMark;

    /// <summary>
    /// Shows p_ranking; an entry without a picture yet keeps the row's current one until
    /// AssignImage.
    /// </summary>
    public void InitilizeData(TournamentRanking p_ranking)
    {
        m_rankText.text = p_ranking.m_ranking.ToString();
        m_nameText.text = p_ranking.m_name;
        m_scoreText.text = p_ranking.m_score.ToString("N0");
        m_playerMark.SetActive(p_ranking.m_isPlayer);

        if (p_ranking.m_sprite != null)
        {
            m_avatarImage.sprite = p_ranking.m_sprite;
        }
    }

    public void AssignImage(Sprite p_avatar, string p_name)
    {
        m_avatarImage.sprite = p_avatar;
        m_nameText.text = p_name;
    }
}
