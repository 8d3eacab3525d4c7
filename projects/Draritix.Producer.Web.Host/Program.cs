// Serves a classic ASP.NET site from its folder on an address of this machine:
//   mono Draritix.Producer.Web.Host.exe <site folder> [address] [port]   (default 127.0.0.1 8080)
// Each request is read by an HttpListener and handed, as plain values, to the site's application domain, where
// HttpRuntime runs it; the answer comes back the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web.Hosting;

namespace Draritix.Producer.Web.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Draritix.Producer.Web.Host.exe <site folder> [address] [port]");
                return 2;
            }

            string root = Path.GetFullPath(args[0]);
            string address = args.Length > 1 ? args[1] : "127.0.0.1";
            string port = args.Length > 2 ? args[2] : "8080";

            site = (SiteRequestHandler)ApplicationHost.CreateApplicationHost(SiteRequestHandlerType, "/", root);

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://{address}:{port}/");
            listener.Start();
            Console.WriteLine($"Serving {root} on http://{address}:{port}/");

            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                Task.Run(() => Answer(root, context));
            }

            return 0;
        }

        /// <summary>
        /// The site's request handler; ASP.NET unloads the site's application domain when a file of the site changes,
        /// and the next request then starts it again.
        /// </summary>
        private static SiteRequestHandler site;

        public static SiteRequestHandler Site => site;

        /// <summary>
        /// The type of the site's request handler (the tests' server adds its own calls to it).
        /// </summary>
        public static Type SiteRequestHandlerType = typeof(SiteRequestHandler);

        private static SiteResponse Process(string root, SiteRequest request)
        {
            try
            {
                return site.Process(request);
            }
            catch (AppDomainUnloadedException)
            {
                site = (SiteRequestHandler)ApplicationHost.CreateApplicationHost(SiteRequestHandlerType, "/", root);
                return site.Process(request);
            }
        }

        private static void Answer(string root, HttpListenerContext context)
        {
            try
            {
                HttpListenerRequest request = context.Request;
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);

                var headers = new List<string[]>();
                foreach (string name in request.Headers.AllKeys)
                {
                    headers.Add(new[] { name, request.Headers[name] });
                }

                SiteResponse response = Process(root, new SiteRequest
                {
                    Verb = request.HttpMethod,
                    RawUrl = request.RawUrl,
                    Protocol = "HTTP/" + request.ProtocolVersion,
                    Headers = headers.ToArray(),
                    Body = body.ToArray(),
                    RemoteAddress = request.RemoteEndPoint.Address.ToString(),
                    RemotePort = request.RemoteEndPoint.Port,
                    LocalAddress = request.LocalEndPoint.Address.ToString(),
                    LocalPort = request.LocalEndPoint.Port
                });

                context.Response.StatusCode = response.Status;
                foreach (string[] header in response.Headers)
                {
                    if (string.Equals(header[0], "Content-Length", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    context.Response.AddHeader(header[0], header[1]);
                }

                context.Response.ContentLength64 = response.Body.Length;
                context.Response.OutputStream.Write(response.Body, 0, response.Body.Length);
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }
    }

    [Serializable]
    public class SiteRequest
    {
        public string Verb;
        public string RawUrl;
        public string Protocol;
        public string[][] Headers;
        public byte[] Body;
        public string RemoteAddress;
        public int RemotePort;
        public string LocalAddress;
        public int LocalPort;
    }

    [Serializable]
    public class SiteResponse
    {
        public int Status = 200;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    /// <summary>
    /// Lives in the site's application domain and runs one request there.
    /// </summary>
    public class SiteRequestHandler : MarshalByRefObject
    {
        public override object InitializeLifetimeService() => null;

        public SiteResponse Process(SiteRequest request)
        {
            var response = new SiteResponse();
            var output = new MemoryStream();
            var worker = new SiteWorkerRequest(request, response, output);

            System.Web.HttpRuntime.ProcessRequest(worker);
            worker.Completed.WaitOne();

            response.Body = output.ToArray();
            return response;
        }
    }
}
