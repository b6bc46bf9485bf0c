/*
 * Declares an empty popup type whose behavior comes entirely from BaseSpecialPopup.
 */
using UnityEngine;

public class WildRoyalOverlay:BaseSpecialPopup<WildRoyalOverlay>{

}
