namespace Draritix.Data;

/// <summary>
/// Where the number of rows of a read estimate comes from.
/// </summary>
public enum ReadEstimateSource
{
    /// <summary>
    /// Nothing was counted.
    /// </summary>
    None,

    /// <summary>
    /// The metadata of the table.
    /// </summary>
    Metadata,

    /// <summary>
    /// Every partition in scope was counted.
    /// </summary>
    Count,

    /// <summary>
    /// Counts kept from earlier reads.
    /// </summary>
    KeptCount,

    /// <summary>
    /// Some partitions were counted and the others estimated from them.
    /// </summary>
    Sample,

    /// <summary>
    /// Some partitions were counted now, and the others estimated from kept counts.
    /// </summary>
    CountAndSample
}
