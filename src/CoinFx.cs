/*
 * Shows its GameObject for one second per trigger: MoveAnimation activates it and schedules
 * ResetAnimation, and calls made while it is still animating are ignored.
 */
using UnityEngine;

public class CoinFx : MonoBehaviour
{
    public bool isAnimating;

    void Start()
    {
        isAnimating = false;
    }

    public void MoveAnimation()
    {
        if (!isAnimating)
        {
            gameObject.SetActive(true);
            isAnimating = true;
            Invoke("ResetAnimation", 1f);
        }
    }

    public void ResetAnimation()
    {
        gameObject.SetActive(false);
        isAnimating = false;
    }
}
