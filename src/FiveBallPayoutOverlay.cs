using UnityEngine;

/// <summary>
/// Adds no members; only its type argument keeps it apart from the other payout popups.
/// </summary>
public class FiveBallPayoutOverlay:BaseSpecialPopup<FiveBallPayoutOverlay>
{
}
