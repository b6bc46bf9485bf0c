// Stand-in for the Facebook SDK's copy of MiniJSON (Facebook.MiniJSON.Json); it uses the same shared
// reader and writer as the MiniJSON stand-in.
namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, bool, string or null.</summary>
        public static object Deserialize(string p_json) { return global::MiniJSON.JsonCodec.Decode(p_json); }

        public static string Serialize(object p_value) { return global::MiniJSON.JsonCodec.Encode(p_value); }
    }
}
