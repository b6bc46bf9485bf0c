/*
 * Animation-event hooks that reveal the first gacha prize and play its sound.
 */
using UnityEngine;

public class GachaBox : MonoBehaviour{
	public void ShowFirstPrize(){
		BaseBundledOverlay<GachaOverlay>.Instance.ShowPrize(1);
	}

	public void playSFX(){
		MonoManager<AudioManager>.Instance.PlaySound("gacha");
	}
}
