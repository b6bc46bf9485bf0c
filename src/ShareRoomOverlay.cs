using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Preview of a decorated mansion room before it is shared: shows the captured picture of the
/// room and, on Share, hands over to the design-home screen's share (which takes the final
/// picture with the watermark and posts it). Closing drops the preview.
/// </summary>
public class ShareRoomOverlay : BaseOverlay<ShareRoomOverlay>
{
    #region Fields
    [SerializeField] private RawImage m_previewImage;

    private Texture2D m_preview;
    private Action m_shareCallback;
    #endregion

    #region Public methods
    /// <summary>
    /// p_preview is the captured room; this overlay owns it from here and releases it when a new
    /// preview replaces it or the overlay goes away.
    /// </summary>
    public void Open(Texture2D p_preview, Action p_shareCallback)
    {
        if (m_preview != null && m_preview != p_preview)
        {
            Destroy(m_preview);
        }
        m_preview = p_preview;
        m_shareCallback = p_shareCallback;
        m_previewImage.texture = p_preview;
        Open();
    }

    public void OnClickShare()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        m_shareCallback();
    }

    public void OnClickClose()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        Close();
    }
    #endregion

    #region Protected methods
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_preview != null)
        {
            Destroy(m_preview);
        }
    }
    #endregion
}
