/*
 * Shows the popup and re-initialises every progress item each time it opens.
 */
using UnityEngine;

public class MansionProgressPopup : MonoBehaviour
{
    [SerializeField] MansionProgressItem[] m_mansionProgressItems;

    public void Open()
    {
        gameObject.SetActive(true);

        for (int i=0; i < m_mansionProgressItems.Length; ++i)
            m_mansionProgressItems[i].Init();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
