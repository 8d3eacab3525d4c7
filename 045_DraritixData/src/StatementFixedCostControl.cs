using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Override switches for the fixed cost fixes of the data pipeline.
///
/// </summary>
/// <remarks>
/// The initial values come from the runtime settings. The
/// properties may be overridden afterwards at runtime to enable or disable a fix independently of the
/// configuration.
/// </remarks>
public static class StatementFixedCostControl
{
    /// <summary>
    /// Volatile, so a switch flipped on one thread is seen by readers on other threads without a
    /// lock.
    /// </summary>
    private static volatile
        bool disableNameIndex;

    private static volatile
        bool disableSingleSourceOnConsumer;

    private static volatile
        bool disableMaterializedRows;

    /// <summary>
    /// The counters are changed only through Interlocked. They are read with Interlocked.Read so a
    /// 64-bit value is never read half-written on a 32-bit process.
    /// </summary>
    private static long
        nameIndexAnswers;

    private static long
        nameIndexScans;

    private static long
        sourcesReadOnConsumer;

    private static long
        sourcesHandedOver;

    private static long
        readerThreadsStarted;

    private static long
        sourcesReadFromList;

    /// <summary>
    /// Disables the hashed lookup of the names of the columns.
    /// </summary>
    public static bool DisableNameIndex { get => disableNameIndex; set => disableNameIndex = value; }

    /// <summary>
    /// Disables the reading of the source partitions up to start of an execution plan step.
    /// </summary>
    public static bool DisableSingleSourceOnConsumer { get => disableSingleSourceOnConsumer; set => disableSingleSourceOnConsumer = value; }

    /// <summary>
    /// Disables the use of the materialized rows of subquery joins.
    /// </summary>
    public static bool DisableMaterializedRows { get => disableMaterializedRows; set => disableMaterializedRows = value; }

    /// <summary>
    /// Gets a value that indicates the amount of rows read through the list of rows.
    /// </summary>
    public static long SourcesReadFromList
    {
        get => Interlocked.Read(ref sourcesReadFromList);
    }

    /// <summary>
    /// Gets a value that indicates the amount of lookups answered by the hashed index.
    /// </summary>
    public static long NameIndexAnswers
    {
        get => Interlocked.Read(ref nameIndexAnswers);
    }

    /// <summary>
    /// Gets a value that indicates the amount of lookups answered by the sequential scan.
    /// </summary>
    public static long NameIndexScans
    {
        get => Interlocked.Read(ref nameIndexScans);
    }

    /// <summary>
    /// Gets a value that indicates the amount of source partitions read on the consumer thread.
    /// </summary>
    /// <remarks>
    /// Excludes the source partitions of the hand over path that were read at statement construction.
    /// </remarks>
    public static long SourcesReadOnConsumer
    {
        get => Interlocked.Read(ref sourcesReadOnConsumer);
    }

    /// <summary>
    /// Gets a value that indicates the amount of source partitions handed over to the background task.
    /// </summary>
    public static long SourcesHandedOver
    {
        get => Interlocked.Read(ref sourcesHandedOver);
    }

    /// <summary>
    /// Gets a value that indicates the amount of background reader threads started.
    /// </summary>
    public static long ReaderThreadsStarted
    {
        get => Interlocked.Read(ref readerThreadsStarted);
    }

    /// <summary>
    /// Clears all intercepted counts.
    /// Useful to measure a single statement.
    /// </summary>
    public static void Reset()
    {
        // Each counter is cleared on its own, so the reset is not atomic as a group. An increment
        // from a concurrent statement can land between two exchanges.
        Interlocked.Exchange(ref nameIndexAnswers, 0);
        Interlocked.Exchange(ref nameIndexScans, 0);
        Interlocked.Exchange(ref sourcesReadOnConsumer, 0);
        Interlocked.Exchange(ref sourcesHandedOver, 0);
        Interlocked.Exchange(ref readerThreadsStarted, 0);
        Interlocked.Exchange(ref sourcesReadFromList, 0);
    }

    internal static void CountNameIndexAnswer()
    {
        Interlocked.Increment(ref nameIndexAnswers);
    }

    internal static void CountNameIndexScan()
    {
        Interlocked.Increment(ref nameIndexScans);
    }

    internal static void CountSourceReadOnConsumer()
    {
        Interlocked.Increment(ref sourcesReadOnConsumer);
    }

    internal static void CountSourceHandedOver()
    {
        Interlocked.Increment(ref sourcesHandedOver);
    }

    internal static void CountReaderThreadStarted()
    {
        Interlocked.Increment(ref readerThreadsStarted);
    }

    internal static void CountSourceReadFromList()
    {
        Interlocked.Increment(ref sourcesReadFromList);
    }

    /* Static constructor to read the flags from the configuration.
    */
    static StatementFixedCostControl()
    {
        // Runs once, before the first member of the class is used. The configuration stores
        // "enabled" while the fields store "disable", hence the negation. Later assignments to the
        // properties override these values for the whole process and are not written back to the
        // settings.
        var
            cfg = RuntimeSettings.Current.Data.StatementFixedCost;

        disableNameIndex = !cfg.NameIndexEnabled;
        disableSingleSourceOnConsumer = !cfg.SingleSourceOnConsumerEnabled;
        disableMaterializedRows = !cfg.MaterializedRowsEnabled;
    }
}
