using UnityEngine;

/// <summary>
/// One row of a tournament's ranking: a bot or the player (m_isPlayer), the score earned so far
/// and the place it holds after the last sort (1 is first). Saved with the joined tournament
/// through JsonUtility, so the fields are public; the picture itself is not kept in the save and
/// is loaded again from m_urlAvatar.
/// </summary>
[System.Serializable]
public class TournamentRanking
{
    public string m_name;
    public string m_urlAvatar;
    public Sprite m_sprite;
    public int m_score;
    public int m_ranking;
    public bool m_isPlayer;
}
