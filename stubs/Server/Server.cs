// The plain stand-in for the app's backend. A small HTTP server on 127.0.0.1 that answers every
// call the client's services make (Api.cs) from the content in data.json and the
// users it keeps in memory. One port serves all of the client's hosts (the app host with
// /api/1.0, /api/1.1 and /api/1.2, the promo host and the mid-tier host /v5), told apart by path;
// the engine stand-in's UNITY_HOST_MAP setting points those host names here.
// Every answer is HTTP 200 with the client's JSON envelope; errors go in errorCode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Backend
{
    /// <summary>A running stand-in server. Start one with Server.Start; Stop or Dispose ends it.</summary>
    public sealed class Server : IDisposable
    {
        private readonly HttpListener m_Listener;
        private readonly Thread m_Thread;
        private readonly Api m_Api;
        private bool m_Stopped;

        public int Port { get; private set; }

        /// <summary>"http://127.0.0.1:PORT", the base URL to map the client's hosts to.</summary>
        public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

        /// <summary>The host-map setting (UNITY_HOST_MAP) that sends all of the client's hosts here.</summary>
        public string HostMap
        {
            get { return "app.example=" + BaseUrl + ";midtier.example=" + BaseUrl + ";promo.frontpage.example=" + BaseUrl; }
        }

        /// <summary>Everything POSTed to /debug/log, in order.</summary>
        public List<string> DebugLog { get { return m_Api.DebugLog; } }

        /// <summary>The decrypted content of every mid-tier passthrough, in order.</summary>
        public List<string> Passthroughs { get { return m_Api.Passthroughs; } }

        /// <summary>The user a UID names, or null: what the server keeps for them, to read or set.</summary>
        public User UserOf(string uid) { return m_Api.UserOf(uid); }

        private Server(int port, Api api)
        {
            Port = port;
            m_Api = api;
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(BaseUrl + "/");
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true, Name = "Backend.Server" };
            m_Thread.Start();
        }

        /// <summary>
        /// Starts serving on the port (0 picks a free one) with the content of the data file
        /// (null: data.json beside this assembly).
        /// </summary>
        public static Server Start(int port, string dataFile)
        {
            if (string.IsNullOrEmpty(dataFile))
            {
                dataFile = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data.json");
            }
            if (port == 0)
            {
                port = FreePort();
            }
            return new Server(port, new Api(File.ReadAllText(dataFile)));
        }

        public void Stop()
        {
            if (!m_Stopped)
            {
                m_Stopped = true;
                m_Listener.Close();
                // Waits for an answer in progress; a GetContext that began as the listener closed never returns.
                m_Thread.Join(TimeSpan.FromSeconds(2));
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>A loopback port that is free now.</summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Answers requests one at a time until the listener stops.</summary>
        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }

                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[Server] " + context.Request.Url + " failed: " + ex);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            Request request = Request.Read(context.Request);
            Reply reply = m_Api.Handle(request);
            Console.WriteLine("[Server] " + request.Method + " " + context.Request.Url.PathAndQuery + " -> " + reply.Summary);

            context.Response.StatusCode = 200;
            context.Response.ContentType = reply.ContentType;
            context.Response.ContentLength64 = reply.Body.Length;
            context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
        }
    }

    /// <summary>One request: method, path, headers, and the params of its query and form body.</summary>
    public sealed class Request
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Body = string.Empty;

        public static Request Read(HttpListenerRequest http)
        {
            Request request = new Request();
            request.Method = http.HttpMethod.ToUpperInvariant();
            request.Path = http.Url.AbsolutePath;
            foreach (string name in http.Headers.AllKeys)
            {
                request.Headers[name] = http.Headers[name];
            }

            // The raw query is split by hand: a URL can carry a second '?' (intercepted-promo).
            string query = http.Url.Query.TrimStart('?').Replace('?', '&');
            request.AddParams(query);

            if (http.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8))
                {
                    request.Body = reader.ReadToEnd();
                }
                string type = http.ContentType ?? string.Empty;
                if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                {
                    request.AddParams(request.Body);
                }
            }
            return request;
        }

        private void AddParams(string encoded)
        {
            foreach (string pair in encoded.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                Params[Decode(key)] = Decode(value);
            }
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        /// <summary>The param, or "" when absent.</summary>
        public string Get(string key)
        {
            string value;
            return Params.TryGetValue(key, out value) ? value : string.Empty;
        }

        /// <summary>
        /// A param the client escapes before sending (so it arrives escaped twice): decoded until
        /// it no longer changes.
        /// </summary>
        public string GetText(string key)
        {
            string value = Get(key);
            string decoded = Uri.UnescapeDataString(value);
            while (decoded != value)
            {
                value = decoded;
                decoded = Uri.UnescapeDataString(value);
            }
            return value;
        }

        public string Header(string name)
        {
            string value;
            return Headers.TryGetValue(name, out value) ? value : string.Empty;
        }
    }

    /// <summary>What goes back: the body bytes, their content type, and a line for the console.</summary>
    public sealed class Reply
    {
        public byte[] Body;
        public string ContentType = "application/json; charset=utf-8";
        public string Summary;
    }
}
