namespace Draritix.Drive.Repository;

/// <summary>
/// One partition of a connection, and whether it is included.
///</summary>
public sealed class DrivePartitionStatus
{
    public string Name { get; set; } = string.Empty;
    /// <summary>
    /// A new partition counts as included until set otherwise.
    /// </summary>
    public bool Included { get; set; } = true;
    public bool IsDefault { get; set; }
}
