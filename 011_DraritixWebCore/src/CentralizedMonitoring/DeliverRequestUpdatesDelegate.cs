using Draritix.Basics;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Delivers a batch of monitored request updates to the connected views.
/// Injected into <see cref="IDraritixCentralizedMonitoring"/> so that the monitor
/// does not depend on the code that resolves, filters and sends to the views.
/// </summary>
/// <param name="owner">The owning global state (the single lifetime carrier).</param>
/// <param name="executionOptions">The immutable per-execution options.</param>
/// <param name="monitoredRequestUpdates">The request updates to deliver.</param>
/// <param name="cancellationToken">The cancellation token.</param>
public delegate Task DeliverRequestUpdatesDelegate (
    GlobalState             owner,
    ExecutionOptions        executionOptions,
    MonitoredRequestUpdate[] monitoredRequestUpdates,
    CancellationToken   cancellationToken);
