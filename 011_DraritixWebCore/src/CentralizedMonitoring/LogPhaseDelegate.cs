using Draritix.Basics;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Logs a phase of a request.
/// </summary>
/// <param name="owner">The owning global state (the single lifetime carrier).</param>
/// <param name="executionOptions">The immutable per-execution options.</param>
/// <param name="phase">The phase of the request.</param>
/// <param name="monitoredRequest">The monitored request.</param>
public delegate Task LogPhaseDelegate (
                                    GlobalState       owner,
                                    ExecutionOptions  executionOptions,
                                    Phase             phase,
                                    MonitoredRequest  monitoredRequest);
