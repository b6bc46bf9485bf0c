using UnityEngine;

/// <summary>
/// Empty subclass so this popup gets its own BaseSpecialPopup instance.
/// </summary>
public class EightBallPayoutOverlay:BaseSpecialPopup<EightBallPayoutOverlay>
{
}
