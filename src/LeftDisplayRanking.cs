using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tournament HUD's left panel summary of the player's standing: place, score, picture, the
/// coins the place would win now, and how far the player is from the place above. It reads the
/// ranking rows after TournamentRankingHolder has sorted them and numbered their places.
/// </summary>
public class LeftDisplayRanking : MonoBehaviour
{
    #region Fields
    [SerializeField] private TextMeshProUGUI m_rankText;
    [SerializeField] private TextMeshProUGUI m_scoreText;
    [SerializeField] private TextMeshProUGUI m_prizeText;
    [SerializeField] private TextMeshProUGUI m_nextRankText;
    [SerializeField] private Image m_avatarImage;
    #endregion

    #region Public methods
    /// <summary>
    /// Redraws from the sorted rows (highest score first). The gap to the place above is the
    /// points needed to pass it: with 1,200 above and 1,000 for the player, "201 TO #2".
    /// </summary>
    public void DisplayInfo()
    {
        List<TournamentRanking> rankings = MonoManager<PlayerDataManager>.Instance.PlayerTournamentRanking;

        for (int i = 0; i < rankings.Count; i++)
        {
            if (!rankings[i].m_isPlayer)
            {
                continue;
            }

            TournamentRanking player = rankings[i];
            m_rankText.text = "#" + player.m_ranking;
            m_scoreText.text = player.m_score.ToString("N0");
            m_avatarImage.sprite = player.m_sprite;

            ulong prize = TournamentResultOverlay.GetReward(MonoManager<PlayerDataManager>.Instance.CurrentTournament.prizePool, player.m_ranking);
            m_prizeText.text = prize > 0 ? Tools.ConvertChips(prize) : "-";

            if (i == 0)
            {
                m_nextRankText.text = "YOU'RE IN THE LEAD!";
            }
            else
            {
                TournamentRanking above = rankings[i - 1];
                m_nextRankText.text = (above.m_score - player.m_score + 1).ToString("N0") + " TO #" + above.m_ranking;
            }
            return;
        }
    }
    #endregion
}
