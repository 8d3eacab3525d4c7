/*
 * Connects a client WebSocket to a monitoring URI and wraps it in the typed DraritixWebSocket
 * base. New configures and connects the socket, then hands it to the constructor; LastPingbackUtc
 * is a timestamp that callers set and read.
 */
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using Draritix.Basics;
using Draritix.Web.Core.WebSockets;

namespace Draritix.Web.Core.CentralizedMonitoring;

public class ProductToServerSocket : DraritixWebSocket<ProductToServerWebSocketRequest, ProductToServerWebSocketResponse>
{
    public ProductToServerSocket(GlobalState owner, ExecutionOptions executionOptions, WebSocket webSocket)
        : base(owner, executionOptions, webSocket)
    {
    }
    
    public static async Task<ProductToServerSocket> New(GlobalState owner, ExecutionOptions executionOptions, string centralizedMonitoringUri, CancellationToken cancellationToken)
    {
        var handler = new SocketsHttpHandler();
        var ws = new System.Net.WebSockets.ClientWebSocket();

        ws.Options.HttpVersion = HttpVersion.Version20;
        // Combined with HTTP/2, this policy allows the same or a higher version but no fallback to
        // HTTP/1.1.
        ws.Options.HttpVersionPolicy = HttpVersionPolicy.RequestVersionOrHigher;

        ws.Options.KeepAliveInterval = WebSocket.DefaultKeepAliveInterval;
        ws.Options.KeepAliveTimeout = TimeSpan.FromSeconds(60);

        // A malformed or relative URI string throws here, before any connection attempt.
        var targetUri = new Uri(centralizedMonitoringUri);

        // Connecting over the handler's invoker lets the handshake use HTTP/2; cancellation aborts
        // the attempt.
        await ws.ConnectAsync(targetUri, new HttpMessageInvoker(handler), cancellationToken);

        return new ProductToServerSocket(owner, executionOptions, ws);
    }

    private DateTime _LastPingbackUtc;

    public DateTime LastPingbackUtc
    {
        get => _LastPingbackUtc;
        set => _LastPingbackUtc = value;
    }
}
