/*
 * Holds a record of one server's request and attempt counts, with their failures, since a UTC
 * time, and options whose delegates and cards supply dependency snapshots, plus a silent-node
 * threshold.
 */
using System;

namespace Draritix.Web.Core.Monitoring;

public sealed record AdminDataGuardFigures(
    string Server,
    long Requests,
    long Attempts,
    long FailedRequests,
    long FailedAttempts,
    DateTime SinceUtc,
    string ServerSetting = "ApiServer");

/// <summary>
/// optional hosting snapshots for dependencies.
/// </summary>
public sealed class AdminDependenciesOptions
{
    /// <summary>
    /// A delegate rather than a value, so each call can produce fresh figures; null when the host
    /// supplies none.
    /// </summary>
    public Func<AdminDataGuardFigures>? DataGuard { get; init; }

    public AdminDependencyCards? ProductCards { get; init; }

    public Func<CentralMonitoringState>? CentralMonitoringHost { get; init; }

    /// <summary>
    /// Counted in seconds and defaults to 120 when not set.
    /// </summary>
    public int SilentNodeSeconds { get; init; } = 120;
}
