/*
 * Turns the query plan cache held by al_ into two lazily yielded streams of pooled sparse-array
 * rows. The first gives one row per plan statistic of each cache entry, with execution figures
 * aggregated over that entry. The second gives one row per sleep recorded under the child steps of
 * each audited execution. Both stop at once when al_ is null. Both also copy each entry's
 * Executions collection while holding a lock on it, so each row is built from that copy rather
 * than from the live collection.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Data provider for data dictionary information.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    #region Query Plan Cache

    /// <summary>
    /// Returns the Query Plan Cache/QPC.
    /// </summary>
    public IEnumerable<ISparseArray> GetQueryPlanCache(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SparseArrayPool sparseArrayPool
    )
    {
        // With no al_ the sequence is simply empty rather than throwing.
        if (al_ == null)
            yield break;

        foreach (var cacheEntryRaw in al_.QueryPlanCache)
        {
            var cacheEntry = cacheEntryRaw.Value;
            QueryPlanExecutionStatistics[] executions;

            // Locking the Executions collection and copying it with ToArray means the count, sum,
            // first and last below all read the same snapshot.
            lock (cacheEntry.Executions)
            {
                executions = cacheEntry.Executions.ToArray();
            }

            // Entries without executions are skipped, which also keeps First() and Last() below
            // from throwing on an empty array.
            if (executions.Length == 0)
                continue;

            var queryPlanStatistics = cacheEntry.QueryPlanStatistics;

            // One row is yielded per plan statistic, and every row of an entry repeats the same
            // execution aggregates; only FieldCount differs. For example, executions of 10, 20 and
            // 5 ms with two plan statistics yield two rows, each with count 3 and total 35.
            foreach (var queryPlanStatistic in queryPlanStatistics)
            {
                // The 18 matches the number of values listed. First and Last follow the snapshot's
                // order, not a time sort. The Distinct counts show how many different providers,
                // row sizes and row counts the executions had.
                yield return SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    18,
                    sparseArrayPool,
                    [
                        cacheEntryRaw.Key,
                        cacheEntry.Id,
                        executions.Length,
                        executions.Sum(
                            e => e.DurationMs
                        ),
                        cacheEntry.SqlStatement,
                        cacheEntry.Parameters?.ToString(),
                        queryPlanStatistic.FieldCount,
                        executions.First().StartFetchUtc,
                        executions.Last().StartFetchUtc,
                        executions.First().EndFetchUtc,
                        executions.Last().EndFetchUtc,
                        executions.Select(e => e.Provider).Distinct().Count(),
                        executions.Select(e => e.RowSize).Distinct().Count(),
                        executions.Select(e => e.RowCount).Distinct().Count(),
                        cacheEntry.RequestId,
                        cacheEntry.TraceId,
                        cacheEntry.ManagedThreadId,
                        cacheEntry.TaskId
                    ]
                );
            }
        }
    }

    /// <summary>
    /// Returns the Query Plan Cache/QPC ResultSetStatistics for execution steps.
    /// </summary>
    public IEnumerable<ISparseArray> GetQueryPlanCacheResultSetStatisticsForExecutionSteps(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SparseArrayPool sparseArrayPool
    )
    {
        if (al_ == null)
            yield break;

        foreach (var cacheEntryRaw in al_.QueryPlanCache)
        {
            var cacheEntry = cacheEntryRaw.Value;
            QueryPlanExecutionStatistics[] executions;

            // This is the same locked snapshot as above. No empty check is needed here, since an
            // empty array just yields nothing.
            lock (cacheEntry.Executions)
            {
                executions = cacheEntry.Executions.ToArray();
            }

            foreach (var execution in executions)
            {
                var auditInformation = execution.AuditInformation;

                // Executions without audit information contribute no rows.
                if (auditInformation == null)
                    continue;

                // Only the direct children of each top-level SQL execution step are walked, one
                // level deep, so the top-level steps themselves yield no rows.
                var operationSteps = auditInformation.SqlExecutionSteps.SelectMany(e => e.Children);

                foreach (var step in operationSteps)
                {
                    var resultSetStatisticsForResultSets = step.Sleeps;

                    foreach (var resultSetStatisticsForResultSetRaw in resultSetStatisticsForResultSets)
                    {
                        // The 11 values begin with the cache entry, audit and step ids, which tie
                        // each row back to its parent records. cacheEntry.Id also appears in the
                        // rows of the first method.
                        yield return SparseArray.CreateWithPooling(
                            owner,
                            executionOptions,
                            11,
                            sparseArrayPool,
                            [
                                cacheEntry.Id,
                                auditInformation.Id,
                                step.Id,
                                resultSetStatisticsForResultSetRaw.Id,
                                resultSetStatisticsForResultSetRaw.MessageCodeOrigin,
                                resultSetStatisticsForResultSetRaw.TableName,
                                resultSetStatisticsForResultSetRaw.Partition,
                                resultSetStatisticsForResultSetRaw.StartUtc,
                                resultSetStatisticsForResultSetRaw.EndUtc,
                                resultSetStatisticsForResultSetRaw.ExpectedDurationMs,
                                resultSetStatisticsForResultSetRaw.ActualDurationMs
                            ]
                        );
                    }
                }
            }
        }
    }

    #endregion Query Plan Cache
}
