namespace Draritix.Basics;

/// <summary>
/// An exception found by the early compatibility checks at start-up, with whether it keeps the
/// software from running.
/// </summary>
public sealed class EarlyCompatibilityException
{
    public EarlyCompatibilityException(Exception exception, bool isFatal)
    {
        Exception = exception;
        IsFatal   = isFatal;
    }

    /// <summary>
    /// The exception found.
    /// </summary>
    public Exception Exception { get; }

    /// <summary>
    /// The software cannot run with it.
    /// </summary>
    public bool IsFatal { get; }
}
