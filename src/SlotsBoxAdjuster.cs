using UnityEngine;

/// <summary>
/// Fits the frame of win boxes to the screen's shape: the boxes are laid out for wide (16:9)
/// screens, and narrower screens take their own scale and offset, as the machine's background
/// does.
/// </summary>
public class SlotsBoxAdjuster : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_narrowScale = Vector3.one;
    [SerializeField]
    private Vector3 m_narrowOffset = Vector3.zero;

    private Vector3 m_wideScale;
    private Vector3 m_widePosition;

    private void Awake()
    {
        m_wideScale = transform.localScale;
        m_widePosition = transform.localPosition;
    }

    /// <summary>
    /// Aspect 1.7 and above is the wide layout, the same split the controller uses for the
    /// background.
    /// </summary>
    public void Init()
    {
        if (Camera.main.aspect >= 1.7f)
        {
            transform.localScale = m_wideScale;
            transform.localPosition = m_widePosition;
        }
        else
        {
            transform.localScale = m_narrowScale;
            transform.localPosition = m_widePosition + m_narrowOffset;
        }
    }
}
