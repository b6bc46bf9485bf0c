using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BasePool<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// the symbol prefab
    /// </summary>
    [SerializeField]
    protected GameObject m_poolPrefab;

    /// <summary>
    /// the active symbol pool.
    /// </summary>
    [SerializeField]
    protected List<T> m_pool = null;       //use T so that the component type is known when instantiating

    /// <summary>
    /// the current active count of symbols. The rest are inactive.
    /// </summary>
    protected int m_currentActive = 0;

    /// <summary>
    /// destroys the pool, and children.
    /// </summary>
    public void DestroyPool()
    {
        // Children must go along with the list, or they stay in the scene unreachable.
        this.transform.DestroyChildren();
        m_pool.Clear();

        m_currentActive = 0;
    }

    /// <summary>
    /// instantiates the requested number of pool objects
    /// </summary>
    public void InitPool(int p_items)
    {
        for (int i = 0; i < p_items; i++)
        {
            m_pool.Add(InstantiateObject());
        }

        m_currentActive = 0;
    }

    /// <summary>
    /// Activates the pool.
    /// </summary>
    public void ActivatePool()
    {
        // Only the first m_currentActive items are shown, since items in use are always at the
        // front of the list.
        for (int i = 0; i < m_currentActive; i++)
        {
            m_pool[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Deactivaes the pool state for each pool item -> .SetActive(false).
    /// </summary>
    public void DeactivatePool()
    {
        for (int i = 0; i < m_pool.Count; i++)
        {
            m_pool[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// resets the currently active items such to 0.
    /// </summary>
    public void EmptyPool()
    {
        // Hides every item and sets the count to zero, so the next GetFromPool starts again at the
        // first item.
        DeactivatePool();
        m_currentActive = 0;
    }

    /// <summary>
    /// Grabs an object from the pool
    /// </summary>
    /// <returns>The from pool.</returns>
    protected T GetFromPool()
    {
        //if id exceeds the pool count, we need to increase the pool
        if (m_currentActive >= m_pool.Count)
        {
            m_pool.Add(InstantiateObject());
        }

        T t = m_pool[m_currentActive];
        m_currentActive++;       

        return t;
    }

    /// <summary>
    /// instantiates the required object for the pool
    /// </summary>
    /// <returns>The object.</returns>
    protected T InstantiateObject()
    {
        GameObject go = GameObject.Instantiate(m_poolPrefab);

        go.transform.SetParent(this.transform);
        // Returns null if the prefab has no T component.
        return go.GetComponent<T>();
    }
}
