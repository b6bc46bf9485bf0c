/*
 * Decides whether the dealer draws another card. CheckSoft17 writes the hand total into the static
 * m_total, and ShouldHit then reads it, so the two must run in that order and share that one field
 * across all calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JGCardsTemplate
{
    public static class BlackJackDealer
    {
        #region Methods
        static int m_total = 0;
        static bool CheckSoft17(List<BJCard> p_dealerCard)
        {
            m_total = 0;
            bool foundAce = false;

            // Get total first
            foreach (BJCard bjCard in p_dealerCard)
            {
                m_total += bjCard.CardData.bjFaceValue;
            }

            // Check if there's an ace
            foreach (BJCard bjCard in p_dealerCard)
            {
                // An ace (face value 1) counts as 11 when that keeps the total at 21 or less. The
                // hand is soft 17 only when the hard total was exactly 7 before that step. Ace+6
                // gives 7, then 17, soft. Ace+6+10 stays a hard 17.
                if (bjCard.CardData.bjFaceValue == 1)
                {
                    if ((m_total + 10) <= 21)
                    {
                        if (m_total == 7)
                            foundAce = true;

                        m_total += 10;
                    }
                }
            }

            return foundAce;
        }

        public static bool ShouldHit(List<BJCard> p_dealerCard, bool p_hitsoft17)
        {
            bool soft17 = CheckSoft17(p_dealerCard);

            // With hit-soft-17 on, the dealer also draws on a soft 17. Otherwise the dealer draws
            // only below 17.
            if (p_hitsoft17)
            {
                if (m_total < 17)
                    return true;
                else if (m_total == 17 && soft17)
                    return true;

                return false;
            }

            if (m_total < 17)
                return true;

            return false;
        }
        #endregion
    }
}
