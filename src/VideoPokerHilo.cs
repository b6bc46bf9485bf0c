/*
 * Open starts a gamble with the credited win as the stake, a new card list from Card.NewShoe(1)
 * and one card face up, and turns off the top bar's buttons. Each High or Low tap goes through
 * Guess, which draws a card, changes the player's coins at once and, while anything is still
 * staked, makes the drawn card the one to beat. Close reports the round and turns the top bar's
 * buttons back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Video poker double-up: the win (already credited) is staked on whether the next card ranks
/// higher or lower than the one shown, aces high. A right guess doubles the stake, an equal rank
/// leaves it, a wrong guess loses it; Close collects what is staked.
/// </summary>
public class VideoPokerHilo : MonoBehaviour
{
    #region Variables
    [SerializeField] private Image m_shownCard;
    [SerializeField] private Image m_nextCard;
    [SerializeField] private Sprite m_cardBack;
    [SerializeField] private Text m_stakeText;
    [SerializeField] private Text m_messageText;
    [SerializeField] private CanvasGroup m_guessGroup;

    private List<Card> m_deck = new List<Card>();
    private Card m_shown;
    /// <summary>
    /// Kept unchanged for the report; m_stake is what is currently at risk.
    /// </summary>
    private ulong m_win;
    private ulong m_stake;
    private string m_combination;
    #endregion

    public void Open(ulong p_win, string p_combination)
    {
        m_win = p_win;
        m_stake = p_win;
        m_combination = p_combination;
        m_deck = Card.NewShoe(1);
        m_shown = Card.Draw(m_deck);
        m_shownCard.sprite = MonoManager<SpriteStorage>.Instance.cards[m_shown.id];
        m_nextCard.sprite = m_cardBack;
        m_stakeText.text = Tools.ConvertChips(m_stake);
        m_messageText.text = "HIGHER OR LOWER?";
        m_guessGroup.interactable = true;
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(false);
        gameObject.SetActive(true);
    }

    public void OnClickHigh()
    {
        Guess(true);
    }

    public void OnClickLow()
    {
        Guess(false);
    }

    /// <summary>
    /// Collect: the stake is already in the coins, so this ends the gamble and reports it.
    /// </summary>
    public void Close()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Report();
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);
        gameObject.SetActive(false);
    }

    private void Guess(bool p_higher)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Card next = Card.Draw(m_deck);
        m_nextCard.sprite = MonoManager<SpriteStorage>.Instance.cards[next.id];
        int shownRank = HighRank(m_shown);
        int nextRank = HighRank(next);

        if (nextRank == shownRank)
        {
            m_messageText.text = "PUSH";
        }
        else if (nextRank > shownRank == p_higher)
        {
            // The stake is already in the coins, so adding it again doubles it there: a 100 win
            // becomes 200 in coins and 200 staked.
            MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(m_stake, "Video Poker Double Up");
            m_stake *= 2;
            MonoManager<AudioManager>.Instance.PlaySound("gen_youwin", false, 0f);
            m_messageText.text = "YOU WIN " + Tools.ConvertChips(m_stake);
        }
        else
        {
            // A loss takes back the whole stake, so after 100 doubled once, 200 is deducted; the
            // guess buttons are then locked.
            MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(m_stake, "Video Poker Double Up");
            m_stake = 0;
            m_messageText.text = "YOU LOSE";
            m_guessGroup.interactable = false;
        }
        m_stakeText.text = Tools.ConvertChips(m_stake);
        // After a push or a win the drawn card becomes the card to beat; after a loss it stays on
        // show.
        if (m_stake > 0)
        {
            m_shown = next;
            m_shownCard.sprite = m_nextCard.sprite;
            m_nextCard.sprite = m_cardBack;
        }
    }

    private void Report()
    {
        // The amount lost is the first win minus the final stake, or 0 when the stake grew: win
        // 100 with stake 0 reports 100.
        MonoManager<DeltaDNAManager>.Instance.VideoPokerRound(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), Profile.GetVideoPokerType().ToString(), m_win, m_stake, m_win > m_stake ? m_win - m_stake : 0, m_combination, true);
    }

    private static int HighRank(Card p_card)
    {
        // An ace (rank 1) counts as 14, above a king's 13.
        return p_card.rank == 1 ? 14 : p_card.rank;
    }
}
