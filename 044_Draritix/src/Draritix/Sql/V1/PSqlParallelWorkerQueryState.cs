using System;

using Draritix.Basics;
using Draritix.Data;


namespace Draritix.Sql.V1
{
    /// <summary>
    /// 	Dunne wrapper rond de toestand per uitvoering voor een parallelle worker.
    /// 
    /// 	Alles wordt doorgegeven aan de onderliggende toestand, behalve de
    /// 	laatste fout: <see cref="GetLastError" /> en <see cref="SetLastError" />
    /// 	gebruiken een per worker bijgehouden fout.
    /// </summary>
    public sealed class PSqlParallelWorkerQueryState : IQueryStatePerExecution
    {
        /// <summary>
        /// Every member except the last-error state is forwarded to this shared state, including
        /// row numbers, ranks, rows affected and the subquery memo.
        /// </summary>
        private readonly IQueryStatePerExecution target;
        /// <summary>
        /// This is kept per worker so that parallel workers cannot see or overwrite each other's
        /// last error through GetLastError, GetLastErrorCode or GetLastErrorMessage.
        /// </summary>
        private Exception lastError;


        private PSqlParallelWorkerQueryState(IQueryStatePerExecution target, Exception lastErrorAtStart)
        {
            this.target = target;
            // The worker starts with the error that was current when it began, so it reads the
            // same value as before the split until it sets its own.
            this.lastError = lastErrorAtStart;
        }


        /// <summary>
        /// 	Maakt een toestand voor een worker aan rond de gegeven toestand.
        /// </summary>
        /// <param name="queryStatePerExecution">
        /// 	De onderliggende toestand per uitvoering.
        /// </param>
        /// <param name="lastErrorAtStart">
        /// 	De laatste fout bij de start van de worker.
        /// </param>
        public static IQueryStatePerExecution ForWorker(IQueryStatePerExecution queryStatePerExecution, Exception lastErrorAtStart)
        {
            // A null state stays null instead of being wrapped, so callers without per-execution
            // state keep getting null.
            if (queryStatePerExecution == null)
            {
                return null;
            }

            return new PSqlParallelWorkerQueryState(queryStatePerExecution, lastErrorAtStart);
        }


        public ISparseArray GetCorrelationRow(GlobalState owner, ExecutionOptions executionOptions, int depth)
        {
            return target.GetCorrelationRow(owner, executionOptions, depth);
        }


        public IProviderManager Manager => target.Manager;
        public SharedResultSetObjects SharedObjects => target.SharedObjects;


        public long GetRowNumber(GlobalState owner, ExecutionOptions executionOptions, string partitionKey)
        {
            return target.GetRowNumber(owner, executionOptions, partitionKey);
        }


        public int GetRank(GlobalState owner, ExecutionOptions executionOptions, object currentValue, string partitionKey)
        {
            return target.GetRank(owner, executionOptions, currentValue, partitionKey);
        }


        public int GetDenseRank(GlobalState owner, ExecutionOptions executionOptions, object currentValue, string partitionKey)
        {
            return target.GetDenseRank(owner, executionOptions, currentValue, partitionKey);
        }


        public Exception GetLastError(GlobalState owner, ExecutionOptions executionOptions)
        {
            return lastError;
        }

        public void SetLastError(GlobalState owner, ExecutionOptions executionOptions, Exception value)
        {
            // The local copy is set first. The shared state is still updated, so the outer scope
            // sees the most recent error from any worker, while this worker reads only its own.
            lastError = value;

            // De fout wordt ook aan de onderliggende toestand doorgegeven;
            // GetLastErrorCode en GetLastErrorMessage gebruiken de lokaal bijgehouden fout.
            target.SetLastError(owner, executionOptions, value);
        }


        public string GetLastErrorCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This is derived from the local error, not from the target, so a concurrent write by
            // another worker to the shared state does not change this worker's code or message.
            return QueryStatePerExecution.GetLastErrorCode(lastError);
        }


        public string GetLastErrorMessage(GlobalState owner, ExecutionOptions executionOptions)
        {
            return QueryStatePerExecution.GetLastErrorMessage(owner, executionOptions, lastError);
        }


        public long? GetLastRowsAffected(GlobalState owner, ExecutionOptions executionOptions)
        {
            return target.GetLastRowsAffected(owner, executionOptions);
        }


        public void SetLastRowsAffected(GlobalState owner, ExecutionOptions executionOptions, long value)
        {
            // Rows affected is not kept per worker. Concurrent workers overwrite the same shared
            // value.
            target.SetLastRowsAffected(owner, executionOptions, value);
        }


        public DateTime GetFixedLocalNowDateTime(GlobalState owner, ExecutionOptions executionOptions)
        {
            return target.GetFixedLocalNowDateTime(owner, executionOptions);
        }


        public DateTime GetFixedUtcNowDateTime(GlobalState owner, ExecutionOptions executionOptions)
        {
            return target.GetFixedUtcNowDateTime(owner, executionOptions);
        }


        /// <summary>
        /// 	Geeft door aan de onderliggende toestand, zodat het memo
        /// 	van niet-gecorreleerde subqueries gedeeld wordt.
        /// </summary>
        public object GetOrAddNonCorrelatedSubqueryMemo(GlobalState owner, ExecutionOptions executionOptions,
            int memoId, Func<object> compute)
        {
            // Memos are shared across workers, so a non-correlated subquery can be computed once
            // for all of them. The compute callback may therefore run on any worker.
            return target.GetOrAddNonCorrelatedSubqueryMemo(owner, executionOptions, memoId, compute);
        }


        public void InvalidateNonCorrelatedSubqueryMemo(GlobalState owner, ExecutionOptions executionOptions,
            int memoId)
        {
            target.InvalidateNonCorrelatedSubqueryMemo(owner, executionOptions, memoId);
        }


        public override string ToString()
        {
            return $"Parallel worker query state over {target}";
        }
    }
}
