namespace Draritix.Data;

/// <summary>
/// Reports the progress and resumption state of a partition of a relation analysis.
/// </summary>
public sealed class RelationPartitionStatus
{
    /// <summary>
    /// Starts empty rather than null, though the setter accepts null.
    /// </summary>
    private string _partition = string.Empty;

    public string Partition
    {
        get => _partition;
        set => _partition = value;
    }

    public RelationPartitionState State { get; set; }

    public DateTime? ContinuesUtc { get; set; }

    public int TablesTotal { get; set; }

    public int TablesComplete { get; set; }

    public long CallsMade { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// Null when no share was recorded for this partition.
    /// </summary>
    public double? ShareUsed { get; set; }
}
