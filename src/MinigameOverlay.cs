/*
 * Bundled overlay singleton for the minigame, with no behaviour beyond its base class.
 */
using UnityEngine;

public class MinigameOverlay : BaseBundledOverlay<MinigameOverlay> {

}
