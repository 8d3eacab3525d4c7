/*
 * Runs a SQL DELETE against one table held by a data provider. OnPrepare reads the parse tree into
 * fields: the row source, target alias, where clause, limit, rotator, table name parts and error
 * options. OnExecute checks a licence, then ExecuteAfterLicenceCheck validates table metadata,
 * builds the candidate rows and picks a strategy. A where clause that is constant and not true
 * returns zero rows affected at once. A provider that supports simple filter deletes, with a fully
 * simple filter and no limit, gets one set-based DeleteDirect call. Otherwise DeletePrefetchRows
 * reads every primary key first and deletes row by row, which is also DeleteDirect's fallback when
 * its single delete fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Query tree node for one DELETE statement. OnPrepare must run before execution, because every
/// field read during execution is filled in there.
/// </summary>
internal class DeleteStatementTree
  : QueryTree<DraritixSQL.DeleteStatementContext>
{
    #region Fields

    /// <summary>
    /// Row source built from the statement's table specification. Its Execute supplies the
    /// candidate rows, and its ExecutionHints collect the statement's hints. If it is still null at
    /// execution, error itgendid414 is raised.
    /// </summary>
    private IDataSourceTree primaryDataSource;
    /// <summary>
    /// Alias from the statement's aliased clause, handed to SymbolTableFactory so the where clause
    /// can resolve column references against the candidate rows.
    /// </summary>
    private string targetAlias;
    /// <summary>
    /// Parsed where clause. Null means the statement has no filter, so every row of the table is a
    /// candidate, subject to the limit.
    /// </summary>
    private DraritixSQL.WhereClauseContext whereClause;

    /// <summary>
    /// Row cap from the limit clause, or null when there is none. When set, the rows are wrapped in
    /// a TopIterator and the set-based delete path is not taken.
    /// </summary>
    private Int64? limit;

    /// <summary>
    /// Cached default container, used by GetNextProvider when no rotator is set. It is built on the
    /// first call and reused afterwards.
    /// </summary>
    private RotatedDataContainer defaultRotatorDataContainer;

    /// <summary>
    /// Continue-on-errors clause, turned by GetContinueOnErrors into the flag and skip limit of
    /// each enumeration's BulkModificationBudget.
    /// </summary>
    DraritixSQL.ContinueOnErrorsClauseContext ContinueOnErrorsClause { get; set; }
    /// <summary>
    /// Name from the first ResultSetNameExecutionHint, passed to the BulkModificationBudget
    /// alongside the table name.
    /// </summary>
    string ResultSetName { get; set; }

    /// <summary>
    /// CatalogName, SchemaName and TableName come from ParseFullTableIdentifier in OnPrepare and
    /// together form the ObjectSpecification used for metadata and default provider lookups.
    /// </summary>
    public string CatalogName { get; private set; }

    public string SchemaName { get; private set; }

    public string TableName { get; private set; }

    /// <summary>
    /// Full table name as written, used in error messages and as the name of the result set.
    /// </summary>
    public string FullTableName { get; set; }

    /// <summary>
    /// Rotator parsed from the table's distributed alias or rotator directive. When present, each
    /// GetNextProvider call asks it for a container instead of using the cached default.
    /// </summary>
    private DataContainerRotator DataContainerRotator { get; set; }

    #endregion Fields

    public DeleteStatementTree(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExecutionEnvironment executionEnvironment,
      QueryPlanState queryPlanState)
      : base(
            owner,
            executionOptions,
            sqlExecutionStep,
            manager,
            executionEnvironment,
            queryPlanState)
    {
    }

    /// <summary>
    /// Entry point for execution: it enforces the delete licence before any metadata or data access
    /// happens.
    /// </summary>
    protected override FirehoseResultSet OnExecute(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SparseArrayPool sparseArrayPool,
      ParameterList parameters,
      QueryObject additionalFilters,
      ExpressionParser expressionParser,
      IQueryStatePerExecution queryStatePerExecution)
    {
      // The DraritixSqlDelete module must be licensed; without it the statement fails with
      // itgenlic209 before a provider is touched.
      var licensingChangeSetDeleteInText =
        LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDelete");

      if (!licensingChangeSetDeleteInText)
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic209",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic209_user_message"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic209_hint"));
      }

      // Every execution step after the licence gate lives in ExecuteAfterLicenceCheck.
      return ExecuteAfterLicenceCheck(owner, executionOptions, sqlExecutionStep, sparseArrayPool, parameters, additionalFilters, expressionParser, queryStatePerExecution);
    }

    /// <summary>
    /// The steps of the execution after the licence check of <see cref="OnExecute"/>.
    /// </summary>
    internal FirehoseResultSet ExecuteAfterLicenceCheck(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
    {
      // Set in both branches below. It stays null when the table declares no primary key field,
      // and DeletePrefetchRows then refuses to run.
      DatabaseColumn pkField;

      // This provider serves only the metadata lookup. The write provider is fetched by a separate
      // GetNextProvider call further down, so with a rotator the two come from separate GetNext
      // calls.
      var rotatorDataContainerDefinition =
        GetNextProvider(
          owner,
          executionOptions,
          sqlExecutionStep);

      // Tracing only: it records whether a rotator or the primary data container is the target.
      if (DataContainerRotator != null)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Delete data from a remote data container with alias '{DataContainerRotator.DataContainerAlias}', instantiate a provider.",
          "itgendid254");
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Delete data from the primary data container.",
          "itgendid253");
      }

      //
      // Primary key field required for this purpose (although a secondary partition key may be available besides).
      //

      DataContainerColumnMetadata containerColumnMetadata1;

      // A container without a provider cannot supply table metadata, so execution stops with
      // itgendid147.
      if (rotatorDataContainerDefinition.Provider == null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgendid147",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did147_user_message"));
      }

      // On any failure, the provider attaches its own properties to the exception, and the bare
      // throw rethrows it with its original stack trace.
      try
      {
        // Of the returned tuple, only the status and the column metadata are used here.
        var (tableResultStatus, objectColumnsResult, _, _, _) =
          rotatorDataContainerDefinition.Provider.GetObjectMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            new ObjectSpecification(CatalogName, SchemaName, TableName),
            true
          );

        // The metadata is assigned before the status check. If the status check throws, the catch
        // below still enriches and rethrows that exception.
        containerColumnMetadata1 = objectColumnsResult;

        if (!tableResultStatus.IsSuccessState())
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgendid134",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did134_user_message_par2").FormatSafe(
              rotatorDataContainerDefinition.Provider.Name, tableResultStatus));
        }
      }
      catch (Exception exception)
      {
        rotatorDataContainerDefinition
          .Provider
          .AddProviderPropertiesToException(
            owner,
            executionOptions,
            sqlExecutionStep,
            null,
            exception);

        throw;
      }

      // Takes the Value of the first metadata entry. Null metadata gives null through the
      // null-conditional, and an empty collection yields the default entry whose Value is null, so
      // both cases end in error itgendid104.
      var tableColumns = containerColumnMetadata1?.FirstOrDefault().Value;

      if (tableColumns == null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgendid104",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did104_user_message_par1").FormatSafe(FullTableName));
      }

      // Tables whose metadata forbids deletes fail with itgendid156, and the message lists the
      // operations the table does support.
      if (!tableColumns.CanDelete)
      {
        var supportedOperationsIn =
          tableColumns.GetSupportedOperationsLabel(
            owner,
            executionOptions);

        throw new DraritixSqlException(
          owner,
          executionOptions,
          "itgendid156",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did156_user_message_par2").FormatSafe(
            this.FullTableName,
            supportedOperationsIn),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did156_hint"));
      }

      // Column definitions of the target table, used to resolve the primary key name into a
      // DatabaseColumn.
      var tableFieldCollection3 =
        tableColumns.GetFields(
          owner,
          executionOptions,
          sqlExecutionStep);

      // PrimaryKeyField is a column name. An empty or null name skips the lookup and leaves
      // pkField null.
      var primaryKeyField =
        tableColumns.PrimaryKeyField;

      if (!string.IsNullOrEmpty(primaryKeyField))
      {
        // A primary key name that is declared but does not resolve to a column is an error
        // (itgenttn107), unlike a table with no primary key at all.
        pkField =
          tableFieldCollection3.GetDatabaseColumnDefinitionByColumnNameUnsafe(
            owner,
            executionOptions,
            primaryKeyField,
            true);

        if (pkField == null)
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenttn107",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn107_user_message_par1").FormatSafe(tableColumns.TableName),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn107_hint")
              );
        }
      }
      else
      {
        pkField = null;
      }

      if (primaryDataSource == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendid414", "Could not parse primary data source.");
      }

      // Candidate rows come from the primary data source with no additional filters; the where
      // clause is applied on top of them below.
      var rowsToDelete =
        primaryDataSource.Execute(
          owner,
          executionOptions,
          sqlExecutionStep,
          parameters,
          null,
          expressionParser,
          queryStatePerExecution);

      // Binds the candidate rows' fields under targetAlias, so where-clause identifiers resolve to
      // positions in those rows.
      var symbolTable =
        SymbolTableFactory.Create(rowsToDelete,
          owner,
          executionOptions,
          targetAlias);

      // Parser over that symbol table. It compiles the where clause and is also handed on to the
      // delete routines.
      var exprParser =
        ExpressionParser.CreateExpressionParser(
          owner,
          executionOptions,
          sqlExecutionStep,
          Manager,
          symbolTable,
          parameters,
          ExecutionEnvironment,
          QueryPlanState);

      // Provider that performs the writes. It is fetched separately from the metadata provider
      // above.
      var writeProvider =
        GetNextProvider(
          owner,
          executionOptions,
          sqlExecutionStep);

      var providerForDelete =
        writeProvider.Provider;

      if (whereClause != null)
      {
        QueryObject whereQueryObject;

        // ParseWhere yields three things: the compiled predicate, a QueryObject form of the filter
        // for providers, and a flag telling whether every filter could be expressed as a simple
        // filter.
        var compiledExpr =
          exprParser.ParseWhere(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            SqlEngine,
            whereClause,
            out whereQueryObject,
            out var allFiltersSimpleIn,
            out var fieldEqualitiesIn);

        // The where expression must be typed bool or bool?. Any other type fails with itgendid009,
        // which names the readable type.
        if (compiledExpr.ExpressionType != typeof(bool)
            && compiledExpr.ExpressionType != typeof(Boolean?)
        )
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgendid009",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did009_user_message"),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did009_hint_par1").FormatSafe(
              compiledExpr.ExpressionType.GetReadableName()));
        }

        // A constant predicate is evaluated once with no row. For example, WHERE 1 = 0 gives false
        // and WHERE NULL gives null, and both return zero rows affected without calling the
        // provider. A constant true falls through, and every row passes the filter.
        if (compiledExpr.IsConstant)
        {
          var constantResult =
            (Boolean?)compiledExpr.Projection(
              owner,
              executionOptions,
              sqlExecutionStep,
              sparseArrayPool,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null);

          if (constantResult != true)
          {
            // Captured by the lambda below, so the result set always reports 0.
            Int64 rowsAffected = 0;

            return
              CreateResultSet(
                owner,
                executionOptions,
                FullTableName,
                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _outerRow, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
                {
                  // The rows-affected count is published only when the result set is enumerated,
                  // not when it is created.
                  _queryStatePerExecution.SetLastRowsAffected(
                    _owner,
                    _executionOptions,
                    rowsAffected);

                  // The result is a single row with one column holding the affected-row count;
                  // every path of this statement returns the same shape.
                  return (new SparseArray[] { SparseArray.CreateWithPooling(_owner, _executionOptions, 1, _sparseArrayPool, rowsAffected) }).ToAsyncEnumerable();
                });
          }
        }

        // Filter the rows to be deleted.

        rowsToDelete =
          new FilterIterator(
            owner,
            executionOptions,
            Manager,
            rowsToDelete,
            (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryState, _row, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
            {
              // Each row is evaluated against the compiled predicate. Only an exact true keeps the
              // row, so a null result (unknown) excludes it, in line with SQL three-valued logic.
              var oResult =
                (Boolean?)compiledExpr.Projection(
                  _owner,
                  _executionOptions,
                  _sqlExecutionStep,
                  _sparseArrayPool,
                  _queryState,
                  _row,
                  _pSqlVariableRow,
                  _oldNewTriggerFields,
                  _oldTriggerRow,
                  _newTriggerRow,
                  _sourceTriggerFields,
                  _sourceTriggerRow);

              // The FilterIterator also receives the cleaned original where text and the
              // QueryObject form of the filter alongside this predicate.
              return oResult == true;
            },
            whereClause.GetOriginalText()?.CleanString(
              owner,
              executionOptions,
              null,
              true,
              true),
            whereQueryObject);

        // The limit is applied after filtering, so it caps matching rows. For example, LIMIT 10
        // deletes at most ten rows that satisfy the where clause. The QueryObject sent to a
        // set-based delete carries only the filter and not this cap, so the simple flag is
        // cleared.
        if (limit != null)
        {
          rowsToDelete =
            new TopIterator(
              owner,
              executionOptions,
              Manager,
              rowsToDelete,
              limit.Value);

          allFiltersSimpleIn = false;
        }

        // The set-based delete needs both provider support and a fully simple filter. If either is
        // missing, control falls through to the row-by-row path at the end of the method.
        if (providerForDelete.SupportsSimpleFilterDelete)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Connected platform supports simple filter deleting.",
            "itgendid276");

          if (allFiltersSimpleIn)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "All where clauses are simple; execute a set-based native SQL delete statement.",
              "itgendid278");

            // Rebinds the filter's column references to the target table's own column definitions
            // before the QueryObject goes to the provider.
            if (whereQueryObject != null)
            {
              SubstributeFieldsOnQueryObject(
                owner,
                executionOptions,
                sqlExecutionStep,
                whereQueryObject,
                tableColumns);
            }

            return
              CreateResultSet(
                owner,
                executionOptions,
                FullTableName,
                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _outerRow, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
                {
                  // Progress, budget and failure log are created inside the lambda, so each
                  // enumeration of the result set starts with a fresh budget and a zero count.
                  var progress = new DmlWriteProgress();
                  var (continueOnErrors, maxSkip) = GetContinueOnErrors(
                    _owner, _executionOptions, _sqlExecutionStep, Manager,
                    ContinueOnErrorsClause);
                  progress.Budget = new BulkModificationBudget(
                    continueOnErrors, maxSkip,
                    _executionOptions.SqlExecutionId,
                    ResultSetName, "delete", null, FullTableName);
                  progress.FailureLog = GetDmlRowFailureLog(Manager);

                  // DeleteDirect runs inside EndWriteOnFailureAsync, which receives the same
                  // progress object that the delete routine updates.
                  return EndWriteOnFailureAsync(
                    _owner, _executionOptions, _queryStatePerExecution,
                    progress, () => DeleteDirect(
                      _owner,
                      _executionOptions,
                      _sqlExecutionStep,
                      _queryStatePerExecution,
                      _sparseArrayPool,
                      tableColumns,
                      providerForDelete,
                      parameters,
                      whereQueryObject,
                      exprParser,
                      rowsToDelete,
                      pkField,
                      _pSqlVariableRow,
                      _oldNewTriggerFields,
                      _oldTriggerRow,
                      _newTriggerRow,
                      _sourceTriggerFields,
                      _sourceTriggerRow,
                      progress));
                });
          }
        }
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "There is no where clause.",
          "itgendid255");

        // With no where clause, an empty QueryObject is the filter passed to the set-based delete,
        // so no condition restricts which rows of the table it removes.
        var whereQueryObject =
          new QueryObject();

        // A LIMIT cannot be expressed as a simple filter, so it forces row-by-row deletion.
        if (limit != null)
        {
          rowsToDelete =
            new TopIterator(
              owner,
              executionOptions,
              Manager,
              rowsToDelete,
              limit.Value);
        }

        // The limit == null test keeps a capped delete off the set-based path, because the empty
        // QueryObject cannot carry the cap.
        if (providerForDelete.SupportsSimpleFilterDelete && limit == null)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Connected platform supports simple filter deleting.",
            "itgendid277");

          return
            CreateResultSet(
              owner,
              executionOptions,
              FullTableName,
              (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _outerRow, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
              {
                var progress = new DmlWriteProgress();
                var (continueOnErrors, maxSkip) = GetContinueOnErrors(
                  _owner, _executionOptions, _sqlExecutionStep, Manager,
                  ContinueOnErrorsClause);
                progress.Budget = new BulkModificationBudget(
                  continueOnErrors, maxSkip,
                  _executionOptions.SqlExecutionId,
                  ResultSetName, "delete", null, FullTableName);
                progress.FailureLog = GetDmlRowFailureLog(Manager);

                return EndWriteOnFailureAsync(
                  _owner, _executionOptions, _queryStatePerExecution,
                  progress, () => DeleteDirect(
                    _owner,
                    _executionOptions,
                    _sqlExecutionStep,
                    _queryStatePerExecution,
                    _sparseArrayPool,
                    tableColumns,
                    providerForDelete,
                    parameters,
                    whereQueryObject,
                    exprParser,
                    rowsToDelete,
                    pkField,
                    _pSqlVariableRow,
                    _oldNewTriggerFields,
                    _oldTriggerRow,
                    _newTriggerRow,
                    _sourceTriggerFields,
                    _sourceTriggerRow,
                    progress));
              });
        }
      }

      // This point is reached in three cases: the provider lacks simple filter deletes, the where
      // clause is not fully simple, or a limit is set.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Delete statement requires one-by-one handling of rows to be deleted.",
        "itgendid275");

      return
        CreateResultSet(
          owner,
          executionOptions,
          FullTableName,
          (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _outerRow, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
          {
            // Same per-enumeration setup as the set-based paths, but the work is done by
            // DeletePrefetchRows over the filtered and capped rows.
            var progress = new DmlWriteProgress();
            var (continueOnErrors, maxSkip) = GetContinueOnErrors(
              _owner, _executionOptions, _sqlExecutionStep, Manager,
              ContinueOnErrorsClause);
            progress.Budget = new BulkModificationBudget(
              continueOnErrors, maxSkip,
              _executionOptions.SqlExecutionId,
              ResultSetName, "delete", null, FullTableName);
            progress.FailureLog = GetDmlRowFailureLog(Manager);

            return EndWriteOnFailureAsync(
              _owner, _executionOptions, _queryStatePerExecution,
              progress, () => DeletePrefetchRows(
                _owner,
                _executionOptions,
                _sqlExecutionStep,
                _queryStatePerExecution,
                _sparseArrayPool,
                exprParser,
                rowsToDelete,
                tableColumns,
                providerForDelete,
                parameters,
                pkField,
                _pSqlVariableRow,
                _oldNewTriggerFields,
                _oldTriggerRow,
                _newTriggerRow,
                _sourceTriggerFields,
                _sourceTriggerRow,
                progress));
          });
    }


    /// <summary>
    /// Deletes one row at a time. The candidate rows are projected to the primary key (plus a
    /// partition column when needed) and fully read into memory, then a single-row equality delete
    /// is issued for each key. Because of this, the source is completely read before the first
    /// delete runs. It yields one row holding the total deleted.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> DeletePrefetchRows(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution,
      SparseArrayPool sparseArrayPool,
      ExpressionParser exprParser,
      FirehoseResultSet rowsToDelete,
      ObjectDefinition objectDefinition,
      IDataProvider providerForMetadata,
      ParameterList parameters,
      DatabaseColumn pkField,
      ISparseArray pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields,
      ISparseArray oldTriggerRow,
      ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields,
      ISparseArray sourceTriggerRow,
      DmlWriteProgress progress)
    {

      #region PrefetchPK

      // The partition column matters only for partition-specific objects; its name comes from the
      // provider's PartitionCodeColumnName.
      var partitionFieldName =
        null as string;

      if (objectDefinition.IsPartitionSpecific)
      {
        partitionFieldName =
          providerForMetadata.PartitionCodeColumnName;
      }
      else
      {
        partitionFieldName = null;
      }

      // Finds the partition column among the candidate row fields with the case rules of
      // ColumnNameComparer. SingleOrDefault throws if more than one field matches, and yields null
      // if none does.
      var partitionField =
        !string.IsNullOrEmpty(partitionFieldName)
          ? rowsToDelete?
            .Fields
            .Where(f => SqlUtility.ColumnNameComparer.Equals(f.Name, partitionFieldName))
            .SingleOrDefault()
          : null;

      // Capacity 2 covers the primary key and the optional partition column.
      var selectListFields =
        new List<(int Position, DatabaseColumn ResultField, DatabaseColumn SourceField, Boolean Aliased, string NewAlias)>(2);

      // Row-by-row deletion identifies rows only by primary key, so a table without one fails here
      // with itgendid086.
      if (pkField == null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgendid086",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did086_user_message_par1").FormatSafe(
            FullTableName),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did086_hint"));
      }

      // Tuples hold the source position, no separate result field, no alias and no new alias name,
      // so the column keeps its source name.
      selectListFields.Add(
        (pkField.Position, null, pkField, false, null));

      if (partitionField != null)
      {
        selectListFields
          .Add((partitionField.Position, null, partitionField, false, null));
      }

      // Projects each candidate row down to the key columns, so the rows held in memory below
      // carry only those values.
      rowsToDelete =
        new SelectListIterator(
          owner,
          executionOptions,
          Manager,
          rowsToDelete,
          selectListFields,
          false);

      // Locates the key in the projected fields by exact name comparison. If it is missing, the
      // index falls back to -1 and error itgendid076 follows.
      var primaryKeyIndex =
        rowsToDelete
          .Fields
          .Where(f => f.Name == pkField.Name)
          .Select(f => (int?)f.Position)
          .SingleOrDefault() ?? -1;

      if (primaryKeyIndex < 0)
      {
        throw new DraritixSqlException(
          owner,
          executionOptions,
          "itgendid076",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did076_user_message"));
      }

      // Stays null when there is no partition column. It becomes -1 when the partition field is
      // not found in the projected fields.
      var partitionColumnIndex =
        partitionField != null
          ? rowsToDelete
            .Fields
            .Where(f => f.Name == partitionField.Name)
            .Select(f => (int?)f.Position)
            .SingleOrDefault() ?? -1
          : (int?)null;

      #endregion PrefetchPK

      // Describes the target table for the provider's or the Manager's Delete call.
      var entityFields =
        new DynamicEntityFieldCollection(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition);

      var writeCatalog =
        entityFields.GetFullQualifiedName(owner, executionOptions);

      // A child execution step of kind DataContainerWrite records the physical write. It is stored
      // on progress, which the EndWriteOnFailureAsync wrapper also holds.
      var writeSqlExecutionStep =
        new SqlExecutionStep(
          owner,
          executionOptions,
          sqlExecutionStep,
          $@"Data container write on '{writeCatalog}'",
          "delete",
          writeCatalog,
          null,
          null,
          DateTime.UtcNow,
          null,
          null,
          null,
          null,
          null,
          SqlExecutionStepKind.DataContainerWrite);

      progress.WriteSqlExecutionStep = writeSqlExecutionStep;

      // The physical write hook is invoked once with the operation name before any row is deleted.
      SqlEngine.PhysicalWriteHook(
        owner,
        executionOptions,
        "delete");

      if (pkField == null)
      {
        throw new DraritixSqlException(
          owner,
          executionOptions,
          "itgensql079",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql079_user_message"));
      }

      // The key's database data type must be known. It also appears in the per-row trace of the
      // delete filter.
      if (string.IsNullOrEmpty(pkField.DatabaseDataType))
      {
        throw new DraritixSqlException(
          owner,
          executionOptions,
          "itgensql080",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql080_user_message"));
      }

      // Running total of deleted rows. It is added to only after a delete call succeeds.
      var numberOfRecords = 0L;

      // Materialises every projected key row before deleting anything; the cancellation token is
      // honoured while reading.
      var rows =
        await rowsToDelete.GetDataEnumerator(
          owner,
          executionOptions,
          queryStatePerExecution,
          sqlExecutionStep,
          sparseArrayPool,
          pSqlVariableRow,
          oldNewTriggerFields,
          oldTriggerRow,
          newTriggerRow,
          sourceTriggerFields,
          sourceTriggerRow)
          .ToArrayAsync(executionOptions.CancellationToken).ConfigureAwait(false);

      // Watcher over the projected key fields. Each row is offered to it before that row's delete
      // is attempted.
      var watcher =
        GetWatcherOfWrite(
          owner,
          executionOptions,
          writeSqlExecutionStep,
          rowsToDelete.Fields);

      var writeCount = 0L;

      foreach (var row in rows)
      {
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        var verdict =
          await OfferRowToWatcherAsync(
            owner,
            executionOptions,
            watcher,
            writeSqlExecutionStep,
            row).ConfigureAwait(false);

        // Resolved per row. With a rotator, GetNext is called once for each row; without one, the
        // cached default container is reused.
        var providerDataContainerDefinition =
          GetNextProvider(owner, executionOptions, sqlExecutionStep);

        var providerForDelete =
          providerDataContainerDefinition.Provider;

        // Counts attempted rows, failed ones included, and is handed to the budget check when a
        // row fails.
        writeCount++;

        // Failures are filtered by the budget. RuleOutBreach returning false swallows the
        // exception and moves on to the next row. A true result, or no budget at all (null
        // compared with false), lets the exception propagate and ends the delete. Row values are
        // serialised only when the budget asks for them.
        try
        {
          var primaryKeyValue = row[primaryKeyIndex];

          var singleRowQueryObject =
            new QueryObject();

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $@"Filter delete on {pkField.Name} ({pkField.DatabaseDataType}) = {primaryKeyValue} ({primaryKeyValue?.GetType().Name}).",
            "itgendid252");

          // The row is identified by primary key equality. When the partition column is present,
          // its equality is joined with And.
          singleRowQueryObject.AddFilter(
            owner,
            executionOptions,
            pkField,
            CompareOperator.Equals,
            primaryKeyValue,
            null,
            LogicalOperator.And,
            EquationOperation.None);

          if (partitionField != null
              && partitionColumnIndex.HasValue
          )
          {
            var partitionValue =
              row[partitionColumnIndex.Value];

            singleRowQueryObject.AddFilter(
              owner,
              executionOptions,
              partitionField,
              CompareOperator.Equals,
              partitionValue,
              null,
              LogicalOperator.And,
              EquationOperation.None);
          }

          // Without a provider, the delete goes through the Manager instead; only the provider
          // branch checks a status.
          if (providerForDelete != null)
          {
            var (dmlStatus, numberDeleted) =
              providerForDelete.Delete(
                owner,
                executionOptions,
                writeSqlExecutionStep,
                entityFields,
                singleRowQueryObject);

            // A non-success status is raised as an exception, so it passes through the same budget
            // filter as a thrown failure.
            if (!dmlStatus.IsSuccessState())
            {
              throw new ValidationException(
                owner,
                executionOptions,
                "itgensql055",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql055_user_message_par2").FormatSafe(providerForDelete.Name, dmlStatus)
              );
            }

            numberOfRecords += numberDeleted;
          }
          else
          {
            numberOfRecords +=
              Manager.Delete(
                owner,
                executionOptions,
                writeSqlExecutionStep,
                entityFields,
                singleRowQueryObject,
                null);
          }

          // Updated after each successful row, so the progress object always holds the partial
          // count if a later row ends the delete.
          progress.RowsAffected = numberOfRecords;
        }
        catch (Exception rowFailure)
          when (progress.Budget?.RuleOutBreach(
            owner, executionOptions, rowFailure, writeCount,
            () => BulkModificationBudget.RowValuesAsJson(
              row,
              rowsToDelete.Fields),
            "failed") == false)
        {
          // 'continue on errors': a deleted row is gone; the rows
          // already deleted stay deleted.
        }

        // The verdict is checked after the delete. A row that was answered with Stop is still
        // deleted, and the loop ends after it.
        if (verdict == SqlExecutionRowTapVerdict.Stop)
        {
          break;
        }
      }

      // Called once after the loop, before the write step is ended and the count is published.
      progress.Budget?.RuleOutBreach(owner, executionOptions);

      // Both count arguments receive the number of rows actually deleted, not the number
      // attempted.
      writeSqlExecutionStep.End(
          owner,
          executionOptions,
          numberOfRecords,
          numberOfRecords, null, null, null, null);

      queryStatePerExecution.SetLastRowsAffected(
        owner,
        executionOptions,
        numberOfRecords);

      yield return
        SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, numberOfRecords);
    }

    /// <summary>
    /// Removes all matching rows with a single provider Delete that takes the whole filter. If that
    /// call reports failure, or throws under continue-on-errors with a non-fatal exception, the
    /// work is redone row by row through DeletePrefetchRows over the same filtered rows.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> DeleteDirect(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution,
      SparseArrayPool sparseArrayPool,
      ObjectDefinition objectDefinition,
      IDataProvider provider,
      ParameterList parameters,
      QueryObject whereQueryObject,
      ExpressionParser exprParser,
      FirehoseResultSet rowsToDelete,
      DatabaseColumn pkField,
      ISparseArray pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields,
      ISparseArray oldTriggerRow,
      ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields,
      ISparseArray sourceTriggerRow,
      DmlWriteProgress progress)
    {
      var entityFields =
        new DynamicEntityFieldCollection(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition);

      var writeCatalog =
        entityFields.GetFullQualifiedName(owner, executionOptions);

      var writeSqlExecutionStep =
        new SqlExecutionStep(
          owner,
          executionOptions,
          sqlExecutionStep,
          $@"Data container write on '{writeCatalog}'",
          "delete",
          writeCatalog,
          null,
          null,
          DateTime.UtcNow,
          null,
          null,
          null,
          null,
          null,
          SqlExecutionStepKind.DataContainerWrite);

      // Registers this write step on progress. The fallback below replaces it with its own step.
      progress.WriteSqlExecutionStep = writeSqlExecutionStep;

      // Only the start of the write is offered to the watcher here; per-row offers happen only on
      // the fallback path.
      await OfferStartToWatcherAsync(
        owner,
        executionOptions,
        writeSqlExecutionStep).ConfigureAwait(false);

      if (provider != null)
      {
        ActionResultStatus sparseStatusResult;
        long numberOfRecords;

        // Exceptions are caught only when continue-on-errors is on and the failure is not fatal.
        // Such a failure is logged as a warning and turned into an Error status, which triggers
        // the row-by-row fallback. Any other exception propagates unchanged.
        try
        {
          (sparseStatusResult, numberOfRecords) =
            provider.Delete(
              owner,
              executionOptions,
              writeSqlExecutionStep,
              entityFields,
              whereQueryObject);
        }
        catch (Exception exception)
          when ((progress.Budget?.ContinueOnErrors ?? false)
                && !BulkModificationBudget.IsFatalFailure(owner, executionOptions, exception))
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"The delete from the filter of '{writeCatalog}' failed; the rows are written one at a time under 'continue on errors': {exception.Message}",
            "itgensql968",
            LoggingLevel.Warning,
            null,
            null,
            null,
            null,
            null,
            null,
            writeCatalog);

          sparseStatusResult = ActionResultStatus.Error;
          numberOfRecords = 0L;
        }

        // Any non-success status triggers the fallback, with or without continue-on-errors. The
        // set-based step is ended with zero counts first, because DeletePrefetchRows opens and
        // ends its own write step.
        if (!sparseStatusResult.IsSuccessState())
        {
          writeSqlExecutionStep.End(
            owner,
            executionOptions,
            0L,
            0L, null, null, null, null);

          await foreach (var row in
            DeletePrefetchRows(
              owner,
              executionOptions,
              sqlExecutionStep,
              queryStatePerExecution,
              sparseArrayPool,
              exprParser,
              rowsToDelete,
              objectDefinition,
              provider,
              parameters,
              pkField,
              pSqlVariableRow,
              oldNewTriggerFields,
              oldTriggerRow,
              newTriggerRow,
              sourceTriggerFields,
              sourceTriggerRow,
              progress)
              .WithCancellation(executionOptions.CancellationToken)
              .ConfigureAwait(false))
          {
            yield return row;
          }

          // The fallback has already published the count and yielded the result row, so nothing
          // more may be yielded.
          yield break;
        }

        progress.RowsAffected = numberOfRecords;

        writeSqlExecutionStep.End(
          owner,
          executionOptions,
          numberOfRecords,
          numberOfRecords, null, null, null, null);

        queryStatePerExecution.SetLastRowsAffected(
          owner,
          executionOptions,
          numberOfRecords);

        yield return
          SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, numberOfRecords);
      }
      else
      {
        // The Manager path makes a single Delete call with the whole filter and has no row-by-row
        // fallback.
        var rowsAffected =
          Manager.Delete(
            owner,
            executionOptions,
            writeSqlExecutionStep,
            entityFields,
            whereQueryObject,
            null);

        writeSqlExecutionStep.End(
          owner,
          executionOptions,
          rowsAffected,
          rowsAffected,
          null,
          null,
          null,
          null);

        queryStatePerExecution.SetLastRowsAffected(
          owner,
          executionOptions,
          rowsAffected);

        yield return
          SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, rowsAffected);
      }
    }

    /// <summary>
    /// Rebinds column references in the filters to the target table's column definitions by name.
    /// This covers the filtered field, the compared value when it is a column, and the second
    /// between bound when it is a column. A name the table does not know leaves the existing
    /// reference unchanged.
    /// </summary>
    private void SubstributeFieldsOnQueryObject(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      QueryObject queryObject,
      ObjectDefinition objectDefinition)
    {
      if (queryObject != null)
      {
        var objectFields1 =
          objectDefinition.GetFields(
            owner,
            executionOptions,
            sqlExecutionStep);

        foreach (var simpleFilterIn
          in queryObject.GetAllFilters())
        {
          if (simpleFilterIn.Field != null)
          {
            var field1DbcdIn =
              simpleFilterIn.Field as DatabaseColumn;

            var field2InIn =
              objectFields1.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                owner,
                executionOptions,
                field1DbcdIn.Name);

            if (field2InIn != null)
            {
              simpleFilterIn.Field = field2InIn;
            }
          }

          // Value for '=' is a column?
          if (simpleFilterIn.Value is DatabaseColumn valueDbcdIn)
          {
            var value2DatabaseColumnDefinitionIn =
              objectFields1.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                owner,
                executionOptions,
                valueDbcdIn.Name
              );

            if (value2DatabaseColumnDefinitionIn != null)
            {
              simpleFilterIn.Value =
                value2DatabaseColumnDefinitionIn;
            }
          }

          // Value 2 for 'between' is a column?
          if (simpleFilterIn.Value2 is DatabaseColumn value2Dbcd)
          {
            var valueDbcd2In =
              objectFields1.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                owner,
                executionOptions,
                value2Dbcd.Name);

            if (valueDbcd2In != null)
            {
              simpleFilterIn.Value2 = valueDbcd2In;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the container to write to. With a rotator, every call asks it for the next
    /// container. Otherwise the default is resolved once and cached in defaultRotatorDataContainer,
    /// so repeated calls return the same instance.
    /// </summary>
    private RotatedDataContainer GetNextProvider(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep)
    {
      if (DataContainerRotator != null)
      {
        return
          DataContainerRotator.GetNext(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager);
      }

      // First use only. It requires an active connection provider (itgendid304 otherwise), lets
      // GetDefaultProviderOfWrite choose the writer for this table, and caches it under its
      // non-null alias.
      if (defaultRotatorDataContainer == null)
      {
        var provider =
          Manager.ActiveConnectionProvider;

        if (provider == null)
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgendid304",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did148_user_message"),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did148_hint"));
        }

        provider =
          (IConnectionDataProvider)GetDefaultProviderOfWrite(owner, executionOptions, sqlExecutionStep, provider, new ObjectSpecification(CatalogName, SchemaName, TableName));

        defaultRotatorDataContainer =
          new RotatedDataContainer(
                provider.DataContainerAliasNotNull,
                provider);
      }

      return defaultRotatorDataContainer;
    }

    /// <summary>
    /// Reads the DELETE parse node into this tree's fields and returns this tree. A distributed
    /// database without a rotator is rejected here, before any execution.
    /// </summary>
    protected override QueryTree<DraritixSQL.DeleteStatementContext> OnPrepare(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DraritixSQL.DeleteStatementContext context)
    {
      if (context == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensql608", "Context has no value.");
      }

      var tableSpecificationTherein =
        context.tableSpecWithRotator();

      if (tableSpecificationTherein == null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgensql105",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql105_user_message"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql105_hint")
        );
      }

      // The table specification, rotator included, becomes the primary row source whose rows are
      // the delete candidates.
      primaryDataSource =
        (IDataSourceTree)QueryTree.CreateFrom(
          owner,
          executionOptions,
          sqlExecutionStep,
          Manager,
          tableSpecificationTherein,
          ExecutionEnvironment,
          QueryPlanState);

      // When the statement has no alias, a null identifier is passed to GetNameFromIdentifier.
      targetAlias =
        TransformToExpression.GetNameFromIdentifier(
          owner,
          executionOptions,
          sqlExecutionStep,
          context.aliased()?.identifier(),
          true);

      var executionHints =
        context.executionHints();

      if (executionHints != null)
      {
        // Hints require the DraritixSqlHints module; without it the statement fails with
        // itgenlic755.
        var licensingExecutionHintsIn =
          LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlHints");

        if (!licensingExecutionHintsIn)
        {
          throw new DraritixLicenceException(
            owner,
            executionOptions,
            "itgenlic755",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic755_user_message"));
        }

        if (primaryDataSource.ExecutionHints == null)
        {
          primaryDataSource.ExecutionHints =
            new ExecutionHints();
        }

        // Skips the first and the last child of the hints node and parses each child in between as
        // one hint. For example, with five children, indices 1, 2 and 3 are parsed.
        for (var c = 1; c < executionHints.ChildCount - 1; c++)
        {
          var child =
            executionHints.GetChild(c);

          primaryDataSource.ExecutionHints.Add(
            ExpressionUtility.ParseExecutionHint(
              owner,
              executionOptions,
              sqlExecutionStep,
              Manager,
              child));
        }
      }

      (CatalogName, SchemaName, TableName, FullTableName, _) =
                    TransformToExpression.ParseFullTableIdentifier(owner, executionOptions, sqlExecutionStep, Manager, tableSpecificationTherein.fullTableIdentifier(), null);

      // Null when the table specification has no distributed alias or rotator directive.
      DataContainerRotator =
          TransformToExpression.ParseRotator(owner, executionOptions, sqlExecutionStep, tableSpecificationTherein.distributedAliasOrRotatorDirective());

      // In a distributed database, a delete must name its target container. The error lists the
      // non-empty aliases of the active containers in order of preference, and it names the table
      // when a table name was parsed.
      if (DataContainerRotator == null && Manager.GetIsDistributedDatabase(owner, executionOptions))
      {
        var activeDataContainerList =
          StringifyFormat.JoinNull(", ",
              Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                  .Select(x => x.Key)
                  .Where(x => !string.IsNullOrEmpty(x)));

        if (!string.IsNullOrEmpty(FullTableName))
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgendid186",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did186_user_message"),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did186_hint_par2").FormatSafe(FullTableName, activeDataContainerList));
        }

        throw new ValidationException(owner,
          executionOptions,
          "itgendid187",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did187_user_message"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did187_hint_par1").FormatSafe(activeDataContainerList));
      }

      // Stays null when the statement has no where clause, which selects the no-filter branch
      // during execution.
      whereClause = context.whereClause();

      // The null-conditional passes null when there is no limit clause.
      limit =
        Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, Manager, context.limitClause()?.numericConstant());

      ContinueOnErrorsClause = context.continueOnErrorsClause();

      // Read after the hints loop above, so any ResultSetNameExecutionHint given in this
      // statement's hints is already present.
      ResultSetName = primaryDataSource.ExecutionHints?.OfType<ResultSetNameExecutionHint>().FirstOrDefault()?.Name;

      return this;
    }
}
