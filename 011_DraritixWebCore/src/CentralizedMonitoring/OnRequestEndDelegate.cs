using Draritix.Basics;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Called when a request ends.
/// </summary>
/// <param name="owner">The owning global state (the single lifetime carrier).</param>
/// <param name="executionOptions">The immutable per-execution options.</param>
/// <param name="monitoredRequest">The monitored request.</param>
public delegate Task OnRequestEndDelegate (
                                        GlobalState       owner,
                                        ExecutionOptions  executionOptions,
                                        MonitoredRequest  monitoredRequest);
