using System.Collections.Generic;

namespace Draritix.Drive.Repository;

/// <summary>
/// What a status request reports: each connection and its partitions, and whether access is
/// read only.
///</summary>
public sealed class DriveStatus
{
    /// <summary>
    /// Starts empty rather than null, so a report without connections still lists none.
    /// </summary>
    public List<DriveConnectionStatus> Connections { get; set; } = new();

    public bool ReadOnly { get; set; }

    /// <summary>
    /// Reason given by the license.
    ///</summary>
    public string? LicenseReason { get; set; }

    /// <summary>
    /// The trace file.
    ///</summary>
    public string? TraceFile { get; set; }
}
