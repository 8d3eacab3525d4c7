using System;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using System.Collections.Generic;

namespace Draritix.Sql.V2
{
    /// <summary>
    /// Iterator serving the top N records.
    /// </summary>
    public class TopIterator : FirehoseResultSet
    {
        /// <summary>
        /// This is passed to Take, so zero or a negative value yields no rows.
        /// </summary>
        private int rowLimit;

        /// <summary>
        /// Initializes an instance for a top scan.
        /// </summary>
        /// <param name="owner">Global state context of the database connection.</param>
        /// <param name="executionOptions">Execution options like quoting.</param>
        /// <param name="manager">Provider manager containing all registrations of connections, providers, tables etc.</param>
        /// <param name="sourceFirehoseResultSet">Data provider to take the records from.</param>
        /// <param name="maximumNumberOfRows">The first N records to serve.</param>
        public TopIterator(

            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager,
            FirehoseResultSet sourceFirehoseResultSet,
            int maximumNumberOfRows)

            : base(
                owner,
                executionOptions,
                manager,
                sourceFirehoseResultSet?.Alias,
                sourceFirehoseResultSet,
                false)
        {
            // The license check runs before the limit is stored; if it throws, the constructor
            // fails and no instance is returned.
            CheckLicense(
                owner,
                executionOptions,
                manager,
                "fenladex_sql_set_top",
                "top");
                                                  
            rowLimit = maximumNumberOfRows;
        }

        /// <summary>
        /// Generates new rows by scanning from the provider.
        /// </summary>
        /// <param name="owner">Global state context of the database connection.</param>
        /// <param name="executionOptions">Execution options like quoting.</param>
        /// <param name="queryStatePerExecution">Query state in case of recursion represented once per level.</param>
        /// <param name="sparseArrayPool">Pool to record sets on.</param>
        /// <param name="parentStep">Parent step.</param>
        /// <param name="outerRow">Outer row aka environment until the first recordset in the cross join.</param>
        /// <param name="pSqlVariableRow">Record set with SQL variables.</param>
        /// <param name="oldNewTriggerFields">Header fields of the old and new set.</param>
        /// <param name="oldTriggerRow">Trigger record set with old record.</param>
        /// <param name="newTriggerRow">Trigger record set with new record.</param>
        /// <param name="sourceTriggerFields">Header fields of the old and new set.</param>
        /// <param name="sourceTriggerRow">Trigger record set with reference record.</param>
        /// <returns>Enumerator of new rows.</returns>
        protected override IEnumerable<ISparseArray> Iterator(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            SparseArrayPool sparseArrayPool,
            SqlExecutionStep parentStep,
            ISparseArray outerRow,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow)
        {
            // Because this is an iterator method, the step is created on the first MoveNext, not
            // when Iterator is called. Each enumeration gets its own step and start time.
            SqlExecutionStep sqlExecutionStep = new (
                owner,
                executionOptions,
                parentStep,
                "Top",
                $"{rowLimit}",
                Alias,
                null,
                null,
                DateTime.UtcNow);

            long rowsIn = 0;
            long rowsOut = 0;
            long bytesIn = 0;
            long bytesOut = 0;
            int columnsIn = 0;
            int columnsOut = 0;

            try
            {
                // The step is handed to the source as its parent, so the source's work is recorded
                // under Top. Take stops pulling from the source after rowLimit rows.
                foreach (ISparseArray row in
                    base.Iterator(
                        owner,
                        executionOptions,
                        queryStatePerExecution,
                        sparseArrayPool,
                        sqlExecutionStep,
                        outerRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow).Take(rowLimit))
                {
                    // rowsIn is counted before the yield and rowsOut after it. If the consumer
                    // stops after taking a row, rowsOut ends one below rowsIn.
                    rowsIn++;

                    yield return row;

                    rowsOut++;
                }
            }
            finally
            {
                // This runs on normal completion, on an exception, and when a foreach over this
                // enumerator ends early, so a started step gets its counts.
                sqlExecutionStep.End(
                    owner,
                    executionOptions,
                    rowsIn, rowsOut, columnsIn, columnsOut, bytesIn, bytesOut);
            }
        }
    }
}
