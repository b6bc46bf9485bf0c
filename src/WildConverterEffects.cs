using UnityEngine;

/// <summary>
/// The full-screen effect of a WildConverter theme, shown while a wild on the middle reel turns
/// random cells into wilds.
/// </summary>
public class WildConverterEffects : MonoBehaviour
{
    private GameObject m_effect;

    /// <summary>
    /// Builds the current theme's effect, replacing one left from an earlier visit.
    /// </summary>
    public void Init()
    {
        Reset();

        m_effect = Instantiate(MonoManager<SpriteStorage>.Instance.m_wildConverterEffects[(int)Profile.GetTheme()]);
        // The prefab's own local placement is kept under this object.
        Vector3 position = m_effect.transform.localPosition;
        Vector3 scale = m_effect.transform.localScale;
        m_effect.transform.SetParent(transform);
        m_effect.transform.localPosition = position;
        m_effect.transform.localScale = scale;
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes the theme's effect when the machine is left.
    /// </summary>
    public void Reset()
    {
        if (m_effect != null)
        {
            Destroy(m_effect);
            m_effect = null;
        }
    }
}
