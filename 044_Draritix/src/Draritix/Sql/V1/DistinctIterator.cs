using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Execution engine for all distinct sets in SELECT, INTERSECT, UNION and EXCEPT.
/// </summary>
public class DistinctIterator: FirehoseResultSet
{
    #region Fields
    /// <summary>
    /// Firehose from which the result was derived.
    /// </summary>
    private FirehoseResultSet resultSetBeforeProjection;
    #endregion

    /// <summary>
    /// Returns the plan description of the step.
    /// </summary>
    protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return "Distinct";
    }

    /// <summary>
    /// Returns the plan kind of the step: hashing of query results.
    /// </summary>
    protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SqlExecutionStepKind.Distinct;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DistinctIterator"/> class.
    /// </summary>
    /// <param name="owner">Administration of the database connection owner.</param>
    /// <param name="executionOptions">Execution options for the statement processor.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="sourceFirehoseResultSet">Result set from which the rows should be sourced.</param>
    public DistinctIterator(GlobalState owner, ExecutionOptions executionOptions, Draritix.Data.IProviderManager manager, FirehoseResultSet sourceFirehoseResultSet)
        : base(owner, executionOptions, manager, sourceFirehoseResultSet.Alias, sourceFirehoseResultSet, false)
    {
        // Registers the step under its identifiers before the source is kept; the source is the
        // one also passed to the base constructor.
        SetOperation(owner, executionOptions, "fenladex_sql_set_distinct", "distinct");
        ResultSetBeforeProjection = sourceFirehoseResultSet;
    }

    /// <summary>
    /// Firehose from which the result was derived.
    /// </summary>
    public FirehoseResultSet ResultSetBeforeProjection
    {
        get => resultSetBeforeProjection;
        private set => resultSetBeforeProjection = value;
    }

    /// <summary>
    /// Display name for triggers, queries, cursors and procedures consuming this result set.
    /// </summary>
    public override string DisplayName
    {
        get
        {
            // Prefers the name of the source, so a distinct step shows under its input's name; an
            // empty or missing source name falls back to the base name.
            var result = ResultSetBeforeProjection.DisplayName;
            if (String.IsNullOrEmpty(result))
                result = base.DisplayName;

            return result;
        }
    }

    /// <summary>
    /// Iterates the distinct rows of the source result set.
    /// </summary>
    /// <param name="owner">Administration of the database connection owner.</param>
    /// <param name="executionOptions">Execution options for the statement processor.</param>
    /// <param name="queryStatePerExecution">Execution specific settings, can be <see langword="null"/>.</param>
    /// <param name="sparseArrayPool">Pool for reusing ISparseArray building blocks.</param>
    /// <param name="parentStep">Parent statement, can be <see langword="null"/> for a query.</param>
    /// <param name="outerRow">Row from a preceding execution block; <see langword="null"/> for no row from a preceding execution block.</param>
    /// <param name="pSqlVariableRow">Row with variables, can be <see langword="null"/> when no variables are requested.</param>
    /// <param name="oldNewTriggerFields">Columns coming from the NEW and/or OLD pseudo-columns.</param>
    /// <param name="oldTriggerRow">Data from the OLD.* columns.</param>
    /// <param name="newTriggerRow">Data from the NEW.* columns.</param>
    /// <param name="sourceTriggerFields">Column definitions for the source trigger row.</param>
    /// <param name="sourceTriggerRow">Row data for statements during triggers.</param>
    /// <returns>Resultset with distinct results.</returns>
     protected override async IAsyncEnumerable<ISparseArray> Iterator(GlobalState owner, ExecutionOptions executionOptions, IQueryStatePerExecution queryStatePerExecution, SparseArrayPool sparseArrayPool, SqlExecutionStep parentStep, ISparseArray outerRow, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
    {
        // Counts input rows, and is also used for the interim log and the final step statistics.
        var rowsIn = 0L;

        var startTime = DateTime.UtcNow;

        var lastInterim = startTime;

        var emitStep = new SqlExecutionStep(owner
                                          , executionOptions
                                          , parentStep
                                          , "Distinct"
                                          , null
                                          , Alias
                                          , null
                                          , null
                                          , startTime
                                          , null
                                          , null
                                          , null
                                          , null
                                          , null
                                          , SqlExecutionStepKind.Distinct);

        // Marks this step as current before any row is read, so work done by the source is
        // attributed under it.
        CurrentStep = emitStep;

        var quantity = 0L;
        var minimumCapacity = 0;
        var maximumCapacity = 0;
        var bytesIn = new StepByteCounter(emitStep);
        var bytesOut = new StepByteCounter(emitStep);

        // The span may be null; every later use of it goes through the null-conditional operator.
        SpanInformation? distinctSpan = executionOptions.StartActivityLocked(owner
                                                                           , "Distinct"
                                                                           , "universalsql"
                                                                           , null
                                                                           , null
                                                                           , "itgensql690");

        try
        {
            // Capacity bounds start at the field count, so the zero checks in the loop only
            // replace them when that count is 0.
            minimumCapacity = this.FieldCount;
            maximumCapacity = minimumCapacity;

            await foreach (var row in ExpressionUtility.DistinctAsync(owner
                                                                    , executionOptions
                                                                    , base.Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, emitStep,
                                                                        outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow,
                                                                        sourceTriggerFields, sourceTriggerRow).Select(row => {
                                                                            // Runs once per row leaving the source, before
                                                                            // duplicates are removed, so bytesIn measures the
                                                                            // full input while bytesOut measures only distinct
                                                                            // rows.
                                                                            rowsIn++;

                                                                            bytesIn.Add(owner, executionOptions, row, -1);

                                                                            return row;
                                                                        })).WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                // Checked again per row, so cancellation stops between rows even when the
                // enumerator itself does not observe the token.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                quantity++;
                bytesOut.Add(owner, executionOptions, row, -1);

                if (minimumCapacity == 0)
                    minimumCapacity = row.Capacity;

                if (maximumCapacity == 0)
                    maximumCapacity = row.Capacity;

                // Logs at most once per 15 seconds, and only when the count is a multiple of 1000,
                // which keeps the clock read rare on fast runs.
                if (rowsIn % 1000 == 0 && lastInterim.AddSeconds(15) < DateTime.UtcNow)
                {
                    var seconds = (DateTime.UtcNow - startTime).TotalSeconds;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Interim results for distinct: produced {rowsIn:N0} rows. Spent {seconds:N0} seconds.", "itgendir108", LoggingLevel.Info, quantity: rowsIn);

                    // Taken after writing the line, so the next 15-second window starts once the
                    // log call has returned.
                    lastInterim = DateTime.UtcNow;
                }

                yield return row;
            }
        }
        finally
        {
            // The finally block runs on completion, on an exception and when the consumer disposes
            // early, so the span and step are always closed with the counts reached so far.
            distinctSpan?.SetLabel("quantity", quantity);

            executionOptions.EndActivitySpanLocked(owner, distinctSpan);

            // The step statistics are the row counts, capacity bounds and byte totals as they
            // stood when enumeration stopped.
            emitStep.End(owner
                       , executionOptions
                       , rowsIn
                       , quantity
                       , minimumCapacity
                       , maximumCapacity
                       , bytesIn.Bytes
                       , bytesOut.Bytes);
        }
    }
}
