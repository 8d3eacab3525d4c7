using Draritix.Basics;
using System.Threading;

namespace Draritix.Sql.V1;

/// <summary>
/// Controls how layers which have no work for a row are skipped.
///
/// A result set can not tell from the index alone whether a table accessor has
/// been projected, so it reads through it. When that is observable, no replacing
/// result set is used.
///
/// When the diagnostics counters are enabled, the number of projections which read
/// through a table accessor and the number of layers which pass a row through are
/// counted.
/// </summary>
public static class LayerSkipControl
{
    /// <summary>
    /// Volatile so that a flag set on one thread is seen by queries running on others without
    /// locking.
    /// </summary>
    private static volatile bool disableReadThroughProjection;
    private static volatile bool disablePassThrough;

    static LayerSkipControl()
    {
        // The runtime settings are read once, at type initialization; later changes go only
        // through the setters.
        LayerSkippingRuntimeSettings settings = RuntimeSettings.Current.Sql.V1.LayerSkipping;

        disableReadThroughProjection = !settings.ReadThroughProjectionEnabled;
        disablePassThrough           = !settings.PassThroughEnabled;
        // Assigned here although declared below; the static constructor runs after all field
        // initializers, so the order in the file has no effect.
        disableCleanOnce             = !settings.CleanOnceEnabled;
    }
    private static volatile bool disableCleanOnce;

    /// <summary>
    /// Counters are changed only through Interlocked, so concurrent queries do not lose increments.
    /// </summary>
    private static long projectionsReadThrough;
    private static long layersPassedThrough;
    private static long rowsCleaned;
    private static long rowsCleanSkipped;

    /// <summary>
    /// When true, no projection is replaced by a result set which returns its input
    /// unchanged. For instance for an expected difference in the means of evaluation
    /// or measurement.
    /// </summary>
    public static bool DisableReadThroughProjection { get => disableReadThroughProjection; set => disableReadThroughProjection = value; }

    /// <summary>
    /// When true, no result set is replaced by an iterator which returns the result
    /// set itself. For instance for an expected difference in the means of
    /// evaluation or measurement.
    /// </summary>
    public static bool DisablePassThrough { get => disablePassThrough; set => disablePassThrough = value; }

    /// <summary>
    /// When true, the cleaning of a source which has already been cleaned, and
    /// therefore already re-encoded, is always re-done: for instance for an expected
    /// difference in the means of measurement.
    /// </summary>
    public static bool DisableCleanOnce { get => disableCleanOnce; set => disableCleanOnce = value; }

    /// <summary>
    /// The number of projections which read through a table accessor, for
    /// observation.
    /// </summary>
    public static long ProjectionsReadThrough => Interlocked.Read(ref projectionsReadThrough);

    /// <summary>
    /// The number of result sets which passed a row through and which were not
    /// folded away afterwards, for observation.
    /// </summary>
    public static long LayersPassedThrough => Interlocked.Read(ref layersPassedThrough);

    /// <summary>
    /// The number of rows which every index of a query was looked in, for
    /// observation.
    /// </summary>
    public static long RowsCleaned => Interlocked.Read(ref rowsCleaned);

    /// <summary>
    /// The number of index lookups which were saved because all indices had already
    /// been looked in for the row, for observation.
    /// </summary>
    public static long RowsCleanSkipped => Interlocked.Read(ref rowsCleanSkipped);

    /// <summary>
    /// Reset the counters of this observation.
    /// </summary>
    public static void Reset()
    {
        // Each counter is reset on its own, so a reader running at the same time may see some
        // reset and others not.
        Interlocked.Exchange(ref projectionsReadThrough, 0);
        Interlocked.Exchange(ref layersPassedThrough,    0);
        Interlocked.Exchange(ref rowsCleaned,            0);
        Interlocked.Exchange(ref rowsCleanSkipped,       0);
    }

    /// <summary>
    /// Counts the rows a clean looked in, and returned and the rows which left the
    /// clean without looking.
    /// </summary>
    internal static void CountRowsCleaned(long cleaned, long skipped)
    {
        // Zero amounts skip the atomic add, which avoids contention when a clean has nothing to
        // report.
        if (cleaned != 0) Interlocked.Add(ref rowsCleaned,      cleaned);
        if (skipped != 0) Interlocked.Add(ref rowsCleanSkipped, skipped);
    }

    /// <summary>
    /// Counts a projection which reads through a table accessor, for observation.
    /// Lock free, on the same basis as the rows which are counted too.
    /// </summary>
    internal static void CountProjectionReadThrough()
    {
        Interlocked.Increment(ref projectionsReadThrough);
    }

    /// <summary>
    /// Counts a result set which passed a row through and which was not folded away
    /// afterwards, for observation.
    /// </summary>
    internal static void CountLayerPassedThrough()
    {
        Interlocked.Increment(ref layersPassedThrough);
    }

    /// <summary>
    /// As <see cref="CountProjectionReadThrough()"/> and also on the statement step.
    /// </summary>
    internal static void CountProjectionReadThrough(Basics.SqlExecutionStep step)
    {
        CountProjectionReadThrough();
        // There is no null check here, unlike the layer overload, so step must not be null.
        StatementStepOf(step).Counters.Increment(Basics.SqlExecutionCounterKind.ProjectionsReadThrough);
    }

    /// <summary>
    /// As <see cref="CountLayerPassedThrough()"/> and also on the statement step.
    /// </summary>
    internal static void CountLayerPassedThrough(Basics.SqlExecutionStep step)
    {
        CountLayerPassedThrough();

        // A null step is counted only in the global counter.
        if (step != null)
        {
            StatementStepOf(step).Counters.Increment(Basics.SqlExecutionCounterKind.LayersPassedThrough);
        }
    }

    /// <summary>
    /// The nearest statement step at or above the given step, or the topmost step
    /// when there is no statement step above it.
    /// </summary>
    private static Basics.SqlExecutionStep StatementStepOf(Basics.SqlExecutionStep step)
    {
        Basics.SqlExecutionStep node = step;

        // Climbs to the nearest statement step; with no statement ancestor, the root step is
        // returned.
        while (node.Kind != Basics.SqlExecutionStepKind.Statement)
        {
            var parent = node.Parent;

            if (parent == null)
            {
                break;
            }

            node = parent;
        }

        return node;
    }
}
