using UnityEngine;

/// <summary>
/// Keeps a machine's backdrop covering the whole view. The backdrop is laid out to fill a 16:9
/// view at the game's base camera size of 5; a wider screen or a zoomed-out camera scales it up
/// evenly until it covers again.
/// </summary>
public class SlotsBGAdjuster : MonoBehaviour
{
    private const float BASE_ORTHOGRAPHIC_SIZE = 5f;
    private const float BASE_ASPECT = 16f / 9f;

    private Vector3 m_baseScale;

    private void Awake()
    {
        m_baseScale = transform.localScale;
    }

    /// <summary>
    /// Must run after the controller has set the camera size for the theme.
    /// </summary>
    public void Init()
    {
        float heightRatio = Camera.main.orthographicSize / BASE_ORTHOGRAPHIC_SIZE;
        float widthRatio = heightRatio * Camera.main.aspect / BASE_ASPECT;
        transform.localScale = m_baseScale * Mathf.Max(1f, Mathf.Max(heightRatio, widthRatio));
    }
}
