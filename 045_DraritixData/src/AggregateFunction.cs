namespace Draritix.Data;

/// <summary>
/// Aggregate function applied to a collection.
/// </summary>
public enum AggregateFunction
{
    /// <summary>
    /// Number of records.
    /// </summary>
    Count,

    /// <summary>
    /// Minimum value of the collection.
    /// </summary>
    Min,

    /// <summary>
    /// Maximum value of the collection.
    /// </summary>
    Max,

    /// <summary>
    /// Sum of the columns; applicable just for columns with the same numeric type.
    /// </summary>
    Sum,

    /// <summary>
    /// The average of the values that are not null.
    /// </summary>
    Avg
}
