using Sirenix.OdinInspector;

/// <summary>
/// Base of the win popups (a royal flush, a seven, a payout ball...): opens with its fade, shows
/// for the given number of seconds, then closes itself.
/// </summary>
public abstract class BaseSpecialPopup<T> : BaseBundledOverlay<T> where T : SerializedMonoBehaviour
{
    public void Open(float p_duration)
    {
        Open();
        CancelInvoke("Close");
        Invoke("Close", p_duration);
    }
}
