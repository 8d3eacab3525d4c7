using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Cqrs;
using Draritix.Data;
using Draritix.Definition;

namespace Draritix.Sql.V2;

/// <summary>
/// Query plan for the firehose result set.
/// </summary>
public class QueryPlan : IQueryPlan
{
    /// <summary>
    /// The firehose result set to create a query plan for.
    /// </summary>
    private readonly FirehoseResultSet _firehoseResultSet;

    /// <summary>
    /// The holder of the last exception.
    /// </summary>
    private readonly Expressions.DefSetLastException _exceptionSetter;

    /// <summary>
    /// The provider manager.
    /// </summary>
    private readonly IProviderManager _manager;

    /// <summary>
    /// The query state per execution. None is handed in, so each conversion to a result set makes its own.
    /// </summary>
    private readonly IQueryStatePerExecution _queryStatePerExecution;

    /// <summary>
    /// Creates a new instance of a FirehoseResultSetQueryPlans class.
    /// </summary>
    /// <param name="resultSet">The result set to create a query plan for.</param>
    /// <param name="manager">The provider manager.</param>
    /// <param name="exceptionSetter">The exception setter to call upon producing the query plan.</param>
    /// <returns>A query plan for the result set.</returns>
    internal static QueryPlan Create(
        FirehoseResultSet resultSet,
        IProviderManager manager,
        Expressions.DefSetLastException exceptionSetter)
    {
        // The catch only rethrows and does not record the exception, unlike the constructor.
        try
        {
            return
                new QueryPlan(
                    resultSet,
                    manager,
                    exceptionSetter);
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="QueryPlan"/> class.
    /// </summary>
    /// <param name="firehoseResultSet">The result set to create a query plan for.</param>
    /// <param name="manager">The provider manager.</param>
    /// <param name="exceptionSetter">The exception setter.</param>
    internal QueryPlan(
        FirehoseResultSet firehoseResultSet,
        IProviderManager manager,
        Expressions.DefSetLastException exceptionSetter)
    {
        try
        {
            _manager = manager;
            _firehoseResultSet = firehoseResultSet;
            _exceptionSetter = exceptionSetter;
        }
        catch (Exception ex)
        {
            // Every public entry point records the failure in the shared exception holder before
            // rethrowing, so callers can read it later.
            SetLastException(ex);
            throw;
        }
    }

    /// <summary>
    /// Sets the last exception.
    /// </summary>
    /// <param name="exception">The exception to set.</param>
    private void SetLastException(Exception exception)
    {
        // Skips the assignment when the same exception is already stored, which happens when a
        // nested call recorded it before the outer call catches it again.
        if (exception != null && !ReferenceEquals(exception, _exceptionSetter.LastException))
        {
            _exceptionSetter.LastException = exception;
        }
    }

    /// <summary>
    /// Gets the columns which result from the query plan.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns>The enumeration of rows.</returns>
    public SqlColumnDefinitionCollection GetFields(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            return _firehoseResultSet.Fields;
        }
        catch (Exception ex)
        {
            SetLastException(ex);
            throw;
        }
    }

    /// <summary>
    /// Gets the number of columns which result from the query plan.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <returns>The enumeration of columns.</returns>
    public int GetFieldCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        try
        {
            return GetFields(owner, executionOptions).Count;
        }
        catch (Exception ex)
        {
            SetLastException(ex);
            throw;
        }
    }

    /// <summary>
    /// Executes the firehose result set and yields each row.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="queryStatePerExecution">The state of the query per execution.</param>
    /// <param name="sparseArrayPool">The object pool.</param>
    /// <param name="objectDefinition">The optional object definition being produced.</param>
    /// <param name="sqlStatement">The query which is producing this result set.</param>
    /// <returns>The enumeration of rows.</returns>
    private IEnumerable<ISparseArray> GetDataEnumerator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        ObjectDefinition objectDefinition,
        string sqlStatement)
    {
        try
        {
            // No outer or trigger rows are supplied here; only objectDefinition and sqlStatement
            // are passed on, for row checking.
            IEnumerable<ISparseArray> data =
                _firehoseResultSet.GetDataEnumerator(
                    owner,
                    executionOptions,
                    queryStatePerExecution,
                    sparseArrayPool,
                    sqlExecutionStep,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null);
            
            // Disposal is deferred through Finally so the source is released only when the
            // consumer finishes or abandons enumeration, not when this method returns.
            IDisposable fieldsListAsDisposable =
                data as IDisposable;

            // The try here only covers building the enumerator; errors raised while iterating are
            // recorded inside the row loop.
            return
                GetDataEnumerator(owner, executionOptions, sqlExecutionStep, sparseArrayPool, data, objectDefinition, sqlStatement)
                    .Finally(
                        owner,
                        executionOptions,
                        _ =>
                        {
                            fieldsListAsDisposable?.Dispose();
                        });
        }
        catch (Exception ex)
        {
            SetLastException(ex);
            throw;
        }
    }

    /// <summary>
    /// Executes the firehose result set using outer row information and yields each row.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="queryStatePerExecution">The state of the query per execution.</param>
    /// <param name="sparseArrayPool">The object pool.</param>
    /// <param name="pSqlVariableRow">The SQL variable row.</param>
    /// <param name="oldNewTriggerFields">The old/new trigger fields.</param>
    /// <param name="oldTriggerRow">The old trigger row.</param>
    /// <param name="newTriggerRow">The new trigger row.</param>
    /// <param name="sourceTriggerFields">The source trigger fields.</param>
    /// <param name="sourceTriggerRow">The source trigger row.</param>
    /// <returns>The enumeration of rows.</returns>
    private IEnumerable<ISparseArray> GetDataEnumerator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        try
        {
            IEnumerable<ISparseArray> data =
                _firehoseResultSet.GetDataEnumerator(
                    owner,
                    executionOptions,
                    queryStatePerExecution,
                    sparseArrayPool,
                    sqlExecutionStep,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);

            IDisposable fieldsListAsDisposable =
                data as IDisposable;

            // This overload has no object definition or statement text, so CheckRow gets nulls for
            // both.
            return
                GetDataEnumerator(owner, executionOptions, sqlExecutionStep, sparseArrayPool, data, null, null)
                    .Finally(
                        owner,
                        executionOptions,
                        _ =>
                            {
                                fieldsListAsDisposable?.Dispose();
                            });
        }
        catch (Exception ex)
        {
            SetLastException(ex);
            throw;
        }
    }

    /// <summary>
    /// Converts one or more source rows to destination rows if the source data is a MultiRow array.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The execution step.</param>
    /// <param name="sparseArrayPool">The parset array pool.</param>
    /// <param name="data">The source data to convert.</param>
    /// <param name="objectDefinition">The object definition.</param>
    /// <param name="sqlStatement">The SQL statement.</param>
    /// <returns>Single rows.</returns>
    private IEnumerable<ISparseArray> GetDataEnumerator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IEnumerable<ISparseArray> data, ObjectDefinition objectDefinition, string sqlStatement)
    {
        // Zero-based row counter passed to CheckRow for each row; it grows only after a row has
        // been yielded.
        long i = 0;

        bool fieldsListIteratorHasNextValue = false;

        if (data != null)
        {
            IEnumerator<ISparseArray> fieldsListIterator = data.GetEnumerator();

            SqlColumnDefinitionCollection fields = GetFields(owner, executionOptions);

            while (true)
            {
                // MoveNext sits in its own try because a yield return cannot be placed inside a
                // try block that has a catch clause.
                try
                {
                    fieldsListIteratorHasNextValue =
                        fieldsListIterator.MoveNext();
                }
                catch (Exception ex)
                {
                    SetLastException(ex);
                    throw;
                }

                if (!fieldsListIteratorHasNextValue)
                {
                    break;
                }

                ISparseArray sourceRow;

                try
                {
                    ISparseArray currentValue = fieldsListIterator.Current;

                    // Multi-row arrays are flattened into one pooled row; other rows are cloned so
                    // the caller gets its own copy rather than a buffer the source may reuse. A
                    // null current value stays null.
                    ISparseArray row =
                        currentValue is MultiSparseArray msa
                            ? msa.ToSparseArray(owner, executionOptions, sparseArrayPool)
                            : currentValue?.Clone(owner, executionOptions);

                    // Every row is checked against the plan's fields before it is yielded; a
                    // failing row stops the enumeration.
                    SqlUtility.CheckRow(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        _manager,
                        row,
                        fields,
                        i,
                        objectDefinition,
                        sqlStatement,
                        false,
                        "select",
                        null,
                        "itgenqpn007",
                        SqlUtility.Rst004Mode.Default,
                        false,
                        false,
                        false,
                        false,
                        false);

                    sourceRow = row;
                }
                catch (Exception ex)
                {
                    // The enumerator is disposed on failure because the exception leaves the
                    // iterator before the caller's Finally callback would run for it; errors from
                    // disposing are swallowed so the check error is the one reported.
                    try
                    {
                        fieldsListIterator.Dispose();
                    }
                    catch (Exception)
                    {
                    }

                    SetLastException(ex);

                    throw;
                }

                yield return sourceRow;

                i++;
            }
        }
    }

    /// <summary>
    /// Gets the audit information.
    /// </summary>
    /// <param name="owner">The owning global state container.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns>
    /// The audit information for this result set.
    /// </returns>
    public ResultSetAuditInformation GetAuditInformation(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            return _firehoseResultSet.AuditInformation;
        }
        catch (Exception ex)
        {
            SetLastException(ex);
            throw;
        }
    }

    /// <summary>
    /// Converts this query plan into a result set by enumerating all rows.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options to use.</param>
    /// <param name="sqlExecutionStep">The execution step.</param>
    /// <param name="manager">The provider manager.</param>
    /// <returns>A new result set.</returns>
    public ResultSet ToResultSet(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager)
    {
        // Both result-set conversions draw pooled rows from the pool belonging to the execution
        // options.
        SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

        // ToList enumerates everything up front, so all rows are held in memory and the source is
        // disposed before the ResultSet is returned.
        return
            new ResultSet(
                owner,
                executionOptions,
                manager,
                "itgenqpn005",
                QueryTreeType.EnumerationCompatible)
            {
                Fields =
                    GetFields(owner, executionOptions)
                        .ToDatabaseColumnDefinitionCollection(owner, executionOptions),
                Data =
                    GetDataEnumerator(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        _queryStatePerExecution ?? new V1.QueryStatePerExecutionFixedDate(owner, executionOptions, _manager),
                        sparseArrayPool,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null)
                    .ToList()
            };
    }

    /// <summary>
    /// Converts this query plan into a yielded result set by enumerating all rows WITHOUT keeping data in memory.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options to use.</param>
    /// <param name="sqlExecutionStep">The execution step.</param>
    /// <param name="provider">The provider to use to implement the new result set.</param>
    /// <returns>A new result set.</returns>
    public YieldedResultSet ToYieldedResultSet(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IDataProvider provider)
    {
        SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

        // The enumeration is passed on unmaterialized; rows are produced, and the source disposed,
        // only as the consumer iterates.
        return
            new YieldedResultSet(
                owner,
                executionOptions,
                provider,
                GetFields(owner, executionOptions)
                    .ToDatabaseColumnDefinitionCollection(owner, executionOptions),
                GetDataEnumerator(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    _queryStatePerExecution ?? new V1.QueryStatePerExecutionFixedDate(owner, executionOptions, _manager),
                    sparseArrayPool,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null));
    }
}
