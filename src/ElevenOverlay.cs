using UnityEngine;

/// <summary>
/// Adds nothing of its own; all popup behaviour comes from BaseSpecialPopup.
/// </summary>
public class ElevenOverlay:BaseSpecialPopup<ElevenOverlay>
{
}
