using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar's flying item: shows a won item's sprite where it was won and flies it to its
/// button (design home or collections), then hides.
/// </summary>
public class FurnitureObject : MonoBehaviour
{
    [SerializeField] private Image m_image;
    [SerializeField] private float m_duration = 1f;

    public void Animate(Vector2 p_from, Vector3 p_to, Sprite p_sprite)
    {
        gameObject.SetActive(true);
        m_image.sprite = p_sprite;

        StopAllCoroutines();
        StartCoroutine(Fly(p_from, p_to));
    }

    private IEnumerator Fly(Vector3 p_from, Vector3 p_to)
    {
        for (float t = 0f; t < 1f; t += Time.deltaTime / m_duration)
        {
            transform.position = Vector3.Lerp(p_from, p_to, t);
            yield return null;
        }
        transform.position = p_to;
        gameObject.SetActive(false);
    }
}
