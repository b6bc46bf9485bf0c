/*
 * Adds no members; BaseSpecialPopup, given this class as argument, supplies everything.
 */
using UnityEngine;

public class HardFourOverlay:BaseSpecialPopup<HardFourOverlay>
{
}
