namespace Draritix.Data;

/// <summary>
/// How a batch handed to a driver's batched data manipulation entry point is treated on a
/// failure.
/// </summary>
public enum DmlBatchFailureMode
{
    /// <summary>
    /// It is not known what the server commits of a failed batch.
    /// </summary>
    Unknown,

    /// <summary>
    /// The server rolls its own batch back when any row fails, so nothing of a failed batch is
    /// committed.
    /// </summary>
    Atomic
}
