using Draritix.Basics;

namespace Draritix.Web.Core.TestEndpoint;

/// <summary>
/// Whether the heartbeat endpoint <c>/heartbeat</c> of the web application is served, which answers quickly
/// whether the node is alive, for a load balancer or monitor; it needs no secret.
/// </summary>
[JsonDocumentation("Whether the heartbeat endpoint `/heartbeat` of the web application is served, which answers quickly whether the node is alive, for a load balancer or monitor; it needs no secret.", AvailableSince = "24.0", Title = "Heartbeat Endpoint Settings")]
public class HeartbeatEndpointConfig : BasicTestEndpointConfig
{
}
