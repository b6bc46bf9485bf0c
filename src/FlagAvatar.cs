using UnityEngine;

/// <summary>
/// The avatar overlay's flag tab: every country flag, as loaded by AvatarManager.
/// </summary>
public class FlagAvatar : MonoBehaviour
{
    /// <summary>
    /// Shows the tab's avatars from the first page.
    /// </summary>
    public void Open()
    {
        AvatarOverlay overlay = GetComponent<AvatarOverlay>();
        overlay.itemType = AvatarType.Flag;
        overlay.m_currentPanel = 1;
        overlay.startIndex = 0;
        overlay.BindToItem(NonMonoManager<AvatarManager>.Instance.m_flagItem);
    }
}
