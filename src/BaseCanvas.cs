/*
 * Gives each canvas type a lazily created single instance. Instance or Open builds it from a
 * prefab named after the type under the GameLoader transform, with its camera set to Camera.main,
 * and leaves it inactive. Open then activates it. Close clears the static reference and destroys
 * the object, so the next access builds a fresh copy. OnDestroy clears the reference only when the
 * destroyed object is the current instance.
 */
using UnityEngine;

[RequireComponent(typeof(RenvoRiaCanvasSetup))]
public abstract class BaseCanvas<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T s_instance;
    protected Canvas m_canvas;
    protected CanvasGroup m_canvasGroup;
    
    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                Create(GameLoader.Instance.transform);
            }
            return s_instance;
        }
    }
    /// <summary>
    /// Returns the current instance without creating one, so it is null when none exists.
    /// </summary>
    public static T Exist() { return s_instance; }
    
    public static void Create(Transform p_parent)
    {
        if (s_instance == null)
        {
            s_instance = Tools.InstantiateCanvas<T>(typeof(T).Name, p_parent);
            if (s_instance.GetComponent<Canvas>() != null)
            {
                s_instance.GetComponent<Canvas>().worldCamera = Camera.main;
            }
            // New canvases start inactive and stay hidden until Open activates them.
            s_instance.gameObject.SetActive(false);
        }
    }
    
    protected virtual void Awake()
    {
        m_canvas = GetComponent<Canvas>();
        m_canvasGroup = GetComponent<CanvasGroup>();
        if (m_canvasGroup != null)
        {
            // Ignoring parent groups keeps a parent CanvasGroup's alpha and interactivity from
            // affecting this canvas.
            m_canvasGroup.ignoreParentGroups = true;
        }
    }

    protected virtual void OnDestroy()
    {
        if (s_instance == this as T)
        {
            s_instance = null;
        }
    }

    public virtual void Open()
    {
        if (s_instance == null)
        {
            Create(GameLoader.Instance.transform);
        }
        gameObject.SetActive(true);
    }
    
    public virtual void Close()
    {
        s_instance = null;
        Destroy(gameObject);

    }
}
