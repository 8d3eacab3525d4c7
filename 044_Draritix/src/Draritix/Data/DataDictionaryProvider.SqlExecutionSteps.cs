/*
 * Turns the in-memory query plan cache into rows, one pooled sparse array per SQL execution step.
 * The walk nests four levels: cache entry, recorded execution, top-level step from that
 * execution's audit information, then every step reached from it through Children. Each row
 * carries the cache key and the ids of the plan entry, audit record, top-level step and current
 * step, so rows can be tied back to their source. The step's timing, row, byte, API-call,
 * shared-object and GC counters follow.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data;

public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    /// <summary>
    /// This is an iterator, so none of its body runs until a caller enumerates the result. Every
    /// later step, including taking the lock, happens lazily during that enumeration.
    /// </summary>
    private IEnumerable<ISparseArray> GetMemorySqlExecutionSteps(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SparseArrayPool? sparseArrayPool
    )
    {
        // When al_ is null the caller gets an empty sequence rather than an exception.
        if (al_ == null)
        {
            yield break;
        }

        // The cast needs QueryPlanCache to actually be a ConcurrentDictionary; any other type
        // throws InvalidCastException on first enumeration. Its enumerator tolerates entries being
        // added or removed concurrently but is not a point-in-time snapshot, so such changes may
        // or may not show up.
        foreach (KeyValuePair<string, QueryPlanCacheEntry> kvp
                 in
                 (ConcurrentDictionary<string, QueryPlanCacheEntry>)al_.QueryPlanCache)
        {
            // The cache key, rather than any value inside the entry, is emitted as the first
            // column of each row.
            QueryPlanCacheEntry qpce = kvp.Value;

            QueryPlanExecutionStatistics[] statsArray;

            // Executions is copied under a lock on itself, and rows are then produced from the
            // copy outside the lock. This keeps the lock from being held while the caller consumes
            // yielded rows. It also means executions recorded after the copy are not seen in this
            // pass.
            lock (qpce.Executions)
            {
                // ToArray produces an independent array, so later changes to Executions do not
                // affect the loop below.
                statsArray = qpce.Executions.ToArray();
            }

            foreach (QueryPlanExecutionStatistics stats
                     in
                     statsArray
                    )
            {
                // The audit record's Id goes into every row built from this execution, linking
                // steps back to the execution that ran them.
                ResultSetAuditInformation rsai = stats.AuditInformation;

                // Executions without audit information have no step tree and produce no rows. For
                // example, an entry with two executions, one lacking audit information, yields
                // rows only for the other.
                if (rsai == null)
                {
                    continue;
                }

                // A single audit record may list several top-level steps; each one starts its own
                // tree and its own run of rows.
                foreach (SqlExecutionStep sqlStep
                         in
                         rsai.SqlExecutionSteps)
                {
                    // The inner loop walks each step reachable from sqlStep via Children, as
                    // Traverse produces them. sqlStep.Id stays fixed through the loop, so every
                    // row from one tree shares the same top-level id while queryStep.Id, ParentId
                    // and Depth vary per row.
                    foreach (SqlExecutionStep queryStep
                             in
                             new[] { sqlStep }.Traverse(s => s.Children))
                    {
                        // The count 78 must equal the number of values passed after the pool;
                        // adding or removing a column means changing both together, and keeping
                        // the order in line with the column definitions.
                        yield return SparseArray.CreateWithPooling(owner, executionOptions, 78, sparseArrayPool,
                            kvp.Key,
                            qpce.Id,
                            rsai.Id,
                            sqlStep.Id,
                            queryStep.Id,
                            queryStep.ParentId,
                            queryStep.Depth,
                            queryStep.Description,
                            queryStep.Parameters,

                            queryStep.RowsIn,
                            queryStep.RowsOut,

                            queryStep.BytesIn,
                            queryStep.BytesOut,

                            queryStep.ColumnsIn,
                            queryStep.ColumnsOut,

                            queryStep.StartedUtc,
                            queryStep.EndedUtc,

                            queryStep.DurationMs,
                            queryStep.DurationTicks,

                            queryStep.DurationCpuMs,
                            queryStep.DurationIoMs,
                            queryStep.DurationSleepMs,

                            queryStep.StepDurationClockMs,
                            queryStep.StepDurationCpuMs,
                            queryStep.StepDurationIoMs,
                            queryStep.StepDurationSleepMs,

                            queryStep.HeapBytesAllocated,
                            queryStep.ThreadCpuTimeNs,

                            queryStep.GcCollectionsGeneration0,
                            queryStep.GcCollectionsGeneration1,
                            queryStep.GcCollectionsGeneration2,
                            queryStep.GcPauseMs,

                            queryStep.Alias,

                            queryStep.ManagedThreadId,
                            queryStep.TaskId,

                            queryStep.RequestId,
                            queryStep.TraceId,

                            queryStep.ExecutionOptionsId,

                            queryStep.ApiCallsActual,
                            queryStep.ApiCallsFromDiskCache,
                            queryStep.ApiCallsFromMemoryCache,

                            queryStep.ApiRowsActual,
                            queryStep.ApiRowsFromDiskCache,
                            queryStep.ApiRowsFromMemoryCache,

                            queryStep.TotalApiCallsActual,
                            queryStep.TotalApiCallsFromDiskCache,
                            queryStep.TotalApiCallsFromMemoryCache,

                            queryStep.TotalApiRowsActual,
                            queryStep.TotalApiRowsFromDiskCache,
                            queryStep.TotalApiRowsFromMemoryCache,

                            queryStep.SharedObjectsBytesAddCount,
                            queryStep.SharedObjectsBytesAddLength,
                            queryStep.SharedObjectsBytesAlreadySharedCount,
                            queryStep.SharedObjectsBytesAlreadySharedLength,
                            queryStep.SharedObjectsBytesReuseCount,
                            queryStep.SharedObjectsBytesReuseLength,
                            queryStep.SharedObjectsStringAddCount,
                            queryStep.SharedObjectsStringAddLength,
                            queryStep.SharedObjectsStringAlreadySharedCount,
                            queryStep.SharedObjectsStringAlreadySharedLength,
                            queryStep.SharedObjectsStringReuseCount,
                            queryStep.SharedObjectsStringReuseLength,

                            queryStep.TotalSharedObjectsBytesAddCount,
                            queryStep.TotalSharedObjectsBytesAddLength,
                            queryStep.TotalSharedObjectsBytesAlreadySharedCount,
                            queryStep.TotalSharedObjectsBytesAlreadySharedLength,
                            queryStep.TotalSharedObjectsBytesReuseCount,
                            queryStep.TotalSharedObjectsBytesReuseLength,
                            queryStep.TotalSharedObjectsStringAddCount,
                            queryStep.TotalSharedObjectsStringAddLength,
                            queryStep.TotalSharedObjectsStringAlreadySharedCount,
                            queryStep.TotalSharedObjectsStringAlreadySharedLength,
                            queryStep.TotalSharedObjectsStringReuseCount,
                            queryStep.TotalSharedObjectsStringReuseLength,

                            queryStep.Kind == default ? null : queryStep.Kind.ToString(),
                            queryStep.Algorithm,
                            queryStep.EstimatedRows,
                            queryStep.CountersOrNull?.ToJsonOfNonZero()
                        );
                    }
                }
            }
        }
    }
}
