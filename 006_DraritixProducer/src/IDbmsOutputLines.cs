namespace Draritix.Producer;

#nullable enable annotations

/// <summary>
/// Read accessor to the lines emitted on the Server Output channel. Decoupled from
/// the Data.Provider's IDbmsOutputPipe so the front end (which sees only
/// Producer.Base + Basics, not Data.Provider) can read the channel without taking on
/// that dependency.
/// </summary>
public interface IDbmsOutputLines
{
    /// <summary>
    /// Number of lines currently held on the channel.
    /// </summary>
    int Count { get; }
    long Version { get; }
    int Generation { get; }
    int MaximumLineLength { get; }
    /// <summary>
    /// Reads count lines starting at the zero-based index first.
    /// </summary>
    string[] GetLines(int first, int count);
    /// <summary>
    /// Waits at most budgetMs milliseconds to take in pending output.
    /// </summary>
    void CatchUp(int budgetMs);
}
