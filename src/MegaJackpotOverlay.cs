/*
 * Shows the jackpot at full opacity at once; past level 5, a rated player opens the mega jackpot
 * share panel, and others get the rate prompt flagged.
 */
using UnityEngine;

public class MegaJackpotOverlay : BaseBundledOverlay<MegaJackpotOverlay> {
	protected override void FadeIn ()
	{
		GetComponent<CanvasGroup> ().alpha = 1;
	}

	public void jackpotshare(){
		if (MonoManager<PlayerDataManager>.Instance.Level > 5) {
			if (BaseCanvas<RateOverlay>.Instance.rated) {
				BaseBundledOverlay<ShareSideOverlay>.Instance.Open (ShareType.MegaJackpot);
			} else {
				BaseCanvas<RateOverlay>.Instance.shouldOpen = true;
			}
		}
	}
}
