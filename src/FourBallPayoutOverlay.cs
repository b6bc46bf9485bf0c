using UnityEngine;

/// <summary>
/// Empty subclass; the self-typed base gives it its own instance.
/// </summary>
public class FourBallPayoutOverlay:BaseSpecialPopup<FourBallPayoutOverlay>
{
}
