using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Base for per-minute load samples: the in-memory maxima and counters a process
/// accumulates for one minute. A derived type may add more, with
/// <see cref="Max"/> for the new maxima.
/// </summary>
public class NodeStateMinute
{
    public long InProgressMax;
    public long QueuedMax;
    public long ReservedInUseMax;
    public long RefusedRate;
    public long RefusedConcurrency;
    public long RefusedLoad;
    public long RefusedAttack;
    public long RefusedCountry;
    public long RefusedFilter;
    public long DelayedAuthentication;
    public long WorkingSetBytes;
    public long GcHeapBytes;
    public long ThreadpoolQueueMax;
    public decimal CpuPercent;

    /// <summary>
    /// Updates a maximum lock-free.
    /// </summary>
    public static void Max(ref long target, long value)
    {
        // Loops until the stored value is at least the given one; a lost race retries with the
        // value another thread stored, and a smaller value never lowers it.
        long current = Interlocked.Read(ref target);
        while (value > current)
        {
            long exchanged = Interlocked.CompareExchange(ref target, value, current);
            if (exchanged == current)
            {
                break;
            }
            current = exchanged;
        }
    }
}

/// <summary>
/// The per-minute load samples of one node, kept in memory and written to
/// cs_node_states with a merging upsert.
/// </summary>
public sealed class NodeStateMeasures<TMinute>
    where TMinute : NodeStateMinute, new()
{
    public const string TABLE = "cs_node_states";

    public const string PATTERN_RATE_WINDOW = "window";
    public const string PATTERN_RATE_CONCURRENCY = "concurrency";

    private readonly ConcurrentDictionary<long, TMinute> _minutes = new();

    /// <summary>
    /// The start of the minute of an instant, in ticks.
    /// </summary>
    public static long MinuteOf(DateTime utc) { return utc.Ticks - utc.Ticks % 600000000; }

    /// <summary>
    /// The in-memory minute totals of the minute of the given instant.
    /// </summary>
    public TMinute Of(DateTime utc)
    {
        // Samples and counters of the same minute share one instance; the first caller creates it.
        return _minutes.GetOrAdd(MinuteOf(utc), _ => new TMinute());
    }

    public void RecordDelayedAuthentication(DateTime delayedUtc)
    {
        Interlocked.Increment(ref Of(delayedUtc).DelayedAuthentication);
    }

    /// <summary>
    /// Samples the in-memory measures of the minute of <paramref name="nowUtc"/>.
    /// </summary>
    public TMinute Sample(DateTime nowUtc, decimal cpuPercent)
    {
        var m = Of(nowUtc);
        var global = ServiceLoadLimiter.GlobalStatistics();
        var reserved = ServiceLoadLimiter.ReservedStatistics();
        NodeStateMinute.Max(ref m.InProgressMax, global.Concurrent);
        NodeStateMinute.Max(ref m.QueuedMax, global.Queued);
        NodeStateMinute.Max(ref m.ReservedInUseMax, reserved.ConcurrentNow);
        // Memory figures keep the latest reading of the minute, matching the Last merge of their
        // columns.
        Interlocked.Exchange(ref m.WorkingSetBytes, Environment.WorkingSet);
        Interlocked.Exchange(ref m.GcHeapBytes, GC.GetTotalMemory(forceFullCollection: false));
        NodeStateMinute.Max(ref m.ThreadpoolQueueMax, System.Threading.ThreadPool.PendingWorkItemCount);
        // Overwritten on each sample, so the minute keeps the last reading rather than a maximum.
        m.CpuPercent = cpuPercent;
        return m;
    }

    /// <summary>
    /// Writes the minutes that have closed to cs_node_states, or all minutes when stopping.
    /// </summary>
    public async Task<int> WriteAsync(DbConnection connection, long processId, DateTime nowUtc,
        bool stopping, Func<TMinute, IReadOnlyList<NodeStateColumn>> productColumns, CancellationToken cancellationToken)
    {
        // A minute is closed once its start lies before the start of the current minute; the
        // current one stays in memory so later samples keep adding to it.
        long current = MinuteOf(nowUtc);
        int written = 0;
        // Minutes are written oldest first, and the key list is a snapshot, so minutes added
        // during the write wait for a later call.
        foreach (var minuteAt in _minutes.Keys.Where(m => stopping || m < current).OrderBy(m => m).ToList())
        {
            // A concurrent writer may already have removed this minute; skipping it keeps each
            // minute from being written twice.
            if (!_minutes.TryRemove(minuteAt, out TMinute m))
            {
                continue;
            }

            // The common columns come first, then the product's own; parameter names follow this
            // order as p0, p1 and onward.
            var columns = CommonColumns(m);
            columns.AddRange(productColumns(m));
            var (upsert, parameters) = UpsertOf(processId, new DateTime(minuteAt, DateTimeKind.Utc), columns);
            await using (var command = MonitoringSql.Command(connection, upsert, parameters))
            {
                await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }

            written++;
        }

        return written;
    }

    /// <summary>
    /// The load columns recorded by every product.
    /// </summary>
    public static List<NodeStateColumn> CommonColumns(NodeStateMinute m) =>
    [
        new("in_progress_max", MonitoringSql.ToInt(Interlocked.Read(ref m.InProgressMax)), NodeStateMerge.Greatest),
        new("queued_max", MonitoringSql.ToInt(Interlocked.Read(ref m.QueuedMax)), NodeStateMerge.Greatest),
        new("reserved_in_use_max", MonitoringSql.ToInt(Interlocked.Read(ref m.ReservedInUseMax)), NodeStateMerge.Greatest),
        new("refused_rate", MonitoringSql.ToInt(Interlocked.Read(ref m.RefusedRate)), NodeStateMerge.Add),
        new("refused_concurrency", MonitoringSql.ToInt(Interlocked.Read(ref m.RefusedConcurrency)), NodeStateMerge.Add),
        new("refused_load", MonitoringSql.ToInt(Interlocked.Read(ref m.RefusedLoad)), NodeStateMerge.Add),
        new("refused_attack", MonitoringSql.ToInt(Interlocked.Read(ref m.RefusedAttack)), NodeStateMerge.Add),
        new("refused_country", MonitoringSql.ToInt(Interlocked.Read(ref m.RefusedCountry)), NodeStateMerge.Add),
        new("refused_filter", MonitoringSql.ToInt(Interlocked.Read(ref m.RefusedFilter)), NodeStateMerge.Add),
        new("delayed_authentication", MonitoringSql.ToInt(Interlocked.Read(ref m.DelayedAuthentication)), NodeStateMerge.Add),
        new("working_set_bytes", Interlocked.Read(ref m.WorkingSetBytes), NodeStateMerge.Last),
        new("cpu_percent", Math.Min(m.CpuPercent, 9999.9m), NodeStateMerge.Last),
        new("gc_heap_bytes", Interlocked.Read(ref m.GcHeapBytes), NodeStateMerge.Last),
        new("threadpool_queue", Interlocked.Read(ref m.ThreadpoolQueueMax), NodeStateMerge.Greatest),
    ];

    /// <summary>
    /// The statistical upsert of one (node, minute) row.
    /// </summary>
    public static (string Sql, (string Name, object Value)[] Parameters) UpsertOf(long processId, DateTime minuteUtc, IReadOnlyList<NodeStateColumn> columns)
    {
        var names = new StringBuilder("npr_id, minute_at");
        var values = new StringBuilder("@id, @minute");
        var sets = new StringBuilder();
        var parameterList = new List<(string Name, object Value)>
        {
            ("id", processId),
            ("minute", minuteUtc),
        };
        for (int index = 0; index < columns.Count; index++)
        {
            var column = columns[index];
            // Column names go into the SQL text as they stand, while values always travel as
            // parameters.
            string parameter = $"p{index.ToString(CultureInfo.InvariantCulture)}";
            names.Append($", {column.Name}");
            values.Append($", @{parameter}");
            parameterList.Add((parameter, column.Value));

            // A comma separates assignments only after the first one.
            sets.Append(sets.Length == 0 ? string.Empty : ", ");
            sets.Append(column.Name);
            sets.Append(" = ");
            sets.Append(column.Merge switch
            {
                NodeStateMerge.Add => $"{TABLE}.{column.Name} + excluded.{column.Name}",
                NodeStateMerge.Greatest => $"greatest({TABLE}.{column.Name}, excluded.{column.Name})",
                NodeStateMerge.LastNotNull => $"coalesce(excluded.{column.Name}, {TABLE}.{column.Name})",
                _ => $"excluded.{column.Name}",
            });
        }

        // Rows are keyed by (npr_id, minute_at), so writing the same minute again merges into the
        // row: counters add up, maxima keep the greater value and Last columns take the newer one.
        var sql = $"insert into {TABLE} ({names}) values ({values}) on conflict (npr_id, minute_at) do update set {sets}";
        return (sql, [.. parameterList]);
    }

    /// <summary>
    /// Removes the minutes older than the event retention in <paramref name="options"/>
    /// (at least one day) plus five days.
    /// </summary>
    public static async Task<int> RemoveExpiredAsync(DbConnection connection, AdminMonitoringOptions options, CancellationToken cancellationToken)
    {
        const string sql = @"
delete from cs_node_states
 where minute_at < now() - make_interval(days => @days)";
        await using var command = MonitoringSql.Command(connection, sql,
            ("days", Math.Max(1, options.EventsRetentionDays) + 5));
        return await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
    }
}

/// <summary>
/// One statistical column of a node state upsert.
/// </summary>
public sealed record NodeStateColumn(string Name, object Value, NodeStateMerge Merge);
