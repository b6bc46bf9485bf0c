/*
 * Pages through a list of info panels, showing one at a time. Pages are numbered from 1 to the
 * list count. OpenPage checks the requested number, sets the previous and next buttons for the
 * ends of the range, and activates only the matching panel. Open and Close also turn the top bar's
 * buttons off and back on while the table is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoTable : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> m_pages = null;

    [SerializeField]
    private GameObject m_previousBtn = null;

    [SerializeField]
    private GameObject m_nextBtn = null;

    /// <summary>
    /// 1-based index of the shown page. OpenPage changes it only when the requested page is valid.
    /// </summary>
    private int m_currentPage = 1;

    /// <summary>
    /// Does nothing past logging when the list is empty or the page lies outside 1..Count. This is
    /// what makes Next on the last page and Previous on the first page leave the current page as it
    /// is.
    /// </summary>
    private void OpenPage(int p_page)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        if (m_pages.Count == 0)
        {
            Debug.LogError("No available pages.");
            return;
        }

        if (p_page > m_pages.Count || p_page < 1)
        {
            Debug.LogError("Page out of index range.");
            return;
        }

        // With a single page both buttons end up hidden, because page 1 is also the last page.
        if (p_page == 1)
        {
            m_previousBtn.SetActive(false);
        }
        else if (p_page > 1)
        {
            m_previousBtn.SetActive(true);
        }

        if (p_page == m_pages.Count)
        {
            m_nextBtn.SetActive(false);
        }
        else if (p_page < m_pages.Count)
        {
            m_nextBtn.SetActive(true);
        }

        // For p_page 3, only index 2 is activated and every other panel is hidden.
        for (int i = 0; i < m_pages.Count; i++)
        {
            if ((p_page - 1) == i)
            {
                m_currentPage = p_page;
                m_pages[i].SetActive(true);
            }
            else
            {
                m_pages[i].SetActive(false);
            }
        }
    }

    public void Open()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        // Always restarts at page 1, whichever page was open when the table was last closed.
        OpenPage(1);
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(false);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        gameObject.SetActive(false);
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);
    }

    public void Next()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        int page = m_currentPage + 1;
        OpenPage(page);
    }

    public void Previous()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
        int page = m_currentPage - 1;
        OpenPage(page);
    }
}
