using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Draritix.Deploy.Example
{
    /// <summary>
    /// A stand-in of the S3 service on 127.0.0.1 for the example's upload, reached as a web proxy: it keeps the
    /// objects that are put, by host and path, and answers each request with 200.
    /// </summary>
    public sealed class S3StandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public S3StandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Url = $"http://127.0.0.1:{port}";
            listener.Prefixes.Add($"http://+:{port}/");
            listener.Start();
            Task.Run(Serve);
        }

        public string Url { get; }

        /// <summary>
        /// The objects put, by their host and path (bucket.service/key), with their headers.
        /// </summary>
        public Dictionary<string, (byte[] Content, WebHeaderCollection Headers)> Objects { get; } = new Dictionary<string, (byte[], WebHeaderCollection)>();

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
                {
                    return;
                }

                if (context.Request.HttpMethod == "PUT")
                {
                    using (var content = new MemoryStream())
                    {
                        context.Request.InputStream.CopyTo(content);
                        lock (Objects)
                        {
                            Objects[context.Request.Url.Host + Uri.UnescapeDataString(context.Request.Url.AbsolutePath)] = (content.ToArray(), (WebHeaderCollection)context.Request.Headers);
                        }
                    }

                    context.Response.AddHeader("ETag", "\"0\"");
                }

                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
