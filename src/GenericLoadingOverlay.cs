/*
 * Loading overlay that starts its LoadingLoop animation on open and passes 0 and 0.5 to the base
 * fade-in and fade-out coroutines.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericLoadingOverlay : BaseOverlay<GenericLoadingOverlay>
{
    [SerializeField]
    private Image logo;
    private bool m_bIsActive;
    protected override void FadeIn()
    {
        StartCoroutine(FadeInCoroutine(0f));
    }

    protected virtual void FadeOut()
    {
        StartCoroutine(FadeOutCoroutine(.5f));
    }

    public override void Open()
    {
        base.Open();
        this.GetComponent<Animator>().Play("LoadingLoop");
    }
}
