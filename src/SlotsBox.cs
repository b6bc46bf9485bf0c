using UnityEngine;

/// <summary>
/// The frame drawn around one visible reel cell when its line wins. The controller holds three per
/// reel, top row first.
/// </summary>
public class SlotsBox : MonoBehaviour
{
    public void ShowBox()
    {
        gameObject.SetActive(true);
    }

    public void HideBox()
    {
        gameObject.SetActive(false);
    }
}
