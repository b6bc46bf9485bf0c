/*
 * Places a cumulative symbol, fills it with the current theme's animation prefab, then tweens it
 * toward the cumulative overlay's head over two seconds and hides it when the tween completes.
 */
using UnityEngine;

public class CumulativeObject : MonoBehaviour
{
    public void PlacePosition(Vector3 p_pos)
    {
        this.transform.position = p_pos;
        this.transform.localScale = Vector3.one;
    }

    public void Init()
    {
        GameObject go = Instantiate(MonoManager<SpriteStorage>.Instance.m_cumulativeSymbolAnimation[(int)Profile.GetTheme()]);
        Vector3 pos = go.transform.localPosition;
        Vector3 scale = go.transform.localScale;

        // SetParent keeps world position by default, so the prefab's own local position and scale
        // are restored after parenting.
        go.transform.SetParent(this.transform);
        go.transform.localPosition = pos;
        go.transform.localScale = scale;
    }

    public void AnimateMovement()
    {
        Vector3 targetPosition = BaseBundledOverlay<CumulativeOverlay>.Instance.GetHeadPosition();

        iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, "time", 2, "oncomplete", "DoneAnimation", "easetype", iTween.EaseType.easeInCubic));
    }

    void DoneAnimation()
    {
        gameObject.SetActive(false);
    }
}
