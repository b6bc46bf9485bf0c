using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The diamond images of the top bar's reward animation: each flies from where the diamonds were
/// won to the diamond counter. EmptyPool hides them once the animation is over.
/// </summary>
public class DiamondPool : BasePool<Image>
{
    [SerializeField]
    private float m_flightTime = 1f;

    private void Awake()
    {
        // A pool saved without items starts from an empty list.
        if (m_pool == null)
        {
            m_pool = new List<Image>();
        }
    }

    public void ReleaseDiamond(Vector2 p_start, Vector2 p_target)
    {
        Image diamond = GetFromPool();
        diamond.transform.position = p_start;
        diamond.transform.localScale = Vector3.one;
        diamond.gameObject.SetActive(true);
        iTween.MoveTo(diamond.gameObject, iTween.Hash("position", (Vector3)p_target, "time", m_flightTime, "easetype", iTween.EaseType.easeInCubic));
    }
}
