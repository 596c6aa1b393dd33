// Stand-in for UnityEngine (HTTP): WWW's URL decoding and UnityEngine.Networking.UnityWebRequest
// with its upload and download handlers, over a core (HttpCore) that does real HTTP through a
// static HttpClient. Requests run on the thread pool and are polled from the main thread (isDone,
// progress). file:// URLs read local files. The setting UNITY_HOST_MAP (environment variable,
// "host=http://127.0.0.1:5080;other=http://127.0.0.1:5081") sends a URL whose host is in the map
// to that base URL (scheme, host and port replaced; path and query kept); other hosts are used as
// written. While StandIn.InternetReachability is NotReachable (a lost connection), a request to a
// host fails at once with the network error of a dead host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>One request in flight. The worker sets the results, then Done; the main thread polls.</summary>
    internal sealed class HttpCore
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private volatile bool m_Done;
        private long m_Received;
        private long m_Expected = -1;
        private volatile bool m_Aborted;

        // Results, valid once Done.
        public long ResponseCode;
        public string StatusLine;
        public byte[] Data = new byte[0];
        public string Charset;
        public Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string NetworkError;

        public bool Done
        {
            get { return m_Done; }
        }

        public float DownloadProgress
        {
            get
            {
                if (m_Done)
                {
                    return 1f;
                }
                long expected = Interlocked.Read(ref m_Expected);
                if (expected <= 0)
                {
                    return 0f;
                }
                return Math.Min(1f, (float)Interlocked.Read(ref m_Received) / expected);
            }
        }

        public bool IsHttpError
        {
            get { return m_Done && NetworkError == null && ResponseCode >= 400; }
        }

        /// <summary>Starts the request. Headers may hold content headers (Content-Type); body null means none.</summary>
        public static HttpCore Start(string url, string method, byte[] body, IDictionary<string, string> headers, int timeoutSeconds)
        {
            HttpCore core = new HttpCore();
            Dictionary<string, string> copy = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    copy[h.Key] = h.Value;
                }
            }
            if (timeoutSeconds > 0)
            {
                core.m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            }
            Task.Run(() => core.Run(url, method, body, copy));
            return core;
        }

        public void Abort()
        {
            m_Aborted = true;
            m_Cancel.Cancel();
        }

        /// <summary>The URL with its host replaced by the UNITY_HOST_MAP entry for it, if any.</summary>
        public static string MapUrl(string url)
        {
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
            Uri uri;
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
            {
                return url;
            }
            foreach (string entry in map.Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                string host = entry.Substring(0, eq).Trim();
                if (!string.Equals(host, uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string target = entry.Substring(eq + 1).Trim().TrimEnd('/');
                return target + uri.PathAndQuery + uri.Fragment;
            }
            return url;
        }

        private async Task Run(string url, string method, byte[] body, Dictionary<string, string> headers)
        {
            try
            {
                string mapped = MapUrl(url);
                Uri uri;
                if (!Uri.TryCreate(mapped, UriKind.Absolute, out uri))
                {
                    NetworkError = "Malformed URL";
                }
                else if (uri.IsFile)
                {
                    ReadFile(uri.LocalPath);
                }
                else if (StandIn.InternetReachability == NetworkReachability.NotReachable)
                {
                    NetworkError = "Cannot connect to destination host";
                }
                else
                {
                    await Send(uri, method, body, headers);
                }
            }
            catch (OperationCanceledException)
            {
                NetworkError = m_Aborted ? "Request aborted" : "Request timeout";
            }
            catch (HttpRequestException e)
            {
                System.Net.Sockets.SocketException socket = e.InnerException as System.Net.Sockets.SocketException;
                bool unresolved = socket != null && (socket.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound || socket.SocketErrorCode == System.Net.Sockets.SocketError.NoData);
                NetworkError = unresolved ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                NetworkError = e.Message;
            }
            finally
            {
                m_Done = true;
            }
        }

        private void ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                NetworkError = "Couldn't open file " + path;
                return;
            }
            Data = File.ReadAllBytes(path);
            Interlocked.Exchange(ref m_Received, Data.Length);
            ResponseCode = 200;
            StatusLine = "HTTP/1.1 200 OK";
        }

        private async Task Send(Uri uri, string method, byte[] body, Dictionary<string, string> headers)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), uri))
            {
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                }
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
                {
                    ResponseCode = (int)response.StatusCode;
                    StatusLine = "HTTP/" + response.Version.Major + "." + response.Version.Minor + " " + ResponseCode + " " + (response.ReasonPhrase ?? "");
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                    {
                        ResponseHeaders[h.Key] = string.Join(", ", h.Value);
                    }
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                    {
                        ResponseHeaders[h.Key] = string.Join(", ", h.Value);
                    }
                    if (response.Content.Headers.ContentType != null)
                    {
                        Charset = response.Content.Headers.ContentType.CharSet;
                    }
                    if (response.Content.Headers.ContentLength.HasValue)
                    {
                        Interlocked.Exchange(ref m_Expected, response.Content.Headers.ContentLength.Value);
                    }
                    using (Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        byte[] chunk = new byte[16384];
                        int n;
                        while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, m_Cancel.Token)) > 0)
                        {
                            buffer.Write(chunk, 0, n);
                            Interlocked.Add(ref m_Received, n);
                        }
                        Data = buffer.ToArray();
                    }
                }
            }
        }

        /// <summary>The body as text: the response's charset, else UTF-8, without a byte order mark.</summary>
        public string Text()
        {
            Encoding encoding = Encoding.UTF8;
            if (!string.IsNullOrEmpty(Charset))
            {
                try
                {
                    encoding = Encoding.GetEncoding(Charset.Trim('"'));
                }
                catch (ArgumentException)
                {
                }
            }
            byte[] data = Data;
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return encoding.GetString(data, skip, data.Length - skip);
        }
    }

    /// <summary>Unity's old HTTP class; only its URL decoding is used.</summary>
    public class WWW
    {
        public static string UnEscapeURL(string s)
        {
            return s == null ? null : WebUtility.UrlDecode(s);
        }
    }
}

namespace UnityEngine.Networking
{
    public abstract class UploadHandler : IDisposable
    {
        internal byte[] m_Data;

        public byte[] data
        {
            get { return m_Data; }
        }

        /// <summary>
        /// Empty in this stub, so disposing releases nothing; Unity's UploadHandler.Dispose frees
        /// the handler's native object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data;
        }
    }

    public abstract class DownloadHandler : IDisposable
    {
        internal HttpCore m_Core;

        public bool isDone
        {
            get { return m_Core != null && m_Core.Done; }
        }

        public byte[] data
        {
            get { return isDone ? m_Core.Data : null; }
        }

        public string text
        {
            get { return isDone ? m_Core.Text() : null; }
        }

        /// <summary>
        /// Empty in this stub, so disposing releases nothing; Unity's DownloadHandler.Dispose frees
        /// the handler's native object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>Returned by Send; done when the request is.</summary>
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest m_Request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) : base(null)
        {
            m_Request = request;
        }

        public override bool isDone
        {
            get { return m_Request.isDone; }
        }

        public override float progress
        {
            get { return m_Request.downloadProgress; }
        }
    }

    /// <summary>
    /// Unity's newer HTTP class. Get gives a GET with a DownloadHandlerBuffer; for a body use
    /// new UnityWebRequest(url, "POST") with an UploadHandlerRaw.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        private readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private HttpCore m_Core;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        /// <summary>
        /// These setters and SetRequestHeader never check whether Send has run, so a sent request
        /// can still be changed here (to no effect on the request in flight); Unity throws
        /// InvalidOperationException when url, method, timeout, handlers or headers are changed
        /// after sending.
        /// </summary>
        public string url { get; set; }
        public string method { get; set; }

        /// <summary>Seconds; 0 means no timeout.</summary>
        public int timeout { get; set; }

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        }

        public void SetRequestHeader(string name, string value)
        {
            m_RequestHeaders[name] = value;
        }

        public UnityWebRequestAsyncOperation Send()
        {
            if (m_Core != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            }
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            Dictionary<string, string> headers = new Dictionary<string, string>(m_RequestHeaders, StringComparer.OrdinalIgnoreCase);
            if (body != null && !headers.ContainsKey("Content-Type"))
            {
                headers["Content-Type"] = "application/octet-stream";
            }
            m_Core = HttpCore.Start(url, method, body, headers, timeout);
            if (downloadHandler != null)
            {
                downloadHandler.m_Core = m_Core;
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone
        {
            get { return m_Core != null && m_Core.Done; }
        }

        /// <summary>As in Unity 5: a network (system) error, not an HTTP error status.</summary>
        public bool isError
        {
            get { return isDone && m_Core.NetworkError != null; }
        }

        /// <summary>Null on success; the network error, or the status line for a status of 400 or more.</summary>
        public string error
        {
            get
            {
                if (!isDone)
                {
                    return null;
                }
                if (m_Core.NetworkError != null)
                {
                    return m_Core.NetworkError;
                }
                return m_Core.IsHttpError ? m_Core.StatusLine : null;
            }
        }

        /// <summary>-1 before the request is sent; 0 until a response arrives (and after a network error).</summary>
        public long responseCode
        {
            get { return m_Core != null ? m_Core.ResponseCode : -1; }
        }

        public float downloadProgress
        {
            get { return m_Core != null ? m_Core.DownloadProgress : -1f; }
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return isDone && m_Core.NetworkError == null ? new Dictionary<string, string>(m_Core.ResponseHeaders, StringComparer.OrdinalIgnoreCase) : null;
        }

        public void Abort()
        {
            if (m_Core != null && !m_Core.Done)
            {
                m_Core.Abort();
            }
        }

        /// <summary>
        /// Only aborts a request still running; Unity's Dispose also releases the native request
        /// and, by default, disposes the upload and download handlers.
        /// </summary>
        public void Dispose()
        {
            Abort();
        }
    }
}
