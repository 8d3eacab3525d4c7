using System;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Status of a centralized monitoring client.
/// </summary>
public sealed record CentralizedMonitoringClientState(
  /// <summary>
  /// Name of the node.
  /// </summary>
  String NodeName,

  /// <summary>
  /// True in case the data is pushed through direct .NET calls, as done by the web application.
  /// </summary>
  Boolean InProcess,

  /// <summary>
  /// Host (and port) of the client.
  /// </summary>
  String Host,

  /// <summary>
  /// True when connected, false when disconnected and null when generally connected but the
  /// session user has no connection.
  /// </summary>
  Boolean? Connected,

  /// <summary>
  /// Configured update interval in milliseconds.
  /// </summary>
  Int32 IntervalMs,

  /// <summary>
  /// True in case the session user is registered in addition to the general account.
  /// </summary>
  Boolean SessionRegistration,

  /// <summary>
  /// Number of updates currently queued.
  /// </summary>
  Int32 Queued,

  /// <summary>
  /// Number of update rounds attempted.
  /// </summary>
  Int64 Rounds,

  /// <summary>
  /// Number of updates of which the recording was confirmed.
  /// </summary>
  Int64 Sent,

  /// <summary>
  /// Number of updates dropped because of errors.
  /// </summary>
  Int64 Dropped,

  /// <summary>
  /// UTC time the previous round was confirmed.
  /// </summary>
  DateTime? LastDeliveryUtc,

  /// <summary>
  /// UTC time the previous round failed.
  /// </summary>
  DateTime? LastFailureUtc,

  /// <summary>
  /// True in case the client has reached its configured duration and no further updates will
  /// be queued until it is started again.
  /// </summary>
  Boolean Stopped);
