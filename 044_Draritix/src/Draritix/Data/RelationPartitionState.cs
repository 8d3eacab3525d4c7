namespace Draritix.Data;

/// <summary>
/// The state of the analysis of a partition.
/// </summary>
public enum RelationPartitionState
{
    /// <summary>
    /// Not started yet.
    /// </summary>
    NotStarted,

    /// <summary>
    /// Not analysed.
    /// </summary>
    NotAnalysed,

    /// <summary>
    /// Waiting for the allowance of the platform.
    /// </summary>
    Waiting,

    /// <summary>
    /// Reading rows.
    /// </summary>
    Reading,

    /// <summary>
    /// All relations are decided.
    /// </summary>
    Complete,

    /// <summary>
    /// Stopped before all relations were decided.
    /// </summary>
    Stopped,

    /// <summary>
    /// Cancelled by the user.
    /// </summary>
    Cancelled,

    /// <summary>
    /// Failed with an error.
    /// </summary>
    Failed
}
