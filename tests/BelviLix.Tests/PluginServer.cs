/*
 * Serves files from a fresh temporary folder over HTTP on a free loopback port, answering requests
 * one at a time on a background thread until it is disposed.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace BelviLix.Tests
{
    /// <summary>
    /// A static file server on 127.0.0.1 over a folder of its own, pointed at by Locations.xml.
    /// </summary>
    public sealed class PluginServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public PluginServer()
        {
            Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Folder);
            // Binding to port 0 lets the system pick a free port; the probe is stopped so that
            // HttpListener can take that port for its prefix.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // As a background thread, the serving loop never keeps the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Folder { get; private set; }

        public string Url { get; private set; }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, which ends the loop and the
                // thread.
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                // The URL path, without its leading slash, is taken relative to Folder; a missing
                // file gets a 404 with an empty body.
                string file = Path.Combine(Folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(file))
                {
                    byte[] bytes = File.ReadAllBytes(file);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
            Directory.Delete(Folder, true);
        }
    }
}
