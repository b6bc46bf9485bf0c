using UnityEngine;

/// <summary>
/// The side panel beside a five-reel machine showing its theme's Mega jackpot at the current bet
/// tier.
/// </summary>
public class JackpotSideOverlay : BaseBundledOverlay<JackpotSideOverlay>
{
    [SerializeField]
    private ProgressiveJackpotIndicator m_jackpot;

    public override void Open()
    {
        base.Open();
        m_jackpot.m_theme = Profile.GetTheme();
        m_jackpot.m_tier = (BettingTier)Profile.GetBetCategory();
        m_jackpot.UpdateJackpot();
    }
}
