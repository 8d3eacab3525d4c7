using Draritix.Basics;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Net;
using System.Net.WebSockets;
using System.Threading.Tasks;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Client communication APIs for centralized monitoring, which currently only means
/// websocket communication to which centralized monitoring viewers can connect.
/// </summary>
internal static class CentralizedMonitoringClientApis
{
  /// <summary>
  /// Lets a centralized monitoring viewer connect to websockets.
  /// </summary>
  internal static async Task WebSocketRequestDelegate(HttpContext httpContext)
  {
    // Owner and execution options are taken once and shared by the trace call and the monitor.
    var owner = GlobalState.ForMethod(nameof(WebSocketRequestDelegate));
    var executionOptions = AspNetCoreHelper.GetExecutionOptions(owner, httpContext);

    if (httpContext.WebSockets.IsWebSocketRequest)
    {
      // Accept the web socket for further management.
      using (WebSocket webSocket = await httpContext.WebSockets.AcceptWebSocketAsync())
      {
        // Create a TaskCompletionSource to communicate with the websocket endpoint.
        var socketFinishedTcs = new TaskCompletionSource<object>();

        // Restore the monitor from the request services (not from a static variable).
        var monitor = httpContext.RequestServices.GetService<IDraritixCentralizedMonitoringViewer>();

        // Without a registered viewer the socket is accepted and then closed at once by the using
        // block.
        if (monitor is not null)
        {
          // The handler then waits on the completion source, because closing the socket after the
          // monitor returns would end the connection too early.
          await monitor.AddClientWebSocket(owner, executionOptions, httpContext, webSocket, socketFinishedTcs);
          // Keeps the request, and so the socket, alive until the monitor completes the source.
          await socketFinishedTcs.Task;
        }
      }
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Request for monitoring data is not a web socket request. Return 400 Bad Request.", "itgenmas001", LoggingLevel.Info);

      // Only non websocket requests get 400; a websocket request is answered by the upgrade.
      httpContext.Response.StatusCode = (int) HttpStatusCode.BadRequest;
    }
  }
}
