// Stands in for the game's server: the reply envelope {"status","error","data"} (HTTP 200), and
// the plain files (banner images) the server hosts.
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>What one request is answered with.</summary>
    public sealed class ServerReply
    {
        public const string Success = "SUCCESS";
        public const string Failure = "FAIL";

        public int HttpStatus { get; private set; } = 200;
        public string ContentType { get; private set; } = "application/json; charset=utf-8";
        public byte[] Bytes { get; private set; }

        /// <summary>SUCCESS with an object or an array as data.</summary>
        public static ServerReply Ok(JToken p_data)
        {
            return Envelope(Success, null, p_data ?? new JObject());
        }

        /// <summary>FAIL with the error text and no data.</summary>
        public static ServerReply Fail(string p_error)
        {
            return Envelope(Failure, p_error, null);
        }

        /// <summary>A file the server hosts, such as a banner image.</summary>
        public static ServerReply File(byte[] p_bytes, string p_contentType)
        {
            return new ServerReply { Bytes = p_bytes, ContentType = p_contentType };
        }

        /// <summary>A path that is neither a route nor a hosted file.</summary>
        public static ServerReply NotFound()
        {
            return new ServerReply { HttpStatus = 404, ContentType = "text/plain", Bytes = Encoding.UTF8.GetBytes("not found") };
        }

        private static ServerReply Envelope(string p_status, string p_error, JToken p_data)
        {
            var envelope = new JObject
            {
                ["status"] = p_status,
                ["error"] = p_error == null ? JValue.CreateNull() : new JValue(p_error),
                ["data"] = p_data ?? JValue.CreateNull(),
            };
            return new ServerReply { Bytes = Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None)) };
        }
    }
}
