using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Sql.V1;

namespace Draritix.Data;

/// <summary>
/// The statements of the connection manager: executed by the SQL engine, or passed through to a data container.
/// </summary>
public partial class ConnectionManager
{
    /// <summary>
    /// Name of the column in which the engine returns the number of rows a statement affected.
    /// </summary>
    private const string RowsAffectedColumnName = "rows_affected";

    #region SQL engine

    /// <summary>
    /// Version of the SQL engine.
    /// </summary>
    public string GetSqlEngineVersion(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SqlEngine.GetVersion(owner, executionOptions);
    }

    /// <summary>
    /// Executes one or more statements of Draritix SQL with the SQL engine; the rows are produced as the result is read.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="sqlStatement">Text of the statements.</param>
    /// <param name="parameters">Values of the parameters of the statements; null for none.</param>
    /// <param name="queryObject">Filters the caller adds to the result; null for none.</param>
    /// <param name="callingProvider">Provider on whose behalf the statements run; null for the session.</param>
    /// <returns>The result of the first statement.</returns>
    public YieldedResultSet ExecuteSqlStatementUsingSqlEngine(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sqlStatement, ParameterList parameters, QueryObject queryObject, IDataProvider callingProvider)
    {
        if (string.IsNullOrWhiteSpace(sqlStatement))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgencmr050", "Please state the SQL statement to execute.");
        }

        sqlExecutionStep ??= new SqlExecutionStep(owner, executionOptions, "Execute", sqlStatement);

        var queryStatePerExecution = new QueryStatePerExecution(owner, executionOptions, this, nameof(ExecuteSqlStatementUsingSqlEngine));

        FirehoseResultSet firehoseResultSet = SqlEngine.Execute(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            sqlStatement,
            parameters,
            queryObject,
            new ExecutionEnvironment(owner, executionOptions, sqlExecutionStep, QueryMode.SQL, (PSqlScope)null),
            new QueryPlanState(),
            queryStatePerExecution);

        // Without an open data container the statement runs on behalf of the services of the session, such as the data dictionary.
        IDataProvider originatingProvider = callingProvider ?? ActiveConnectionProvider ?? GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep).FirstOrDefault()
            ?? throw new DraritixSystemException(owner, executionOptions, "itgencmr051", "There is no open data container to execute the statement on.");

        return new YieldedResultSet(
            owner,
            executionOptions,
            this,
            firehoseResultSet.Fields.ToDatabaseColumnDefinitionCollection(owner, executionOptions),
            originatingProvider,
            firehoseResultSet.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, executionOptions.GetSparseArrayObjectPool(), null, null, null, null, null, null));
    }

    /// <summary>
    /// Executes one or more statements of Draritix SQL with the SQL engine.
    /// </summary>
    public YieldedResultSet ExecuteSqlStatementUsingSqlEngine(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement, ParameterList parameters, QueryObject queryObject, IDataProvider callingProvider)
    {
        return ExecuteSqlStatementUsingSqlEngine(owner, executionOptions, null, sqlStatement, parameters, queryObject, callingProvider);
    }

    #endregion

    #region Passthrough

    /// <summary>
    /// The provider that executes a statement natively: that of the alias; else that of the active connection
    /// when the SQL engine is not required; null when the SQL engine must execute it.
    /// </summary>
    private DrabeDexProvider GetNativeProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataContainerAlias)
    {
        if (!string.IsNullOrEmpty(dataContainerAlias))
        {
            return GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias, true);
        }

        return RequireDraritixSqlEngine ? null : ActiveConnectionProvider;
    }

    /// <summary>
    /// Executes a statement and gives the rows of its result as they are read.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="actionSql">The statement.</param>
    /// <param name="parameters">Values of the parameters; null for none.</param>
    /// <param name="dataContainerAlias">Alias of the data container to pass the statement to natively; null to let the manager choose.</param>
    /// <param name="callSafeNameOverrule">Name to report the result under; null for the default.</param>
    public YieldedResultSet PassthroughSqlActionTableYield(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string dataContainerAlias, string callSafeNameOverrule)
    {
        sqlExecutionStep ??= new SqlExecutionStep(owner, executionOptions, "Passthrough", actionSql);

        DrabeDexProvider provider = GetNativeProvider(owner, executionOptions, sqlExecutionStep, dataContainerAlias);

        if (provider == null)
        {
            return ExecuteSqlStatementUsingSqlEngine(owner, executionOptions, sqlExecutionStep, actionSql, parameters, null, null);
        }

        var (status, result) = provider.PassthroughSqlActionTableYield(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);

        // A provider that does not yield its rows (the default) gives its whole result, handed on as yielded.
        if (status == ActionResultStatus.Incapable)
        {
            return PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, actionSql, parameters, dataContainerAlias, callSafeNameOverrule)?.ToYieldedResultSet(owner, executionOptions, this, provider as IDataProvider);
        }

        ThrowWhenFailed(owner, executionOptions, status, actionSql);

        return result;
    }

    /// <summary>
    /// Executes a statement and gives the rows of its result as they are read.
    /// </summary>
    public YieldedResultSet PassthroughSqlActionTableYield(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters, string dataContainerAlias = null, string callSafeNameOverrule = null)
    {
        return PassthroughSqlActionTableYield(owner, executionOptions, null, actionSql, parameters, dataContainerAlias, callSafeNameOverrule);
    }

    /// <summary>
    /// Executes a statement and gives all rows of its result.
    /// </summary>
    public ResultSet PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string dataContainerAlias, string callSafeNameOverrule)
    {
        sqlExecutionStep ??= new SqlExecutionStep(owner, executionOptions, "Passthrough", actionSql);

        DrabeDexProvider provider = GetNativeProvider(owner, executionOptions, sqlExecutionStep, dataContainerAlias);

        if (provider == null)
        {
            return ExecuteSqlStatementUsingSqlEngine(owner, executionOptions, sqlExecutionStep, actionSql, parameters, null, null)
                .ToResultSet(owner, executionOptions, callSafeNameOverrule, null);
        }

        var (status, result) = provider.PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);

        ThrowWhenFailed(owner, executionOptions, status, actionSql);

        return result;
    }

    /// <summary>
    /// Executes a statement and gives all rows of its result.
    /// </summary>
    public ResultSet PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters, string dataContainerAlias = null, string callSafeNameOverrule = null)
    {
        return PassthroughSqlActionTable(owner, executionOptions, null, actionSql, parameters, dataContainerAlias, callSafeNameOverrule);
    }

    /// <summary>
    /// Executes a statement and gives the first value of the first row of its result; null without rows.
    /// </summary>
    public object PassthroughSqlActionScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string dataContainerAlias, string callSafeNameOverrule)
    {
        sqlExecutionStep ??= new SqlExecutionStep(owner, executionOptions, "Passthrough", actionSql);

        DrabeDexProvider provider = GetNativeProvider(owner, executionOptions, sqlExecutionStep, dataContainerAlias);

        if (provider == null)
        {
            ResultSet resultSet = PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, actionSql, parameters, null, callSafeNameOverrule);

            return resultSet.Data.Count == 0 ? null : resultSet.Data[0][0];
        }

        var (status, result) = provider.PassthroughSqlActionScalar(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);

        ThrowWhenFailed(owner, executionOptions, status, actionSql);

        return result;
    }

    /// <summary>
    /// Executes a statement and gives the first value of the first row of its result; null without rows.
    /// </summary>
    public object PassthroughSqlActionScalar(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters, string dataContainerAlias, string callSafeNameOverrule)
    {
        return PassthroughSqlActionScalar(owner, executionOptions, null, actionSql, parameters, dataContainerAlias, callSafeNameOverrule);
    }

    /// <summary>
    /// Executes a statement and gives the number of rows it affected.
    /// </summary>
    public long PassthroughSqlAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string dataContainerAlias, string callSafeNameOverrule)
    {
        sqlExecutionStep ??= new SqlExecutionStep(owner, executionOptions, "Passthrough", actionSql);

        DrabeDexProvider provider = GetNativeProvider(owner, executionOptions, sqlExecutionStep, dataContainerAlias);

        if (provider == null)
        {
            ResultSet resultSet = PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, actionSql, parameters, null, callSafeNameOverrule);

            // A statement that writes returns its number of rows affected; any other statement counts its rows.
            if (resultSet.Fields.Count == 1 && string.Equals(resultSet.Fields[0].Name, RowsAffectedColumnName, StringComparison.OrdinalIgnoreCase))
            {
                return resultSet.Data.Sum(c => Convert.ToInt64(c[0] ?? 0L));
            }

            return resultSet.Data.Count;
        }

        var (status, rowCount) = provider.PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);

        ThrowWhenFailed(owner, executionOptions, status, actionSql);

        return rowCount;
    }

    /// <summary>
    /// Executes a statement and gives the number of rows it affected.
    /// </summary>
    public long PassthroughSqlAction(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters, string dataContainerAlias, string callSafeNameOverrule)
    {
        return PassthroughSqlAction(owner, executionOptions, null, actionSql, parameters, dataContainerAlias, callSafeNameOverrule);
    }

    /// <summary>
    /// Throws when a provider reports that a statement failed.
    /// </summary>
    private static void ThrowWhenFailed(GlobalState owner, ExecutionOptions executionOptions, ActionResultStatus status, string actionSql)
    {
        if (!status.IsSuccessState())
        {
            throw new DraritixSqlException(owner, executionOptions, "itgencmr052", $"The statement failed with status {status}: {actionSql}");
        }
    }

    #endregion

    #region Rows

    /// <inheritdoc/>
    public ResultSet Fetch(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject)
    {
        return Fetch(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, null, false, false, 0, true, null);
    }

    /// <summary>
    /// The provider that reads and writes the rows of an entity: that of the data container with the alias;
    /// without an alias that of the active connection.
    /// </summary>
    private IDmlProvider GetRowProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataContainerAlias, string action)
    {
        IDataProvider provider = string.IsNullOrEmpty(dataContainerAlias)
            ? ActiveConnectionProvider
            : GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias, true);

        return provider
            ?? throw new DraritixSystemException(owner, executionOptions, "itgencmr053", $"There is no open data container to {action}.");
    }

    /// <summary>
    /// Reads the rows of an entity from the data container.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Fields to read.</param>
    /// <param name="queryObject">Filter, sort and limits.</param>
    /// <param name="parameters">Values of the parameters; null for none.</param>
    /// <param name="fetchSingle">Whether at most one row is wanted.</param>
    /// <param name="fetchCountFirst">Whether the number of rows is counted before they are read.</param>
    /// <param name="pagingSteps">Rows a page; 0 for no paging.</param>
    /// <param name="fetchCount">Whether the number of rows is counted.</param>
    /// <param name="dataContainerAlias">Alias of the data container; null for the active connection.</param>
    public ResultSet Fetch(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount, string dataContainerAlias)
    {
        var provider = GetRowProvider(owner, executionOptions, sqlExecutionStep, dataContainerAlias, "fetch from");

        var (status, result, _) = provider.Fetch(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

        ThrowWhenFailed(owner, executionOptions, status, entityFields?.ToString());

        return result;
    }

    /// <summary>
    /// Yields the rows of an entity from the data container as they are read.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Fields to read.</param>
    /// <param name="queryObject">Filter, sort and limits.</param>
    /// <param name="parameters">Values of the parameters; null for none.</param>
    /// <param name="fetchSingle">Whether at most one row is wanted.</param>
    /// <param name="fetchCountFirst">Whether the number of rows is counted before they are read.</param>
    /// <param name="pagingSteps">Rows a page; 0 for no paging.</param>
    /// <param name="fetchCount">Whether the number of rows is counted.</param>
    /// <param name="dataContainerAlias">Alias of the data container; null for the active connection.</param>
    public YieldedResultSet FetchYieldUnfiltered(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount = false, string dataContainerAlias = null)
    {
        var provider = GetRowProvider(owner, executionOptions, sqlExecutionStep, dataContainerAlias, "fetch from");

        var (status, result) = provider.FetchYieldUnfiltered(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

        ThrowWhenFailed(owner, executionOptions, status, entityFields?.ToString());

        return result;
    }

    /// <summary>
    /// The columns of the result of a query, without reading its rows: described by the provider of the active
    /// connection when it executes statements natively, else by the plan of the SQL engine.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="baseObject">Object the query reads; null when unknown.</param>
    /// <param name="actionSql">The query.</param>
    /// <param name="parameters">Values of the parameters; null for none.</param>
    /// <param name="messageCode">Code of the caller, as origin of the result.</param>
    /// <returns>A result with the columns and no rows; null when the provider cannot describe the query.</returns>
    public ResultSet GetQueryMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string baseObject, string actionSql, ParameterList parameters, string messageCode)
    {
        IDataProvider provider = GetNativeProvider(owner, executionOptions, sqlExecutionStep, null) as IDataProvider;

        DatabaseColumnDefinitionCollection fields;

        if (provider == null)
        {
            // The rows of the engine's result are produced only as they are read.
            fields = ExecuteSqlStatementUsingSqlEngine(owner, executionOptions, sqlExecutionStep, actionSql, parameters, null, null)?.Fields;
        }
        else
        {
            (ActionResultStatus status, fields) = provider.GetQueryMetadata(owner, executionOptions, sqlExecutionStep, baseObject, actionSql, parameters);

            if (!status.IsSuccessState())
            {
                return null;
            }
        }

        return fields == null ? null : new ResultSet(owner, executionOptions, this, messageCode, null, fields, null);
    }

    /// <summary>
    /// Inserts a row and tells how many rows were inserted.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Fields to insert.</param>
    /// <param name="parameters">Values in the order of the fields.</param>
    /// <param name="partitionCode">Partition to insert in; null for the default.</param>
    /// <param name="identifiedBy">Natural key of the new row, for providers that need one; null for none.</param>
    /// <param name="attachTo">Parent to attach the new row to, for providers that need one; null for none.</param>
    /// <param name="dataContainerAlias">Alias of the data container; null for the active connection.</param>
    public InsertResponse InsertQueryWithAffectedCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameters, string partitionCode, object identifiedBy, object attachTo, string dataContainerAlias = null)
    {
        var provider = GetRowProvider(owner, executionOptions, sqlExecutionStep, dataContainerAlias, "insert into");

        var (status, insertResponse) = provider.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameters, partitionCode, identifiedBy, attachTo);

        ThrowWhenFailed(owner, executionOptions, status, entityFields?.ToString());

        return insertResponse;
    }

    /// <summary>
    /// Inserts the rows of a result set in batches and tells how many rows were inserted.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Fields to insert.</param>
    /// <param name="inputResultSet">Rows to insert.</param>
    /// <param name="maxBatchSizeRows">Most rows a batch; null for the choice of the provider.</param>
    /// <param name="partitionCode">Partition to insert in; null for the default.</param>
    /// <param name="maxBatchRetryCount">Times a failed batch is tried again.</param>
    /// <param name="retryBatchIntervalMs">Milliseconds between the tries of a batch.</param>
    /// <param name="retryMaxBatchAcceptableFailedRows">Failed rows a batch may have before it is tried again.</param>
    /// <param name="dataContainerAlias">Alias of the data container; null for the active connection.</param>
    public InsertResponse InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ResultSet inputResultSet, long? maxBatchSizeRows, string partitionCode, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows, string dataContainerAlias = null)
    {
        var provider = GetRowProvider(owner, executionOptions, sqlExecutionStep, dataContainerAlias, "insert into");

        long startTimestamp = System.Diagnostics.Stopwatch.GetTimestamp();

        var (status, insertResponse) = provider.InsertBulk(owner, executionOptions, sqlExecutionStep, entityFields, inputResultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows);

        ThrowWhenFailed(owner, executionOptions, status, entityFields?.ToString());

        // The session statistics of the provider count the bulk insert with the batches its rows needed.
        long rowCount = insertResponse?.RowsInserted ?? 0;
        int pageCount = maxBatchSizeRows > 0 ? (int)((rowCount + maxBatchSizeRows.Value - 1) / maxBatchSizeRows.Value) : (rowCount > 0 ? 1 : 0);

        (provider as GenericProvider)?.RegisterBulkInsert(rowCount, pageCount, (long)System.Diagnostics.Stopwatch.GetElapsedTime(startTimestamp).TotalMilliseconds);

        return insertResponse;
    }

    /// <summary>
    /// Updates the rows of an entity that the filter selects and gives their number.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Fields to update.</param>
    /// <param name="queryObject">Filter of the rows to update.</param>
    /// <param name="parameters">New values in the order of the fields.</param>
    /// <param name="sourceContext">Rows the new values come from, for providers that need them; null for none.</param>
    /// <param name="dataContainerAlias">Alias of the data container; null for the active connection.</param>
    public long Update(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, ResultSet sourceContext, string dataContainerAlias = null)
    {
        var provider = GetRowProvider(owner, executionOptions, sqlExecutionStep, dataContainerAlias, "update");

        var (status, rowCount) = provider.Update(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, sourceContext);

        ThrowWhenFailed(owner, executionOptions, status, entityFields?.ToString());

        return rowCount;
    }

    /// <summary>
    /// Deletes the rows of an entity that the filter selects and gives their number.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Fields of the entity.</param>
    /// <param name="queryObject">Filter of the rows to delete.</param>
    /// <param name="dataContainerAlias">Alias of the data container; null for the active connection.</param>
    public long Delete(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, string dataContainerAlias = null)
    {
        var provider = GetRowProvider(owner, executionOptions, sqlExecutionStep, dataContainerAlias, "delete from");

        var (status, rowCount) = provider.Delete(owner, executionOptions, sqlExecutionStep, entityFields, queryObject);

        ThrowWhenFailed(owner, executionOptions, status, entityFields?.ToString());

        return rowCount;
    }

    /// <summary>
    /// Reads the rows of an entity that a filter of the entity layer selects, for callers that are handed no owner
    /// or options.
    /// </summary>
    public ResultSet Fetch(EntityFieldCollection entityFields, FilterObject filterObject, bool fetchSingle, bool fetchCountFirst, int pagingSteps = 0, bool fetchCount = true)
    {
        GlobalState owner = GlobalState.ForMethod(nameof(Fetch));
        ExecutionOptions executionOptions = ExecutionOptions.Current;

        // The count of a count-first or paged fetch is left on the filter, where the entity layer reads it; the rows of
        // a fetch without paging follow it.
        if (fetchCountFirst || pagingSteps > 0)
        {
            var (status, _, rowCount) = GetRowProvider(owner, executionOptions, null, null, "fetch from").Fetch(owner, executionOptions, null, entityFields, ToQueryObject(filterObject), null, false, true, 0, true);

            ThrowWhenFailed(owner, executionOptions, status, entityFields?.ToString());

            filterObject.CountUnPaged = (int)rowCount;

            if (pagingSteps > 0)
            {
                return null;
            }
        }

        return Fetch(owner, executionOptions, null, entityFields, ToQueryObject(filterObject), null, fetchSingle, false, 0, fetchCount, null);
    }

    /// <summary>
    /// Inserts a row of an entity and gives its primary key, for callers that are handed no owner or options; null
    /// when the data container gives none.
    /// </summary>
    public decimal? Insert(EntityFieldCollection entityFields, ParameterList parameters)
    {
        InsertResponse insertResponse = InsertQueryWithAffectedCount(GlobalState.ForMethod(nameof(Insert)), ExecutionOptions.Current, null, entityFields, parameters, null, null, null);

        return insertResponse?.PrimaryKey == null ? null : Convert.ToDecimal(insertResponse.PrimaryKey, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Updates the rows of an entity that a filter of the entity layer selects and gives their number, for callers
    /// that are handed no owner or options.
    /// </summary>
    public int Update(EntityFieldCollection entityFields, FilterObject filterObject, ParameterList parameters)
    {
        return (int)Update(GlobalState.ForMethod(nameof(Update)), ExecutionOptions.Current, null, entityFields, ToQueryObject(filterObject), parameters, null);
    }

    /// <summary>
    /// Deletes the rows of an entity that a filter of the entity layer selects and gives their number, for callers
    /// that are handed no owner or options.
    /// </summary>
    public int Delete(EntityFieldCollection entityFields, FilterObject filterObject)
    {
        return (int)Delete(GlobalState.ForMethod(nameof(Delete)), ExecutionOptions.Current, null, entityFields, ToQueryObject(filterObject));
    }

    /// <summary>
    /// The query of a filter of the entity layer: its filter groups, its page of rows, its moment in time and its sort order.
    /// </summary>
    private static QueryObject ToQueryObject(FilterObject filterObject)
    {
        var queryObject = new QueryObject(filterObject.FilterGroups)
        {
            StartIndex = filterObject.StartIndex,
            NumberOfRows = filterObject.NumberOfRows,
            PointInTime = filterObject.PointInTime,
        };

        foreach (KeyValuePair<EntityField, SortDirection> sortExpression in filterObject.SortExpressions)
        {
            queryObject.AddSort(GlobalState.ForMethod(nameof(ToQueryObject)), ExecutionOptions.Current, sortExpression.Key, sortExpression.Value);
        }

        return queryObject;
    }

    #endregion

    #region Actions

    /// <summary>
    /// The active providers that execute actions, the preferred one first.
    /// </summary>
    private IEnumerable<GenericProvider> GetActionProviders(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep).OfType<GenericProvider>();
    }

    /// <summary>
    /// Executes an action, such as a logging action: the first active provider that knows the action executes it.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="action">Action to execute.</param>
    /// <param name="parameters">Parameters of the action.</param>
    /// <param name="callSafeNameOverrule">Name under which the call is reported; null for the action itself.</param>
    /// <returns>Number of rows of the action; -1 when no provider knows the action.</returns>
    public long ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
    {
        sqlExecutionStep ??= new SqlExecutionStep(owner, executionOptions, "Action", action);

        foreach (GenericProvider provider in GetActionProviders(owner, executionOptions, sqlExecutionStep))
        {
            var (status, rowCount) = provider.ExecuteAction(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);

            if (status != ActionResultStatus.Incapable)
            {
                ThrowWhenFailed(owner, executionOptions, status, action);

                return rowCount;
            }
        }

        return -1;
    }

    /// <summary>
    /// Executes an action and gives the first value of its result; null when no provider knows the action.
    /// </summary>
    public object ExecuteActionScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
    {
        sqlExecutionStep ??= new SqlExecutionStep(owner, executionOptions, "Action", action);

        foreach (GenericProvider provider in GetActionProviders(owner, executionOptions, sqlExecutionStep))
        {
            var (status, result) = provider.ExecuteScalar(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);

            if (status != ActionResultStatus.Incapable)
            {
                ThrowWhenFailed(owner, executionOptions, status, action);

                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// Executes an action and gives the first value of its result as a T; default when no provider knows the action.
    /// </summary>
    public T ExecuteActionScalar<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
    {
        object result = ExecuteActionScalar(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);

        if (result == null || result is DBNull)
        {
            return default;
        }

        return result is T typed ? typed : (T)Convert.ChangeType(result, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Executes an action and gives its rows; null when no provider knows the action.
    /// </summary>
    public ResultSet ExecuteActionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
    {
        sqlExecutionStep ??= new SqlExecutionStep(owner, executionOptions, "Action", action);

        foreach (GenericProvider provider in GetActionProviders(owner, executionOptions, sqlExecutionStep))
        {
            var (status, result) = provider.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);

            if (status != ActionResultStatus.Incapable)
            {
                ThrowWhenFailed(owner, executionOptions, status, action);

                return result;
            }
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Maximum amount of rows of a query at the session level; null for no maximum.
    /// </summary>
    public long? MaxRowCountSessionLevel { get; set; }

    /// <summary>
    /// The columns of a query, without executing it (the form that the Excel add-in calls, as IProviderManager's).
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="baseObject">Object the query reads; null when unknown.</param>
    /// <param name="actionSql">The query.</param>
    /// <param name="parameters">Values of the parameters; null for none.</param>
    /// <returns>The columns; null when the provider cannot describe the query.</returns>
    public DatabaseColumnDefinitionCollection GetQueryMetadata(GlobalState owner, ExecutionOptions executionOptions, string baseObject, string actionSql, ParameterList parameters)
    {
        return GetQueryMetadata(owner, executionOptions, null, baseObject, actionSql, parameters, null)?.Fields;
    }
}
