/*
 * Callback outcomes, with SUCCESS pinned to 0 so FAIL is 1 and TIMEOUT is 2.
 */
namespace FalconClient
{
    public enum CallbackType
    {
        SUCCESS = 0,
        FAIL,
        TIMEOUT
    }
}
