/*
 * Forwards input-lock, spin and auto-spin calls to the ClassicSlotsHUD instance reached through
 * BaseCanvas.
 */
using UnityEngine;

public class ClassicsHUDAnimation : MonoBehaviour {
    public void DisableInput() {
        BaseCanvas<ClassicSlotsHUD>.Instance.EnableInput(false);
    }

    public void OnClickSpin() {
        BaseCanvas<ClassicSlotsHUD>.Instance.OnClickSpin();
    }

    public void OnClickAutoSpin() {
        BaseCanvas<ClassicSlotsHUD>.Instance.OnClickAutoSpin();
    }
}
