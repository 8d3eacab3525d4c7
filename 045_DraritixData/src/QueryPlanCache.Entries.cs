using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A single entry in the query plan cache.
/// </summary>
public class QueryPlanCacheEntry
{
    #region Retention

    /// <summary>
    /// Published snapshot of the retention settings.
    /// </summary>
    private static QueryPlanHistoryRuntimeSettings? settingsSnapshot;

    /// <summary>
    /// Ticks of the utc time of the last use.
    /// </summary>
    private long lastUseTicks;

    /// <summary>
    /// Snapshot of <see cref="QueryPlanHistoryRuntimeSettings"/>. Re-read on each
    /// registration/prune; setters publish a fresh instance through <see cref="Volatile"/>.
    /// </summary>
    private static QueryPlanHistoryRuntimeSettings RetentionSettings
    {
        get
        {
            return Volatile.Read(ref settingsSnapshot)
                   ?? LoadRetentionSettings();
        }
    }

    /// <summary>
    /// Cold path of <see cref="RetentionSettings"/> that snapshots and publishes
    /// <see cref="RuntimeSettings.Current"/> on first access.
    /// </summary>
    private static QueryPlanHistoryRuntimeSettings LoadRetentionSettings()
    {
        // Only the first loader publishes. A concurrent loader's result is discarded, and the
        // re-read returns the winning snapshot.
        Interlocked.CompareExchange(
            ref settingsSnapshot,
            Sanitise(RuntimeSettings.Current.Data.QueryPlanHistory, new QueryPlanHistoryRuntimeSettings()),
            null);

        return Volatile.Read(ref settingsSnapshot)!;
    }

    /// <summary>
    /// Produces a copy of <paramref name="current"/> with non-positive numeric values replaced by
    /// the corresponding value of <paramref name="fallback"/>.
    /// </summary>
    private static QueryPlanHistoryRuntimeSettings Sanitise(
        QueryPlanHistoryRuntimeSettings current,
        QueryPlanHistoryRuntimeSettings fallback)
    {
        return new QueryPlanHistoryRuntimeSettings
        {
            MaximumExecutionAgeSec          = current.MaximumExecutionAgeSec          > 0 ? current.MaximumExecutionAgeSec          : fallback.MaximumExecutionAgeSec,
            RecentExecutionPeriodSec        = current.RecentExecutionPeriodSec        > 0 ? current.RecentExecutionPeriodSec        : fallback.RecentExecutionPeriodSec,
            MaximumRecentExecutions         = current.MaximumRecentExecutions         > 0 ? current.MaximumRecentExecutions         : fallback.MaximumRecentExecutions,
            MaximumOlderExecutions          = current.MaximumOlderExecutions          > 0 ? current.MaximumOlderExecutions          : fallback.MaximumOlderExecutions,
            MaximumEntries                  = current.MaximumEntries                  > 0 ? current.MaximumEntries                  : fallback.MaximumEntries,
            RetainedAuditInformationPerStatement = current.RetainedAuditInformationPerStatement > 0 ? current.RetainedAuditInformationPerStatement : fallback.RetainedAuditInformationPerStatement,
            AuditInformationRetentionEnabled     = current.AuditInformationRetentionEnabled
        };
    }

    /// <summary>
    /// Mutates-and-publishes the cached retention snapshot: clones the existing snapshot, applies
    /// <paramref name="apply"/>, then re-publishes with the same value-zero guard as <see cref="LoadRetentionSettings"/>.
    /// </summary>
    private static void UpdateRetentionSettings(Action<QueryPlanHistoryRuntimeSettings> apply)
    {
        var current   = RetentionSettings;
        // Sanitise with itself as fallback is used here only as a copy, so the published snapshot
        // is never mutated in place.
        var candidate = Sanitise(current, current);
        apply(candidate);

        // Run the freshly applied setting (possibly containing zero values) through the same value-zero guard as Current.
        var current2    = Sanitise(RuntimeSettings.Current.Data.QueryPlanHistory, new QueryPlanHistoryRuntimeSettings());
        // The snapshot is replaced as a whole, so readers see either the old or the new settings
        // and never a partial mix.
        var sanitised   = Sanitise(candidate, current2);
        Volatile.Write(ref settingsSnapshot, sanitised);
    }

    /// <summary>
    /// A plan entry and its related executions will be removed if retention is exceeded.
    /// </summary>
    public static TimeSpan MaximumExecutionAge
    {
        get => TimeSpan.FromSeconds(RetentionSettings.MaximumExecutionAgeSec);
        // Seconds are truncated and clamped to int range. For example, 1.9 seconds becomes 1, and
        // TimeSpan.MaxValue becomes int.MaxValue. A non-positive result falls back to the
        // configured value, or to the default.
        set => UpdateRetentionSettings(x => x.MaximumExecutionAgeSec = (int)Math.Min(int.MaxValue, value.TotalSeconds));
    }

    /// <summary>
    /// The sliding window used to determine if the most recent executions exceed the retention size.
    /// </summary>
    public static TimeSpan RecentExecutionPeriod
    {
        get => TimeSpan.FromSeconds(RetentionSettings.RecentExecutionPeriodSec);
        // Same truncation and clamping as MaximumExecutionAge.
        set => UpdateRetentionSettings(x => x.RecentExecutionPeriodSec = (int)Math.Min(int.MaxValue, value.TotalSeconds));
    }

    /// <summary>
    /// This retention window allows for collecting information incrementally but does not hold all
    /// older executions forever. The oldest executions will be removed if the older window exceeds
    /// this count.
    /// </summary>
    public static int MaximumOlderExecutions
    {
        get => RetentionSettings.MaximumOlderExecutions;
        set => UpdateRetentionSettings(x => x.MaximumOlderExecutions = value);
    }

    /// <summary>
    /// This retention window allows for collecting information incrementally. The oldest executions
    /// within the recent window will be removed if the recent window exceeds this count.
    /// </summary>
    public static int MaximumRecentExecutions
    {
        get => RetentionSettings.MaximumRecentExecutions;
        set => UpdateRetentionSettings(x => x.MaximumRecentExecutions = value);
    }

    /// <summary>
    /// This limits the number of plans that are retained in the in-memory cache.
    /// </summary>
    public static int MaximumEntries
    {
        get => RetentionSettings.MaximumEntries;
        set => UpdateRetentionSettings(x => x.MaximumEntries = value);
    }

    /// <summary>
    /// Retains this amount of the latest execution audit information per statement while
    /// keeping the execution statistics.
    /// </summary>
    public static int RetainedAuditInformationPerStatement
    {
        get => RetentionSettings.RetainedAuditInformationPerStatement;
        set => UpdateRetentionSettings(x => x.RetainedAuditInformationPerStatement = value);
    }

    /// <summary>
    /// The utc time of the last use.
    /// </summary>
    public DateTime LastUseUtc
    {
        get => new DateTime(Interlocked.Read(ref lastUseTicks), DateTimeKind.Utc);
    }

    /// <summary>
    /// Sets the time of the last use to the provided time.
    /// </summary>
    public void Touch(DateTime utcNow)
    {
        Interlocked.Exchange(ref lastUseTicks, utcNow.Ticks);
    }

    /// <summary>
    /// Returns whether this entry must be removed due to inactivity.
    /// </summary>
    public bool IsExpired(DateTime utcNow)
    {
        // The lock makes the count consistent with concurrent adds and prunes. An entry expires
        // only with no executions left and a last use older than MaximumExecutionAge.
        lock (Executions)
            return Executions.Count == 0
                   && LastUseUtc
                   < utcNow
                   - MaximumExecutionAge;
    }

    /// <summary>
    /// The number of executions at which registering an execution triggers a prune.
    /// </summary>
    private static int PruneThreshold
    {
        get
        {
            var cfg = RetentionSettings;
            // Pruning waits until the list holds twice the combined window limits, so it runs in
            // batches and not on every add. For example, with an older limit of 3 and a recent
            // limit of 5, the threshold is 16. Sanitise keeps both limits positive, so the
            // threshold is at least 4.
            return 2 * (cfg.MaximumOlderExecutions + cfg.MaximumRecentExecutions);
        }
    }

    #endregion Retention

    #region Entry

    /// <summary>
    /// The query parameters used in this entry of the cache.
    /// </summary>
    public ParameterList Parameters { get; private set; }

    /// <summary>
    /// Runtime statistics of the query plan nodes.
    /// </summary>
    private QueryPlanStatistics[] planStatistics = Array.Empty<QueryPlanStatistics>();

    /// <summary>
    /// Runtime statistics of the query plan where each index matches this position in the statement.
    /// </summary>
    public QueryPlanStatistics[] QueryPlanStatistics => planStatistics;

    /// <summary>
    /// The SQL statement of this entry.
    /// </summary>
    public string SqlStatement { get; private set; }

    /// <summary>
    /// Runtime statistics of the executions of this query plan.
    /// </summary>
    public List<QueryPlanExecutionStatistics> Executions { get; private set; }

    #endregion Entry

    #region Constructor

    /// <summary>
    /// Construct the cache entry.
    /// </summary>
    public QueryPlanCacheEntry(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string sqlStatement,
        ParameterList parameters)
    {
        if (sqlStatement == null)
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenqpy001",
                "Parameter sqlStatement misses a value.");

        SqlStatement = sqlStatement;
        Parameters   = parameters;

        Executions = new();

        Id              = Guid.NewGuid();
        RequestId       = executionOptions.RequestId;
        TraceId         = TraceActivity.GetTraceId();

        ManagedThreadId = Environment.CurrentManagedThreadId;
        TaskId          = Task.CurrentId;

        // The entry starts as used at creation, so a fresh entry without executions is not expired
        // immediately.
        lastUseTicks = DateTime.UtcNow.Ticks;
    }

    #endregion Constructor

    #region Statistics

    /// <summary>
    /// Records the runtime statistics of every query plan node. Only the first recording is kept.
    /// </summary>
    public void RecordQueryPlanStatistics(QueryPlanStatistics[] queryPlanStatistics)
    {
        // The comparison is by reference to the shared empty array, so only the first non-empty
        // recording is stored. Passing Array.Empty itself leaves the entry unchanged.
        Interlocked.CompareExchange(ref planStatistics, queryPlanStatistics, Array.Empty<QueryPlanStatistics>());
    }

    /// <summary>
    /// Adds runtime statistics for execution of this plan and prunes old records when the
    /// retention windows are exceeded.
    /// </summary>
    public void AddExecution(QueryPlanExecutionStatistics execution, DateTime utcNow)
    {
        // The owner is set before the execution becomes visible in the list, so CompleteFetch can
        // always reach the entry to enforce retention.
        execution.OwnerEntry = this;

        lock (Executions)
        {
            Executions.Add(execution);

            if (Executions.Count >= PruneThreshold)
            {
                PruneExecutions(utcNow);
            }
        }

        // The last use is updated outside the lock, and only after the add, so a pruned entry
        // still counts as used now.
        Touch(utcNow);
    }

    /// <summary>
    /// Releases runtime audit otherwise consuming RAM within the statement for executions beyond
    /// the number of latest executions whose audit information is retained.
    /// </summary>
    public void ReleaseAuditInformationBeyondRetention(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        List<QueryPlanExecutionStatistics>? toRelease = null;

        lock (Executions)
        {
            // Executions at the last RetainedAuditInformationPerStatement indices keep their audit
            // information, and the walk starts just below them. For example, with 10 executions
            // and a retention of 3, it starts at index 6 and keeps 7, 8 and 9. When the count does
            // not exceed the retention, the start is negative and the loop does not run.
            var retainedFrom = Executions.Count
                               - 1
                               - RetainedAuditInformationPerStatement;

            for (var executionIndex = retainedFrom; executionIndex >= 0; executionIndex--)
            {
                var execution = Executions[executionIndex];
                // The walk goes newest to oldest and relies on released entries forming a
                // contiguous prefix, so the first released entry ends the walk.
                if (execution.AuditInformation == null)
                {
                    break; // Everything below was already released.
                }

                if (execution.MarkBeyondRetention())
                {
                    (toRelease ??= new()).Add(execution);
                }
            }
        }

        // The release runs outside the lock, so reading memory and CPU values from the audit
        // information does not block registrations on this entry.
        if (toRelease != null)
        {
            foreach (var release in toRelease)
            {
                release.ReleaseAuditInformation(owner, executionOptions);
            }
        }
    }

    /// <summary>
    /// Evicts executions beyond the retention windows, independent of whether new executions
    /// register. Returns the number of evicted executions.
    /// </summary>
    public int Prune(DateTime utcNow)
    {
        lock (Executions)
        {
            return PruneExecutions(utcNow);
        }
    }

    /// <summary>
    /// Removes executions older than the retention windows. The caller must hold the
    /// <see cref="Executions"/> lock.
    /// </summary>
    private int PruneExecutions(DateTime b)
    {
        var executions = Executions;
        var cfg        = RetentionSettings;

        // Executions are assumed to be in ascending RegisteredUtc order: both scans below stop at
        // the first entry that is not older than their boundary, so an out-of-order entry hides
        // any older entries behind it.
        var maximumAge     = b
                             - TimeSpan.FromSeconds(cfg.MaximumExecutionAgeSec);
        var recentBoundary = b
                             - TimeSpan.FromSeconds(cfg.RecentExecutionPeriodSec);

        var evictedSinceStart = 0;

        while (evictedSinceStart < executions.Count
               && executions[evictedSinceStart].RegisteredUtc < maximumAge)
        {
            evictedSinceStart++;
        }

        // The first index within the recent window: the executions between the aged ones and
        // this index form the older window.
        var firstRecent = evictedSinceStart;

        while (firstRecent < executions.Count
               && executions[firstRecent].RegisteredUtc < recentBoundary)
        {
            firstRecent++;
        }

        // Entries between the aged prefix and firstRecent form the older window. Only the count
        // above MaximumOlderExecutions is cut, and it is cut from the front together with the aged
        // prefix. For example, with 2 aged entries, firstRecent 9 and a limit of 3, the older
        // window holds 7 entries, so 4 are cut and 6 are removed from index 0.
        var evictedBeyondAgeLimit = Math.Max(0, firstRecent - evictedSinceStart - cfg.MaximumOlderExecutions);

        // The oldest executions within the recent window are removed when the recent window
        // exceeds its allowance.
        var evictedWithinOlderWindow = Math.Max(
            0,
            executions.Count - firstRecent - cfg.MaximumRecentExecutions);

        // The tail range is removed before the head range, so firstRecent still points at the same
        // element when this runs. Removing the head first would shift the indices and remove the
        // wrong executions.
        if (evictedWithinOlderWindow > 0)
            executions.RemoveRange(firstRecent, evictedWithinOlderWindow);

        if (evictedSinceStart + evictedBeyondAgeLimit > 0)
            executions.RemoveRange(
                0,
                evictedSinceStart + evictedBeyondAgeLimit);

        // The sum matches the number of entries actually removed, because the two ranges do not
        // overlap. The tail range starts at firstRecent, and the head range ends at or before
        // firstRecent.
        return evictedSinceStart + evictedBeyondAgeLimit + evictedWithinOlderWindow;
    }

    #endregion Statistics

    #region Attributes
    /// <summary>
    /// Identifier of the cached plan.
    /// </summary>
    public Guid? Id { get; private set; }

    /// <summary>
    /// Managed thread identifier of the creator.
    /// </summary>
    public int? ManagedThreadId { get; private set; }

    /// <summary>
    /// Task identifier of the creator.
    /// </summary>
    public int? TaskId { get; private set; }

    /// <summary>
    /// Request identifier.
    /// </summary>
    public string? RequestId { get; private set; }

    /// <summary>
    /// Trace identifier.
    /// </summary>
    public string? TraceId { get; private set; }
    #endregion Attributes
}

/// <summary>
/// Runtime statistics of a query plan node.
/// </summary>
public struct QueryPlanStatistics
{
    public QueryPlanStatistics(int fieldCount)
    {
        this.FieldCount = fieldCount;
    }

    /// <summary>
    /// The amount of fields in a query result.
    /// </summary>
    public int FieldCount
    {
        get;
        private set;
    }
}

/// <summary>
/// Runtime statistics of one registered execution. Statistics are registered only after an
/// execution has completed. Memory and CPU values are captured when audit information is
/// released.
/// </summary>
public class QueryPlanExecutionStatistics
{
    /// <summary>
    /// Whether full audit information of a completed fetch is retained. Only the statistics
    /// remain when disabled.
    /// </summary>
    public static bool RetainAuditInformation
    {
        get
        {
            // -1 is a sentinel indicating that the value has not been materialised from
            // configuration yet; we cannot use a nullable bool because Volatile does not support
            // it.
            var current = Volatile.Read(ref retainAuditInformation);
            if (current < 0)
            {
                // This only replaces the sentinel, so a value written by the setter in between is
                // kept instead of the configured one.
                Interlocked.CompareExchange(
                    ref retainAuditInformation,
                    RuntimeSettings.Current.Data.QueryPlanHistory.AuditInformationRetentionEnabled ? 1 : 0,
                    -1);
                current = Volatile.Read(ref retainAuditInformation);
            }

            return current == 1;
        }
        set => Volatile.Write(ref retainAuditInformation, value ? 1 : 0);
    }

    /// <summary>
    /// In the current implementation, the execution statistics are added after a query completed.
    /// </summary>
    /// <param name="owner">Owner of the request.</param>
    /// <param name="executionOptions">Options of this request.</param>
    /// <param name="auditInformation">The audit information of this execution.</param>
    /// <param name="registeredUtc">When provided, the time the execution is registered uses the provided value. Otherwise, it will be set explicitly. Should always be set when activation not necessarily occurs immediately after the record being created. Not doing so, can result in a different sorting than expected if the timings change.</param>
    public QueryPlanExecutionStatistics(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ResultSetAuditInformation auditInformation,
        DateTime? registeredUtc = null)
    {
        if (auditInformation == null)
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenqpc001",
                "Missing audit information.");

        EndFetchUtc   = auditInformation.EndFetchUtc;
        StartFetchUtc = auditInformation.StartFetchUtc;

        Id              = Guid.NewGuid();
        RequestId       = executionOptions.RequestId;
        TraceId         = TraceActivity.GetTraceId();

        ManagedThreadId = Environment.CurrentManagedThreadId;
        TaskId          = Task.CurrentId;

        // Keeps the audit information alive while fetching to derive unavailable information.
        currentAuditInformation = auditInformation;

        ExecutionOptionsId = executionOptions.Id;
        // Without an explicit value, the current time is taken, which keeps the list ordered only
        // if executions are added in construction order.
        RegisteredUtc      = registeredUtc?? DateTime.UtcNow;
        SqlExecutionId     = auditInformation.Id;

        RowCount = auditInformation.RowCount;
        Provider = auditInformation.ActiveDataContainerProviderName;

        // The bytes read per row, when the fetch tells its bytes and rows.
        RowSize = auditInformation.FillBufferGetBytes.HasValue && RowCount > 0 ? (int?)(auditInformation.FillBufferGetBytes.Value / RowCount.Value) : null;
    }

    /// <summary>
    /// Name of the provider of the data container the execution read from.
    /// </summary>
    public string Provider { get; }

    /// <summary>
    /// Average number of bytes read per row; null when not available.
    /// </summary>
    public int? RowSize { get; }

    /// <summary>
    /// Duration of the fetch in milliseconds; null when its start or end is not known.
    /// </summary>
    public long? DurationMs => (long?)(EndFetchUtc - StartFetchUtc)?.TotalMilliseconds;

    /// <summary>
    /// The time the execution is registered.
    /// </summary>
    public DateTime RegisteredUtc { get; }

    /// <summary>
    /// The identifier of the SQL statement execution (per statement execution, not per statement).
    /// </summary>
    public Guid? SqlExecutionId { get; }

    /// <summary>
    /// The amount of rows fetched. May be null when not available.
    /// </summary>
    public long? RowCount { get; }

    #region Released

    /// <summary>
    /// Copies memory and CPU consumption from the audit information and releases the audit
    /// information. Does nothing when already released.
    /// </summary>
    /// <param name="owner">Owner of the request.</param>
    /// <param name="executionOptions">Options of this request.</param>
    public void ReleaseAuditInformation(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        var auditInformation = currentAuditInformation;
        if (auditInformation == null)
        {
            return; // Already released.
        }

        // The values are copied before the reference is cleared, so the getters below keep
        // returning them after release.
        heapBytesAllocated = auditInformation.GetHeapBytesAllocated(owner, executionOptions);
        threadCpuTimeNs    = auditInformation.GetThreadCpuTimeNs   (owner, executionOptions);

        currentAuditInformation = null;
    }

    /// <summary>
    /// Marks the fetch as completed and releases the audit information when it is not retained
    /// or when the execution lies beyond the per-statement retention. Afterwards enforces the
    /// per-statement retention of the owning entry.
    /// </summary>
    /// <param name="owner">Owner of the request.</param>
    /// <param name="executionOptions">Options of this request.</param>
    public void CompleteFetch(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // fetchCompleted is set before beyondRetention is read; this pairs with
        // MarkBeyondRetention.
        fetchCompleted = true;
        Thread.MemoryBarrier();

        if (!RetainAuditInformation
            || beyondRetention)
        {
            ReleaseAuditInformation(owner, executionOptions);
        }

        // Enforce the per-statement retention: only this number of the latest executions per
        // statement keeps their audit information.
        OwnerEntry?.ReleaseAuditInformationBeyondRetention(
            owner,
            executionOptions);
    }

    /// <summary>
    /// Whether <see cref="CompleteFetch"/> has been called.
    /// </summary>
    public bool FetchCompleted => fetchCompleted;

    /// <summary>
    /// Marks the execution as lying beyond the per-statement retention, so its audit information
    /// is released once the fetch completes. Returns whether the fetch has already completed.
    /// </summary>
    internal bool MarkBeyondRetention()
    {
        // The flag is written before fetchCompleted is read. CompleteFetch writes fetchCompleted
        // before it reads this flag, and each side has a full barrier in between. So at least one
        // of the two paths sees both flags, and the audit information of a beyond-retention
        // execution is released whichever path finishes last.
        beyondRetention = true;
        Thread.MemoryBarrier();

        return fetchCompleted;
    }
    #endregion Released

    /// <summary>
    /// The time of completion of the fetch. This is required to compute the execution duration.
    /// </summary>
    public DateTime? EndFetchUtc { get; }

    /// <summary>
    /// The time of start of the fetch. This is required to compute the execution duration.
    /// </summary>
    public DateTime? StartFetchUtc { get; }

    #region Resources
    /// <summary>
    /// The audit information of the fetch until released.
    /// </summary>
    private volatile ResultSetAuditInformation? currentAuditInformation;

    /// <summary>
    /// Whether full audit information is retained for completed fetches.
    /// </summary>
    private static int                          retainAuditInformation = -1;

    /// <summary>
    /// The owning plan entry. Internal so the plan entry can enforce per-statement retention.
    /// </summary>
    internal QueryPlanCacheEntry? OwnerEntry;

    /// <summary>
    /// Bytes allocated to the heap by the thread that fetched this execution. Null if not
    /// available.
    /// </summary>
    public long? GetHeapBytesAllocated(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // The field is read once into a local, so a release between the null check and the call
        // cannot cause a null access.
        var auditInformation = currentAuditInformation;
        return auditInformation == null
                   ? heapBytesAllocated
                   : auditInformation.GetHeapBytesAllocated(owner, executionOptions);
    }

    /// <summary>
    /// CPU time in nanoseconds of the thread that fetched this execution. Null if not available.
    /// </summary>
    public long? GetThreadCpuTimeNs(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        var auditInformation = currentAuditInformation;
        return auditInformation == null
                   ? threadCpuTimeNs
                   : auditInformation.GetThreadCpuTimeNs(owner, executionOptions);
    }
    #endregion

    /// <summary>
    /// The full audit information; null once released.
    /// </summary>
    public ResultSetAuditInformation? AuditInformation => this.currentAuditInformation;

    /// <summary>
    /// Whether the fetch has completed.
    /// </summary>
    private volatile bool fetchCompleted;

    /// <summary>
    /// Whether the execution lies beyond the per-statement retention of audit information.
    /// </summary>
    private volatile bool beyondRetention;

    /// <summary>
    /// Bytes allocated to the heap by the thread that fetched. Null when no information was
    /// available.
    /// </summary>
    private System.Nullable<long> heapBytesAllocated;

    /// <summary>
    /// CPU time of the thread that fetched in nanoseconds. Null when no information was
    /// available.
    /// </summary>
    private System.Nullable<long> threadCpuTimeNs;

    #region Attributes
    /// <summary>
    /// Identifier of the execution.
    /// </summary>
    public Guid? Id { get; }

    /// <summary>
    /// Managed thread identifier of the creator of this statistics.
    /// </summary>
    public int? ManagedThreadId { get; }

    /// <summary>
    /// Task identifier of the creator of this statistics.
    /// </summary>
    public int? TaskId { get; }

    /// <summary>
    /// Request identifier.
    /// </summary>
    public string? RequestId { get; }

    /// <summary>
    /// Trace identifier.
    /// </summary>
    public string? TraceId { get; }

    /// <summary>
    /// Options identifier.
    /// </summary>
    public Guid? ExecutionOptionsId { get; }
    #endregion Attributes
}
