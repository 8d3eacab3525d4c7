// The request of the listener as ASP.NET reads it, and the answer as ASP.NET writes it.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Draritix.Producer.Web.Host
{
    /// <summary>
    /// HttpRuntime reads the SiteRequest through these overrides and writes into the SiteResponse
    /// and the output stream; SiteRequestHandler.Process waits on Completed, then copies output
    /// into the response body.
    /// </summary>
    internal class SiteWorkerRequest : SimpleWorkerRequest
    {
        private readonly SiteRequest request;
        private readonly SiteResponse response;
        private readonly Stream output;
        private readonly string path;
        private readonly string query;

        /// <summary>
        /// Starts unset and is set only by EndOfRequest, which unblocks the WaitOne in Process.
        /// </summary>
        public ManualResetEvent Completed { get; } = new ManualResetEvent(false);

        /// <summary>
        /// The base gets the page without its leading slash and the text after the first '?'. For
        /// "/a/b.aspx?x=1&amp;y=?" that is "a/b.aspx" and "x=1&amp;y=?". TextWriter.Null is passed
        /// because the answer is written through the overrides instead.
        /// </summary>
        public SiteWorkerRequest(SiteRequest request, SiteResponse response, Stream output)
            : base(request.RawUrl.Split('?')[0].TrimStart('/'), request.RawUrl.Contains("?") ? request.RawUrl.Substring(request.RawUrl.IndexOf('?') + 1) : string.Empty, TextWriter.Null)
        {
            this.request = request;
            this.response = response;
            this.output = output;
            // Unlike the base's page, this keeps the leading slash, "/a/b.aspx", for GetUriPath.
            path = request.RawUrl.Split('?')[0];
            query = request.RawUrl.Contains("?") ? request.RawUrl.Substring(request.RawUrl.IndexOf('?') + 1) : string.Empty;
        }

        public override string GetHttpVerbName() => request.Verb;
        public override string GetHttpVersion() => request.Protocol;
        public override string GetRawUrl() => request.RawUrl;
        public override string GetUriPath() => path;
        public override string GetQueryString() => query;
        public override string GetRemoteAddress() => request.RemoteAddress;
        public override int GetRemotePort() => request.RemotePort;
        public override string GetLocalAddress() => request.LocalAddress;
        public override int GetLocalPort() => request.LocalPort;

        /// <summary>
        /// Names are compared case-insensitively; with duplicate names the first one wins, and a
        /// missing header gives null.
        /// </summary>
        private string Header(string name) => request.Headers.FirstOrDefault(h => string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase))?[1];

        public override string GetKnownRequestHeader(int index) => Header(GetKnownRequestHeaderName(index));

        public override string GetUnknownRequestHeader(string name) => Header(name);

        /// <summary>
        /// Only headers without a known index are listed here, so each header reaches ASP.NET
        /// through one route only.
        /// </summary>
        public override string[][] GetUnknownRequestHeaders() =>
            request.Headers.Where(h => GetKnownRequestHeaderIndex(h[0]) < 0).ToArray();

        /// <summary>
        /// The listener has already read the whole body, so ASP.NET is told everything is preloaded
        /// and never reads more.
        /// </summary>
        public override byte[] GetPreloadedEntityBody() => request.Body;
        public override int GetPreloadedEntityBodyLength() => request.Body.Length;
        public override int GetTotalEntityBodyLength() => request.Body.Length;
        public override bool IsEntireEntityBodyIsPreloaded() => true;

        /// <summary>
        /// Only the code is kept; the description is dropped.
        /// </summary>
        public override void SendStatus(int statusCode, string statusDescription) => response.Status = statusCode;

        /// <summary>
        /// Headers are kept in order; Answer later skips Content-Length and sets its own from the
        /// body's length.
        /// </summary>
        public override void SendKnownResponseHeader(int index, string value) => response.Headers.Add(new[] { GetKnownResponseHeaderName(index), value });

        public override void SendUnknownResponseHeader(string name, string value) => response.Headers.Add(new[] { name, value });

        public override void SendResponseFromMemory(byte[] data, int length) => output.Write(data, 0, length);

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                // A negative length means up to the end of the file: with 1000 bytes and offset
                // 200, the buffer is 800 bytes. A single Read call is made, and only the bytes it
                // returns are written.
                var buffer = new byte[length < 0 ? file.Length - offset : length];
                int read = file.Read(buffer, 0, buffer.Length);
                output.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Lets Process go on and take the buffered output as the body.
        /// </summary>
        public override void EndOfRequest() => Completed.Set();
    }
}
