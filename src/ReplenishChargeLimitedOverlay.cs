/*
 * Overlay type with empty Start and Update, relying on BaseOverlay behaviour.
 */
using UnityEngine;

public class ReplenishChargeLimitedOverlay : BaseOverlay<ReplenishChargeLimitedOverlay>
{
  private void Start()
  {

  }

  private void Update()
  {

  }
}
