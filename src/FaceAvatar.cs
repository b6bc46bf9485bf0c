using UnityEngine;

/// <summary>
/// The avatar overlay's face tab: every face avatar, as loaded by AvatarManager.
/// </summary>
public class FaceAvatar : MonoBehaviour
{
    /// <summary>
    /// Shows the tab's avatars from the first page.
    /// </summary>
    public void Open()
    {
        AvatarOverlay overlay = GetComponent<AvatarOverlay>();
        overlay.itemType = AvatarType.Face;
        overlay.m_currentPanel = 1;
        overlay.startIndex = 0;
        overlay.BindToItem(NonMonoManager<AvatarManager>.Instance.m_faceItem);
    }
}
