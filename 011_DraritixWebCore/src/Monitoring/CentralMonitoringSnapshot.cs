using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// One connected engine node, as the central monitoring server sees it (only in-memory Socket.IO state, no database).
/// </summary>
public sealed record CentralMonitoringNodeState(
  string NodeName,
  string EngineName,
  string EngineVersion,
  string HostName,
  DateTime ConnectedUtc,
  DateTime LastPingUtc,
  string SocketState);

/// <summary>
/// One connected viewer (admin browser session) to the central monitoring server.
/// </summary>
public sealed record CentralMonitoringViewerState(
  string UserName,
  bool CanSeeAllRequests,
  string SessionFilter,
  DateTime ConnectedUtc,
  DateTime LastPingUtc);

/// <summary>
/// An in-memory background loop the central monitoring server ticks (watchdog, cleanup, live broadcast, statistics)
/// - observability of the live loop itself, not its configuration (that lives in the engine-side snapshot).
/// </summary>
/// <param name="Name">Display name (e.g. "live broadcast").</param>
/// <param name="IntervalSec">Active tick interval in seconds.</param>
/// <param name="LastRunUtc">Last completed run, null = never ran yet since startup.</param>
/// <param name="Restarts">Times the loop was restarted after an uncaught exception since startup.</param>
public sealed record CentralMonitoringLoopState(
  string Name,
  int IntervalSec,
  DateTime? LastRunUtc,
  long Restarts);

/// <summary>
/// Live state of the central monitoring server - built on demand from purely in-memory state (the monitoring Socket.IO
/// connections, viewer registry, pending live updates and the background loops), no PostgreSQL.
/// </summary>
public sealed record CentralMonitoringState(
  IReadOnlyList<CentralMonitoringNodeState> Nodes,
  IReadOnlyList<CentralMonitoringViewerState> Viewers,
  int Sockets,
  int Tokens,
  int RequestsInMemory,
  int UpdatesPending,
  long UpdatesReceived,
  long BulkWrites,
  long BulkWritesTotalMs,
  long BulkWritesMaxMs,
  IReadOnlyList<CentralMonitoringLoopState> Loops) {
  /// <summary>
  /// Freshness of a loop relative to "now": a loop should run several times per its own documented interval - clearly
  /// beyond 3x its interval without a new run means an in-process hang (the crash → restart panic is the other path),
  /// far beyond that means it is gone for good. "stopped" when it never ran at all since startup.
  /// </summary>
  public static string LoopStateOf(
    CentralMonitoringLoopState loop,
    DateTime nowUtc) {
    // A null LastRunUtc is rated stopped, the same as a loop long past ten intervals.
    if (loop.LastRunUtc is not { } last) {
      return "stopped";
    }

    // A last run stamped after nowUtc gives a negative age and rates ok.
    var ageSec = (nowUtc - last).TotalSeconds;

    // With IntervalSec 5, up to 15 seconds old is ok, up to 50 late, beyond that stopped.
    if (ageSec <= 3 * loop.IntervalSec) {
      return "ok";
    }

    // An IntervalSec of zero or below makes every aged run fall through to stopped, and a run
    // stamped exactly at nowUtc ok.
    if (ageSec <= 10 * loop.IntervalSec) {
      return "late";
    }

    return "stopped";
  }
}
