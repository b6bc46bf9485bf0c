using UnityEngine;

/// <summary>
/// The avatar overlay's cute tab: every cute avatar, as loaded by AvatarManager.
/// </summary>
public class CuteAvatar : MonoBehaviour
{
    /// <summary>
    /// Shows the tab's avatars from the first page.
    /// </summary>
    public void Open()
    {
        AvatarOverlay overlay = GetComponent<AvatarOverlay>();
        overlay.itemType = AvatarType.Cute;
        overlay.m_currentPanel = 1;
        overlay.startIndex = 0;
        overlay.BindToItem(NonMonoManager<AvatarManager>.Instance.m_cuteItem);
    }
}
