namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Provides a live view of the console output of a platform batch script.
/// </summary>
public interface IDbmsOutputLines
{
    /// <summary>
    /// Count of lines currently buffered (and not yet discarded beyond the head window).
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Increments whenever <see cref="Count"/> changes (incremental buffer growth).
    /// Allows the UltraGrid to detect changes without sorting algorithms.
    /// </summary>
    long Version { get; }

    /// <summary>
    /// The logical generation of the buffered log. This increments when a query starts a
    /// fresh non-cached run or when the execution result fully replaces the buffered head.
    /// </summary>
    int Generation { get; }

    /// <summary>
    /// Meaningful maximum length of lines to be shown; setting for grid to show.
    /// </summary>
    int MaximumLineLength { get; }

    /// <summary>
    /// Returns up to <paramref name="count"/> lines starting at logical index
    /// <paramref name="first"/> from the first buffered line.
    /// </summary>
    string[] GetLines(int first, int count);

    /// <summary>
    /// If still running, waits at most <paramref name="budgetMs"/> for the current invocation to
    /// catch up with the queue. No-op after completion.
    /// </summary>
    void CatchUp(int budgetMs);
}
