/*
 * Burrow Bop runs the type D pick round unchanged, only setting its display name when opened.
 */
using System.Security;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace JGCardsTemplate
{
    public class BurrowBopController : BaseTypeDMinigame<BurrowBopController>
    {
        #region Methods
        public override void Open(int p_bonusCount, ulong p_bet)
        {
            base.Open(p_bonusCount, p_bet);
            BurrowBopController.s_name = "Burrow Bop";
            // Runs after base.Open so the prize pool and displays are rebuilt for this bonus
            // count.
            ResetValues(p_bonusCount);
        }
        #endregion
    }
}
