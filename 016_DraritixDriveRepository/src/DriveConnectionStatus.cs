using System.Collections.Generic;

namespace Draritix.Drive.Repository;

/// <summary>
/// What one connection reads and writes.
///</summary>
public sealed class DriveConnectionStatus
{
    /// <summary>
    /// These strings start null when unset, unlike the other status types that default to empty.
    /// </summary>
    public string Database { get; set; }
    public string DatabaseSegment { get; set; }

    /// <summary>
    /// Alias of the connection.
    ///</summary>
    public string Alias { get; set; }
    public string ProviderName { get; set; }
    public string FolderPath { get; set; }

    /// <summary>
    /// Always starts as an empty list, never null.
    /// </summary>
    public List<DrivePartitionStatus> Partitions { get; set; } = new();

    public long Requests { get; set; }
    public long SessionNetworkCalls { get; set; }
    public long SessionBytesSent { get; set; }
    public long SessionBytesReceived { get; set; }
}
