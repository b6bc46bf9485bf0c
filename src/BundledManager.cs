using UnityEngine;

/// <summary>
/// Base of the singletons whose prefab comes from an asset bundle, made through AssetBundleMngr.
/// </summary>
public abstract class BundledManager<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                Create(null);
            }
            return s_instance;
        }
    }

    public static void Create(Transform p_parent)
    {
        if (s_instance == null)
        {
            s_instance = AssetBundleMngr.GetOverlay<T>(typeof(T).Name, p_parent);
        }
    }

    protected virtual void OnDestroy()
    {
        s_instance = null;
    }
}
