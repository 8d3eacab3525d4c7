/*
 * Runs a periodic heartbeat for one node. In database mode each beat opens one connection,
 * registers the node on first use, samples cpu, updates the node row, upserts the ended minute
 * buckets and hourly refusal counts, lets the host write its extras, and runs retention at most
 * once a day. Without a database it drains the same counters into the memory store instead. The
 * cpu sample fields, heartbeat count and the retention and suspension times are shared across
 * beats. Cancellation ends the loop with one last beat flagged as stopping.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading;

using System.Threading.Tasks;

namespace Draritix.Web.Core.Monitoring;




/// <summary>
/// Writes one node record and its minute statistics with an upsert per minute, after draining the counters.
/// </summary>
public sealed class NodeMonitor
    {
        private readonly IMonitoringHost host;
        private readonly NodeIdentity node;
        private readonly RequestCounters counters;
        private readonly EventWriter? events;
        private readonly AdminMonitoringOptions options;
        private readonly Func<IEnumerable<WriterState>>? extraWriters;
        private readonly MemoryMonitoringStore? memory;
        /// <summary>
        /// Baseline for the cpu delta: process cpu time and wall time of the last accepted sample.
        /// </summary>
        private TimeSpan lastCpuTime;
        private DateTime lastCpuSampleUtc;
        private decimal cpuPercent;
        private long heartbeatsWritten;
        /// <summary>
        /// MinValue makes the first non-stopping beat with retention enabled run the deletes.
        /// </summary>
        private DateTime nextRetentionUtc = DateTime.MinValue;
        /// <summary>
        /// Set ten minutes ahead when a table is missing; BeatAsync returns at once until then.
        /// </summary>
        private DateTime suspendedUntilUtc = DateTime.MinValue;

        public NodeMonitor(
            IMonitoringHost host,
            NodeIdentity node,
            RequestCounters counters,
            EventWriter? events,
            AdminMonitoringOptions options,
            Func<IEnumerable<WriterState>>? extraWriters = null,
            MemoryMonitoringStore? memory = null
        )
        {
            this.memory = memory;
            this.host = host;
            this.node = node;
            this.counters = counters;
            this.events = events;
            this.options = options;
            this.extraWriters = extraWriters;

            // Takes the baseline at construction, so the first sample measures from here; the
            // Process object is disposed right away.
            using (var process = Process.GetCurrentProcess())
            {
                lastCpuTime = process.TotalProcessorTime;
            }

            lastCpuSampleUtc = DateTime.UtcNow;

            ProcessResourceHistory.Start();
        }

        /// <summary>
        /// The counter is raised with Interlocked.Increment, so it is read the same way to get a
        /// whole 64-bit value on any thread.
        /// </summary>
        public long HeartbeatsWritten => Interlocked.Read(ref heartbeatsWritten);

        /// <summary>
        /// The last measured cpu load of this node as a percentage of one processor; zero until the first measurement.
        /// </summary>
        public decimal CpuPercent => cpuPercent;

        private string NodesTable => host.NodesTable;

        private string MinutesTable => host.TablePrefix + "node_minutes";

        private string EventsTable => host.TablePrefix + "events";


        public async Task RunAsync(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken)
        {
            // Nothing to do unless monitoring is enabled and there is a database or a memory store
            // to write to.
            if (!(options.Enabled && (host.HasDatabase || memory != null)))
            {
                return;
            }

            // Keeps the interval within 5 to 300 seconds: a setting of 2 gives 5 s, 600 gives 300
            // s.
            var interval = TimeSpan.FromSeconds(Math.Clamp(options.HeartbeatSeconds, 5, 300));

            if (!host.HasDatabase)
            {
                try
                {
                    // in-memory mode: no node row, no minute table, but the live counters
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        BeatInMemory(DateTime.UtcNow, false);

                        // On cancellation Task.Delay throws OperationCanceledException, which
                        // leads to the final beat below.
                        await Task.Delay(interval, cancellationToken).ConfigureAwait(false);
                    }
                }
                catch (OperationCanceledException)
                {
                    // The last cycle passes stopping as true to TakeEnded.
                    BeatInMemory(DateTime.UtcNow, true);
                }
                catch (Exception ex)
                {
                    // Any other exception ends the loop for good; it is reported once.
                    host.Messages.HeartbeatStopped(owner, executionOptions, ex);
                }

                return;
            }

            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    // BeatAsync catches database, invalid operation and timeout errors itself, so
                    // those do not end the loop; only other exceptions reach the outer catch.
                    await BeatAsync(owner, executionOptions, DateTime.UtcNow, false, cancellationToken).ConfigureAwait(false);

                    await Task.Delay(interval, cancellationToken).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                // the final beat marks the node stopped with the information it has
                await BeatAsync(owner, executionOptions, DateTime.UtcNow, true, CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                host.Messages.HeartbeatStopped(owner, executionOptions, ex);
            }
        }


        public async Task BeatAsync(GlobalState owner, ExecutionOptions executionOptions, DateTime nowUtc, bool stopping, CancellationToken cancellationToken)
        {
            // A suspension set after a missing table skips every beat until its time has passed.
            if (!host.HasDatabase || nowUtc < suspendedUntilUtc)
            {
                return;
            }

            try
            {
                // One connection per beat, shared by all writes below and disposed at the end of
                // the method.
                await using var connection = await host.OpenAsync(cancellationToken).ConfigureAwait(false);

                var nodeId = node.NodeId ?? await RegisterAsync(connection, cancellationToken).ConfigureAwait(false);

                // The node has no key until the first successful beat; after Register the key is
                // set, so later beats skip the insert.
                if (node.NodeId == null) // just registered above
                {
                    node.Register(nodeId);

                    host.Messages.Registered(owner, executionOptions, nodeId, node);
                }

                // Must come before WriteNodeAsync and WriteMinutesAsync, both of which read
                // cpuPercent.
                SampleCpu(nowUtc);

                await WriteNodeAsync(connection, nodeId, nowUtc, stopping, cancellationToken).ConfigureAwait(false);
                await WriteMinutesAsync(connection, nodeId, nowUtc, stopping, cancellationToken).ConfigureAwait(false);
                await WriteSamplesAsync(connection, cancellationToken).ConfigureAwait(false);
                await host.WriteExtrasAsync(connection, nodeId, nowUtc, stopping, cancellationToken).ConfigureAwait(false);

                // The next date is set before the deletes, so a failing retention is not retried
                // for a day; the stopping beat never runs it.
                if (!stopping && host.RunsRetention && nowUtc >= nextRetentionUtc)
                {
                    nextRetentionUtc = nowUtc.AddDays(1);

                    await RetainAsync(owner, executionOptions, connection, cancellationToken).ConfigureAwait(false);
                }

                // Counted only when every write of the beat has completed.
                Interlocked.Increment(ref heartbeatsWritten);
            }
        catch (Exception ex) when (MonitoringSql.IsUndefinedTable(ex))
        {
            // Suspends the beats for ten minutes, the same 10 passed to the message.
            suspendedUntilUtc = nowUtc.AddMinutes(10);

            host.Messages.TableMissing(owner, executionOptions, NodesTable, 10);
        }
        catch (Exception ex) when (ex is DbException or InvalidOperationException or TimeoutException)
        {
            // No suspension for these errors; the next beat tries again.
            host.Messages.HeartbeatNotWritten(owner, executionOptions, ex.GetMessageWithData(owner, executionOptions));
        }
    }


    /// <summary>
    /// One cycle of the in-memory mode: drain the minute counters into the memory store.
    /// </summary>
    public void BeatInMemory(DateTime nowUtc, bool stopping)
    {
        if (memory == null)
        {
            return;
        }

        SampleCpu(nowUtc);

        // The same minute buckets the database mode writes, here kept in memory.
        foreach (var (minute, kind, bucket) in counters.TakeEnded(nowUtc, stopping))
        {
            memory.AddMinute(minute, kind, bucket);
        }

        // the refusals go into the memory store as well
        foreach (var (hour, reason, pattern, code, count) in counters.TakeRefusals())
        {
            memory.AddRefusal(hour, reason, pattern, code, count);
        }

        // The same 999.9 cap on the cpu value as the database writes.
        memory.AddProcess(nowUtc, Environment.WorkingSet, Math.Min(cpuPercent, 999.9m));

        memory.Trim(nowUtc);

        Interlocked.Increment(ref heartbeatsWritten);
    }


    /// <summary>
    /// The state document for the registration: the writers, the currently long pending requests,
    /// the number of worker threads with a request in service and their longest running one.
    /// </summary>
    public object GetState()
    {
        // Order of the writers: the host's extra writers, then events, then the heartbeat.
        var writers = new List<WriterState>();

        if (extraWriters != null)
        {
            writers.AddRange(extraWriters());
        }

        if (events != null)
        {
            writers.Add(new WriterState("events", events.Queued, events.Written, events.Failed, events.Dropped));
        }

        // The heartbeat only reports its written count; queued, failed and dropped stay zero.
        writers.Add(new WriterState("heartbeat", 0, HeartbeatsWritten, 0, 0));

        var ring = TraceRing.Current;

        // With no current trace ring, zero requests are in service and there is no longest one.
        var (inService, longest, _) = ring == null ? (0, (DateTime?)null, (DateTime?)null) : ring.Describe();

        return host.State(new CommonNodeState(writers, counters.Longest(20), inService, longest));
    }


    /// <summary>
    /// Registers this instance and returns the key under which the node columns are written.
    /// </summary>
        private async Task<long> RegisterAsync(DbConnection connection, CancellationToken cancellationToken)
        {
            // the node-specific columns first, on the shared record: they are created on a fresh database as well
            var extra = await host.RegistrationColumnsAsync(connection, node, cancellationToken).ConfigureAwait(false);

            // Column names and placeholders come from the same key enumeration, so they line up;
            // the r_ prefix keeps them apart from the fixed parameter names.
            var names = string.Concat(extra.Keys.Select(k => ", " + k));
            var values = string.Concat(extra.Keys.Select(k => ", @r_" + k));

            // Text values are cut to 240, 60 and 30 characters before the insert.
            var parameters = new List<(string, object?)>
            {
            ("machine", MonitoringSql.Cut(node.MachineName, 240)),
            ("process", node.ProcessId),
            ("name", MonitoringSql.Cut(node.NodeName, 60)),
            ("version", MonitoringSql.Cut(node.Version, 30)),
            ("role", node.Role),
            ("started", node.StartedUtc),
        };

            parameters.AddRange(extra.Select(kv => ("r_" + kv.Key, kv.Value)));

            // The start time fills both started_at and heartbeat_at. Registering the same machine,
            // process and start again updates that row, clears stopped_at and returns its existing
            // key.
            await using var command = MonitoringSql.Command(connection,
                "insert into " + NodesTable + " (machine_name, process_id, node_name, version, role, started_at, heartbeat_at" + names +
                ") values (@machine, @process, @name, @version, @role, @started, @started" + values +
                ") on conflict (machine_name, process_id, started_at) do update set heartbeat_at = excluded.heartbeat_at, stopped_at = null returning " +
                host.ProcessKeyColumn,
                parameters.ToArray());

            // The returned key is converted to long whatever integer type the provider yields.
            var result = (await command.ExecuteScalarAsync(cancellationToken).ConfigureAwait(false))!;

            return Convert.ToInt64(result, CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Measures the cpu load of this node since the previous sample: a delta of the cpu time used by the
        /// process, related to the elapsed time, capped at the number of logical processors.
        /// </summary>
        private void SampleCpu(DateTime b)
        {
            TimeSpan cpuTime;

            using (var process = Process.GetCurrentProcess())
            {
                cpuTime = process.TotalProcessorTime;
            }

            var elapsedMs = (b - lastCpuSampleUtc).TotalMilliseconds;

            // Under one second the previous value and baseline stay, so the delta keeps growing
            // until a later call.
            if (elapsedMs < 1000)
            {
                return; // a sample makes no sense until there is some time behind it
            }

            // Example: 1500 ms of cpu over 3000 ms elapsed gives 50.0; on 4 processors the cap is
            // 400, and a negative delta clamps to 0.
            cpuPercent = (decimal)Math.Round(Math.Clamp((cpuTime - lastCpuTime).TotalMilliseconds / elapsedMs * 100, 0, 100 * Environment.ProcessorCount), 1);
            lastCpuTime = cpuTime;
            lastCpuSampleUtc = b;
        }


        private async Task WriteNodeAsync(DbConnection connection, long nodeId, DateTime nowUtc, bool stopping, CancellationToken cancellationToken)
        {
            ThreadPool.GetMaxThreads(out var maxThreads, out _);
            // Busy threads are the maximum minus the available ones, floored at zero.
            ThreadPool.GetAvailableThreads(out var availableThreads, out _);

            // the extension columns of this node flavour, plus the generic node state
            var columns = host.ExtraNodeColumns();

            // The x_ prefix separates the host columns from the fixed parameters.
            var sets = String.Concat(columns.Keys.Select(static k => ", " + k + " = @x_" + k));

            var parameters = new List<(string, object?)>
            {
                ("now", nowUtc),
                ("stopped", stopping ? nowUtc : (object)DBNull.Value),
                ("ws", Environment.WorkingSet),
                ("heap", GC.GetTotalMemory(false)),
                ("cpu", Math.Min(cpuPercent, 999.9m)),
                ("busy", Math.Max(0, maxThreads - availableThreads)),
                ("queue", ThreadPool.PendingWorkItemCount),
                ("db", Math.Max(0, host.ConnectionsInUse - 1)),
                ("flight", counters.InFlightCount),
                ("state", JsonSerializer.Serialize(GetState())),
                ("id", nodeId),
            };

            parameters.AddRange(columns.Select(static kv => ("x_" + kv.Key, kv.Value)));

            // greatest keeps heartbeat_at from ever being earlier than started_at.
            await using var command = MonitoringSql.Command(connection,
                "update " + NodesTable + " set heartbeat_at = greatest(@now, started_at), stopped_at = @stopped, working_set_bytes = @ws, gc_heap_bytes = @heap, cpu_percent = @cpu, threads_busy = @busy, threadpool_queue = @queue, db_connections_busy = @db, requests_in_flight = @flight" + sets + ", state_json = @state where " +
                host.ProcessKeyColumn + " = @id",
                parameters.ToArray());

            await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
        }


        private async Task WriteMinutesAsync(DbConnection connection, long nodeId, DateTime nowUtc, bool stopping, CancellationToken cancellationToken)
        {
            // Drains the ended buckets; each tuple becomes one upsert.
            var pending = counters.TakeEnded(nowUtc, stopping);

            var process = new HashSet<DateTime>(); // the system resource numbers belong to the first kind of each minute

            var table = MinutesTable;

            foreach (var (minute, kind, bucket) in pending)
            {
                var histogram = bucket.Histogram;

                // HashSet.Add is true only for the first kind of a minute in this beat: with kinds
                // A and B at 12:00, A gets working set and cpu, B gets nulls.
                var withProcess = process.Add(minute);

                var parameters = new List<(string, object?)>
                {
                    ("id", nodeId),
                    ("minute", minute),
                    ("kind", kind),
                    ("requests", MonitoringSql.ToInt(bucket.Requests)),
                    ("bot", MonitoringSql.ToInt(bucket.Bot)),
                    ("s4", MonitoringSql.ToInt(bucket.Status4xx)),
                    ("s5", MonitoringSql.ToInt(bucket.Status5xx)),
                    ("refused", MonitoringSql.ToInt(bucket.Refused)),
                    ("max", MonitoringSql.ToInt(bucket.MaxMs)),
                    ("ws", withProcess ? (object)Environment.WorkingSet : DBNull.Value),
                    ("cpu", withProcess ? (object)Math.Min(cpuPercent, 999.9m) : DBNull.Value),
                };

                // The SQL names exactly @h0 to @h6, so the histogram needs seven entries to match
                // the seven ms columns.
                for (var i = 0; i < histogram.Length; i++)
                {
                    parameters.Add(("h" + i.ToString(CultureInfo.InvariantCulture), MonitoringSql.ToInt(histogram[i])));
                }

                var extended = String.Empty; // the extended counters only where asked for

                var extendedValues = String.Empty;

                var extendedUpdate = String.Empty;

                if (host.ExtendedMinutes)
                {
                    extended = ", requests_engines, requests_agents, not_found, left_early";
                    extendedValues = ", @engines, @agents, @notfound, @left";
                    // On conflict the extended counters are added to the stored ones like the base
                    // counters.
                    extendedUpdate = ", requests_engines = " + table + ".requests_engines + excluded.requests_engines, requests_agents = " + table + ".requests_agents + excluded.requests_agents, not_found = " + table + ".not_found + excluded.not_found, left_early = " + table + ".left_early + excluded.left_early";

                    parameters.Add(("engines", MonitoringSql.ToInt(bucket.Engines)));
                    parameters.Add(("agents", MonitoringSql.ToInt(bucket.Agents)));
                    parameters.Add(("notfound", MonitoringSql.ToInt(bucket.NotFound)));
                    parameters.Add(("left", MonitoringSql.ToInt(bucket.LeftEarly)));
                }

                // Upsert per node, minute and kind: counters and histogram add up, ms_max keeps
                // the larger value, and working_set_bytes and cpu_percent are not updated, so an
                // existing row keeps its values.
                await using var command = MonitoringSql.Command(connection,
                    "insert into " + table + " (" + host.ProcessReferenceColumn + ", minute_at, kind, requests, requests_bot, status_4xx, status_5xx, refused, ms_lt50, ms_lt100, ms_lt250, ms_lt500, ms_lt1000, ms_lt2500, ms_ge2500, ms_max, working_set_bytes, cpu_percent" + extended +
                    ") values (@id, @minute, @kind, @requests, @bot, @s4, @s5, @refused, @h0, @h1, @h2, @h3, @h4, @h5, @h6, @max, @ws, @cpu" + extendedValues +
                    ") on conflict (" + host.ProcessReferenceColumn + ", minute_at, kind) do update set requests = " + table + ".requests + excluded.requests, requests_bot = " + table + ".requests_bot + excluded.requests_bot, status_4xx = " + table + ".status_4xx + excluded.status_4xx, status_5xx = " + table + ".status_5xx + excluded.status_5xx, refused = " + table + ".refused + excluded.refused, ms_lt50 = " + table + ".ms_lt50 + excluded.ms_lt50, ms_lt100 = " + table + ".ms_lt100 + excluded.ms_lt100, ms_lt250 = " + table + ".ms_lt250 + excluded.ms_lt250, ms_lt500 = " + table + ".ms_lt500 + excluded.ms_lt500, ms_lt1000 = " + table + ".ms_lt1000 + excluded.ms_lt1000, ms_lt2500 = " + table + ".ms_lt2500 + excluded.ms_lt2500, ms_ge2500 = " + table + ".ms_ge2500 + excluded.ms_ge2500, ms_max = greatest(" + table + ".ms_max, excluded.ms_max)" + extendedUpdate,
                    parameters.ToArray());

                await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }
        }


        private async Task WriteSamplesAsync(DbConnection connection, CancellationToken cancellationToken)
        {
            var table = host.RefusalsTable;

            if (table == null)
            {
                // Without a refusals table the entries are taken and discarded.
                counters.TakeRefusals(); // still drained, to avoid a pile-up in the buffer

                return;
            }

            var endOfCycle = counters.TakeRefusals();

            foreach (var (hour, reason, pattern, code, count) in endOfCycle)
            {
                // One row per hour, reason, pattern and code, with the count added on conflict;
                // the texts are cut to 30, 60 and 30 characters.
                await using var command = MonitoringSql.Command(connection,
                    "insert into " + table + " (refused_hour, reason, pattern_code, message_code, count) " +
                    "values (@hour, @reason, @pattern, @code, @count) " +
                    "on conflict (refused_hour, reason, pattern_code, message_code) do update set count = " + table + ".count + excluded.count",
                    ("hour", hour),
                    ("reason", MonitoringSql.Cut(reason, 30)),
                    ("pattern", MonitoringSql.Cut(pattern, 60)),
                    ("code", MonitoringSql.Cut(code, 30)),
                    ("count", count));

                await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }
        }


        private async Task RetainAsync(GlobalState owner, ExecutionOptions executionOptions, DbConnection connection, CancellationToken cancellationToken)
        {
            // At least one day, even for a zero or negative setting.
            var days = Math.Max(1, options.EventsRetentionDays);

            var events = await DeleteAsync(connection, "delete from " + EventsTable + " where occurred_at < now() - make_interval(days => @days)", days, cancellationToken).ConfigureAwait(false);

            // Minute rows live five days longer than events: 30 retention days keep minutes for
            // 35.
            var minutes = await DeleteAsync(connection, "delete from " + MinutesTable + " where minute_at < now() - make_interval(days => @days)", days + 5, cancellationToken).ConfigureAwait(false);

            if (host.RefusalsTable is { } refusalsTable)
            {
                // Refusals follow their own hourly setting, at least one day; the count is added
                // to the minutes total.
                minutes += await DeleteAsync(connection, "delete from " + refusalsTable + " where refused_hour < now() - make_interval(days => @days)", Math.Max(1, options.HourlyRetentionDays), cancellationToken).ConfigureAwait(false);
            }

            minutes += await host.RemoveExpiredExtrasAsync(connection, cancellationToken).ConfigureAwait(false);

            // Removes node rows whose stopped_at, or else heartbeat_at, is older than a fixed 7
            // days and that no event or minute row still references; the event and minute deletes
            // run first in the same pass.
            var nodes = await DeleteAsync(connection, "delete from " + NodesTable + " n where coalesce(n.stopped_at, n.heartbeat_at) < now() - make_interval(days => @days) and not exists (select 1 from " + EventsTable + " e where e." + host.ProcessReferenceColumn + " = n." + host.ProcessKeyColumn + ") and not exists (select 1 from " + MinutesTable + " m where m." + host.ProcessReferenceColumn + " = n." + host.ProcessKeyColumn + ")", 7, cancellationToken).ConfigureAwait(false);

            // The reported days are the events retention days.
            host.Messages.Removed(owner, executionOptions, days, events, minutes, nodes);
        }


        private static async Task<int> DeleteAsync(DbConnection connection, string sql, int days, CancellationToken cancellationToken)
        {
            await using var command = MonitoringSql.Command(connection, sql, ("days", days));

            return await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
        }
    }
