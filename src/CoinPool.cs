using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin images of the top bar's reward animation: each flies from where the coins were won to
/// the coin counter. EmptyPool hides them once the animation is over.
/// </summary>
public class CoinPool : BasePool<Image>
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

    public void ReleaseCoin(Vector2 p_start, Vector2 p_target)
    {
        Image coin = GetFromPool();
        coin.transform.position = p_start;
        coin.transform.localScale = Vector3.one;
        coin.gameObject.SetActive(true);
        iTween.MoveTo(coin.gameObject, iTween.Hash("position", (Vector3)p_target, "time", m_flightTime, "easetype", iTween.EaseType.easeInCubic));
    }
}
