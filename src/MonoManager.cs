using FalconClient;
using UnityEngine;

/// <summary>
/// Base of the game's MonoBehaviour singletons: Create makes the GameObject that holds T, and
/// Instance creates it on first use when nothing created it yet.
/// </summary>
public abstract class MonoManager<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// The server result the managers' callbacks compare against.
    /// </summary>
    public static class eReturnType
    {
        public const CallbackType Success = CallbackType.SUCCESS;
    }

    protected static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                Create();
            }
            return s_instance;
        }
    }

    public static void Create()
    {
        Create(null);
    }

    public static void Create(Transform p_parent)
    {
        if (s_instance != null)
        {
            return;
        }
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(p_parent, false);
        // Set before AddComponent returns as well as in Awake, since a derived Awake may not call base.
        s_instance = go.AddComponent<T>();
    }

    protected virtual void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this as T;
        }
    }
}
