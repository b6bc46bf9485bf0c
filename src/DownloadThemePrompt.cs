/*
 * Records the theme index passed to Open(int) in m_theme.
 */
using UnityEngine;

public class DownloadThemePrompt : BaseOverlay<DownloadThemePrompt>
{
    int m_theme = 0;

    public void Open(int p_theme)
    {
        m_theme = p_theme;
    }
}
