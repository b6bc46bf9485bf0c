/*
 * Lazily built singleton base for overlays loaded from asset bundles. The first Instance read
 * creates the overlay under GameLoader and leaves it hidden. Open shows it and fades it in. Close
 * fades it out, then destroys it and clears the instance, so the next Instance read builds a fresh
 * one.
 */
using UnityEngine;
using System.Collections;
using Sirenix.OdinInspector;

public abstract class BaseBundledOverlay<T> : SerializedMonoBehaviour
	where T : SerializedMonoBehaviour
{
	protected static T s_instance;
	protected Canvas m_canvas;
	protected CanvasGroup m_canvasGroup;
	public static T Instance
	{
		get{
			if(s_instance == null)
			{
                Create(GameLoader.Instance.transform);
            }

			return s_instance;
		}

	}
    public static T Exist()
    {
        return s_instance;
    }

    public static void Create(Transform p_parent)
    {
        if (s_instance == null)
        {
            // The prefab is looked up by the type's name and parented under
            // GameLoader.Instance.transform, whatever p_parent is.
            s_instance = AssetBundleMngr.GetOverlay<T>(typeof(T).Name, GameLoader.Instance.transform);
            if (s_instance.GetComponent<Canvas>() != null)
                s_instance.GetComponent<Canvas>().worldCamera = Camera.main;
            s_instance.gameObject.SetActive(false);
        }
    }

    protected virtual void Awake()
	{
		m_canvas = GetComponent<Canvas>();
		m_canvasGroup = GetComponent<CanvasGroup>();

		if(m_canvasGroup != null)
			m_canvasGroup.ignoreParentGroups = true;
		
		gameObject.SetActive(false);
	}
	protected virtual void OnDestroy()
	{
		// OnClose clears the reference before Destroy, so by now it may hold a newer overlay.
		if (s_instance == this as T)
			s_instance = null;
	}
	public virtual void Open()
	{
		// prevent switching to opening the overlay if destroying (especially at SlotOverlay.Close());
		if(s_instance != null && gameObject.activeInHierarchy)
			return;
		
		gameObject.SetActive(true);
		FadeIn();
	}
	public virtual void Close()
	{
		// prevent switching to closing the overlay if destroying (especially at SlotOverlay.Close());
		if(!gameObject.activeInHierarchy)
			return;
		
		FadeOut();
	}
	protected void OnClose()
	{
		s_instance = null;
		Destroy(gameObject);
	}
	protected virtual void FadeIn()
	{
		// Stopping any running fade first keeps a fade-in and a fade-out from fighting over alpha.
		StopAllCoroutines();
		StartCoroutine(FadeInCoroutine(0.5f));
	}
	protected virtual void FadeOut()
	{
		StopAllCoroutines();
		StartCoroutine(FadeOutCoroutine(0.25f));
	}
	protected IEnumerator FadeInCoroutine(float duration)
	{
		// t rises by deltaTime/duration each frame; at 60 fps with 0.5 s that is about 0.033, so
		// roughly 30 frames.
		for(float t=0; t<1; t+=Time.deltaTime / duration)
		{
			// Needs a CanvasGroup on the overlay object.
			GetComponent<CanvasGroup>().alpha = t;
			yield return null;
		}
		GetComponent<CanvasGroup>().alpha = 1f;
	}
	protected IEnumerator FadeOutCoroutine(float duration)
	{
		if(GetComponent<CanvasGroup>() != null)
		{
			for(float t = 1f;t>0;t-=Time.deltaTime / duration)
			{
				GetComponent<CanvasGroup>().alpha = t;
				yield return null;
			}
			GetComponent<CanvasGroup>().alpha = 0f;
		}
		OnClose();
	}
}
