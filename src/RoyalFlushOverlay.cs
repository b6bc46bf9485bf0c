/*
 * Declares an empty popup type whose behavior comes entirely from BaseSpecialPopup.
 */
using UnityEngine;

public class RoyalFlushOverlay:BaseSpecialPopup<RoyalFlushOverlay>
{
    
}
