/*
 * Produces audit-history rows lazily, one for each execution statistics record of each entry in
 * al_'s query plan cache. For each execution, values come from its audit information when it has
 * any, and otherwise from the execution statistics or the cache entry. Columns with no fallback
 * become null. Logged sessions reached through the audit information's SQL execution steps are
 * turned into a distinct URL count and totals for bytes and duration. Rows are built through
 * SparseArray.CreateWithPooling with the caller's pool and yielded one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

public partial class DataDictionaryProvider: GenericServiceDataProvider
{
    #region Audit

    /// <summary>
    /// This is an iterator, so the al_ check and the locking run only as the caller enumerates.
    /// When al_ is null, the sequence is simply empty.
    /// </summary>
    protected IEnumerable<ISparseArray> ExecuteGetAuditHistory(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SparseArrayPool sparseArrayPool
    )
    {
        if (al_ != null)
        {
            // The dictionary key goes into the QUERY_ID column. The entry's own Id is the column
            // after it.
            foreach(var queryIdQueryPlanCacheEntryKvp in al_.QueryPlanCache)
            {
                var queryPlanCacheEntry = queryIdQueryPlanCacheEntryKvp.Value;

                QueryPlanExecutionStatistics[] queryPlanExecutionStatisticses;

                var executions = queryPlanCacheEntry.Executions;
                
                // The executions are copied to an array under a lock on the collection. Row
                // building and yielding then happen outside the lock, and a caller pausing between
                // rows does not hold it.
                lock (executions)
                {
                    queryPlanExecutionStatisticses = queryPlanCacheEntry.Executions.ToArray();
                }

                foreach (var executionStatistics in queryPlanExecutionStatisticses)
                {
                    var auditInformation = executionStatistics.AuditInformation;
                    
                    // Start and end times prefer the audit information's values and fall back to
                    // the execution statistics' own values.
                    var startFetchUtc = auditInformation?.StartFetchUtc
                                        ?? executionStatistics.StartFetchUtc;

                    var endFetchUtc = auditInformation?.EndFetchUtc
                                      ?? executionStatistics.EndFetchUtc;

                    // When there is no end time, the current UTC time is used, so an unfinished
                    // execution reports its time so far. For example, with a start of
                    // 10:00:00.000, no end, and now at 10:00:02.500, the row gets 2500 ms and
                    // 25,000,000 ticks. Without a start, both elapsed columns are null.
                    var elapsedMillisecs = startFetchUtc.HasValue
                        ? (endFetchUtc ?? DateTime.UtcNow) - startFetchUtc.Value
                        : (TimeSpan?)null;

                    // The list is materialised once so that the five aggregates below reuse it
                    // rather than walking the tree again. Without audit information, those columns
                    // are null rather than zero. With audit information but no sessions, the
                    // distinct URL count is 0. The ticks column multiplies each DurationOnClockMs
                    // by 10,000, so 3 ms becomes 30,000 ticks.
                    var loggedSessionGalvoDor = auditInformation == null
                        ? new List<LoggedSessionIO>()
                        : auditInformation.SqlExecutionSteps
                        .GetLoggedSessionGalvodorInTreeForRead(owner, executionOptions)
                        .ToList();

                    // The 27 must match the number of values in the list below; adding or removing
                    // a column means changing both and keeping the order the table expects.
                    var sparseArray = SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        27,
                        sparseArrayPool,
                        [
                            queryIdQueryPlanCacheEntryKvp.Key, // QUERY_ID
                            queryPlanCacheEntry.Id,
                            auditInformation == null
                                ? queryPlanCacheEntry.SqlStatement
                                : auditInformation.SqlStatement,
                            auditInformation == null
                                ? executionStatistics.SqlExecutionId
                                : auditInformation.Id,
                            auditInformation == null
                                ? executionStatistics.RowCount
                                : auditInformation.RowCount,
                            auditInformation?.Name,
                            auditInformation?.BillingId,
                            auditInformation?.DataContainerId,
                            auditInformation?.GuiExternalIpV6Address,
                            auditInformation?.GuiExternalIpV6Port,
                            auditInformation?.ParameterValues?.ToString(),
                            auditInformation == null
                                ? null
                                : loggedSessionGalvoDor
                                    .Select(t=>t.Url)
                                    .Distinct()
                                    .Count(),
                            auditInformation == null
                                ? null
                                : loggedSessionGalvoDor
                                    .Select(t=>t.BytesSent)
                                    .Sum(t=>t),
                            auditInformation == null
                                ? null
                                : loggedSessionGalvoDor
                                    .Select(t=>t.BytesReceived)
                                    .Sum(t=>t),
                            auditInformation == null
                                ? null
                                : loggedSessionGalvoDor
                                    .Select(t=>t.DurationOnClockMs)
                                    .Sum(t=>t),
                            auditInformation == null
                                ? null
                                : loggedSessionGalvoDor
                                    .Select(t=>(long?)(t.DurationOnClockMs * TimeSpan.TicksPerMillisecond))
                                    .Sum(t=>t),
                            startFetchUtc,
                            endFetchUtc,
                            elapsedMillisecs?.TotalMilliseconds,
                            elapsedMillisecs?.Ticks,
                            executionStatistics
                                .GetHeapBytesAllocated(owner, executionOptions),
                            executionStatistics
                                .GetThreadCpuTimeNs(owner, executionOptions), 
                            auditInformation == null
                                ? executionStatistics.RequestId
                                : auditInformation.RequestId, 
                            auditInformation == null
                                ? executionStatistics.TraceId
                                : auditInformation.TraceId, 
                            auditInformation == null
                                ? null
                                : auditInformation.InboundCorrelationIds, 
                            auditInformation == null
                                ? executionStatistics.ManagedThreadId
                                : auditInformation.ManagedThreadId, 
                            auditInformation == null
                                ? executionStatistics.TaskId
                                : auditInformation.TaskId, 
                        ]);

                    // Each row is handed out as soon as it is built. The current entry's snapshot
                    // array and position are kept across yields until the next cache entry is
                    // reached.
                    yield return sparseArray;
                }
            }
        }
    }

    #endregion Audit
}
