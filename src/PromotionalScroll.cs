/*
 * Auto-scrolls a horizontal strip of promo items and makes it endless by moving children between
 * its ends. Update shifts Content by Speed each frame unless a drag is active, and the drag
 * handlers set and clear that flag. OnValueChanged recycles items once the position crosses MinPos
 * or MaxPos.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PromotionalScroll : MonoBehaviour, IEndDragHandler, IDragHandler
{
    [SerializeField] private RectTransform Content;
    [SerializeField] private float PerSize;
    [SerializeField] private float Speed;
    [SerializeField] private float MinPos;
    [SerializeField] private float MaxPos;
    private bool m_isDragged;

    private void Update()
    {
        // The sign of Speed sets the direction; a negative value drifts left toward MinPos.
        if (!m_isDragged)
            Content.localPosition += new Vector3(Speed * Time.deltaTime, 0);
    }

    public void OnValueChanged(Vector2 p_newPos)
    {
        // No recycling happens during a drag, so crossing a bound mid-drag wraps only on a change
        // after release.
        if (!m_isDragged)
        {
            if (Content.localPosition.x <= MinPos)
            {
                // Moves four front items to the back, then shifts right by four widths to keep the
                // view in place; PerSize 300 gives 1200.
                Content.GetChild(0).SetAsLastSibling();
                Content.GetChild(0).SetAsLastSibling();
                Content.GetChild(0).SetAsLastSibling();
                Content.GetChild(0).SetAsLastSibling();
                Content.localPosition += new Vector3(PerSize * 4f, 0);
            }

            if (Content.localPosition.x >= MaxPos)
            {
                // Mirror of the MinPos case: four items move from back to front, and the strip
                // shifts left by the same amount.
                Content.GetChild(Content.childCount - 1).SetAsFirstSibling();
                Content.GetChild(Content.childCount - 1).SetAsFirstSibling();
                Content.GetChild(Content.childCount - 1).SetAsFirstSibling();
                Content.GetChild(Content.childCount - 1).SetAsFirstSibling();
                Content.localPosition -= new Vector3(PerSize * 4f, 0);
            }
        }
    }

    public void OnDrag(PointerEventData data)
    {
        m_isDragged = true;
    }

    public void OnEndDrag(PointerEventData data)
    {
        m_isDragged = false;
    }
}
