using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Draritix.Tests.Providers;

/// <summary>
/// A web server on 127.0.0.1 standing in for a SaaS service in a test: it answers each request with what the test's
/// function gives for it (status, content type, body) and keeps the requests (request line, headers and body).
/// </summary>
public sealed class LoopbackService : IDisposable
{
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    private readonly Func<LoopbackRequest, (int Status, string ContentType, string Body)> answer;
    private readonly Task serving;

    /// <summary>
    /// The requests received, in order.
    /// </summary>
    public List<LoopbackRequest> Requests { get; } = new List<LoopbackRequest>();

    public LoopbackService(Func<LoopbackRequest, (int Status, string ContentType, string Body)> answer)
    {
        this.answer = answer;
        listener.Start();
        serving = Task.Run(Serve);
    }

    /// <summary>
    /// The address of the server, without a closing slash.
    /// </summary>
    public string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;

    private async Task Serve()
    {
        while (true)
        {
            TcpClient accepted;

            try
            {
                accepted = await listener.AcceptTcpClientAsync();
            }
            catch (Exception exception) when (exception is SocketException or ObjectDisposedException or InvalidOperationException)
            {
                return;
            }

            using TcpClient client = accepted;
            using NetworkStream stream = client.GetStream();
            using StreamReader reader = new StreamReader(stream, Encoding.UTF8, false, 1024, true);

            string requestLine = await reader.ReadLineAsync();
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (string line = await reader.ReadLineAsync(); !string.IsNullOrEmpty(line); line = await reader.ReadLineAsync())
            {
                int colon = line.IndexOf(':');
                headers[line.Substring(0, colon)] = line.Substring(colon + 1).Trim();
            }

            int length = headers.TryGetValue("Content-Length", out string lengthText) ? int.Parse(lengthText) : 0;
            char[] body = new char[length];
            int read = 0;
            while (read < length)
            {
                read += await reader.ReadAsync(body, read, length - read);
            }

            var request = new LoopbackRequest(requestLine, headers, new string(body, 0, read));
            lock (Requests)
            {
                Requests.Add(request);
            }

            (int status, string contentType, string text) = answer(request);
            byte[] content = Encoding.UTF8.GetBytes(text);
            byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(HttpStatusCode)status}\r\nContent-Type: {contentType}\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(head);
            await stream.WriteAsync(content);
        }
    }

    public void Dispose()
    {
        listener.Stop();
        serving.Wait();
    }
}

/// <summary>
/// A request received by <see cref="LoopbackService"/>.
/// </summary>
public sealed record LoopbackRequest(string RequestLine, Dictionary<string, string> Headers, string Body)
{
    /// <summary>
    /// The path and query of the request line.
    /// </summary>
    public string Target => RequestLine.Split(' ')[1];
}
