/*
 * Executes a prepared DDL statement. OnExecute wraps a row producer that switches on Action: table
 * creation, DropTable handed to ExecuteCommandWithTableLockAsync, index statements, persistent
 * cache alters, and session or data dictionary alters. The state properties and fields are set
 * during preparation and only read here. Most operations resolve a provider from
 * DataContainerAlias, falling back to the connection's active provider, and require it to
 * implement IDdlProvider. CreateTable, CreateTableStreaming and ExecuteAlter report the affected
 * count through SetLastRowsAffected and also as the value of the single row they yield. TableLocks
 * keeps one process-wide semaphore per manager instance, alias and table name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// The state of a DDL statement as its preparation extracts it from the parse tree, and its
/// execution.
/// </summary>
internal partial class DdlStatementTree
{
    /// <summary>
    /// Kind of DDL statement.
    /// </summary>
    internal enum DdlActions
    {
        /// <summary>
        /// OnExecute sends CreateTable, DropTable, the two index actions and AlterPersistentCache
        /// down their own paths; AlterDataDictionary and AlterSession fall to the switch default
        /// and run through ExecuteAlter.
        /// </summary>
        CreateTable,
        DropTable,
        CreateIndex,
        DropIndex,
        AlterPersistentCache,
        AlterDataDictionary,
        AlterSession
    }

    /// <summary>
    /// What an ALTER statement changes.
    /// </summary>
    internal enum DdlSubActions
    {
        /// <summary>
        /// ExecuteAlter's switch has no case for None, so a statement routed there with None throws
        /// the unsupported sub action error.
        /// </summary>
        None,
        /// <summary>
        /// Handled by ExecuteAlter, which reopens the data dictionary on connectionString after
        /// checking that a data dictionary provider is active.
        /// </summary>
        AlterDataDictionarySetBackingConnectionString,
        AlterPersistentCacheConfigureWebhooksStatement,
        AlterPersistentCacheDownloadFeed,
        AlterPersistentCacheDropDataContainerStatement,
        AlterPersistentCacheDropPartitionStatement,
        AlterPersistentCacheDropTablePartitionStatement,
        AlterPersistentCacheDropTableStatement,
        AlterPersistentCacheLoadStatement,
        AlterPersistentCachePartitionRefreshStatement,
        AlterPersistentCachePurgeAllTables,
        AlterPersistentCachePurgeDroppableTables,
        AlterPersistentCachePurgeObsoleteTables,
        AlterPersistentCachePurgeReadyTables,
        AlterPersistentCachePurgeUnknownTables,
        AlterPersistentCacheRefreshStatement,
        AlterPersistentCacheSetAutoUpgradeOnce,
        AlterPersistentCacheSetBackingConnectionString,
        AlterPersistentCacheSetDataContainerOptionsLogicalOverallViewNamePostfix,
        AlterPersistentCacheSetDataContainerOptionsLogicalOverallViewNamePrefix,
        AlterPersistentCacheSetDataModelVersion,
        AlterPersistentCacheSetFreshSeconds,
        AlterPersistentCacheSetIndexFactsTables,
        AlterPersistentCacheSetIndexHistoryTables,
        AlterPersistentCacheSetLoadMyMessages,
        AlterPersistentCacheSetMaintainOverallView,
        AlterPersistentCacheSetMaintainPartitionView,
        AlterPersistentCacheSetMetadataRecycleBinSeconds,
        AlterPersistentCacheSetOverallViewNamePostfix,
        AlterPersistentCacheSetOverallViewNamePrefix,
        AlterPersistentCacheSetPartitionViewNamePostfix,
        AlterPersistentCacheSetPartitionViewNamePrefix,
        AlterPersistentCacheSetRecycleBinSeconds,
        AlterPersistentCacheSetRetentionForwardedIncomingMessagesSeconds,
        AlterPersistentCacheSetTableOptionIndexFactsTable,
        AlterPersistentCacheSetTableOptionIndexHistoryTable,
        AlterPersistentCacheSetTableOptionLogicalOverallViewMaintain,
        AlterPersistentCacheSetTableOptionLogicalOverallViewName,
        AlterPersistentCacheSetTableOptionLogicalPartitionViewMaintain,
        AlterPersistentCacheSetTableOptionLogicalPartitionViewPostfix,
        AlterPersistentCacheSetTableOptionLogicalPartitionViewPrefix,
        AlterPersistentCacheSetTableOptionStateDropped,
        AlterPersistentCacheSetTableOptionStateObsolete,
        AlterPersistentCacheSetToken,
        AlterPersistentCacheTableRefreshStatement,
        AlterPersistentCacheTableApproachStatement,
        AlterPersistentCacheTablePartitionApproachStatement,
        /// <summary>
        /// ExecuteAlter handles the AlterSession values; each one reads its own expression field,
        /// or rolesToSet for the roles.
        /// </summary>
        AlterSessionSetBillingId,
        AlterSessionSetBillingReference,
        AlterSessionSetIuidSourceAlias,
        AlterSessionSetPoolIdentityId,
        AlterSessionSetRoles
    }

    /// <summary>
    /// Adds no state of its own; the statement properties below are assigned later, during
    /// preparation.
    /// </summary>
    public DdlStatementTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    #region State of the statement

    /// <summary>
    /// Picks the execution path in OnExecute; for CreateIndex and DropIndex it also picks the
    /// provider call inside ExecuteIndexStatement.
    /// </summary>
    private DdlActions Action { get; set; }

    /// <summary>
    /// Read by ExecuteAlter to pick the change; values without a case there throw.
    /// </summary>
    private DdlSubActions SubAction { get; set; }

    /// <summary>
    /// When this is null or empty, the connection's active provider is used instead of one looked
    /// up by alias.
    /// </summary>
    private string DataContainerAlias { get; set; }

    private string CatalogName { get; set; }

    private string SchemaName { get; set; }

    /// <summary>
    /// Every provider call here needs this name; GetRequiredTableName throws when it is null or
    /// empty.
    /// </summary>
    private string TableName { get; set; }

    /// <summary>
    /// Used in error messages and as the result set name; when it is null, OnExecute names the
    /// result set after Action, for example "AlterSession".
    /// </summary>
    private string FullTableName { get; set; }

    private CreateOrReplaceAction CreateOrReplaceAction { get; set; }

    private bool CreateTableTemporary { get; set; }

    private DraritixSQL.NumericConstantContext MaxBatchSizeRowsExpression { get; set; }

    private SetPartitionMode PartitionMode { get; set; }

    private string PartitionCode { get; set; }

    /// <summary>
    /// Returns PartitionCode unchanged; every provider call in this file receives this property
    /// rather than PartitionCode itself.
    /// </summary>
    private string NonStandardizedPartitionCode => PartitionCode;

    /// <summary>
    /// DROP TABLE and DROP INDEX share this flag. For a table it turns a failed drop into a count
    /// of 0; for an index its inverse is passed to the provider.
    /// </summary>
    private bool DropOnlyIfExists { get; set; }

    /// <summary>
    /// Its inverse is passed as the last argument of the provider's CreateIndex.
    /// </summary>
    private bool CreateIndexOnlyIfNotExists { get; set; }

    private IndexSpecification IndexToCreate { get; set; }

    private string IndexToDrop { get; set; }

    private string DataContainerId { get; set; }

    private bool IncludeObsoleteTablePartitionVersionsOnly { get; set; }

    /// <summary>
    /// Number of refreshes of the persistent cache run in parallel; null for the default.
    /// </summary>
    private int? Parallel { get; set; }

    /// <summary>
    /// Values taken from the parse tree. ExecuteAlter reads connectionString, rolesToSet and the
    /// four expression fields, each one under its own sub action.
    /// </summary>
    private DraritixSQL.SelectStatementContext selectStatement;
    private DraritixSQL.CreateTableArgumentListContext createTableArgumentList;
    private string connectionString;
    private Draritix.Data.Providers.DataCache.DcUpdateStrategy updateStrategy;
    private string licenseContractCode;
    private string persistentCache;
    private int? persistentCacheFreshSeconds;
    private int? persistentCacheRecycleBinSeconds;
    private int? persistentCacheMetadataRecycleBinSeconds;
    private int? persistentCacheRetentionForwardedIncomingMessagesSeconds;
    private int? dataModelVersion;
    private string overallViewNamePrefix;
    private string overallViewNamePostfix;
    private string partitionViewNamePrefix;
    private string partitionViewNamePostfix;
    private bool? maintainOverallView;
    private bool? maintainPartitionView;
    private bool? loadMyMessages;
    private bool? indexFactsTables;
    private bool? indexHistoryTables;
    private bool enableWebhooks;
    private long? limit;
    private long? readyVersionMinimumFreshnessAgeMs;
    private string downloadMessagesToken;
    private bool? deleteMessages;
    private string alterPersistentCacheSetTableOptionLogicalOverallViewName;
    private bool? alterPersistentCacheSetTableOptionLogicalOverallViewMaintain;
    private string alterPersistentCacheSetTableOptionLogicalPartitionViewPrefix;
    private string alterPersistentCacheSetTableOptionLogicalPartitionViewPostfix;
    private bool? alterPersistentCacheSetTableOptionLogicalPartitionViewMaintain;
    private bool? alterPersistentCacheSetTableOptionIndexFactsTable;
    private bool? alterPersistentCacheSetTableOptionIndexHistoryTable;
    private RlsAclRoleEnumerable rolesToSet;
    private DraritixSQL.ExpressionContext expressionPoolIdentityId;
    private DraritixSQL.ExpressionContext expressionBillingId;
    private DraritixSQL.ExpressionContext expressionBillingReference;
    private DraritixSQL.ExpressionContext expressionIuidSourceAlias;

    #endregion

    /// <inheritdoc />
    protected override FirehoseResultSet OnExecute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
    {
        // A parser is created only when the caller passed none. The lambda below captures this
        // variable, so CreateTable and ExecuteAlter share one parser for the whole execution.
        expressionParser ??= ExpressionParser.CreateExpressionParser(owner, executionOptions, sqlExecutionStep, Manager, null, parameters, ExecutionEnvironment, QueryPlanState);

        // The lambda is the row producer: it receives the per-row context, ignores the outer row,
        // and evaluates the switch on Action each time it is invoked.
        return CreateResultSet(
            owner,
            executionOptions,
            FullTableName ?? Action.ToString(),
            (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _outerRow, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow)
                => Action switch
                   {
                       DdlActions.CreateTable => CreateTable(_owner, _executionOptions, _sqlExecutionStep, _queryStatePerExecution, _sparseArrayPool, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow, parameters, expressionParser),
                       DdlActions.DropTable => ExecuteCommandWithTableLockAsync(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, DropTable),
                       DdlActions.CreateIndex or DdlActions.DropIndex => ExecuteIndexStatementAsync(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution),
                       DdlActions.AlterPersistentCache => EvaluateCacheAlter(_owner, _executionOptions, _sqlExecutionStep, _queryStatePerExecution, _sparseArrayPool),
                       _ => ExecuteAlter(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _pSqlVariableRow, expressionParser)
                   });
    }

    /// <summary>
    /// Name of the table; throws when the statement names none.
    /// </summary>
    private string GetRequiredTableName(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Null and empty names are both rejected, so callers can pass the result straight to
        // provider calls.
        return !string.IsNullOrEmpty(TableName)
                   ? TableName
                   : throw new DraritixSystemException(owner, executionOptions, "itgendid902", "The DDL statement names no table.");
    }

    /// <summary>
    /// Active provider of the data container alias, else of the connection.
    /// </summary>
    private IDataProvider GetProviderByDataContainerAlias(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataContainerAlias)
    {
        // A null or empty alias resolves to Manager.ActiveConnectionProvider; any other alias is
        // looked up among the active providers by connection alias.
        var provider = string.IsNullOrEmpty(dataContainerAlias)
                           ? Manager.ActiveConnectionProvider
                           : Manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias, true);

        // Either lookup may yield null, which becomes a validation error with a translated
        // message.
        return provider ?? throw new ValidationException(owner, executionOptions, "itgendid145", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did145_user_message"));
    }

    /// <summary>
    /// Column metadata of the table of the statement in its data container; null when the data
    /// container does not know the table.
    /// </summary>
    private DataContainerColumnMetadata GetDataContainerColumnMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The provider is resolved before the try, so a missing provider throws without being
        // annotated below.
        var provider = GetProviderByDataContainerAlias(owner, executionOptions, sqlExecutionStep, DataContainerAlias);

        try
        {
            // Only the status and the metadata of the returned tuple are used.
            var (status, metadata, _, _, _) = provider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(CatalogName, SchemaName, TableName), false);

            // Three cases give null: a non-success status, null metadata, or an empty metadata
            // collection. Callers therefore only need to test for null.
            return status.IsSuccessState() && metadata != null && metadata.Count > 0 ? metadata : null;
        }
        catch (Exception ex)
        {
            // Attaches the provider's properties to the exception before rethrowing; throw; keeps
            // the original stack trace.
            provider.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

            throw;
        }
    }

    /// <summary>
    /// Provider of the table which can execute DDL.
    /// </summary>
    private IDdlProvider GetDdlProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Resolution failures surface here first, before the interface check below.
        var provider = GetProviderByDataContainerAlias(owner, executionOptions, sqlExecutionStep, DataContainerAlias);

        // A provider that cannot execute DDL fails with a translated error naming that provider.
        return provider as IDdlProvider
               ?? throw new DraritixSqlException(owner, executionOptions, "itgensql047", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql047_user_message_par1").FormatSafe(provider.Name));
    }

    /// <summary>
    /// Drops the table; with IF EXISTS a missing table is no error.
    /// </summary>
    private long DropTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The provider is resolved before the table name is checked, so a missing provider is
        // reported ahead of a missing table name.
        var ddlProvider = GetDdlProvider(owner, executionOptions, sqlExecutionStep);

        var (status, rows) = ddlProvider.DropTable(owner, executionOptions, sqlExecutionStep, null, NonStandardizedPartitionCode, CatalogName, SchemaName, GetRequiredTableName(owner, executionOptions));

        // Without IF EXISTS any non-success status throws. With it, every failure is swallowed,
        // whatever the status says.
        if (!status.IsSuccessState() && !DropOnlyIfExists)
        {
            throw new ValidationException(owner, executionOptions, "itgendid231", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did231_user_message_par3").FormatSafe(ddlProvider.Name, status, FullTableName));
        }

        // Example: a successful drop that reports 0 rows returns 1, one that reports 3 returns 3,
        // and a tolerated failure returns 0.
        return status.IsSuccessState() ? Math.Max(rows, 1) : 0;
    }

    /// <summary>
    /// Creates or drops the index.
    /// </summary>
    private long ExecuteIndexStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Provider and table name are resolved before the action is chosen, so both checks apply
        // to CREATE and DROP INDEX alike.
        var ddlProvider = GetDdlProvider(owner, executionOptions, sqlExecutionStep);
        var tableName   = GetRequiredTableName(owner, executionOptions);

        // Each call gets the inverse of its IF NOT EXISTS or IF EXISTS flag as its last argument;
        // DropIndex receives only the index name, CreateIndex the full specification.
        var (status, rows) = Action == DdlActions.CreateIndex
                                 ? ddlProvider.CreateIndex(owner, executionOptions, sqlExecutionStep, NonStandardizedPartitionCode, CatalogName, SchemaName, tableName, IndexToCreate, !CreateIndexOnlyIfNotExists)
                                 : ddlProvider.DropIndex(owner, executionOptions, sqlExecutionStep, NonStandardizedPartitionCode, CatalogName, SchemaName, tableName, IndexToDrop, !DropOnlyIfExists);

        // Unlike DropTable, a non-success status throws here even with IF EXISTS; how the flag is
        // honored rests with the provider call.
        if (!status.IsSuccessState())
        {
            throw new ValidationException(owner, executionOptions, "itgendid903", $"The {(Action == DdlActions.CreateIndex ? "creation" : "removal")} of an index on '{FullTableName}' by '{ddlProvider.Name}' failed: {status}.");
        }

        // Returns the provider's count unchanged, without the minimum of 1 that DropTable applies.
        return rows;
    }

    /// <summary>
    /// Creates the indexes of the PRIMARY KEY and UNIQUE constraints of a created table.
    /// </summary>
    private void CreateConstraintIndexes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, List<IndexSpecification> indexSpecifications)
    {
        // Provider and table name are resolved once for all the indexes.
        var ddlProvider = GetDdlProvider(owner, executionOptions, sqlExecutionStep);
        var tableName   = GetRequiredTableName(owner, executionOptions);

        foreach (var index in indexSpecifications)
        {
            // Passes true as the last argument for every constraint index, the value
            // ExecuteIndexStatement passes when IF NOT EXISTS is absent.
            var (status, _) = ddlProvider.CreateIndex(owner, executionOptions, sqlExecutionStep, NonStandardizedPartitionCode, CatalogName, SchemaName, tableName, index, true);

            // Stops at the first failure; indexes created before it are left in place.
            if (!status.IsSuccessState())
            {
                throw new ValidationException(owner, executionOptions, "itgendid904", $"The constraint index '{index.Name}' on '{FullTableName}' could not be created by '{ddlProvider.Name}': {status}.");
            }
        }
    }

    /// <summary>
    /// The unique indexes of the PRIMARY KEY and UNIQUE constraints in the columns of a CREATE
    /// TABLE, the primary key first; unnamed ones are named after the table.
    /// </summary>
    private static List<IndexSpecification> GetIndexesForCreateTableConstraints(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName, DraritixSQL.CreateTableArgumentListContext createTableArgumentList)
    {
        var result = new List<IndexSpecification>();
        // Numbers the generated UNIQUE names and is shared by column and table constraints, so the
        // numbering runs across both.
        var unique = 0;

        // The argument list is a chain: each node holds one column argument or one table
        // constraint, links to the rest, and ends in null.
        for (var list = createTableArgumentList; list != null; list = list.createTableArgumentList())
        {
            if (list.createTableArgument() is { } argument)
            {
                var column = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, argument.identifier());

                foreach (var constraint in argument.columnConstraint())
                {
                    if (constraint.PRIMARY() != null)
                    {
                        // Column-level primary keys go to the front, so the primary key comes
                        // before the unique indexes.
                        result.Insert(0, new IndexSpecification(owner, executionOptions, tableName + "_pk", true, column));
                    }
                    else if (constraint.UNIQUE() != null)
                    {
                        // Example: in table orders, a UNIQUE column followed by an unnamed
                        // table-level UNIQUE gives orders_uk1 and then orders_uk2.
                        result.Add(new IndexSpecification(owner, executionOptions, $"{tableName}_uk{++unique}", true, column));
                    }
                }
            }
            else if (list.tableConstraint() is { } tableConstraint)
            {
                // A table constraint may list several columns, which gives a composite index.
                var columns = tableConstraint.columnNoAliasList().columnNoAlias().Select(c => TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, c.identifier())).ToArray();
                var name    = tableConstraint.identifier() is { } identifier ? TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, identifier) : null;

                if (tableConstraint.PRIMARY() != null)
                {
                    // A second primary key is detected by the generated name, so it is caught when
                    // the earlier primary key was column-level or unnamed.
                    if (result.Any(index => index.Name == tableName + "_pk"))
                    {
                        throw new ValidationException(owner, executionOptions, "itgensql962", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql962_user_message_par1"), tableName));
                    }

                    // An explicit constraint name wins; otherwise the primary key is named after
                    // the table with _pk.
                    result.Insert(0, new IndexSpecification(owner, executionOptions, name ?? tableName + "_pk", true, columns));
                }
                else
                {
                    // A named constraint does not advance the counter, because the right side of
                    // ?? runs only when name is null. So UNIQUE(a) named u1 followed by an unnamed
                    // UNIQUE(b) yields u1 and orders_uk1.
                    result.Add(new IndexSpecification(owner, executionOptions, name ?? $"{tableName}_uk{++unique}", true, columns));
                }
            }
        }

        // Empty when the statement declares no PRIMARY KEY or UNIQUE constraint.
        return result;
    }

    /// <summary>
    /// The columns of the arguments of a CREATE TABLE.
    /// </summary>
    internal static IEnumerable<DatabaseColumn> GetFieldsForCreateTableArguments(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, DraritixSQL.CreateTableArgumentListContext createTableArgumentList)
    {
        // Positions count column arguments only, starting at 0; table constraints take no
        // position.
        var position = 0;

        // This is an iterator, so nothing is parsed until the caller enumerates it, and every
        // enumeration parses again.
        for (var list = createTableArgumentList; list != null; list = list.createTableArgumentList())
        {
            if (list.createTableArgument() is not { } argument)
            {
                continue;
            }

            var name             = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, argument.identifier());
            var dataType         = TransformToExpression.ParseDataTypeExtended(owner, executionOptions, sqlExecutionStep, manager, argument.sqlDataTypeExtended());
            // Only a column-level PRIMARY KEY makes a column non-nullable; a column named only in
            // a table-level PRIMARY KEY stays nullable here.
            var isKey            = argument.columnConstraint().Any(constraint => constraint.PRIMARY() != null);

            // Length, precision and scale all come from the parsed extended data type.
            yield return new DatabaseColumn(owner, executionOptions, position++, name, dataType.DotnetDataType, dataType.DatabaseDataType, dataType.DataLength, precision: dataType.Precision, scale: dataType.Scale)
                         {
                             Nullable = !isKey
                         };
        }
    }

    /// <summary>
    /// Creates the table in the provider and writes the rows of the source into it.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> CreateTable(
        GlobalState                   owner,
        ExecutionOptions              options,
        SqlExecutionStep              step,
        IQueryStatePerExecution       queryStatePerExecution,
        SparseArrayPool               sparseArrayPool,
        FirehoseResultSet             source,
        IDdlProvider                  ddlProvider,
        long                          statementInfo,
        ISparseArray                  pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray                  oldTriggerRow,
        ISparseArray                  newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray                  sourceTriggerRow,
        long?                         maxBatchSizeRows,
        int                           reclaimPendingBatchSizeRows,
        int                           increasedBatchSizeRows,
        long                          elapsedLastBatchSizeRowsIncrease,
        string                        nonStandardizedPartitionCode)
    {
        // Reads the whole source into memory before the table is created, so the provider receives
        // one complete result set.
        var rows = await source.GetDataEnumerator(owner, options, queryStatePerExecution, step, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                               .ToListAsync(options.CancellationToken)
                               .ConfigureAwait(false);

        // Column definitions come from the source's fields, so the new table takes the columns of
        // the query.
        var resultSet = new ResultSet(owner, options, Manager, source.Fields.ToDatabaseColumnDefinitionCollection(owner, options), rows);

        // maxBatchSizeRows is forwarded; the arguments after it are passed as fixed zeros and
        // null.
        var (status, rowsCreated) = ddlProvider.CreateTable(owner, options, step, null, nonStandardizedPartitionCode, CatalogName, SchemaName, GetRequiredTableName(owner, options), null, resultSet, maxBatchSizeRows, 0, 0, 0, null);

        if (!status.IsSuccessState())
        {
            throw new ValidationException(owner, options, "itgendid905", $"The table '{FullTableName}' could not be created by '{ddlProvider.Name}': {status}.");
        }

        // Example: if the provider reports 0 created rows after 500 were read, 500 is reported; if
        // it reports 520, then 520 is reported.
        var rowsAffected = Math.Max(rowsCreated, rows.Count);

        queryStatePerExecution.SetLastRowsAffected(owner, options, rowsAffected);

        // Yields one row whose single value is the affected count.
        yield return SparseArray.CreateWithPooling(owner, options, 1, sparseArrayPool, rowsAffected);
    }

    /// <summary>
    /// Creates the table in a provider which writes it batch by batch, and writes the rows of the
    /// source into it; with an atomic replace the old table is replaced when the new one is
    /// complete.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> CreateTableStreaming(
        GlobalState                   owner,
        ExecutionOptions              options,
        SqlExecutionStep              step,
        IQueryStatePerExecution       queryStatePerExecution,
        SparseArrayPool               sparseArrayPool,
        FirehoseResultSet             source,
        IDdlStreamingProvider         streamingProvider,
        bool                          atomicReplace,
        long                          statementInfo,
        ISparseArray                  pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray                  oldTriggerRow,
        ISparseArray                  newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray                  sourceTriggerRow,
        long?                         maxBatchSizeRows,
        int                           reclaimPendingBatchSizeRows,
        int                           increasedBatchSizeRows,
        long                          elapsedLastBatchSizeRowsIncrease,
        string                        nonStandardizedPartitionCode)
    {
        // Converted once and reused by BeginCreateTable and by every batch.
        var fields = source.Fields.ToDatabaseColumnDefinitionCollection(owner, options);

        // atomicReplace is handed to the provider, which decides when an existing table is
        // replaced.
        var (status, writer) = streamingProvider.BeginCreateTable(owner, options, step, null, nonStandardizedPartitionCode, CatalogName, SchemaName, GetRequiredTableName(owner, options), null, fields, atomicReplace, maxBatchSizeRows, 0, 0, 0, null);

        // A successful status that comes with a null writer is treated as a failure too.
        if (!status.IsSuccessState() || writer == null)
        {
            throw new ValidationException(owner, options, "itgendid905", $"The table '{FullTableName}' could not be created by '{streamingProvider.Name}': {status}.");
        }

        // Declared outside the try because yield return cannot appear in a try block that has a
        // catch clause; the count is therefore yielded after it.
        long rowsAffected;

        try
        {
            // An explicit maximum wins. Otherwise the writer's own batch size is used, raised to 1
            // when it reports 0 or less.
            var batchSize = maxBatchSizeRows ?? Math.Max(writer.BatchSizeRows, 1);
            var batch     = new List<ISparseArray>();

            await foreach (var row in source.GetDataEnumerator(owner, options, queryStatePerExecution, step, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow).WithCancellation(options.CancellationToken).ConfigureAwait(false))
            {
                batch.Add(row);

                // Flushes whenever the batch reaches the size. For 1000 rows and a size of 400
                // this writes 400 and 400 here, then the last 200 below.
                if (batch.Count >= batchSize)
                {
                    WriteBatch(writer, batch);
                }
            }

            // Writes the remainder. WriteBatch returns early on an empty list, so a row count that
            // divides evenly writes nothing extra.
            WriteBatch(writer, batch);

            // The count returned by Complete is the one reported as affected.
            rowsAffected = writer.Complete(owner, options);
        }
        catch
        {
            // Any failure, including a failed batch or cancellation during enumeration, aborts the
            // writer before the exception propagates.
            writer.Abort(owner, options);

            throw;
        }

        queryStatePerExecution.SetLastRowsAffected(owner, options, rowsAffected);

        yield return SparseArray.CreateWithPooling(owner, options, 1, sparseArrayPool, rowsAffected);

        void WriteBatch(ICreateTableWriter tableWriter, List<ISparseArray> rows)
        {
            // Skips the provider call for an empty batch, as happens after an even split or with
            // an empty source.
            if (rows.Count == 0)
            {
                return;
            }

            // Copies the rows because the batch list is cleared and refilled after this call.
            var written = tableWriter.WriteBatch(owner, options, new ResultSet(owner, options, Manager, fields, rows.ToList()));

            if (!written.IsSuccessState())
            {
                throw new ValidationException(owner, options, "itgendid906", $"Rows could not be written to the table '{FullTableName}' by '{streamingProvider.Name}': {written}.");
            }

            // Clearing lets the same list collect the next batch.
            rows.Clear();
        }
    }

    /// <summary>
    /// Executes an ALTER DATA DICTIONARY or ALTER SESSION statement.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> ExecuteAlter(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        SparseArrayPool         sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        ISparseArray            pSqlVariableRow,
        ExpressionParser        expressionParser)
    {
        // Gives the async iterator an await, so the compiler does not warn about an async method
        // that awaits nothing.
        await Task.CompletedTask.ConfigureAwait(false);

        // The value of an ALTER SESSION SET is evaluated without a row, from the variables only.
        string Evaluate(DraritixSQL.ExpressionContext expression)
        {
            // Projects without a current row, trigger rows or outer row; only pSqlVariableRow
            // supplies values.
            var value = expressionParser
                        .ParseExpression(owner, executionOptions, sqlExecutionStep, Manager, SqlEngine, expression)
                        .Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, null, pSqlVariableRow, null, null, null, null, null);

            return DataBasicUtility.ConvertToString(owner, executionOptions, value);
        }

        switch (SubAction)
        {
            case DdlSubActions.AlterDataDictionarySetBackingConnectionString:
                // Changing the backing store requires an active data dictionary provider.
                if (Manager.GetActiveDataProviderByType<DataDictionaryProvider>(owner, executionOptions, sqlExecutionStep) == null)
                {
                    throw new DraritixSqlException(owner, executionOptions, "itgensql165", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql165_user_message"));
                }

                // Opens the data dictionary on the connection string taken from the statement.
                Manager.OpenDataDictionary(owner, executionOptions, sqlExecutionStep, connectionString);
                break;

            case DdlSubActions.AlterSessionSetPoolIdentityId:
                // Only the execution options change; unlike the billing id, nothing is passed on
                // to the connection manager.
                executionOptions.PoolIdentityId = Evaluate(expressionPoolIdentityId);
                break;

            case DdlSubActions.AlterSessionSetBillingId:
                // Stored on the options first, then passed from there to the connection manager.
                executionOptions.BillingId = Evaluate(expressionBillingId);
                ((ConnectionManager)Manager).SetBillingId(owner, executionOptions, executionOptions.BillingId);
                break;

            // These cases cast Manager to ConnectionManager, so they need that type; any other
            // manager makes the cast throw InvalidCastException.
            case DdlSubActions.AlterSessionSetBillingReference:
                ((ConnectionManager)Manager).SetBillingReference(owner, executionOptions, Evaluate(expressionBillingReference));
                break;

            case DdlSubActions.AlterSessionSetIuidSourceAlias:
                ((ConnectionManager)Manager).SetIuidSourceAlias(owner, executionOptions, Evaluate(expressionIuidSourceAlias));
                break;

            // rolesToSet is applied as prepared, without any expression evaluation.
            case DdlSubActions.AlterSessionSetRoles:
                ((ConnectionManager)Manager).SetRoles(owner, executionOptions, rolesToSet);
                break;

            default:
                // Catches None and every sub action without a case above, including the persistent
                // cache ones.
                throw new DraritixSystemException(owner, executionOptions, "itgensql163", $"Unsupported sub action '{SubAction}'.");
        }

        // Every handled sub action reports exactly one affected row.
        queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, 1);

        yield return SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, 1L);
    }

    /// <summary>
    /// Locks of the tables of the DDL statements of the process, so two statements never change one
    /// table at the same time.
    /// </summary>
    private static class TableLocks
    {
        /// <summary>
        /// Static, so it is shared by every statement and manager in the process; keys ignore case,
        /// so ORDERS and orders share one semaphore.
        /// </summary>
        private static readonly ConcurrentDictionary<string, SemaphoreSlim> locks = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Waits for the lock of the table and holds it until disposed.
        /// </summary>
        public static async Task<IDisposable> AcquireAsync(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string dataContainerAlias, string fullTableName)
        {
            // The key joins the manager instance's identity hash code, the alias and the full
            // table name, for example 1234|dc|sales.orders. The same table reached through another
            // alias therefore gets another semaphore; each semaphore admits one holder.
            var semaphore = locks.GetOrAdd($"{RuntimeHelpers.GetHashCode(manager)}|{dataContainerAlias}|{fullTableName}", _ => new SemaphoreSlim(1, 1));

            // The wait honors the execution's cancellation token; when it is cancelled nothing is
            // held and no handle is returned.
            await semaphore.WaitAsync(executionOptions.CancellationToken).ConfigureAwait(false);

            // The caller owns the returned handle and must dispose it to let the next waiter in.
            return new Release(semaphore);
        }

        private sealed class Release(SemaphoreSlim semaphore) : IDisposable
        {
            /// <summary>
            /// 0 until the first Dispose, 1 afterwards.
            /// </summary>
            private int released;

            public void Dispose()
            {
                // Only the first Dispose releases. A second release would push the count past its
                // maximum of 1, which SemaphoreSlim rejects with an exception.
                if (Interlocked.Exchange(ref released, 1) == 0)
                {
                    semaphore.Release();
                }
            }
        }
    }
}
