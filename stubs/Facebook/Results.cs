// Stand-in for the Facebook SDK's result interfaces (IResult and the login, graph, app link, app
// request, token refresh and share results) and one plain result class that implements them all.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        /// <summary>Null when the call succeeded.</summary>
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
        IDictionary<string, object> Extras { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    /// <summary>The answer of every FB call: RawResult is the JSON text and ResultDictionary the
    /// same JSON read back.</summary>
    public class FacebookResult : ILoginResult, IAccessTokenRefreshResult, IGraphResult, IAppLinkResult, IAppRequestResult, IShareResult
    {
        public string Error { get; private set; }
        public bool Cancelled { get; private set; }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public AccessToken AccessToken { get; internal set; }
        public string Url { get; internal set; }
        public string TargetUrl { get; internal set; }
        public string Ref { get; internal set; }
        public IDictionary<string, object> Extras { get; internal set; }
        public string RequestID { get; internal set; }
        public IEnumerable<string> To { get; internal set; }
        public string PostId { get; internal set; }

        /// <summary>A successful answer carrying this JSON.</summary>
        internal static FacebookResult Success(Dictionary<string, object> p_json)
        {
            var result = new FacebookResult();
            result.RawResult = global::MiniJSON.JsonCodec.Encode(p_json);
            result.ResultDictionary = global::MiniJSON.JsonCodec.Decode(result.RawResult) as Dictionary<string, object>;
            return result;
        }

        /// <summary>A failed answer: Error is the message and RawResult an error JSON.</summary>
        internal static FacebookResult Failure(string p_error)
        {
            var error = new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", p_error } } } };
            FacebookResult result = Success(error);
            result.Error = p_error;
            return result;
        }
    }
}
