using Microsoft.AspNetCore.Builder;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// WebSocket options for centralized monitoring clients.
/// </summary>
public class CentralizedMonitoringClientWebSocketOptions : WebSocketOptions
{
}
