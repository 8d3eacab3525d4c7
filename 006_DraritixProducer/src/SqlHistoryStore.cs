/*
 * Keeps one process-wide, in-memory list of executed SQL statements and persists it as a JSON
 * file, while still reading older XML files. Memorize merges a run into the newest entry with the
 * same text, or appends a new one. It then records which objects the statement read on the active
 * database, optionally saves, and raises Changed after releasing the list lock. Writers and
 * snapshot readers lock on the Items list itself; the static Lock only guards creation of the
 * singleton. LoadHistory sets the file path that SaveHistory writes to, and until it has run,
 * saves write nothing. The recorded reads can later be handed to the connection's preemptive
 * loader for a recent window of days.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

using System;
using DataContext = Draritix.Producer.Data.DataContext;
    using System.Threading;

namespace Draritix.Producer;

/// <summary>
/// Record of SQL statements fired after loading.
/// </summary>
public class SqlHistoryStore
    : IXmlSerializable
{
    /// <summary>
    /// Applied only when loading: a file with more entries keeps the 2,500 with the latest start,
    /// while Memorize appends without trimming.
    /// </summary>
    private const int MaximumNumberOfHistoryEntries = 2500;

    /// <summary>
    /// Place where all SQL statements are stored.
    /// </summary>
    public List<SqlHistoryEntry> Items { get; private set; }

    /// <summary>
    /// Guards only the creation of the singleton; per-instance writers lock on the Items list
    /// instead.
    /// </summary>
    private static readonly object Lock = new object();

    private static SqlHistoryStore? _instance;

    /// <summary>
    /// Set by LoadHistory before the file is read, so it stays set even when the file is missing or
    /// unreadable; SaveHistory writes nothing while it is null or empty.
    /// </summary>
    private string? _dbPath;

    /// <summary>
    /// Backing delegate for Changed; the add and remove accessors replace it through
    /// CompareExchange rather than under a lock.
    /// </summary>
    private EventHandler? eventHandler;

    /// <summary>
    /// Current singleton.
    /// </summary>
    public static SqlHistoryStore Current
    {
        get
        {
            // Double-checked creation: the unlocked test skips the lock once the instance exists,
            // and the ??= inside the lock stops two racing threads from each creating one.
            if (_instance == null)
            {
                lock (Lock)
                {
                    _instance ??= new SqlHistoryStore();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// File the history is loaded from and saved to.
    /// </summary>
    public string? SqlHistoryStoreFileLocation => _dbPath;

    /// <summary>
    /// Point in time snapshot of <see cref="Items"/> under the same lock as writers use,
    /// so UI code cannot enumerate the list while <see cref="Memorize"/> or <see cref="Remove"/> mutate it.
    /// </summary>
    public List<SqlHistoryEntry> GetItemsSnapshot()
    {
        // Locks the same list object that Memorize, Remove and Purge lock and copies its
        // references, so callers can enumerate the copy while writers go on; the entries
        // themselves are shared and can still change.
        lock (Items)
        {
            return new List<SqlHistoryEntry>(Items);
        }
    }
    
    /// <summary>
    /// Calculates summation of <see cref="LoggedSessionIO"/> values used for memorization of statements.
    /// </summary>
    public static (long cpu, long io, long sleep, long ioCalls, long partitionCount) SummarizeSessionGalvodor(
        IEnumerable<LoggedSessionIO>? sessionGalvodor)
    {
        // A null sequence yields all zeros rather than throwing.
        if (sessionGalvodor == null)
        { return (0, 0, 0, 0, 0); }

        // Durations are summed as doubles and truncated once at the end, e.g. 1.5 and 2.7 ms of
        // CPU give 4, not the 3 that truncating each value would give.
        double cpu = 0;
        double io = 0;
        double sleep = 0;
        long ioCalls = 0;
        // Partition names are compared ignoring case, so "P1" and "p1" count as one partition;
        // null and empty names are not counted.
        HashSet<string> distinctPartitions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (LoggedSessionIO loggedSessionIo in sessionGalvodor)
        {
            cpu += loggedSessionIo.DurationOnCpuMs ?? 0;
            io += loggedSessionIo.DurationOnIoMs ?? 0;
            sleep += loggedSessionIo.DurationOnSleepMs ?? 0;
            // A record with no round-trip count still counts as one call, so records with null and
            // 3 round trips give 4.
            ioCalls += loggedSessionIo.RoundTrips ?? 1;

            string? partition = loggedSessionIo.Partition;
            if (!string.IsNullOrEmpty(partition))
            { distinctPartitions.Add(partition!); }
        }

        return ((long)cpu, (long)io, (long)sleep, ioCalls, distinctPartitions.Count);
    }

    /// <summary>
    /// Summation of GC statistics for a step and all descendants (same tree rules as CPU/IO aggregation).
    /// </summary>
    public static (int? collectionsGeneration0, int? collectionsGeneration1, int? collectionsGeneration2, double? gcPauseMilliSeconds) SummarizeGarbageCollections(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<SqlExecutionStep>? rootSteps)
    {
        // Each total stays null until some root step reports that figure, so null means no step
        // reported it, while 0 means it was reported as zero.
        int? collectionsGeneration0 = null;
        int? collectionsGeneration1 = null;
        int? collectionsGeneration2 = null;
        double? gcPauseMilliSeconds = null;

        if (rootSteps == null)
        {
            return
                (
                    collectionsGeneration0,
                    collectionsGeneration1,
                    collectionsGeneration2,
                    gcPauseMilliSeconds);
        }

        // Each root step supplies its own figures through GetGarbageCollectionsSoFar; this loop
        // only adds them up across the roots.
        foreach (SqlExecutionStep rootStep in rootSteps)
        {
            var gc =
                rootStep.GetGarbageCollectionsSoFar(
                    owner,
                    executionOptions);

            // A step without a figure leaves the running total as it is, and the first reported
            // figure starts it from 0, e.g. roots reporting null, 3, 2 give null, 3, 5.
            collectionsGeneration0 =
                gc.stepCollectionsGeneration0 is null
                    ? collectionsGeneration0
                    : (collectionsGeneration0 ?? 0) + gc.stepCollectionsGeneration0;

            collectionsGeneration1 =
                gc.stepCollectionsGeneration1 is null
                    ? collectionsGeneration1
                    : (collectionsGeneration1 ?? 0) + gc.stepCollectionsGeneration1;

            collectionsGeneration2 =
                gc.stepCollectionsGeneration2 is null
                    ? collectionsGeneration2
                    : (collectionsGeneration2 ?? 0) + gc.stepCollectionsGeneration2;

            gcPauseMilliSeconds =
                gc.stepGcPauseMilliSeconds is null
                    ? gcPauseMilliSeconds
                    : (gcPauseMilliSeconds ?? 0) + gc.stepGcPauseMilliSeconds;
        }

        return
            (
                collectionsGeneration0,
                collectionsGeneration1,
                collectionsGeneration2,
                gcPauseMilliSeconds);
    }

    /// <summary>
    /// When the content of the history changes, this event is triggered.
    /// </summary>
    public event EventHandler Changed
    {
        add
        {
            EventHandler? previousEventHandler;
            EventHandler? currentEventHandler = eventHandler;

            // Lock-free add: builds the combined delegate from the value last read and installs it
            // only if the field still holds that value; if another thread changed it meanwhile,
            // CompareExchange returns the newer value and the loop retries with it.
            do
            {
                previousEventHandler = currentEventHandler;
                EventHandler newEventHandler = (EventHandler)Delegate.Combine(previousEventHandler, value);
                currentEventHandler = Interlocked.CompareExchange(ref eventHandler, newEventHandler, previousEventHandler);
            }
            while (currentEventHandler != previousEventHandler);
        }

        remove
        {
            EventHandler? previousEventHandler;
            EventHandler? currentEventHandler = eventHandler;

            do
            {
                previousEventHandler = currentEventHandler;
                // Delegate.Remove yields null when the last handler goes, which leaves the field
                // null so that HandleChanged invokes nothing.
                EventHandler? newEventHandler = (EventHandler?)Delegate.Remove(previousEventHandler, value);
                currentEventHandler = Interlocked.CompareExchange(ref eventHandler, newEventHandler, previousEventHandler);
            }
            while (currentEventHandler != previousEventHandler);
        }
    }

    private void HandleChanged(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            // The ?. reads the field once, so a handler removed on another thread during this call
            // cannot turn the invocation into a null call.
            eventHandler?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception e)
        {
            // A throwing handler is reported through the application error path instead of
            // escaping into Memorize, Remove, Purge or LoadHistory.
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        }
    }

    /// <summary>
    /// Private, so instances come only from Current.
    /// </summary>
    private SqlHistoryStore() : this(0)
    {
    }

    private SqlHistoryStore(int capacity)
    {
        // This list object is the lock target of every locking member; it is assigned only here,
        // so the lock target never changes.
        Items = new List<SqlHistoryEntry>(capacity);
    }

    /// <summary>
    /// Loads history from a file.
    /// </summary>
    public void LoadHistory(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string fileName)
    {
        try
        {
            // Purging first clears the list and raises Changed, so listeners see an empty history
            // even when the file is missing or fails to load.
            Purge(owner, executionOptions);

            _dbPath = fileName;

            // CheckFileExists is consulted only for a non-empty name; a missing file just logs and
            // leaves the history empty.
            if (!string.IsNullOrEmpty(fileName) && FileBasicUtility.CheckFileExists(owner, executionOptions, fileName, false))
            {                
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Loading SQL History from '{SqlHistoryStoreFileLocation}'.",
                    "itgensht005",
                    LoggingLevel.Info);

                string rawFileContent =
                    FileBasicUtility.ReadAllTextFromFile(
                        owner,
                        executionOptions,
                        SqlHistoryStoreFileLocation);

                List<SqlHistoryEntry> sqlHistoryEntries;

                // A file whose first non-blank character is '<' is read as XML, and anything else,
                // including an empty file, goes to the JSON reader; saving always writes JSON, so
                // the format changes on the next save.
                if (rawFileContent != null &&
                    rawFileContent.Length > 0 &&
                    rawFileContent.TrimStart().StartsWith("<", StringComparison.Ordinal))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"The SQL history in '{SqlHistoryStoreFileLocation}' is still in XML format and is converted to JSON on the first save.",
                        "itgensht012",
                        LoggingLevel.Warning);
                    
                    sqlHistoryEntries = rawFileContent.FromXml<SqlHistory>(
                        owner,
                        executionOptions,
                        true)!;
                }
                else
                {
                    sqlHistoryEntries = rawFileContent.FromJson<SqlHistory>(
                        owner,
                        executionOptions)!;
                }

                // Over the cap, entries are sorted by StartedUtc newest first and the first 2,500
                // kept, e.g. 3,000 entries keep the 2,500 latest starts in descending start order;
                // at or under the cap the file order is kept.
                if (sqlHistoryEntries.Count > MaximumNumberOfHistoryEntries)
                {
                    sqlHistoryEntries.Sort((a, b) => Comparer<DateTime>.Default.Compare(b.StartedUtc, a.StartedUtc));

                    Items.AddRange(sqlHistoryEntries.Take(MaximumNumberOfHistoryEntries));
                }
                else
                {
                    Items.AddRange(sqlHistoryEntries);
                }                
                
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Loaded {Items.Count} SQL history items.",
                    "itgensht006",
                    LoggingLevel.Info);

                // Changed is raised again only after a successful load, in addition to the one
                // Purge raised.
                HandleChanged(owner, executionOptions);
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"SQL History file '{SqlHistoryStoreFileLocation}' not found.",
                    "itgensht007",
                    LoggingLevel.Info);
            }
        }
        catch (Exception ex)
        {
            // The file name is attached to the exception data before it is reported; the failure
            // does not reach the caller.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-sql-history-store-filename",
                fileName);

            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Saves history to a file.
    /// </summary>
    public void SaveHistory(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            // Without a file path from LoadHistory nothing is written.
            if (!string.IsNullOrEmpty(SqlHistoryStoreFileLocation))
            {
                // This is the live Items list, not a copy, so the count logged and the list
                // serialized are both read from it directly.
                var itemsSnapshot = Items;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Saving {itemsSnapshot.Count:N0} SQL History items to '{SqlHistoryStoreFileLocation}'.",
                    "itgensht008",
                    LoggingLevel.Info);

                Exception? exception = null;

                bool retry;
                int retries = 0;

                // Only IOException is retried: up to 11 attempts in total, since the loop
                // continues while retries is at most 10, with a 100 ms pause after each failed
                // attempt; any other exception goes straight to the outer catch.
                do
                {
                    try
                    {
                        FileBasicUtility.WriteAllTextToFile(
                            owner,
                            executionOptions,
                            SqlHistoryStoreFileLocation,
                            itemsSnapshot.ToJson(
                                owner,
                                executionOptions
                            )!);

                        retry = false;
                    }
                    catch (IOException ioException)
                    {
                        retry = true;
                        retries++;
                        exception = ioException;

                        Thread.Sleep(100);
                    }
                } while (retry && retries <= 10);

                // When every attempt failed, the last IOException is rethrown with its original
                // stack trace and reported by the catch below rather than reaching the caller.
                if (retry && exception != null)
                {
                    ExceptionDispatchInfo.Capture(exception).Throw();
                }
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// The number of statements in the history, and the statement at a position (the oldest first), as the Query
    /// Tool's older screens read them.
    /// </summary>
    public int Count => Items.Count;

    /// <summary>
    /// Reads the list without locking; an index outside 0 to Count - 1 throws as List&lt;T&gt;
    /// indexing does.
    /// </summary>
    public SqlHistoryEntry this[int index] => Items[index];

    /// <summary>
    /// Loads the history from the file and saves it, in the call forms of the Query Tool's older screens.
    /// </summary>
    public void LoadHistory(string fileName)
    {
        // Builds fresh state and options named after the method, for callers that have none.
        LoadHistory(GlobalState.ForMethod(nameof(LoadHistory)), new ExecutionOptions(nameof(LoadHistory)), fileName);
    }

    public void SaveHistory()
    {
        SaveHistory(GlobalState.ForMethod(nameof(SaveHistory)), new ExecutionOptions(nameof(SaveHistory)));
    }

    /// <summary>
    /// Stores a statement that completed, in the form of the Query Tool's older screens: its duration, the rows it
    /// affected, its start (local time) and name.
    /// </summary>
    public SqlHistoryEntry Add(double clockTimeMilliSeconds, long rowsAffected, DateTime started, string sql, string name)
    {
        GlobalState owner = GlobalState.ForMethod(nameof(Add));

        // The double duration is truncated to whole milliseconds (12.9 becomes 12) and the local
        // start is converted to UTC. CPU, IO, sleep, calls and partitions are recorded as zero,
        // and the run counts as completed without error and is saved at once.
        return Memorize(owner, new ExecutionOptions(nameof(Add)), (long)clockTimeMilliSeconds, 0, 0, 0, rowsAffected, 0, 0, started.ToUniversalTime(), sql, name, true, true, false);
    }

    /// <summary>
    /// Stores the new SQL statement.
    /// </summary>
    public SqlHistoryEntry Memorize(
        GlobalState owner,
        ExecutionOptions executionOptions,
        long? clockTimeMilliSeconds,
        long cpuTimeMilliSeconds,
        long ioTimeMilliSeconds,
        long sleepTimeMilliSeconds,
        long rowsAffected,
        long ioCalls,
        long partitionCount,
        DateTime startedUtc,
        string sql,
        string name,
        bool completedWithoutError,
        bool saveHistory,
        bool inProgress,
        int? gcCollectionsGeneration0 = null,
        int? gcCollectionsGeneration1 = null,
        int? gcCollectionsGeneration2 = null,
        double? gcPauseMilliSeconds = null)
    {
        if (Items == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenshe001",
                "Missing items.");
        }

        SqlHistoryEntry historyEntry;

        // The search, the update and the optional save all run under the list lock; Changed is
        // raised only after it is released, so handlers run without holding it.
        lock (Items)
        {
            // Most recently executed statements are at the end.

            int lookupIndex = Items.Count - 1;
            bool found = false;
            // Searches from the end, where new entries are appended, for an entry with exactly the
            // same text (ordinal string equality), so a repeated statement updates the newest
            // matching entry instead of adding a row.
            while (!found && lookupIndex >= 0)
            {
                if (Items[lookupIndex].Sql == sql)
                {
                    found = true;
                }
                else
                {
                    lookupIndex--;
                }
            }

            if (found)
            {
                historyEntry = Items[lookupIndex];

                // An entry created in progress already counts this run, so its completion adds none.
                bool createdInProgress = historyEntry.InProgress && historyEntry.CompletedWithoutError == null;

                // Start time and in-progress flag change on every call; the measures below change
                // only when the run finishes.
                historyEntry.StartedUtc = startedUtc;
                historyEntry.InProgress = inProgress;

                if (inProgress)
                {
                    // Setting a reused entry's result to false, never null, lets its later
                    // completion count as a new execution, since only an entry created in progress
                    // has a null result. Trace: created in progress gives 1 and completing it
                    // keeps 1; running again in progress and completing gives 2.
                    historyEntry.CompletedWithoutError = false;
                }
                else
                {
                    historyEntry.NumberOfExecutions = historyEntry.NumberOfExecutions + (createdInProgress ? 0 : 1);
                    // Last-run figures are overwritten while the Total figures accumulate, e.g. a
                    // run affecting 5 rows added to a total of 7 leaves RowsAffected 5 and
                    // TotalRowsAffected 12.
                    historyEntry.RowsAffected = rowsAffected;
                    historyEntry.TotalRowsAffected = historyEntry.TotalRowsAffected + rowsAffected;

                    // A missing clock time adds nothing to the total, yet is still stored as null
                    // for the last run below.
                    historyEntry.TotalClockTimeMilliSeconds = historyEntry.TotalClockTimeMilliSeconds + (clockTimeMilliSeconds ?? 0);

                    historyEntry.TotalCpuTimeMilliSeconds = historyEntry.TotalCpuTimeMilliSeconds + cpuTimeMilliSeconds;
                    historyEntry.TotalIoTimeMilliSeconds = historyEntry.TotalIoTimeMilliSeconds + ioTimeMilliSeconds;
                    historyEntry.TotalSleepTimeMilliSeconds = historyEntry.TotalSleepTimeMilliSeconds + sleepTimeMilliSeconds;

                    historyEntry.ClockTimeMilliSeconds = clockTimeMilliSeconds;
                    historyEntry.CpuTimeMilliSeconds = cpuTimeMilliSeconds;
                    historyEntry.IoTimeMilliSeconds = ioTimeMilliSeconds;
                    historyEntry.SleepTimeMilliSeconds = sleepTimeMilliSeconds;

                    historyEntry.IoCalls = ioCalls;
                    historyEntry.PartitionCount = partitionCount;

                    historyEntry.CompletedWithoutError = completedWithoutError;

                    // The GC figures are overwritten, not summed, so they describe only the latest
                    // completed run.
                    historyEntry.GcCollectionsGeneration0 = gcCollectionsGeneration0;
                    historyEntry.GcCollectionsGeneration1 = gcCollectionsGeneration1;
                    historyEntry.GcCollectionsGeneration2 = gcCollectionsGeneration2;
                    historyEntry.GcPauseMilliSeconds = gcPauseMilliSeconds;
                }
            }
            else
            {
                // A new entry starts at one execution; while in progress every measure and the
                // result are null, which is how a later completion recognises an entry created in
                // progress.
                historyEntry = new SqlHistoryEntry(owner, executionOptions,
                    inProgress ? null : clockTimeMilliSeconds,
                    inProgress ? null : cpuTimeMilliSeconds,
                    inProgress ? null : ioTimeMilliSeconds,
                    inProgress ? null : sleepTimeMilliSeconds,
                    inProgress ? null : rowsAffected,
                    inProgress ? null : ioCalls,
                    inProgress ? null : partitionCount,
                    startedUtc,
                    sql,
                    name,
                    1,
                    startedUtc,
                    inProgress ? null : rowsAffected,
                    inProgress ? null : clockTimeMilliSeconds,
                    inProgress ? null : cpuTimeMilliSeconds,
                    inProgress ? null : ioTimeMilliSeconds,
                    inProgress ? null : sleepTimeMilliSeconds,
                    inProgress ? null : completedWithoutError,
                    inProgress);

                if (!inProgress)
                {
                    historyEntry.GcCollectionsGeneration0 = gcCollectionsGeneration0;
                    historyEntry.GcCollectionsGeneration1 = gcCollectionsGeneration1;
                    historyEntry.GcCollectionsGeneration2 = gcCollectionsGeneration2;
                    historyEntry.GcPauseMilliSeconds = gcPauseMilliSeconds;
                }

                // Appended at the end, where the backward search finds it first next time.
                Items.Add(historyEntry);
            }

            // Runs for new and reused entries alike; it returns at once for runs still in
            // progress.
            PopulateIfExecutedOnSession(owner, executionOptions, historyEntry, inProgress);

            if (saveHistory)
            {
                // Saving under the lock writes the list while no other locking writer can change
                // it.
                SaveHistory(owner, executionOptions);
            }
        }

        // Raised on every call, in-progress ones included, after the lock is released.
        HandleChanged(owner, executionOptions);

        return historyEntry;
    }

    /// <summary>
    /// Tells the connection objects read before as to improve preemptive fetch loading.
    /// </summary>
    public int TellTheConnectionWhatWasReadBefore(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int days)
    {
        int result;

        try
        {
            // The cast expects the current data context to derive from DataContextBase; a failed
            // cast, like any other failure here, is traced and yields 0.
            var connectionManager =
                ((DataContextBase)DataContext.Current).GetConnectionManager(
                    owner,
                    executionOptions);

            var databaseOid =
                connectionManager.GetActiveDatabase(
                        owner,
                        executionOptions)?
                    .Id;

            // Without an active database nothing can be matched, so nothing is told.
            if (databaseOid is null)
            {
                result = 0;
            }
            else
            {
                List<PreemptiveLoadJournalEntry> journalEntries;

                // ReadJournalEntries enumerates Items, so it runs under the list lock; handing the
                // result to the loader happens after the lock is released.
                lock (Items)
                {
                    journalEntries =
                        ReadJournalEntries(
                            owner,
                            executionOptions,
                            Items,
                            databaseOid.Value,
                            days,
                            DateTime.UtcNow);
                }

                if (journalEntries.Count == 0)
                {
                    result = 0;
                }
                else
                {
                    connectionManager
                        .GetPreemptiveLoader(
                            owner,
                            executionOptions)
                        .AddJournalEntries(
                            owner,
                            executionOptions,
                            journalEntries);

                    // The days appear as their absolute value, matching the window
                    // ReadJournalEntries uses.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Told the connection about {journalEntries.Count:N0} reads of the last {Math.Abs(days):N0} days, from the history of statements.",
                        "itgenshe004",
                        LoggingLevel.Warning,
                        itemCount: journalEntries.Count);

                    result = journalEntries.Count;
                }
            }
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Telling the connection what was read before failed with: {e}.",
                "itgenshe005",
                LoggingLevel.Info);

            // Any failure is only traced, so callers always get a count, 0 on failure.
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Converts non-internal history entries with materialized object reads into journal items within a rolling window.
    /// </summary>
    public static List<PreemptiveLoadJournalEntry> ReadJournalEntries(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<SqlHistoryEntry>? items,
        Guid databaseOid,
        int days,
        DateTime nowUtc)
    {
        List<PreemptiveLoadJournalEntry>
            journalEntries = [];

        // A null sequence yields an empty list.
        if (items is null)
        {
            return journalEntries;
        }

        // The sign of days is ignored: 7 and -7 both give a window starting seven days before
        // nowUtc, and an entry starting exactly then is included.
        DateTime startedUtcOnOrAfter = nowUtc.AddDays(-Math.Abs(days));

        foreach (SqlHistoryEntry e in items)
        {
            if (e.ObjectsRead is not { Count: > 0 })
            {
                continue;
            }

            // Entries without a database or from another database are skipped; internal entries
            // are not filtered and carry their IsInternal flag into each journal entry.
            if (e.DatabaseOid is null || e.DatabaseOid != databaseOid)
            {
                continue;
            }

            if (e.StartedUtc < startedUtcOnOrAfter)
            {
                continue;
            }

            foreach (string identifierDot in e.ObjectsRead)
            {
                // Only identifiers with exactly three dot-separated parts and a non-empty last
                // part are used, and empty first or second parts become null, e.g. "a.b.c" gives
                // a, b, c; ".b.c" gives null, b, c; "b.c" and "a.b.c.d" are skipped.
                string[] parts = identifierDot.Split('.');

                if (parts.Length == 3 &&
                    !string.IsNullOrEmpty(parts[2]))
                {
                    journalEntries.Add(
                        new PreemptiveLoadJournalEntry(
                            owner,
                            executionOptions,
                            string.IsNullOrEmpty(parts[0]) ? null : parts[0],
                            string.IsNullOrEmpty(parts[1]) ? null : parts[1],
                            parts[2],
                            null,
                            e.StartedUtc,
                            e.IsInternal));
                }
            }
        }

        return journalEntries;
    }

    private static void PopulateIfExecutedOnSession(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlHistoryEntry historyEntry,
        bool inProgress)
    {
        try
        {
            // A statement still running has no final reads yet, so in-progress calls leave the
            // entry untouched.
            if (inProgress)
            {
                return;
            }

            var connectionManager =
                ((DataContextBase)DataContext.Current).GetConnectionManager(
                    owner,
                    executionOptions);

            // Records the active database, which may be null; ReadJournalEntries later skips
            // entries with a null database.
            historyEntry.DatabaseOid =
                connectionManager.GetActiveDatabase( 
                        owner, 
                        executionOptions)?
                    .Id;

            // Any non-zero session IO origin marks the statement as internal.
            historyEntry.IsInternal = executionOptions.SessionIOOrigin != 0;

            // Looks up the objects read by the statement whose id comes from the execution
            // options.
            var identifiersRead =
                connectionManager.SqlEngine
                    .PreemptiveLoadDemandLog
                    .GetObjectsReadByStatement(executionOptions.SqlStatementId);

            // An empty result keeps any list recorded by an earlier run of the same text.
            if (identifiersRead.Count > 0)
            {
                historyEntry.ObjectsRead =
                    identifiersRead
                        .ToList();
            }
        }
        catch (Exception e)
        {
            // A failure is only traced, so memorizing the statement still succeeds.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Recording what the statement read failed with: {e}.",
                "itgenshe003",
                LoggingLevel.Info);
        }
    }

    /// <summary>
    /// Remove entries.
    /// </summary>
    public int Remove(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IReadOnlyCollection<SqlHistoryEntry> entries,
        bool saveHistory)
    {
        // A set makes each membership test in RemoveAll a hash lookup; duplicates in entries
        // collapse, though the logged total counts the input as given.
        HashSet<SqlHistoryEntry> hashSet =
            new HashSet<SqlHistoryEntry>(entries);

        int removed;

        lock (Items)
        {
            removed = Items.RemoveAll(hashSet.Contains);
            // Both operands are bools, so & gives the same result as && here: saving happens only
            // when something was removed and saving was asked for.
            if (removed > 0 & saveHistory)
            {
                SaveHistory(owner, executionOptions);
            }
        }

        // Changed is raised only when the list actually shrank, but the trace below is written on
        // every call, e.g. "Removed 0 of 3".
        if (removed > 0)
        {
            HandleChanged(owner, executionOptions);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Removed {removed:N0} of {entries.Count:N0} statements from the SQL history.",
            "itgensht013",
            LoggingLevel.Warning,
            itemCount: removed);

        return removed;
    }

    /// <summary>
    /// Purges all items.
    /// </summary>
    public void Purge(
        GlobalState owner, 
        ExecutionOptions executionOptions)
    {
        if (Items == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenshe002",
                "Missing items.");
        }

        // Cleared under the list lock; Changed is raised even if the list was already empty.
        lock (Items)
        {
            Items.Clear();
        }
        
        HandleChanged(owner, executionOptions);
    }

    /// <summary>
    /// Part of the interface.
    /// </summary>
    public XmlSchema? GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Part of the interface.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
    }

    /// <summary>
    /// Part of the interface.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
    }
}
