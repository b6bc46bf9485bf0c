/*
 * On Open, the lounge footer also shows its extra footer only when the screen aspect ratio is 1.6
 * or narrower.
 */
using UnityEngine;

public class DesignHomeLoungeFooter : MonoBehaviour
{
    [SerializeField]
    private GameObject m_iPadFooter;
    public void Open()
    {
        // Example: 4:3 gives 1.33 and shows it, while 16:9 gives 1.78 and hides it.
        m_iPadFooter.SetActive(Camera.main.aspect <= 1.6f);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
