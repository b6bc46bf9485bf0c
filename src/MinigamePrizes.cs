/*
 * Holds one tile's prize string, which the minigame controllers write when dealing and read on a
 * pick.
 */
using UnityEngine;

public class MinigamePrizes : MonoBehaviour
{
    [SerializeField]
    string m_Prize = string.Empty;
	
    public string prize  { get { return m_Prize; } }

    public void SetGamePrize(string p_Prize)
    {
        m_Prize = p_Prize;
    }
}
