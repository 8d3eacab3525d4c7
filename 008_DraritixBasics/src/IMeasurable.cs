namespace Draritix.Basics;

/// <summary>
/// An object whose size can be estimated, such as a message queued for the Customer Service, so
/// that queues and batches can be kept within their byte limits.
/// </summary>
public interface IMeasurable
{
    /// <summary>
    /// Estimates the number of bytes the object takes when sent.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Estimated size in bytes.</returns>
    long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions);
}
