// Shared test helpers: a fresh engine per test, a temp folder for the settings, frame pumping
// that waits for real HTTP, and a loopback HTTP server.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Altetia.AssetManagement;
using Altetia.NetworkREST;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Frontpage.Tests
{
    /// <summary>
    /// Each test starts on a reset engine with its own Resources and persistent-data folders.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string TempDir;
        protected readonly string ResourcesDir;

        protected EngineTest()
        {
            TempDir = Path.Combine(Path.GetTempPath(), "fp-tests-" + Guid.NewGuid().ToString("N"));
            ResourcesDir = Path.Combine(TempDir, "Resources");
            Directory.CreateDirectory(ResourcesDir);
            Directory.CreateDirectory(Path.Combine(TempDir, "Persistent"));
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_DIR", ResourcesDir);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(TempDir, "Persistent"));
            RESTContent.GLOBAL_OVERRIDE_BEHAVIOUR = RESTResponseOverrideBehaviour.NORMAL;
            StandIn.Reset();
        }

        public virtual void Dispose()
        {
            AssetManager.Instance.Dispose();
            StandIn.Reset();
            RESTContent.GLOBAL_OVERRIDE_BEHAVIOUR = RESTResponseOverrideBehaviour.NORMAL;
            try { Directory.Delete(TempDir, true); } catch (IOException) { }
        }

        protected void WriteResource(string relativePath, string text)
        {
            string path = Path.Combine(ResourcesDir, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Runs frames until cond holds, pausing a little between frames so that requests on the
        /// thread pool can finish; false after the real-time limit.
        /// </summary>
        protected static bool Pump(Func<bool> cond, int timeoutMs = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!cond())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    return false;
                }
                StandIn.RunFrame();
                Thread.Sleep(2);
            }
            return true;
        }
    }

    /// <summary>
    /// An HTTP server on 127.0.0.1 answering every request through Handler, which gets the
    /// request and its body and returns the status and body bytes.
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Func<HttpListenerRequest, string, (int, byte[])> m_Handler;
        private int m_Hits;

        public LoopbackServer(int port, Func<HttpListenerRequest, string, (int, byte[])> handler)
        {
            m_Handler = handler;
            BaseURL = "http://127.0.0.1:" + port;
            m_Listener.Prefixes.Add(BaseURL + "/");
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseURL { get; }
        public int Hits { get { return Volatile.Read(ref m_Hits); } }

        public static (int, byte[]) Text(int status, string body)
        {
            return (status, Encoding.UTF8.GetBytes(body));
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try { context = m_Listener.GetContext(); }
                catch (Exception) { return; }
                Interlocked.Increment(ref m_Hits);
                try
                {
                    string body;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    (int status, byte[] bytes) = m_Handler(context.Request, body);
                    context.Response.StatusCode = status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    context.Response.Abort(); // the handler failed, or the listener closed as it answered
                }
            }
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
