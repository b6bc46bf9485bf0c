/*
 * Burn-out notice. Open shows the panel for a threshold, stores a callback and pauses play the
 * same way as BurnOutBannerOffer. Close runs that callback once and lifts the pause. It then opens
 * BurnOutBannerOffer, creating it under this overlay's parent if none exists, so the notice always
 * leads into the offer.
 */
using System;
using UnityEngine;

public class BurnOutCanvas : BaseOverlay<BurnOutCanvas>
{
   [SerializeField]
   private GameObject[] m_thresholds;
   private Action m_callback;
   
 public void Open(int p_threshold, Action p_callback)
 {
   for (int index = 0; index < this.m_thresholds.Length; ++index)
    this.m_thresholds[index].SetActive(false);
   // p_threshold is 1-based: 1 shows m_thresholds[0]; 0 or a value above the array length throws.
   this.m_thresholds[p_threshold - 1].SetActive(true);
   this.m_callback = p_callback;
   base.Open();
   if (MonoManager<SlotsGameController>.Instance != null)
    MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = true;
   if (MonoManager<ClassicSlotsGameController>.Instance != null)
    MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = true;
   if (!BaseBundledOverlay<RouletteHUD>.Exist() || !(BaseBundledOverlay<RouletteHUD>.Instance != null))
    return;
   BaseBundledOverlay<RouletteHUD>.Instance.PauseTween();
 }

 public override void Close()
 {
   base.Close();
   if (this.m_callback != null)
   {
     this.m_callback();
     // Cleared after running so a second Close does not repeat it.
     this.m_callback = null;
   }
   if (MonoManager<SlotsGameController>.Instance != null)
    MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;
   else if (BaseBundledOverlay<RouletteHUD>.Exist() && BaseBundledOverlay<RouletteHUD>.Instance != null)
    BaseBundledOverlay<RouletteHUD>.Instance.ResumeTween();
   if (MonoManager<ClassicSlotsGameController>.Instance != null)
    MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = false;
   if (BaseCanvas<BurnOutBannerOffer>.Instance == null)
    BaseCanvas<BurnOutBannerOffer>.Create(this.transform.parent);
   BaseCanvas<BurnOutBannerOffer>.Instance.Open();
 }
}
