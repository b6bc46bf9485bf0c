/*
 * Shows the jackpot at full opacity at once; past level 5, a rated player opens the minor jackpot
 * share panel, and others get the rate prompt flagged.
 */
using UnityEngine;

public class MinorJackpotOverlay : BaseBundledOverlay<MinorJackpotOverlay> {
	protected override void FadeIn ()
	{
		GetComponent<CanvasGroup> ().alpha = 1;
	}

	public void jackpotshare(){
		if (MonoManager<PlayerDataManager>.Instance.Level > 5)
		{
			if(BaseCanvas<RateOverlay>.Instance.rated)
			{
				BaseBundledOverlay<ShareSideOverlay>.Instance.Open(ShareType.MinorJackpot);
			}else
			{
				BaseCanvas<RateOverlay>.Instance.shouldOpen= true;
			}
		}

		
	}
}
