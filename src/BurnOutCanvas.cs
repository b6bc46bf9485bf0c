using System;
using UnityEngine;

/// <summary>
/// Burn-out notice that shows one threshold panel and then leads on to the banner offer.
/// </summary>
public class BurnOutCanvas : BaseOverlay<BurnOutCanvas>
{
   [SerializeField]
   private GameObject[] m_thresholds;
   private Action m_callback;
   
 /// <summary>
 /// p_threshold starts at 1: 1 selects the first panel.
 /// </summary>
 public void Open(int p_threshold, Action p_callback)
 {
   for (int index = 0; index < this.m_thresholds.Length; ++index)
    this.m_thresholds[index].SetActive(false);
   this.m_thresholds[p_threshold - 1].SetActive(true);
   this.m_callback = p_callback;
   base.Open();
   if ((UnityEngine.Object) MonoManager<SlotsGameController>.Instance != (UnityEngine.Object) null)
    MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = true;
   if ((UnityEngine.Object) MonoManager<ClassicSlotsGameController>.Instance != (UnityEngine.Object) null)
    MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = true;
   if (!BaseBundledOverlay<RouletteHUD>.Exist() || !((UnityEngine.Object) BaseBundledOverlay<RouletteHUD>.Instance != (UnityEngine.Object) null))
    return;
   BaseBundledOverlay<RouletteHUD>.Instance.PauseTween();
 }

 public override void Close()
 {
   base.Close();
   // The callback runs at most once and is cleared before the overlay can open again.
   if (this.m_callback != null)
   {
     this.m_callback();
     this.m_callback = null;
   }
   if ((UnityEngine.Object) MonoManager<SlotsGameController>.Instance != (UnityEngine.Object) null)
    MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;
   else if (BaseBundledOverlay<RouletteHUD>.Exist() && (UnityEngine.Object) BaseBundledOverlay<RouletteHUD>.Instance != (UnityEngine.Object) null)
    BaseBundledOverlay<RouletteHUD>.Instance.ResumeTween();
   if ((UnityEngine.Object) MonoManager<ClassicSlotsGameController>.Instance != (UnityEngine.Object) null)
    MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = false;
   // The banner offer is created under the same parent when needed and always opened after this
   // closes.
   if ((UnityEngine.Object) BaseCanvas<BurnOutBannerOffer>.Instance == (UnityEngine.Object) null)
    BaseCanvas<BurnOutBannerOffer>.Create(this.transform.parent);
   BaseCanvas<BurnOutBannerOffer>.Instance.Open();
 }
}
