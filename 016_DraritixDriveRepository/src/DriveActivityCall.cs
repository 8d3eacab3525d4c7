/*
 * Data holders for recorded calls: DriveActivityCall describes one call, and DriveActivityCalls
 * groups a list of them with a change marker and an unchanged flag. Neither type has logic;
 * callers set all values.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Drive.Repository;

public sealed class DriveActivityCall
{
    public long Id { get; set; }
    public DateTime StartUtc { get; set; }
    /// <summary>
    /// Nullable, unlike StartUtc, so a call may carry no duration.
    /// </summary>
    public double? DurationMs { get; set; }
    public string? Connection { get; set; }
    public string? Action { get; set; }
    public string? Address { get; set; }
    public string? Cause { get; set; }
    public bool NotAskedFor { get; set; }
    /// <summary>
    /// Defaults to an empty string rather than null.
    /// </summary>
    public string Result { get; set; } = string.Empty;
    public int? HttpStatusCode { get; set; }
    public bool Failed { get; set; }
    public bool FromCache { get; set; }
    public bool Running { get; set; }
}

/// <summary>
/// A set of activity calls with its change marker.
///</summary>
public sealed class DriveActivityCalls
{
    public long ChangeMarker { get; set; }
    public bool Unchanged { get; set; }
    public List<DriveActivityCall> Calls { get; set; } = new();

    /// <summary>
    /// Number of calls not shown.
    ///</summary>
    public int NotShown { get; set; }
}
