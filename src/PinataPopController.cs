/*
 * Opens through the base minigame, names it, then resets its values for the bonus count.
 */
using UnityEngine;

public class PinataPopController : BaseTypeCMinigame<PinataPopController>
{

    public override void Open(int p_bonusCount, ulong p_bet)
    {
        base.Open(p_bonusCount, p_bet);
        s_name = "Pinata Pop";
        ResetValues(p_bonusCount);
    }
}
