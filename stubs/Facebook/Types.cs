// Stand-in for the Facebook SDK's small types: HttpMethod, OGActionType and the FacebookDelegate<T>
// callback.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }

    public enum OGActionType
    {
        SEND,
    }

    public delegate void FacebookDelegate<T>(T p_result) where T : IResult;
}
