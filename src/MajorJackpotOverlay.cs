/*
 * Shows the major jackpot overlay at full opacity without a fade, and handles its share request.
 */
using UnityEngine;

public class MajorJackpotOverlay : BaseBundledOverlay<MajorJackpotOverlay>
{
	#region implemented abstract members of BaseCanvas

	protected override void FadeIn ()
	{	
		GetComponent<CanvasGroup> ().alpha = 1;
	}

	#endregion

	public void jackpotshare(){

			// Players at level five or below get neither the share panel nor the rate prompt.
			if (PlayerDataManager.Instance.Level > 5) {
				if(RateOverlay.Instance.rated){
					ShareSideOverlay.Instance.Open(ShareType.MajorJackpot);
				}else{
					RateOverlay.Instance.shouldOpen=true;
				}

			}
	}

}
