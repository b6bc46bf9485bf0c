/*
 * Overlay that fades in by setting its CanvasGroup alpha straight to 1.
 */
using UnityEngine;

public class ProgressiveMultiplierOverlay : BaseOverlay<ProgressiveMultiplierOverlay>
{
  protected override void FadeIn()
  {
    GetComponent<CanvasGroup>().alpha = 1f;
  }
}
