using UnityEngine;

/// <summary>
/// The dark layer laid over the machine while winning lines are shown, so the lines and boxes
/// stand out.
/// </summary>
public class SlotsBlackout : MonoBehaviour
{
    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
