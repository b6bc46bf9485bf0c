// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through HttpClient. Nothing leaves this
// machine: a request to any host but loopback ends at once with an error, as it would offline.
// Asset bundles come from no server: LoadFromCacheOrDownload gives a blank bundle at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        internal readonly List<Tuple<string, byte[], string>> m_files = new List<Tuple<string, byte[], string>>();

        public void AddField(string p_name, string p_value) { m_fields.Add(new KeyValuePair<string, string>(p_name, p_value)); }
        public void AddField(string p_name, int p_value) { AddField(p_name, p_value.ToString()); }
        public void AddBinaryData(string p_name, byte[] p_data, string p_fileName) { m_files.Add(Tuple.Create(p_name, p_data, p_fileName)); }

        internal HttpContent ToContent()
        {
            if (m_files.Count == 0) return new FormUrlEncodedContent(m_fields);
            var content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> field in m_fields) content.Add(new StringContent(field.Value), field.Key);
            foreach (Tuple<string, byte[], string> file in m_files) content.Add(new ByteArrayContent(file.Item2), file.Item1, file.Item3);
            return content;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        internal static int s_pending;

        private readonly Task m_task;
        private byte[] m_bytes = new byte[0];
        private Texture2D m_texture;
        private AssetBundle m_assetBundle;

        public string url { get; private set; }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public WWW(string p_url) : this(p_url, (HttpContent)null, null) { }
        public WWW(string p_url, WWWForm p_form) : this(p_url, p_form.ToContent(), null) { }
        public WWW(string p_url, byte[] p_postData) : this(p_url, new ByteArrayContent(p_postData ?? new byte[0]), null) { }
        public WWW(string p_url, byte[] p_postData, Dictionary<string, string> p_headers) : this(p_url, p_postData == null ? null : new ByteArrayContent(p_postData), p_headers) { }

        private WWW(string p_url, HttpContent p_content, Dictionary<string, string> p_headers)
        {
            url = p_url;
            if (!IsLoopback(p_url))
            {
                error = "Cannot resolve destination host";
                m_task = Task.CompletedTask;
                return;
            }
            var request = new HttpRequestMessage(p_content == null ? HttpMethod.Get : HttpMethod.Post, p_url) { Content = p_content };
            if (p_headers != null)
                foreach (KeyValuePair<string, string> header in p_headers)
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && p_content != null)
                    {
                        p_content.Headers.Remove(header.Key);
                        p_content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
            Interlocked.Increment(ref s_pending);
            m_task = Send(request);
        }

        private WWW(string p_url, AssetBundle p_bundle)
        {
            url = p_url;
            m_assetBundle = p_bundle;
            m_task = Task.CompletedTask;
        }

        private async Task Send(HttpRequestMessage p_request)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.SendAsync(p_request).ConfigureAwait(false))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var headers = new Dictionary<string, string> { { "STATUS", "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase } };
                    foreach (var header in response.Headers) headers[header.Key.ToUpperInvariant()] = string.Join(",", header.Value);
                    foreach (var header in response.Content.Headers) headers[header.Key.ToUpperInvariant()] = string.Join(",", header.Value);
                    responseHeaders = headers;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            finally
            {
                Interlocked.Decrement(ref s_pending);
            }
        }

        private static bool IsLoopback(string p_url)
        {
            if (!Uri.TryCreate(p_url, UriKind.Absolute, out Uri uri)) return false;
            return uri.IsLoopback || (IPAddress.TryParse(uri.Host, out IPAddress address) && IPAddress.IsLoopback(address));
        }

        public static WWW LoadFromCacheOrDownload(string p_url, int p_version)
        {
            Caching.MarkCached(p_url, p_version);
            return new WWW(p_url, new AssetBundle { name = Path.GetFileName(p_url) });
        }

        public bool isDone { get { return m_task.IsCompleted; } }
        /// <summary>
        /// Progress stays at 0 until the request is done and then jumps to 1, with no steps
        /// between; Unity's WWW reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }
        public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return m_assetBundle; } }

        public Texture2D texture
        {
            get
            {
                // One texture is made on the first read and returned again after that; Unity's WWW
                // makes a new Texture2D on each read.
                if (m_texture == null)
                {
                    m_texture = new Texture2D(2, 2);
                    if (isDone && error == null) m_texture.LoadImage(m_bytes);
                }
                return m_texture;
            }
        }

        public void Dispose() { }
    }
}
