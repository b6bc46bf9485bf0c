/*
 * FadeIn shows the overlay at once by setting its CanvasGroup alpha to 1.
 */
using UnityEngine;

public class LifeLimitedOverlay : BaseOverlay<LifeLimitedOverlay>
{

	protected override void FadeIn()
	{
		
		gameObject.GetComponent<CanvasGroup> ().alpha = 1;
	}

}
