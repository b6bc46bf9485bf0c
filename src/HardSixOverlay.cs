using UnityEngine;

/// <summary>
/// Empty subclass; everything comes from BaseSpecialPopup with itself as argument.
/// </summary>
public class HardSixOverlay:BaseSpecialPopup<HardSixOverlay>
{
}
