/*
 * Adds timed fades to singleton canvases. Open activates the canvas and fades it in over 0.5 s.
 * Close fades it out over 0.25 s and then runs the base close, which destroys it. A delayed close
 * can be scheduled and cancelled.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseOverlay<T> : BaseCanvas<T>, ICanvasInteractable where T : MonoBehaviour
{
    private Coroutine m_coroutine;

    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }
    public override void Open()
    {
        // An Open call while the instance is already visible is ignored, so the fade does not
        // restart.
        if (s_instance != null && gameObject.activeInHierarchy){
            return;
        }
        base.Open();
        FadeIn();
    }
    public override void Close()
    {
        // Closing an inactive overlay does nothing, because a coroutine could not run on it.
        if (!gameObject.activeInHierarchy){
            return;
        }
        FadeOut();
    } 
    protected void OnClose()
    {
        base.Close();
    }
    
    protected void CancelClose()
    {
        // Only the delayed close is stopped. Any fade also stops a pending delayed close, because
        // FadeIn and FadeOut call StopAllCoroutines.
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
        }
    }

    public void CloseWithDelay(float p_delay)
    {
        m_coroutine = StartCoroutine(CloseWithDelayCoroutine(p_delay));
    }
    private IEnumerator CloseWithDelayCoroutine(float p_delay)
    {
        yield return new WaitForSeconds(p_delay);
        Close();
    }

    

    public void SetSortingOrder(int p_order)
    {
        m_canvas.enabled = false;
        m_canvas.sortingOrder = p_order;
        m_canvas.enabled = true;
    }

    protected virtual void FadeIn()
    {
        StopAllCoroutines();
        StartCoroutine(FadeInCoroutine(0.50f));
    }
    protected virtual void FadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutCoroutine(0.25f));
    }
    
    protected IEnumerator FadeInCoroutine(float duration)
    {
        // The step uses unscaled time, so the fade still runs when timeScale is 0. At 60 fps, a
        // 0.5 s fade rises about 0.033 per frame and takes about 30 frames.
        for (float t = 0.0f; t < 1f; t += Time.unscaledDeltaTime / duration)
        {
            GetComponent<CanvasGroup>().alpha = t;
            yield return null;
        }
        GetComponent<CanvasGroup>().alpha = 1;
    }
    protected IEnumerator FadeOutCoroutine(float duration)
    {
        for (float t = 1f; t > 0.0f; t -= Time.unscaledDeltaTime / duration)
        {
            GetComponent<CanvasGroup>().alpha = t;
            yield return null;
        }
        GetComponent<CanvasGroup>().alpha = 0;
        // The object is destroyed only after alpha reaches 0.
        OnClose();
    }
}
