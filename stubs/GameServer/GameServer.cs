// Stands in for the game's server (the real one cannot be had): a small HttpListener server on
// 127.0.0.1 answering the routes the game's client calls, written from those calls. Every reply is
// HTTP 200 with {"status": "SUCCESS" | "FAIL", "error": null | text, "data": object or array}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// The game server's stand-in. Start it on a port (0 picks a free one), point the client's
    /// CASINO_SERVER_URL at BaseUrl, Dispose to stop it. While Silent is set, requests are accepted
    /// but not answered; they are answered once it is cleared.
    /// </summary>
    public sealed class GameServer : IDisposable
    {
        private readonly HttpListener m_listener;
        private readonly ServerState m_state;
        private readonly RouteTable m_routes;
        private readonly object m_silentLock = new object();
        private TaskCompletionSource<bool> m_silentGate;
        private readonly HashSet<HttpListenerContext> m_held = new HashSet<HttpListenerContext>();
        private volatile bool m_disposed;
        private readonly string m_dataFile;
        private readonly object m_fileLock = new object();
        private string m_written;

        public int Port { get; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

        private GameServer(HttpListener p_listener, int p_port, ServerState p_state, string p_dataFile)
        {
            m_dataFile = p_dataFile;
            m_listener = p_listener;
            Port = p_port;
            m_state = p_state;
            m_routes = new RouteTable(p_state, () => BaseUrl);
            Task.Run(AcceptLoop);
        }

        /// <summary>
        /// Starts the server on 127.0.0.1:port (0 picks a free port), its state seeded from
        /// seedFile or, when null, from seed.json beside this assembly. With a dataFile, what was
        /// saved there is read over the seed, and the data is written there whenever it changes.
        /// </summary>
        public static GameServer Start(int port, string seedFile = null, string dataFile = null)
        {
            string path = seedFile ?? Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "seed.json");
            ServerState state = ServerState.FromSeed(File.ReadAllText(path));
            if (dataFile != null) SavedState.Read(state, dataFile);
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
                try
                {
                    listener.Start();
                    return new GameServer(listener, chosen, state, dataFile);
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    // Another process may take a free port between the probe and the start.
                    if (port != 0 || attempt >= 4) throw;
                }
            }
        }

        /// <summary>
        /// While true, requests are accepted but not answered (the client's timeout path); clearing
        /// it answers the held requests.
        /// </summary>
        public bool Silent
        {
            get { lock (m_silentLock) return m_silentGate != null; }
            set
            {
                lock (m_silentLock)
                {
                    if (value && m_silentGate == null)
                    {
                        m_silentGate = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                    }
                    else if (!value && m_silentGate != null)
                    {
                        m_silentGate.TrySetResult(true);
                        m_silentGate = null;
                    }
                }
            }
        }

        /// <summary>Marks a device as banned: ban/checkban answers "1" for it from now on.</summary>
        public void BanDevice(string p_deviceId, string p_reason = "banned by test")
        {
            m_state.BanDevice(p_deviceId, p_reason);
        }

        /// <summary>Lifts a device's ban.</summary>
        public void UnbanDevice(string p_deviceId)
        {
            m_state.UnbanDevice(p_deviceId);
        }

        public void Dispose()
        {
            if (m_disposed) return;
            m_disposed = true;
            List<HttpListenerContext> held;
            lock (m_silentLock)
            {
                m_silentGate?.TrySetResult(false);
                m_silentGate = null;
                held = new List<HttpListenerContext>(m_held);
                m_held.Clear();
            }
            // Held requests end with 503 rather than the empty 200 that stopping the listener sends.
            foreach (HttpListenerContext context in held)
            {
                try
                {
                    context.Response.StatusCode = 503;
                    context.Response.ContentLength64 = 0;
                    context.Response.Close();
                }
                catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException || e is InvalidOperationException || e is IOException)
                {
                }
            }
            try { m_listener.Stop(); } catch (ObjectDisposedException) { }
            m_listener.Close();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task AcceptLoop()
        {
            while (!m_disposed)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (m_disposed)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private async Task Handle(HttpListenerContext p_context)
        {
            try
            {
                Task<bool> gate;
                lock (m_silentLock)
                {
                    gate = m_silentGate?.Task;
                    if (gate != null) m_held.Add(p_context);
                }
                if (gate != null)
                {
                    bool answer = await gate.ConfigureAwait(false);
                    lock (m_silentLock) m_held.Remove(p_context);
                    // Stopped while the request was held: Dispose has ended it with 503.
                    if (!answer) return;
                }
                if (m_disposed) return;

                ServerRequest request = ServerRequest.Read(p_context.Request);
                ServerReply reply = m_routes.Answer(request);
                if (m_dataFile != null) lock (m_fileLock) m_written = SavedState.Write(m_state, m_dataFile, m_written);
                byte[] body = reply.Bytes;
                HttpListenerResponse response = p_context.Response;
                response.StatusCode = reply.HttpStatus;
                response.ContentType = reply.ContentType;
                response.ContentLength64 = body.Length;
                await response.OutputStream.WriteAsync(body, 0, body.Length).ConfigureAwait(false);
                response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException || e is InvalidOperationException)
            {
                // The client went away (its own timeout) or the server is stopping.
            }
        }
    }
}
