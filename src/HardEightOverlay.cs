/*
 * An empty overlay class whose behaviour all comes from BaseSpecialPopup.
 */
using UnityEngine;

public class HardEightOverlay:BaseSpecialPopup<HardEightOverlay>
{
}
