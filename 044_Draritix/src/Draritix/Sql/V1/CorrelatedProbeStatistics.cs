using System.Threading;

using Draritix.Basics;

namespace Draritix.Sql.V1;

/// <summary>
/// Process-wide statistics for probing correlated subqueries.
/// </summary>
public static class CorrelatedProbeStatistics
{
    /// <summary>
    /// Changed only through Interlocked so concurrent queries can add to the same totals.
    /// </summary>
    private static long pairsCompared;
    private static long innerRowsRead;
    private static long valuesPushedDown;
    private static long childPredicatesOffered;

    /// <summary>
    /// Outer rows processed.
    /// </summary>
    public static long PairsCompared => Interlocked.Read(ref pairsCompared);

    /// <summary>
    /// Resets all counters (call before an instrumented run).
    /// </summary>
    public static void Reset()
    {
        Interlocked.Exchange(ref pairsCompared,        0L);
        Interlocked.Exchange(ref innerRowsRead,        0L);
        Interlocked.Exchange(ref valuesPushedDown,     0L);
        // Each counter is cleared on its own; a reader during Reset can see some cleared and some
        // not.
        Interlocked.Exchange(ref childPredicatesOffered, 0L);
    }

    /// <summary>
    /// Records one outer row processed.
    /// </summary>
    public static void CountPair()
    {
        Interlocked.Increment(ref pairsCompared);
    }

    /// <summary>
    /// Rows produced by the inner source.
    /// </summary>
    public static long InnerRowsRead => Interlocked.Read(ref innerRowsRead);

    /// <summary>
    /// Records one row read from the inner source.
    /// </summary>
    public static void CountInnerRow()
    {
        Interlocked.Increment(ref innerRowsRead);
    }

    /// <summary>
    /// Correlation values pushed down.
    /// </summary>
    public static long ValuesPushedDown => Interlocked.Read(ref valuesPushedDown);

    /// <summary>
    /// Records correlation values pushed down.
    /// </summary>
    public static void CountPushedValues(int count)
    {
        // Adds count as given, with no check on its sign or size.
        Interlocked.Add(ref valuesPushedDown, count);
    }

    /// <summary>
    /// Correlation predicates offered to inner child sources.
    /// </summary>
    public static long ChildPredicatesOffered => Interlocked.Read(ref childPredicatesOffered);

    public static void CountChildPredicateOffered()
    {
        Interlocked.Increment(ref childPredicatesOffered);
    }

    /// <summary>
    /// These step overloads touch only the step's counters; the process totals change only through
    /// AddToProcessTotals.
    /// </summary>
    internal static void CountPair(SqlExecutionStep step)
    {
        step.Counters.Increment(SqlExecutionCounterKind.CorrelatedPairsCompared);
    }

    internal static void CountInnerRow(SqlExecutionStep step)
    {
        step.Counters.Increment(SqlExecutionCounterKind.CorrelatedInnerRowsRead);
    }

    internal static void CountPushedValues(SqlExecutionStep step, int count)
    {
        step.Counters.Add(SqlExecutionCounterKind.CorrelatedValuesPushedDown, count);
    }

    internal static void AddToProcessTotals(SqlExecutionStep step)
    {
        // A step with no counters recorded nothing, so there is nothing to add.
        if (step.CountersOrNull is not { } counters)
        {
            return;
        }

        var pairs   = counters[SqlExecutionCounterKind.CorrelatedPairsCompared];
        var inner   = counters[SqlExecutionCounterKind.CorrelatedInnerRowsRead];
        var pushed  = counters[SqlExecutionCounterKind.CorrelatedValuesPushedDown];

        // Zero values are skipped to avoid an interlocked write that changes nothing.
        if (pairs != 0)
        {
            Interlocked.Add(ref pairsCompared, pairs);
        }

        if (inner != 0)
        {
            Interlocked.Add(ref innerRowsRead, inner);
        }

        if (pushed != 0)
        {
            Interlocked.Add(ref valuesPushedDown, pushed);
        }
    }
}
