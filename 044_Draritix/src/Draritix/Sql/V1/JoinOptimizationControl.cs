/*
 * Holds process-wide switches that turn individual join optimizations off, plus 64-bit effort
 * counters that accumulate for the life of the process. The switches are volatile fields so that a
 * write from one thread is seen by readers on others. The counters are read, incremented and reset
 * through Interlocked. Counting happens on two paths. The parameterless Count methods add straight
 * to the totals. The step-bound overloads count only on an execution step, and those counts reach
 * the totals when AddToProcessTotals runs as the step closes.
 */
using System.Threading;
using Draritix.Basics;

namespace Draritix.Sql.V1;

/// <summary>
/// Switches and effort counters for the join-method optimizations.
///
/// The switches are process-wide and are seeded from
/// <c>RuntimeSettings.Current.Sql.V1.JoinOptimization</c>; each can be changed afterwards
/// through its property.
///
/// Work is measured in comparison units rather than wall-clock time. Per-step counters are kept
/// in the counters of the execution step; the process-lifetime totals below are updated when a
/// join step closes, or directly by the counting methods without a step.
/// </summary>
public static class JoinOptimizationControl
{
    // ------------------------------------------------------------------ switches.

    // Each switch is the inverse of the matching enabled flag in the runtime settings.
    private static volatile bool disableOnClausePushDown;
    private static volatile bool disableHoisting;
    private static volatile bool disableExpressionIndex;
    private static volatile bool disablePairView;
    private static volatile bool disableWherePushDown;

    /// <summary>
    /// The static constructor runs once, before first use, and reads the runtime settings only
    /// then. Later changes to those settings do not reach these switches; only the property setters
    /// change them afterwards.
    /// </summary>
    static JoinOptimizationControl()
    {
        JoinOptimizationRuntimeSettings js = RuntimeSettings.Current.Sql.V1.JoinOptimization;

        disableOnClausePushDown = !js.OnClausePushDownEnabled;
        disableHoisting = !js.HoistingEnabled;
        disableExpressionIndex = !js.ExpressionIndexEnabled;
        disablePairView = !js.PairViewEnabled;
        disableWherePushDown = !js.WherePushDownEnabled;
    }

    /// <summary>
    /// Setting true disables ON-clause push-down for every join in the process from the next read
    /// onward, not just for one query.
    /// </summary>
    public static bool DisableOnClausePushDown
    {
        get => disableOnClausePushDown;
        set => disableOnClausePushDown = value;
    }

    public static bool DisableHoisting
    {
        get => disableHoisting;
        set => disableHoisting = value;
    }

    public static bool DisableExpressionIndex
    {
        get => disableExpressionIndex;
        set => disableExpressionIndex = value;
    }

    public static bool DisablePairView
    {
        get => disablePairView;
        set => disablePairView = value;
    }

    public static bool DisableWherePushDown
    {
        get => disableWherePushDown;
        set => disableWherePushDown = value;
    }

    // ------------------------------------- process-lifetime accumulators.

    private static long pairsEvaluated;
    private static long keyExpressionsEvaluated;
    private static long indexProbes;
    private static long indexJoinsBuilt;
    private static long indexJoinsRefused;
    private static long outerRowsProbedByScan;
    private static long outerRowsSkippedByHoisting;
    private static long innerRowsFilteredByHoisting;
    private static long onClauseFiltersPushed;
    private static long pairViewLoops;

    // WHERE conjuncts pushed below a cross product.
    private static long whereConditionsPushed;

    /// <summary>
    /// Interlocked.Read keeps the 64-bit read atomic even where a plain long read could tear.
    /// </summary>
    public static long PairsEvaluated => Interlocked.Read(ref pairsEvaluated);

    public static long KeyExpressionsEvaluated => Interlocked.Read(ref keyExpressionsEvaluated);

    public static long IndexProbes => Interlocked.Read(ref indexProbes);

    public static long IndexJoinsBuilt => Interlocked.Read(ref indexJoinsBuilt);

    public static long IndexJoinsRefused => Interlocked.Read(ref indexJoinsRefused);

    public static long OuterRowsProbedByScan => Interlocked.Read(ref outerRowsProbedByScan);

    public static long OuterRowsSkippedByHoisting => Interlocked.Read(ref outerRowsSkippedByHoisting);

    public static long InnerRowsFilteredByHoisting => Interlocked.Read(ref innerRowsFilteredByHoisting);

    public static long OnClauseFiltersPushed => Interlocked.Read(ref onClauseFiltersPushed);

    public static long PairViewLoops => Interlocked.Read(ref pairViewLoops);

    public static long WhereConditionsPushed => Interlocked.Read(ref whereConditionsPushed);

    /// <summary>
    /// Each counter is zeroed on its own, so the reset is not one atomic step. An increment racing
    /// with it may survive in one counter and be lost in another.
    /// </summary>
    public static void Reset()
    {
        Interlocked.Exchange(ref pairsEvaluated, 0L);
        Interlocked.Exchange(ref keyExpressionsEvaluated, 0L);
        Interlocked.Exchange(ref indexProbes, 0L);
        Interlocked.Exchange(ref indexJoinsBuilt, 0L);
        Interlocked.Exchange(ref indexJoinsRefused, 0L);
        Interlocked.Exchange(ref outerRowsProbedByScan, 0L);
        Interlocked.Exchange(ref outerRowsSkippedByHoisting, 0L);
        Interlocked.Exchange(ref innerRowsFilteredByHoisting, 0L);
        Interlocked.Exchange(ref onClauseFiltersPushed, 0L);
        Interlocked.Exchange(ref pairViewLoops, 0L);
        Interlocked.Exchange(ref whereConditionsPushed, 0L);
    }

    // ------------------------------ counting without an execution step.
    //
    // Adds directly to the process accumulators.

    internal static void CountPair()
    {
        Interlocked.Increment(ref pairsEvaluated);
    }

    internal static void CountKeyExpression()
    {
        Interlocked.Increment(ref keyExpressionsEvaluated);
    }

    internal static void CountIndexProbe()
    {
        Interlocked.Increment(ref indexProbes);
    }

    internal static void CountIndexJoinBuilt()
    {
        Interlocked.Increment(ref indexJoinsBuilt);
    }

    internal static void CountIndexJoinRefused()
    {
        Interlocked.Increment(ref indexJoinsRefused);
    }

    internal static void CountOuterRowProbedByScan()
    {
        Interlocked.Increment(ref outerRowsProbedByScan);
    }

    internal static void CountOuterRowSkippedByHoisting()
    {
        Interlocked.Increment(ref outerRowsSkippedByHoisting);
    }

    /// <summary>
    /// Takes a batch count, so a whole group of filtered rows is added with one interlocked
    /// operation.
    /// </summary>
    internal static void CountInnerRowsFilteredByHoisting(long count)
    {
        Interlocked.Add(ref innerRowsFilteredByHoisting, count);
    }

    internal static void CountOnClauseFiltersPushed()
    {
        Interlocked.Increment(ref onClauseFiltersPushed);
    }

    internal static void CountPairViewLoop()
    {
        Interlocked.Increment(ref pairViewLoops);
    }

    /// <summary>
    /// Also takes a count, for several WHERE conjuncts pushed at once.
    /// </summary>
    internal static void CountWhereConditionsPushed(long count)
    {
        Interlocked.Add(ref whereConditionsPushed, count);
    }

    // ----------------- step-bound counting. Counts against the counters of the execution step;
    // the process accumulators are updated when the step closes, via
    // AddToProcessTotals(SqlExecutionStep).

    internal static void CountPair(SqlExecutionStep step)
    {
        // Only the step's counter changes here. The process total moves when the step is folded in
        // at close.
        step.Counters.Increment(SqlExecutionCounterKind.PairsEvaluated);
    }

    internal static void CountKeyExpression(SqlExecutionStep step)
    {
        step.Counters.Increment(SqlExecutionCounterKind.KeyExpressionsEvaluated);
    }

    internal static void CountIndexProbe(SqlExecutionStep step)
    {
        step.Counters.Increment(SqlExecutionCounterKind.IndexProbes);
    }

    internal static void CountIndexJoinRefused(SqlExecutionStep step)
    {
        step.Counters.Increment(SqlExecutionCounterKind.IndexJoinsRefused);
    }

    internal static void CountOuterRowProbedByScan(SqlExecutionStep step)
    {
        step.Counters.Increment(SqlExecutionCounterKind.OuterRowsProbedByScan);
    }

    internal static void CountOuterRowSkippedByHoisting(SqlExecutionStep step)
    {
        step.Counters.Increment(SqlExecutionCounterKind.OuterRowsSkippedByHoisting);
    }

    internal static void CountInnerRowsFilteredByHoisting(SqlExecutionStep step, long count)
    {
        step.Counters.Add(SqlExecutionCounterKind.InnerRowsFilteredByHoisting, count);
    }

    /// <summary>
    /// Records the strategy a join actually chose: increments its counter on the step and sets
    /// the human-readable algorithm label of the step.
    /// </summary>
    internal static void RecordAlgorithm(
        SqlExecutionStep step,
        SqlExecutionCounterKind kind,
        string algorithm)
    {
        // When kind is JoinsByColumnIndex or JoinsByExpressionIndex, this count later feeds the
        // process total of index joins built. No step-bound overload of CountIndexJoinBuilt exists
        // for that purpose.
        step.Counters.Increment(kind);
        // A later call on the same step overwrites the label, so the last recorded algorithm is
        // the one shown.
        step.Algorithm = algorithm;
    }

    // ------------------------------------------------------------ step lifecycle.

    /// <summary>
    /// Adds the step's join effort counters to the process accumulators.
    /// </summary>
    internal static void AddToProcessTotals(SqlExecutionStep step)
    {
        // A step without a counters object contributes nothing.
        SqlExecutionCounters counters = step.CountersOrNull;

        if (counters is null)
        {
            return;
        }

        // Eight process totals are merged from the step. OnClauseFiltersPushed, PairViewLoops and
        // WhereConditionsPushed change only through the direct counting methods, even when a step
        // carries a counter of that kind.
        AddWhenNotZero(ref pairsEvaluated, counters[SqlExecutionCounterKind.PairsEvaluated]);
        AddWhenNotZero(ref keyExpressionsEvaluated, counters[SqlExecutionCounterKind.KeyExpressionsEvaluated]);
        AddWhenNotZero(ref indexProbes, counters[SqlExecutionCounterKind.IndexProbes]);
        // Index joins built is the sum of both index kinds: 1 column-index join and 2
        // expression-index joins add 3.
        AddWhenNotZero(ref indexJoinsBuilt, counters[SqlExecutionCounterKind.JoinsByColumnIndex] + counters[SqlExecutionCounterKind.JoinsByExpressionIndex]);
        AddWhenNotZero(ref indexJoinsRefused, counters[SqlExecutionCounterKind.IndexJoinsRefused]);
        AddWhenNotZero(ref outerRowsProbedByScan, counters[SqlExecutionCounterKind.OuterRowsProbedByScan]);
        AddWhenNotZero(ref outerRowsSkippedByHoisting, counters[SqlExecutionCounterKind.OuterRowsSkippedByHoisting]);
        AddWhenNotZero(
            ref innerRowsFilteredByHoisting,
            counters[SqlExecutionCounterKind.InnerRowsFilteredByHoisting]);
    }

    private static void AddWhenNotZero(
        ref long total,
        long count)
    {
        // A zero count skips the interlocked add entirely.
        if (count != 0L)
        {
            Interlocked.Add(ref total, count);
        }
    }
}
