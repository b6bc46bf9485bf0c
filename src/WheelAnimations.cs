using UnityEngine;

/// <summary>
/// The effects over one whole reel: the theme's bonus and scatter highlights, played when the
/// reel stops on a bonus or scatter that can still make three, and the "puro" suspense glow played
/// while the reel is still spinning toward a possible bonus or free spins.
/// </summary>
public class WheelAnimations : MonoBehaviour
{
    [SerializeField]
    private GameObject m_puro;

    private GameObject m_bonus;
    private GameObject m_scatter;

    /// <summary>
    /// Builds the current theme's bonus and scatter effects, replacing those of the theme played
    /// before, and hides all three.
    /// </summary>
    public void Init()
    {
        if (m_bonus != null)
        {
            Destroy(m_bonus);
        }
        if (m_scatter != null)
        {
            Destroy(m_scatter);
        }

        int theme = (int)Profile.GetTheme();
        m_bonus = CreateEffect(MonoManager<SpriteStorage>.Instance.m_wheelBonusAnim[theme]);
        m_scatter = CreateEffect(MonoManager<SpriteStorage>.Instance.m_wheelScatterAnim[theme]);
        m_puro.SetActive(false);
    }

    private GameObject CreateEffect(GameObject p_prefab)
    {
        GameObject effect = Instantiate(p_prefab);
        // The prefab's own local placement is kept under the reel.
        Vector3 position = effect.transform.localPosition;
        Vector3 scale = effect.transform.localScale;
        effect.transform.SetParent(transform);
        effect.transform.localPosition = position;
        effect.transform.localScale = scale;
        effect.SetActive(false);
        return effect;
    }

    public void PlayBonus()
    {
        m_bonus.SetActive(true);
    }

    public void StopBonus()
    {
        m_bonus.SetActive(false);
    }

    public void PlayScatter()
    {
        m_scatter.SetActive(true);
    }

    public void StopScatter()
    {
        m_scatter.SetActive(false);
    }

    public void PlayPuro()
    {
        m_puro.SetActive(true);
    }

    public void StopPuro()
    {
        m_puro.SetActive(false);
    }
}
