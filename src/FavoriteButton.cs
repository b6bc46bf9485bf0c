/*
 * Pressing opens FavoriteOverlay's remove prompt for this button; moving the pointer off calls
 * StopRemovePrompt.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FavoriteButton : MonoBehaviour, IPointerDownHandler, IPointerExitHandler
{
    public int themeIndex;

    public void OnPointerDown(PointerEventData eventData)
    {
        BaseCanvas<FavoriteOverlay>.Instance.OpenRemovePrompt(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        BaseCanvas<FavoriteOverlay>.Instance.StopRemovePrompt();
    }
}
