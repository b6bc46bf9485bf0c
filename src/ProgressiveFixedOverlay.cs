/*
 * FadeIn shows the overlay at once by setting its CanvasGroup alpha to 1.
 */
using UnityEngine;

public class ProgressiveFixedOverlay : BaseOverlay<ProgressiveFixedOverlay>
{

	protected override void FadeIn()
	{
		
		gameObject.GetComponent<CanvasGroup> ().alpha = 1;
	}

}
