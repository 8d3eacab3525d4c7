/*
 * Executes a SQL UPDATE against one table of a data provider. OnPrepare reads the parse tree into
 * fields once: the source data, the alias, the SET list, WHERE, LIMIT, the error-tolerance clause,
 * the table name and an optional rotator. OnExecute checks the licence and resolves the target
 * object, then returns a lazily run result set whose producer calls UpdateInternal. UpdateInternal
 * validates the SET targets and masks, then filters and limits the source rows. It then picks
 * UpdateDirect, one filter-based update on the provider, or UpdatePrefetchRows, one update per
 * source row by primary key. Each path that completes yields a single row holding the affected row
 * count.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;


namespace Draritix.Sql.V1
{
  /// <summary>
  /// Implements a parse tree for the update statement.
  /// </summary>
  internal class UpdateStatementTree : QueryTree<DraritixSQL.UpdateStatementContext>
  {
    /// <summary>
    /// Source tree built from the table specification in OnPrepare. UpdateInternal executes it to
    /// get the candidate rows and throws a system error if it is still null.
    /// </summary>
    private IDataSourceTree primaryDataSource;
    /// <summary>
    /// Alias from the statement's aliased clause. It names the source rows in the symbol table, so
    /// SET and WHERE expressions can refer to them through it.
    /// </summary>
    private string          targetAlias;
    /// <summary>
    /// WHERE clause parse node, null when the statement has none. Its presence selects one of the
    /// two branches of the set-based region in UpdateInternal.
    /// </summary>
    private DraritixSQL.WhereClauseContext whereClause;
    /// <summary>
    /// SET list parse node, checked non-null in OnPrepare. It is turned into an ordered
    /// column-to-expression dictionary at execution time.
    /// </summary>
    private DraritixSQL.UpdateValuesListContext updateValuesListContext;
    /// <summary>
    /// Optional LIMIT row count. When it has a value, a TopIterator caps the rows and the set-based
    /// update is ruled out, because a single filter update could not honour the cap.
    /// </summary>
    private long?                                      limit;
    /// <summary>
    /// Parse node for the continue-on-errors clause. At execution it is turned into the auto flag
    /// and maximum failure count of the row failure budget.
    /// </summary>
    private DraritixSQL.ContinueOnErrorsClauseContext ContinueOnErrorsClause { get; set; }
    /// <summary>
    /// Name taken from the first result-set-name execution hint. It is passed to the failure budget
    /// and is null when no such hint exists.
    /// </summary>
    private string                                           ResultSetName          { get; set; }
    /// <summary>
    /// Catalog, schema and table parts are filled by OnPrepare from the full table identifier. They
    /// form the ObjectSpecification used for metadata lookup and for choosing the default write
    /// provider.
    /// </summary>
    public          string                                   CatalogName            { get; private set; }
    public          string                                   SchemaName             { get; private set; }
    public          string                                   TableName              { get; private set; }
    /// <summary>
    /// Display name of the target table, used in error messages, the failure budget and the result
    /// set name. In OnPrepare, an empty value selects the other error text for distributed
    /// databases.
    /// </summary>
    public          string                                   FullTableName          { get; set; }
    /// <summary>
    /// Rotator parsed from the table specification. When present, each GetNextProvider call asks it
    /// for the next container; when null, a cached default container is used instead.
    /// </summary>
    private         DataContainerRotator                     DataContainerRotator   { get; set; }
    /// <summary>
    /// Cache for the default container when no rotator is given. It is filled on the first
    /// GetNextProvider call and reused for the life of this tree.
    /// </summary>
    private RotatedDataContainer defaultRotatorDataContainer;

    /// <summary>
    /// Creates a tree node for queries which operates on the specified owner and translation.
    /// </summary>
    /// <param name="owner">State container.</param>
    /// <param name="executionOptions">The execution options</param>
    /// <param name="sqlExecutionStep">The SQL execution step within which this operation executes.</param>
    /// <param name="manager">Connection manager for alerting.</param>
    /// <param name="executionEnvironment"></param>
    /// <param name="queryPlanState"></param>
    public UpdateStatementTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState )
      : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {}

    /// <summary>
    /// Entry point of execution. It refuses to run unless the update module is licensed and leaves
    /// all further work to ExecuteAfterLicenceCheck.
    /// </summary>
    protected override FirehoseResultSet OnExecute(
      GlobalState            owner,
      ExecutionOptions       executionOptions,
      SqlExecutionStep       sqlExecutionStep,
      SparseArrayPool        sparseArrayPool,
      ParameterList          parameters,
      QueryObject            additionalFilters,
      ExpressionParser       expressionParser,
      IQueryStatePerExecution queryStatePerExecution)
    {
      // The licence is checked at each execution rather than at prepare time, so a prepared tree
      // still cannot run once the module is unlicensed.
      if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlUpdate"))
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic212",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic212_user_message"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic212_hint"));
      }

      // Kept as a separate internal method, so the steps after the check can be reached without
      // the licence gate.
      return ExecuteAfterLicenceCheck(owner, executionOptions, sqlExecutionStep, sparseArrayPool, parameters, additionalFilters, expressionParser, queryStatePerExecution);
    }

    /// <summary>
    /// The steps of the execution after the licence check of <see cref="OnExecute"/>.
    /// </summary>
    internal FirehoseResultSet ExecuteAfterLicenceCheck(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
    {
      // Resolves the write provider at this point as well, so that a missing provider or object is
      // reported before any result set is built.
      RotatedDataContainer containerRotator = GetNextProvider(owner, executionOptions, sqlExecutionStep);

      // The trace only records which route is taken: an explicit rotator alias, or the primary
      // data container.
      if (DataContainerRotator != null)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
                                  // Update data from a provider with alias '~1'.
                                  $"Update data from a remote data container with alias '{DataContainerRotator.DataContainerAlias}', instantiate a provider.",
                                  "itgendid258",
                                  LoggingLevel.Debug);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions,
                                  // Update data from the default provider.
                                  "Update data from the primary data container.",
                                  "itgendid257",
                                  LoggingLevel.Debug);
      }

      // Without a provider there is nothing to read metadata from or write to, so execution stops
      // with a validation error.
      if (containerRotator.Provider == null)
      {
        throw new ValidationException(
            owner,
            executionOptions,
            "itgendid149",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did149_user_message"),
            null);

      }

      // Filled from Item2 of the metadata call. Item1 carries the status that decides whether the
      // lookup succeeded.
      DataContainerColumnMetadata objectsMetadata;
      // Any failure in the lookup, including the validation error raised below for a failed
      // status, is enriched with provider properties before it is rethrown.
      try
      {
        // The object is looked up by catalog, schema and table name. The trailing true is passed
        // on to the provider unchanged.
        var checkResult = containerRotator.Provider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(CatalogName, SchemaName, TableName), true);
        objectsMetadata = checkResult.Item2;

        // A non-success status is turned into a validation error that names the provider and the
        // status.
        if (!checkResult.Item1.IsSuccessState())
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgendid106",
            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did106_user_message_par2"), ((IBasicProviderInfo)containerRotator.Provider).Name, checkResult.Item1),
            null);
        }
      }
      catch (Exception e)
      {
        containerRotator.Provider.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, e);
        // A bare throw keeps the original stack trace after the provider properties have been
        // added.
        throw;
      }

      // Only the first metadata entry is used, and it must be an ObjectDefinition. A null or empty
      // metadata result, or another entry type, ends in the not-found error.
      if (!(objectsMetadata?.FirstOrDefault().Value is ObjectDefinition objectDefinition))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgendid113",
          // Er is geen bewerkbaar object met de naam '~1' gevonden op de actieve database providers.
          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did113_user_message_par1"), FullTableName));
      }

      // Objects that refuse updates are rejected before any row is read. The message lists which
      // operations the object does allow.
      if (!objectDefinition.CanUpdate)
      {
        string operationNamesSupported = objectDefinition.GetSupportedOperationsLabel(owner, executionOptions);

        throw new DraritixSqlException(
          owner,
          executionOptions,
          "itgendid155",
          // This object named '~1' does not support updating; only ~2 are possible.
          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did155_user_message_par2"), objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), operationNamesSupported),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did155_hint"));
      }

      // The result set is lazy: the delegate below runs only when the result is enumerated. The
      // objectDefinition resolved here is captured for it.
      return CreateResultSet(
        owner,
        executionOptions,
        FullTableName,
        (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _outerRow, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
        {
          // A fresh progress accumulator is made on each run of the delegate. It carries the
          // failure budget, the failure log, the rows affected and the write step shared by the
          // update paths.
          QueryTree.DmlWriteProgress progress = new QueryTree.DmlWriteProgress();
          (bool auto, long? max) continueOnErrors = QueryTree.GetContinueOnErrors(
            _owner, _executionOptions, _sqlExecutionStep, Manager, ContinueOnErrorsClause);
          // The budget gets the auto flag and maximum from the continue-on-errors clause, plus the
          // execution id, result set name, operation name and table name used when reporting
          // failures.
          progress.Budget = new QueryTree.BulkModificationBudget(
            continueOnErrors.auto, continueOnErrors.max,
            _executionOptions.SqlExecutionId, ResultSetName, "update", null, FullTableName);
          progress.FailureLog = QueryTree.GetDmlRowFailureLog(Manager);
          // The update runs inside the failure-aware wrapper, so a failing write can be ended
          // using the progress gathered so far.
          return QueryTree.EndWriteOnFailureAsync(
            _owner, _executionOptions, _queryStatePerExecution, progress,
            () => UpdateInternal(
              _owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, objectDefinition, parameters,
              _queryStatePerExecution, _pSqlVariableRow,
              _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow,
              progress));
        }
      );
    }

    /// <summary>
    /// Update the rows asynchronously across the remote provider (iterator).
    /// </summary>
    /// <remarks>The provider may have rotated / refreshed since parse time, so it is
    /// always resolved with the provider of the execution time.</remarks>
    /// <param name="owner">State container.</param>
    /// <param name="executionOptions">The execution options</param>
    /// <param name="sqlExecutionStep">The SQL execution step within which this operation executes.</param>
    /// <param name="sparseArrayPool">The sparsearray pool to use when allocating new data array for DML etc.</param>
    /// <param name="objectDefinition"></param>
    /// <param name="parameters">The parameters of the execution to use when executing functions.</param>
    /// <param name="queryStatePerExecution"></param>
    /// <param name="pSqlVariableRow"></param>
    /// <param name="oldNewTriggerFields">The trigger column metadata.</param>
    /// <param name="oldTriggerRow">The old trigger variables.</param>
    /// <param name="newTriggerRow">The new trigger variables.</param>
    /// <param name="sourceTriggerFields">The source trigger column metadata.</param>
    /// <param name="sourceTriggerRow">The source trigger variables.</param>
    /// <param name="progress">The write-with-failure-budget progress accumulator.</param>
    /// <returns>Iterator for the execution.</returns>
    private IAsyncEnumerable<ISparseArray> UpdateInternal(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SparseArrayPool sparseArrayPool,
      ObjectDefinition objectDefinition,
      ParameterList parameters,
      IQueryStatePerExecution queryStatePerExecution,
      ISparseArray pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields,
      ISparseArray oldTriggerRow,
      ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields,
      ISparseArray sourceTriggerRow,
      QueryTree.DmlWriteProgress progress)
    {
      // OnPrepare must have run first; without a source tree there are no rows to select for the
      // update.
      if (primaryDataSource == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensql554",
          "Primary data source missing.");
      }

      // This first parser has no symbol table. It is only needed to execute the source tree that
      // produces the candidate rows.
      ExpressionParser exprParser =
        ExpressionParser.CreateExpressionParser(
          owner, executionOptions, sqlExecutionStep, Manager,
          null, parameters, ExecutionEnvironment, QueryPlanState, null, null);

      // Runs the source query with no additional filters. The WHERE clause is applied later by a
      // FilterIterator, not pushed into this execution.
      FirehoseResultSet rowsToUpdate = primaryDataSource.Execute(
        owner, executionOptions, sqlExecutionStep, parameters, null, exprParser, queryStatePerExecution);

      // Builds symbols from the columns of the source rows under targetAlias. This is how SET and
      // WHERE expressions resolve column references.
      SqlSymbolTable symbolTable =
        SymbolTableFactory.CreateReturnDataSymbolTable(rowsToUpdate, owner, executionOptions, targetAlias);

      // This second parser resolves names through the source symbol table. Its callback also lets
      // expressions read the old, new and source trigger rows.
      ExpressionParser exprParserWithTableAliases =
        ExpressionParser.CreateExpressionParser(
          owner, executionOptions, sqlExecutionStep, Manager, symbolTable,
          parameters,
          ExecutionEnvironment, QueryPlanState,
          (t) => ExpressionUtility.TryGetTriggerVariableRow(
                   owner, executionOptions, t,
                   oldTriggerRow, newTriggerRow, sourceTriggerRow),

          null);

      // Column-to-expression map of the SET clause. Duplicate target columns are already rejected
      // while it is built.
      Dictionary<string, 
        DraritixSQL.UpdateValueContext> updateValues =
          GetUpdateValuesList(owner, executionOptions, sqlExecutionStep, updateValuesListContext,
            exprParserWithTableAliases);

      // Check target table.
      DatabaseColumnDefinitionCollection objectDefinitionFields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

      // Every SET target must be a column of the target object; the first unknown name ends
      // execution with a validation error.
      foreach (KeyValuePair<string, 
        DraritixSQL.UpdateValueContext> kvp in updateValues)
      {
        string name = kvp.Key;

        // The final true is passed through to the lookup; a null result means the column does not
        // exist.
        DatabaseColumn interimFieldMetadata
          = objectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
            owner, executionOptions, name,
            true);

        if (interimFieldMetadata == null)
        {
          string message = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql151_user_message_par1"), name);
          // Nearby symbol names are offered as a hint. When there are none, the hint stays null
          // instead of holding an empty list.
          string alternativesNamesCombined = exprParserWithTableAliases.GetSymbolNameAlternatives(owner, executionOptions, null, name);
          string hint = !string.IsNullOrEmpty(alternativesNamesCombined) ? StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql151_hint_variant2_par1"), alternativesNamesCombined) : null;

          // The prefix ties the message to the position of the offending SET item in the statement
          // text.
          message = ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, kvp.Value) + message;

          throw new ValidationException(
            owner,
            executionOptions,
            "itgensql670",
            message,
            hint,
            null,
            naturalKey: name);
        }
      }

      // One metadata entry per SET item, in the same order as updateValues. It records whether
      // each value is a constant or a plain column reference.
      var projMetadata =  GetProjectionMetadata(owner, executionOptions, sqlExecutionStep, updateValues, exprParserWithTableAliases);

      // Check whether target provider supports filter update, because then we don't have to process each row one by one

      // Select and construct e.g. Projection, DynamicGet and Transform iterator.
      // Note: a where-clause is not used for the preselection.
      var allConstantsOrFields = projMetadata.All(pm => pm.IsConstant || pm.IsField);

      // The provider is resolved again at this point, so its capabilities and the write-mask check
      // apply to the provider that will actually receive the writes.
      IDataProvider providerForMetadata = GetNextProvider(owner, executionOptions, sqlExecutionStep).Provider;

      // Write permission is checked only for the table columns named in the SET clause, matched
      // with the column name comparer.
      DiscretionMask.CheckWrite(
        owner, executionOptions, providerForMetadata, objectDefinition.TableName,
        objectDefinitionFields.Where(_field => updateValues.Keys.Contains(_field.Name, SqlUtility.ColumnNameComparer)));

      // Rejects any SET expression that reads a masked column, so masked data cannot be copied
      // into another column by an update.
      foreach (KeyValuePair<string, DraritixSQL.UpdateValueContext> updateValue in updateValues)
      {
        if (DiscretionGuard.TryFindMaskedColumn(owner, executionOptions, sqlExecutionStep,
              symbolTable, updateValue.Value, out DatabaseColumn maskedColumn))
        {
          throw DiscretionGuard.CreateCopyException(owner, executionOptions, maskedColumn.Name);
        }
      }

      // http://stackoverflow.com/questions/3662418/update-limit-1-not-working-in-mssql
      // http://stackoverflow.com/questions/1386231/why-does-sql-server-2005-not-support-update-from-with-an-order-limit-starts
      #region Set-based update across same endpoint
      if (whereClause != null)
      {
        // Compiles the WHERE clause into an evaluator. It also outputs a QueryObject of simple
        // filters and a flag telling whether every condition is a simple single-field comparison.
        ProjectionMeta compiledExpr =
          exprParserWithTableAliases.ParseWhere(
            owner, executionOptions, sqlExecutionStep, Manager, SqlEngine, whereClause,
            out QueryObject queryObject,
            out bool allSimpleAndSingleFieldEquations,
            out FieldEqualityComparisons fieldEqualityComparisons);

        // Both bool and nullable bool are accepted. Any other result type, such as a number, is
        // rejected with a hint naming the type found.
        if (compiledExpr.ExpressionType != typeof (bool) && compiledExpr.ExpressionType != typeof (bool?))
        {
          throw new ValidationException(
            owner, executionOptions,
            "itgensql111",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql111_user_message"),
            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql111_hint_par1"), compiledExpr.ExpressionType.GetReadableName()));
        }

        // Where clause constant over all rows to be updated?
        if (compiledExpr.IsConstant)
        {
          // A constant condition is evaluated once with no row. A null result counts as false, so
          // for example WHERE NULL updates nothing.
          if (!((bool?)compiledExpr.Projection(
                owner, executionOptions, sqlExecutionStep, sparseArrayPool, null,
                null, null, null,
                null, null, null,
                null))
                .GetValueOrDefault(false))
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              "No rows to update since a constant expression is used which evaluates to false.",
              "itgendid263",
              LoggingLevel.Debug);

            // The early result is a single-row array holding a count of zero, the same shape the
            // update paths yield.
            long resultSetZero = 0;

            // Returns without touching the provider and without creating a write step.
            return new []
                     {
                       SparseArray.CreateWithPooling(
                         owner, executionOptions,
                         1, sparseArrayPool, resultSetZero)
                     }.ToAsyncEnumerable();
          }
        }

        // Can we filter something?
        rowsToUpdate =
          new FilterIterator(owner, executionOptions,
                             Manager, rowsToUpdate,
                             (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _row, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow)
                             => ((bool?)compiledExpr.Projection(
                                    _owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution,
                                    _row, _pSqlVariableRow,
                                    _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow,
                                    _sourceTriggerFields, _sourceTriggerRow))
                               .GetValueOrDefault(false),
                             whereClause.GetOriginalText()?.CleanString(owner, executionOptions),
                             queryObject);

        // With LIMIT 10 and a WHERE clause, the TopIterator passes at most the first 10 matching
        // rows on to be updated.
        if (limit.HasValue)
        {
          // The top is stacked after the filter, so the cap counts rows that passed the WHERE
          // clause.
          rowsToUpdate =
            new TopIterator(owner, executionOptions, Manager, rowsToUpdate, limit.Value);

          // Provider could support the filter, but the top has been applied after it.
          allConstantsOrFields = false;
        }

        // The set-based path needs three things: provider support for filter updates, SET values
        // that are all constants or fields, and a WHERE that is made only of simple single-field
        // comparisons. If any one is missing, control falls through to the row-by-row path.
        if (providerForMetadata.SupportsSimpleFilterUpdate)
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            "Connected platform supports simple filter updating.",
            "itgendid264",
            LoggingLevel.Debug);

          if (allConstantsOrFields)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              "All update values in the SET clause are constants or fields on the same platform.",
              "itgendid268",
              LoggingLevel.Debug);

            // Can we pass distribution on execution time?
            if (allSimpleAndSingleFieldEquations)
            {
              DraritixTrace.WriteLine(
                owner, executionOptions,
                "All where clauses are simple; execute a set-based native SQL update statement.",
                "itgendid266",
                LoggingLevel.Debug);

              // Filter columns are swapped for the target object's own column definitions before
              // the provider receives the QueryObject.
              if (queryObject != null)
              {
                SubstributeFieldsOnQueryObject(owner, executionOptions, sqlExecutionStep, queryObject, objectDefinition);
              }

              // The filtered rowsToUpdate is still passed along, because UpdateDirect needs it if
              // it has to fall back to row-by-row updating.
              return
                UpdateDirect(
                  owner, executionOptions, sqlExecutionStep, queryStatePerExecution,
                  sparseArrayPool, objectDefinition,
                  providerForMetadata, parameters,
                  queryObject, projMetadata,
                  exprParserWithTableAliases, updateValues,
                  rowsToUpdate,
                  pSqlVariableRow,
                  oldNewTriggerFields, oldTriggerRow, newTriggerRow,
                  sourceTriggerFields, sourceTriggerRow,
                  progress);
            }
          }
        }
      }
      else
      {
        // Without a WHERE clause every source row is a candidate, so only the LIMIT and the
        // provider's capabilities decide the path.
        DraritixTrace.WriteLine(
          owner, executionOptions,
          "There is no where clause. Update all.",
          "itgendid262",
          LoggingLevel.Debug);

        // A LIMIT without WHERE disables the set-based path as well. For example, LIMIT 1 must
        // change one row, which an unfiltered set update cannot guarantee.
        if (limit.HasValue)
        {
          rowsToUpdate =
            new TopIterator(owner, executionOptions, Manager, rowsToUpdate, limit.Value);

          // The set-based update would ignore the top, so the rows are updated one by one.
          allConstantsOrFields = false;
        }

        // With no WHERE clause, no filter simplicity check is needed; provider support and
        // constant-or-field SET values are enough.
        if (providerForMetadata.SupportsSimpleFilterUpdate)
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            "Connected platform supports simple filter updating.",
            "itgendid265",
            LoggingLevel.Debug);

          if (allConstantsOrFields)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              "All update values in the SET clause are constants or fields on the same platform; execute a set-based native SQL update statement.",
              "itgendid267",
              LoggingLevel.Debug);

            // An empty QueryObject means no filter conditions, so the provider applies the update
            // to the whole table.
            return
              UpdateDirect(
                owner, executionOptions, sqlExecutionStep, queryStatePerExecution,
                sparseArrayPool, objectDefinition,
                providerForMetadata, parameters,
                // No where clause means not filters means everything can be altered implicitly.
                new QueryObject(),
                projMetadata,
                exprParserWithTableAliases, updateValues,
                rowsToUpdate,
                pSqlVariableRow,
                oldNewTriggerFields, oldTriggerRow, newTriggerRow,
                sourceTriggerFields, sourceTriggerRow,
                progress);
          }
        }
      }
      #endregion

      // Reached whenever no set-based branch returned: for example, the provider lacks filter
      // updates, a SET value is computed, the WHERE is not simple, or a LIMIT is present.
      DraritixTrace.WriteLine(
        owner, executionOptions,
        "Update statement requires one-by-one handling of rows to be updated.",
        "itgendid260",
        LoggingLevel.Debug);

      return
        UpdatePrefetchRows(
          owner, executionOptions, sqlExecutionStep, queryStatePerExecution,
          sparseArrayPool, exprParserWithTableAliases, rowsToUpdate,
          objectDefinition, providerForMetadata,
          parameters,
          projMetadata, updateValues,
          pSqlVariableRow,
          oldNewTriggerFields, oldTriggerRow, newTriggerRow,
          sourceTriggerFields, sourceTriggerRow,
          progress);
    }

    /// <summary>
    /// Replaces the column references in the WHERE filters with the target object's own definitions
    /// of the same names. Matching is done on the Field, Value and Value2 of each filter, so the
    /// provider sees its own metadata.
    /// </summary>
    private void SubstributeFieldsOnQueryObject(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      QueryObject queryObject,
      ObjectDefinition objectDefinition)
    {
      // A null QueryObject leaves nothing to rewrite, so the method does nothing.
      if (queryObject != null)
      {
        DatabaseColumnDefinitionCollection objectDefinitionFields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        foreach (SimpleFilter simpleFilter in queryObject.GetAllFilters())
        {
          if (simpleFilter.Field != null)
          {
            // The lookup is by name only. The final false is passed through to the lookup, and a
            // null result leaves the original column in place.
            DatabaseColumn fieldMetadata = simpleFilter.Field;
            DatabaseColumn providerFieldColumnMetadata = objectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, fieldMetadata.Name, false);
            if (providerFieldColumnMetadata != null)
            {
              simpleFilter.Field = providerFieldColumnMetadata;
            }
          }

          // Value and Value2 are replaced only when they hold a column, as in a column-to-column
          // comparison. Literal values are left as they are.
          if (simpleFilter.Value is DatabaseColumn value)
          {
            DatabaseColumn providerFieldColumnMetadata = objectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, value.Name, false);
            if (providerFieldColumnMetadata != null)
            {
              simpleFilter.Value = providerFieldColumnMetadata;
            }
          }

          if (simpleFilter.Value2 is DatabaseColumn value2)
          {
            DatabaseColumn providerFieldColumnMetadata = objectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, value2.Name, false);
            if (providerFieldColumnMetadata != null)
            {
              simpleFilter.Value2 = providerFieldColumnMetadata;
            }
          }
        }
      }
    }

    /// <summary>
    /// Update the rows in a set-based manner (iterator).
    /// </summary>
    /// <param name="owner">State container.</param>
    /// <param name="executionOptions">The execution options</param>
    /// <param name="sqlExecutionStep">The SQL execution step within which this operation executes.</param>
    /// <param name="queryStatePerExecution"></param>
    /// <param name="sparseArrayPool">The sparsearray pool to use when allocating new data array for DML etc.</param>
    /// <param name="objectDefinition"></param>
    /// <param name="provider"></param>
    /// <param name="parameters">The paramters of the parse time to use when executing functions.</param>
    /// <param name="whereQueryObject"></param>
    /// <param name="projMetadata"></param>
    /// <param name="exprParser">The parser for expressions in the context of this query tree.</param>
    /// <param name="updateValues">The values to be set in the update.</param>
    /// <param name="rowsToUpdate"></param>
    /// <param name="pSqlVariableRow"></param>
    /// <param name="oldNewTriggerFields">The trigger column metadata.</param>
    /// <param name="oldTriggerRow">The old trigger variables.</param>
    /// <param name="newTriggerRow">The new trigger variables.</param>
    /// <param name="sourceTriggerFields">The source trigger column metadata.</param>
    /// <param name="sourceTriggerRow">The source trigger variables.</param>
    /// <param name="progress">The write-with-failure-budget progress accumulator.</param>
    /// <returns>Iterator for the execution.</returns>
    private async IAsyncEnumerable<ISparseArray> UpdateDirect(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution,
      SparseArrayPool sparseArrayPool,
      ObjectDefinition objectDefinition,
      IDataProvider provider,
      ParameterList parameters,
      QueryObject whereQueryObject,
      List<ProjectionMetadata> projMetadata,
      ExpressionParser exprParser,
      Dictionary<string, DraritixSQL.UpdateValueContext> updateValues,
      FirehoseResultSet rowsToUpdate,
      ISparseArray pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields,
      ISparseArray oldTriggerRow,
      ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields,
      ISparseArray sourceTriggerRow,
      QueryTree.DmlWriteProgress progress)
    {
      // No original SQL text is passed to the row check; it stays null on this path.
      string originSql = null;

      // Field collection of the target object, used both to look up SET targets and as the write
      // target given to the provider.
      EntityFieldCollection write = new DynamicEntityFieldCollection(
        owner, executionOptions, sqlExecutionStep, objectDefinition);

      string          writeTableName  = write.GetFullQualifiedName(owner, executionOptions);
      // A separate child execution step records the write, with its start time and kind, so the
      // write can be ended and reported on its own.
      SqlExecutionStep writeSqlExecutionStep =
        new SqlExecutionStep(
          owner, executionOptions, sqlExecutionStep, $"Data container write on '{writeTableName}'", 
          "update",
          writeTableName,
          null, null, DateTime.UtcNow, null, null, null, null, null,
          SqlExecutionStepKind.DataContainerWrite);
      // Storing the step in progress lets the failure wrapper and watchers reach the write step
      // now in use.
      progress.WriteSqlExecutionStep = writeSqlExecutionStep;

      // Collects one parameter per SET item. The whole list is sent with the filter in one
      // provider call.
      ParameterList updateValuesParameterList = new ParameterList();
      ResultSet resultSetForUpdate = null;

      DatabaseColumnDefinitionCollection objectDefinitionFields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

      // Each projection entry becomes a named parameter. The alias is the target column name, so
      // it must be present, and the expression must exist.
      foreach (ProjectionMetadata meta in projMetadata)
      {
        if (meta.Expr == null)
        {
          throw new DraritixSystemException(
            owner, executionOptions,
            "itgensql741",
            "Expression missing.");
        }

        string name = meta.Alias;

        if (string.IsNullOrEmpty(name))
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgensql744",
            "Column name missing.");
        }

        // For a field reference the value is the column object itself, so the provider can set one
        // column from another column of the same row.
        object value = meta.Expr.Data;

        string dataType;

        // The IsField flag must agree with the evaluated data. A field flag whose data is not a
        // DatabaseColumn is treated as an internal error.
        if (meta.IsField)
        {
          if (meta.Expr?.Data is DatabaseColumn fieldEx)
          {
            dataType = fieldEx.DotnetDataTypeChecked;
          }
          else
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensql156",
              $"The evaluation indicates a field is returned on evaluation of '{meta.FullName}', but the data doesn't contain a field.");
          }
        }
        else
        {
          // Constant values take the type of their target column. A name that is missing from the
          // write fields gets the same unknown-column error as in UpdateInternal.
          if (!write.TryGetField(owner, executionOptions, name, out DatabaseColumn dataField))
          {
            string alternativesNamesCombined = exprParser.GetSymbolNameAlternatives(owner, executionOptions, null, name);

            string message = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql151_user_message_par1"), name);
            string hint = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql151_hint_variant2_par1"), alternativesNamesCombined);

            if (Context != null)
            {
              message = ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, Context) + message;
            }

            throw new ValidationException(
              owner,
              executionOptions,
              "itgensql669",
              message,
              hint,
              null,
              naturalKey: name);
          }

          dataType = dataField.DotnetDataTypeChecked;

          // Converts the constant to the target column's .NET type, so the provider receives the
          // column's own type.
          value =
            DataUtility.ConvertTo(owner, executionOptions, dataType, value, null, false);
        }

        Parameter param = new Parameter(owner, executionOptions, name, dataType, value, false, null, false);

        updateValuesParameterList.Add(owner, executionOptions, param);
      }

      // The row check validates the parameters as one row, remapped to the table's column order,
      // before anything is written.
      SqlUtility.CheckRow(
        owner, executionOptions, sqlExecutionStep, Manager,
        updateValuesParameterList.RemapToSparseArray(owner, executionOptions, sparseArrayPool, objectDefinitionFields),
        objectDefinition,
        0,
        originSql,
        true,
        "update",
        null,
        "itgendid422",
        SqlUtility.Rst004Mode.NoRst004IfAlsoNoRst002);

      long         result               = 0;
      ISparseArray updatedRowCountArray = null;

      // The write step is offered to the watcher only after validation passes, just before the
      // provider call.
      await QueryTree.OfferStartToWatcherAsync(
        owner, executionOptions, writeSqlExecutionStep).ConfigureAwait(false);

      if (provider != null)
      {
        ActionResultStatus updateResultStatus;
        long updateRowCount;
        try
        {
          // Performs the single filter-based update. The status and row count are read from the
          // result.
          var stepResult = provider.Update(
            owner, executionOptions, writeSqlExecutionStep,
            write, whereQueryObject,
            updateValuesParameterList, resultSetForUpdate);
          updateResultStatus = stepResult.ResultStatus;
          updateRowCount = stepResult.RowCount;
        }
        catch (Exception ex) when (
          progress.Budget?.ContinueOnErrors == true
          && !QueryTree.BulkModificationBudget.IsFatalFailure(owner, executionOptions, ex))
        {
          // The remote platform refuses the whole-filter update (commonly because
          // the filter contains fields / expressions only it can evaluate); retry
          // the rows one at a time so the budget truly governs at row level.
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"The update from the filter of '{writeTableName}' failed; the rows are written one at a time under 'continue on errors': {ex.Message}",
            "itgensql968",
            LoggingLevel.Warning,
            null, null, null, null, null, null,
            writeTableName);
          // Treated the same as a provider that reports failure, so the else branch below handles
          // both.
          updateResultStatus = ActionResultStatus.Error;
          updateRowCount = 0;
        }

        // On success the provider's count is the result. For example, a filter that matches 42
        // rows yields a single row holding 42.
        if (updateResultStatus.IsSuccessState())
        {
          result = updateRowCount;

          // The count is recorded in progress, on the write step and as the query state's last
          // rows affected before the row is yielded.
          progress.RowsAffected = result;

          writeSqlExecutionStep.End(owner, executionOptions, result, result, null, null, null, null);
          queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, result);

          updatedRowCountArray = 
            SparseArray.CreateWithPooling(
              owner, executionOptions,
              1, sparseArrayPool, result);

          yield return updatedRowCountArray;
        }
        else
        {
          // A refused set-based update is retried one row at a time, with each row addressed by
          // its primary key.
          DraritixTrace.WriteLine(
            owner, executionOptions,
            "Update statement requires determination of primary keys of rows to be updated.",
            "itgendid261",
            LoggingLevel.Warning);

          // The failed set-based step is closed with zero rows. UpdatePrefetchRows then opens its
          // own write step, which replaces the one stored in progress.
          writeSqlExecutionStep.End(owner, executionOptions, 0, 0, null, null, null, null);

          // One-by-one because the provider won't support set-based ones.
          await foreach (var updatedRowCountSparseArray
                         in UpdatePrefetchRows(
                           owner, executionOptions,
                           sqlExecutionStep, queryStatePerExecution,
                           sparseArrayPool, exprParser, rowsToUpdate,
                           objectDefinition,
                           provider,
                           parameters,
                           projMetadata, updateValues,
                           pSqlVariableRow,
                           oldNewTriggerFields, oldTriggerRow, newTriggerRow,
                           sourceTriggerFields, sourceTriggerRow,
                           progress)
                           .WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
          {
            yield return updatedRowCountSparseArray;
          }
        }
      }
      else
      {
        // With no provider the manager performs the update itself, and the returned count is used
        // directly without a status check.
        result = Manager.Update(owner, executionOptions, writeSqlExecutionStep,
          write,
          whereQueryObject,
          updateValuesParameterList, resultSetForUpdate);

        writeSqlExecutionStep.End(owner, executionOptions, result, result, null, null, null, null);
        queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, result);

        updatedRowCountArray = 
          SparseArray.CreateWithPooling(
            owner, executionOptions,
            1, sparseArrayPool, result);

        yield return updatedRowCountArray;
      }
    }

    /// <summary>
   /// Update the rows one by one across the remote provider (iterator).
   /// </summary>
   /// <param name="owner">State container.</param>
   /// <param name="executionOptions">The execution options</param>
   /// <param name="sqlExecutionStep">The SQL execution step within which this operation executes.</param>
   /// <param name="queryStatePerExecution"></param>
   /// <param name="sparseArrayPool">The sparsearray pool to use when allocating new data array for DML etc.</param>
   /// <param name="objectDefinition"></param>
   /// <param name="providerForMetadata"></param>
   /// <param name="parameters">The paramters of the parse time to use when executing functions.</param>
   /// <param name="projMetadata"></param>
   /// <param name="exprParser">The parser for expressions in the context of this query tree.</param>
   /// <param name="updateValues">The values to be set in the update.</param>
   /// <param name="rowsToUpdate"></param>
   /// <param name="pSqlVariableRow"></param>
   /// <param name="oldNewTriggerFields">The trigger column metadata.</param>
   /// <param name="oldTriggerRow">The old trigger variables.</param>
   /// <param name="newTriggerRow">The new trigger variables.</param>
   /// <param name="sourceTriggerFields">The source trigger column metadata.</param>
   /// <param name="sourceTriggerRow">The source trigger variables.</param>
   /// <param name="progress">The write-with-failure-budget progress accumulator.</param>
   /// <returns>Iterator for the execution.</returns>
    private async IAsyncEnumerable<ISparseArray> UpdatePrefetchRows(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution,
      SparseArrayPool sparseArrayPool,
      ExpressionParser exprParser,
      FirehoseResultSet rowsToUpdate,
      ObjectDefinition objectDefinition,
      IDataProvider providerForMetadata,
      ParameterList parameters,
      List<ProjectionMetadata> projMetadata,
      Dictionary<string, DraritixSQL.UpdateValueContext> updateValues,
      ISparseArray pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields,
      ISparseArray oldTriggerRow,
      ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields,
      ISparseArray sourceTriggerRow,
      QueryTree.DmlWriteProgress progress)
    {
      // Row-by-row updating needs a primary key, because each write is addressed by the key value
      // of one source row.
      DatabaseColumnDefinitionCollection objectDefinitionFields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
      string primaryKeyFieldName = objectDefinition.PrimaryKeyField;

      if (string.IsNullOrEmpty(primaryKeyFieldName))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgendid082",
          StringifyFormat.FormatSafe(
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did082_user_message_par1"),
            FullTableName),
          StringifyFormat.FormatSafe(
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did082_hint_par1"),
            FullTableName));
      }

      // The raw column count is taken before the iterators are stacked. It is the offset used for
      // the projected column positions below.
      int nrOfRawColumns = rowsToUpdate.FieldCount;
      // Raw column metadata, captured before wrapping. The local sort mapping resolves names
      // against it.
      SqlColumnDefinitionCollection rawMetadata = rowsToUpdate.Fields;

      // Select now includes the primary key.
      if (!projMetadata.Any(pm => SqlUtility.ColumnNameComparer.Equals(pm.Alias, primaryKeyFieldName)))
      {
        // Builds the key expression through the parser's transform, so it resolves against the
        // source symbols like any other column.
        var pkMeta = exprParser.Transform.GetProjectionForField(
          owner, executionOptions, sqlExecutionStep, Context, null, primaryKeyFieldName, out _);

        // This appends to the list passed in by the caller, so the key entry becomes part of the
        // caller's projection list as well.
        projMetadata.Add(
          new ProjectionMetadata()
          {
            Alias = primaryKeyFieldName,
            FullName = primaryKeyFieldName,
            Name = primaryKeyFieldName,
            Expr = pkMeta,
            ExprType = pkMeta.ExpressionType
          });
      }
      else
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgendid083",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did083_user_message"));
      }

      // The provider's partition column name is used only when the object is partition specific
      // and the name is not empty.
      string partitionFieldName = providerForMetadata.PartitionCodeColumnName;

      if (objectDefinition.IsPartitionSpecific)
      {
        if (!string.IsNullOrEmpty(partitionFieldName))
        {
          // The partition column is added like the key, so each write can also filter on
          // partition. Setting the partition column in SET is rejected.
          if (!projMetadata.Any(pm => SqlUtility.ColumnNameComparer.Equals(pm.Alias, partitionFieldName)))
          {
            ProjectionMeta pkMeta = exprParser.Transform.GetProjectionForField(
              owner, executionOptions, sqlExecutionStep, Context, null, partitionFieldName, out _);

            projMetadata.Add(
              new ProjectionMetadata()
              {
                Alias = partitionFieldName,
                FullName = partitionFieldName,
                Name = partitionFieldName,
                Expr = pkMeta,
                ExprType = pkMeta.ExpressionType
              });
          }
          else
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgendid178",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did178_user_message"));
          }
        }
      }

      // Positions here count from 0 across the entries that have an expression. These are the
      // columns the ProjectionIterator computes.
      AggregationMetadata[] aggregationMetadatas =
        projMetadata
          .Where(raw => raw.Expr != null)
          .Select((meta, index) =>
            new AggregationMetadata(
              meta, index,
              meta.OrderBy != null ? MapSortingRulesToSortColumnPositions(meta.OrderBy) : null))
          .ToArray();

      // Wraps the source rows so that each SET value, the key and the partition column are
      // computed for every row.
      rowsToUpdate = new ProjectionIterator(owner, executionOptions, Manager, rowsToUpdate, aggregationMetadatas);

      // The same entries again, with each position shifted by the raw column count. For example,
      // with 5 raw columns and 3 entries, the positions are 5, 6 and 7 instead of 0, 1 and 2.
      AggregationMetadata[] aggMeta =
        projMetadata
          .Where(meta => meta.Expr != null)
          .Select((meta, i) =>
            new AggregationMetadata(
              meta, i + nrOfRawColumns,
              meta.OrderBy != null ? MapSortingRulesToSortColumnPositions(meta.OrderBy) : null))
          .ToArray();

      // Builds the mapping from the shifted positions to the output columns. The select-list
      // iterator then reduces each row to those columns.
      SelectStatementTree.GetSelectionMetadata(owner, executionOptions, Manager, rowsToUpdate, projMetadata, rawMetadata, aggMeta, out List<(int columnIndex, DatabaseColumn rawApiColumn, DatabaseColumn transformedColumn, bool isShadowed, string addressAlias)> mapping);
      rowsToUpdate = new SelectListIterator(owner, executionOptions, Manager, rowsToUpdate, mapping, false);

      // Finds the key column in the reduced rows, or -1 when it is absent. SingleOrDefault throws
      // if more than one column has the key name.
      int primaryKeyIndex = rowsToUpdate.Fields.Where(f => SqlUtility.ColumnNameComparer.Equals(f.Name, primaryKeyFieldName)).Select(f => (int?)(f.Position)).SingleOrDefault() ?? -1;

      if (primaryKeyIndex < 0)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgendid078",
          "No primary key found in data set.");
      }

      // The partition index and field stay null when there is no partition column. In that case
      // UpdateRow adds only the key filter.
      int? partitionColumnIndex;
      DatabaseColumn partitionField;

      if (!string.IsNullOrEmpty(partitionFieldName))
      {
        // Single partition key may not be present.
        partitionField = rowsToUpdate.Fields.Where(f => SqlUtility.ColumnNameComparer.Equals(f.Name, partitionFieldName)).SingleOrDefault();
        // The partition field may be missing from the rows even when the provider names one, for
        // example when the object is not partition specific.
        partitionColumnIndex = partitionField?.Position;
      }
      else
      {
        // The partition fields may not be present.
        partitionColumnIndex = null;
        partitionField = null;
      }

      // Key definition from the target object. It is the field used in each row's equality filter.
      DatabaseColumn pkField
        = objectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(
          owner, executionOptions, primaryKeyFieldName, true);

      // Field collection reused for every row, both to look up target columns and as the write
      // target.
      EntityFieldCollection entityFields = new DynamicEntityFieldCollection(
        owner, executionOptions, sqlExecutionStep, objectDefinition);

      string          writeTableName  = entityFields.GetFullQualifiedName(owner, executionOptions);
      // One write step covers all row writes. It is ended once, after the loop, with the total
      // count.
      SqlExecutionStep writeSqlExecutionStep =
        new SqlExecutionStep(
          owner, executionOptions, sqlExecutionStep, $"Data container write on '{writeTableName}'", 
          "update",
          writeTableName,
          null, null, DateTime.UtcNow, null, null, null, null, null,
          SqlExecutionStepKind.DataContainerWrite);
      progress.WriteSqlExecutionStep = writeSqlExecutionStep;

      // The key must exist in the object's fields and have a database data type before any row is
      // written.
      if (pkField == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensql081",
          "The primary key field must be provided for an update.");
      }

      if (string.IsNullOrEmpty(pkField.DatabaseDataType))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensql082",
          "The primary key field must have a database data type for an update.");
      }

      // Running total of the rows affected across all successful row writes.
      long result = 0;

      // Watcher for the write step, set up with the output columns of the reduced rows so it can
      // inspect each row.
      DrabeDexExecutionRowTap watcherOfWrite =
        QueryTree.GetWatcherOfWrite(owner, executionOptions, writeSqlExecutionStep, rowsToUpdate.Fields);

      // Row counter starting at 1 for the first row. It is passed to the budget so failures report
      // which row failed.
      long rowNumber = 0;

      // The rows stream asynchronously from the stacked filter, top, projection and select-list
      // iterators, with cancellation honoured.
      await foreach (ISparseArray row
        in rowsToUpdate.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool, pSqlVariableRow,
          oldNewTriggerFields,
          oldTriggerRow, newTriggerRow,
          sourceTriggerFields, sourceTriggerRow)
          .WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
      {
        // Cancellation is checked again at each row, so a long update stops between writes.
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        // The verdict is taken before the write. Even a Stop verdict lets the current row be
        // written, and the loop ends after it.
        SqlExecutionRowTapVerdict verdict =
          await QueryTree.OfferRowToWatcherAsync(
            owner, executionOptions, watcherOfWrite, writeSqlExecutionStep, row).ConfigureAwait(false);

        // The provider is resolved for every row. With a rotator, each row may therefore go to a
        // different container.
        RotatedDataContainer providerStep = GetNextProvider(owner, executionOptions, sqlExecutionStep);

        rowNumber++;

        try
        {
          // Rows that match nothing add 0. A row matching 2 records adds 2 to the total.
          result += UpdateRow(row, providerStep.Provider);
          progress.RowsAffected = result;
        }
        catch (Exception ex)
        {
          // Captured in a local so the lazy JSON callback refers to the failed row.
          ISparseArray failedRow = row;

          // Without a budget every failure is rethrown. With one, RuleOutBreach decides: a true
          // result rethrows, otherwise the row is skipped and the loop goes on.
          if (progress.Budget == null
              || progress.Budget.RuleOutBreach(
                   owner, executionOptions, ex, rowNumber,
                   () => QueryTree.BulkModificationBudget.RowValuesAsJson(failedRow, rowsToUpdate.Fields),
                   "failed"))
          {
            throw;
          }
        }

        if (verdict == SqlExecutionRowTapVerdict.Stop)
        {
          break;
        }
      }

      // Final budget check after all rows, using the failures gathered over the whole run.
      progress.Budget?.RuleOutBreach(owner, executionOptions);

      writeSqlExecutionStep.End(owner, executionOptions, result, result, null, null, null, null);
      queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, result);

      // Yields one row with the total. Skipped rows are not counted in it.
      yield return
        SparseArray.CreateWithPooling(
          owner, executionOptions,
          1, sparseArrayPool, result);

      (int, SortDirection)[] MapSortingRulesToSortColumnPositions(SortingRule[] sortingRules)
      {
        // Maps sort rules to raw column positions by name, keeping each direction; no rules give
        // null.
        if (sortingRules == null)
        {
          return null;
        }

        (int, SortDirection)[] positions = new (int, SortDirection)[sortingRules.Length];

        int index = 0;

        foreach (SortingRule sortingRule in sortingRules)
        {
          positions[index] = (rawMetadata.GetPositionByColumnNameSafe(owner, executionOptions, sortingRule.Name), sortingRule.SortDirection);
          index++;
        }

        return positions;
      }

      // Writes one source row: builds the SET parameters from the row, filters on its key and
      // partition value, checks the row and sends the update.
      long UpdateRow(ISparseArray row, IDataProvider providerForUpdate)
      {
        // A new parameter list is built for each row, because every row carries its own computed
        // values.
        ParameterList updateValuesParameterList =
          new ParameterList(updateValues.Count);

        ResultSet resultSet = null;

        // SET values are read by position. This relies on the projected columns following the
        // updateValues order that projMetadata was built in, with the key and partition columns
        // after them.
        int i = 0;

        foreach (KeyValuePair<string, 
          DraritixSQL.UpdateValueContext> kvp in updateValues)
        {
          string name = kvp.Key;
          object value = row[i];

          // Each SET target must still be a field of the object; an unknown name raises the same
          // error as in the other paths.
          if (!entityFields.TryGetField(
                owner, executionOptions, name,
                out DatabaseColumn dataField))
          {
            string alternativesNamesCombined = exprParser.GetSymbolNameAlternatives(owner, executionOptions, null, name);

            string message = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql151_user_message_par1"), name);
            string hint = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql151_hint_variant2_par1"), alternativesNamesCombined);

            if (Context != null)
            {
              message = ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, Context) + message;
            }

            throw new ValidationException(
              owner,
              executionOptions,
              "itgensql872",
              message,
              hint,
              null,
              naturalKey: name);
          }

          // Each value is converted to the .NET type of its column before it becomes a parameter.
          string dataType = dataField.DotnetDataType;
          Type targetType = DotnetDataType.GetType(owner, executionOptions, dataType, true);
          value =
            DataUtility.ConvertTo(owner, executionOptions, targetType, value, null, false);

          updateValuesParameterList.Add(owner, executionOptions, new Parameter(owner, executionOptions, name,
            dataType, value, false, null, false));

          i++;
        }

        // The key value of this row; the equality filter on it limits the write to the matching
        // record.
        object pkValue = row[primaryKeyIndex];

        QueryObject queryObject = new QueryObject();

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Filter update on {pkField.Name} ({pkField.DatabaseDataType}) = {pkValue} ({pkValue?.GetType().Name}).",
          "itgendid259",
          LoggingLevel.Debug);

        queryObject.AddFilter(
          owner, executionOptions,
          pkField,
          CompareOperator.Equals,
          pkValue);

        // The partition filter is added only when the partition column was found in the rows.
        if (partitionColumnIndex.HasValue && partitionField != null)
        {
          object partitionValue = row[partitionColumnIndex.Value];
          queryObject.AddFilter(
            owner, executionOptions,
            partitionField,
            CompareOperator.Equals,
            partitionValue);
        }

        string originSql = null;

        // Each row's parameters are validated before it is written. A failure here counts against
        // the budget like a write failure.
        SqlUtility.CheckRow(
          owner, executionOptions, sqlExecutionStep, Manager,
          updateValuesParameterList.RemapToSparseArray(owner, executionOptions, sparseArrayPool, objectDefinitionFields),
          objectDefinition,
          0,
          originSql,
          true,
          "update",
          null,
          "itgendid423",
          SqlUtility.Rst004Mode.NoRst004IfAlsoNoRst002);

        long rowsAffected;

        if (providerForUpdate != null)
        {
          // A non-success status throws a validation error naming the provider and the status.
          // Inside the loop that error can be absorbed by the budget.
          var updateResult = providerForUpdate.Update(
            owner, executionOptions, writeSqlExecutionStep,
            entityFields, queryObject,
            updateValuesParameterList, resultSet);
          ActionResultStatus updateStatus = updateResult.ResultStatus;
          rowsAffected = updateResult.RowCount;

          if (!updateStatus.IsSuccessState())
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgensql108",
              StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql108_user_message_par2"), ((IBasicProviderInfo)providerForUpdate).Name, updateStatus)
            );
          }
        }
        else
        {
          // With no provider the manager performs the update and its count is used directly.
          rowsAffected = Manager.Update(owner, executionOptions, writeSqlExecutionStep,
            entityFields,
            queryObject,
            updateValuesParameterList,
            resultSet);
        }

        return rowsAffected;
      }
    }

    /// <summary>
    /// Returns the container for the next write: from the rotator when one was parsed, otherwise a
    /// default container that is resolved once and then cached.
    /// </summary>
    private RotatedDataContainer GetNextProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      RotatedDataContainer result;

      // A rotator is asked again at every call, so the container it returns may change between
      // calls.
      if (DataContainerRotator != null)
      {
        result = DataContainerRotator.GetNext(
          owner, executionOptions, sqlExecutionStep, Manager);
      }
      else
      {
        // The default is resolved only on the first call; later calls reuse the cached field.
        if (defaultRotatorDataContainer == null)
        {
          // If no data container is specified, there has to be one active.
          IDataProvider defaultActiveProvider = Manager.ActiveConnectionProvider;

          if (defaultActiveProvider == null)
          {
            throw
              new ValidationException(
                owner,
                executionOptions,
                "itgendid303",
                // Er is geen actieve datacontainer voor uitvoering. Bijvoorbeeld...
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did148_user_message"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did148_hint"));
          }

          // The active provider is swapped for the one that should handle writes to this table,
          // chosen from its specification.
          defaultActiveProvider =
            GetDefaultProviderOfWrite(owner, executionOptions, sqlExecutionStep,
              defaultActiveProvider,
              new ObjectSpecification(
                CatalogName, SchemaName, TableName));

          // Wraps the chosen provider with its non-null alias, so both branches return the same
          // kind of object.
          defaultRotatorDataContainer = new RotatedDataContainer(defaultActiveProvider.DataContainerAliasNotNull, defaultActiveProvider);
        }

        result = defaultRotatorDataContainer;
      }

      return result;
    }

    /// <summary>
    /// Make the operation do something with the execution options.
    /// </summary>
    /// <param name="owner">State container.</param>
    /// <param name="executionOptions">The execution options</param>
    /// <param name="sqlExecutionStep">The SQL execution step within which this operation executes.</param>
    /// <param name="context">The context to parse.</param>
    /// <returns>Updated version of this tree.</returns>
    protected override QueryTree<DraritixSQL.UpdateStatementContext> OnPrepare(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DraritixSQL.UpdateStatementContext context)
    {
      // A null parse context is an internal error, not a user error.
      if (context == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensql607", "Context has no value.");
      }

      // The target table specification is required; without one there is nothing to update.
      DraritixSQL.TableSpecWithRotatorContext tableSpecWithRotatorContext = context.tableSpecWithRotator();

      if (tableSpecWithRotatorContext == null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgensql109",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql109_user_message"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql109_hint"));
      }

      // The table specification also becomes the source data tree, whose rows are filtered and
      // written back.
      primaryDataSource =
        (IDataSourceTree)QueryTree.CreateFrom(
          owner, executionOptions, sqlExecutionStep, Manager, tableSpecWithRotatorContext,
          ExecutionEnvironment, QueryPlanState, null);

      // The alias is optional; a missing aliased clause passes null to the name helper.
      targetAlias =
        TransformToExpression.GetNameFromIdentifier(
          owner, executionOptions, sqlExecutionStep,
          context.aliased()?.identifier(),
          true);

      DraritixSQL.ExecutionHintsContext executionHintsContext = context.executionHints();

      if (executionHintsContext != null)
      {
        // Execution hints need their own licence, which is checked only when hints are present.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlHints"))
        {
          throw new DraritixLicenceException(
            owner,
            executionOptions,
            "itgenlic756",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic756_user_message"));
        }

        if (primaryDataSource.ExecutionHints == null)
        {
          primaryDataSource.ExecutionHints = new ExecutionHints();
        }

        // Skips the first and last children of the hints node. For example, with 5 children only
        // the indexes 1 to 3 are turned into hints.
        for (int i = 1; i < executionHintsContext
             .ChildCount -1; i++)
        {
          IParseTree executionHint = executionHintsContext.GetChild(i);

          primaryDataSource.ExecutionHints.Add(
            ExpressionUtility.CreateExecutionHint(
              owner, executionOptions, sqlExecutionStep, Manager, executionHint));
        }
      }

      string catalogName;
      string schemaName;
      string tableName;
      string fullTableName;

      (catalogName, schemaName, tableName, fullTableName, _)
        = TransformToExpression.ParseFullTableIdentifier(owner, executionOptions, sqlExecutionStep, Manager,
          tableSpecWithRotatorContext.fullTableIdentifier(), null);


      // Stores the parsed name parts for metadata lookup, the default provider choice and error
      // messages.
      CatalogName = catalogName;
      SchemaName = schemaName;
      TableName = tableName;
      FullTableName = fullTableName;

      // The rotator comes from the optional distributed alias or rotator directive; without one it
      // is null.
      DataContainerRotator =
        TransformToExpression.ParseRotator(owner, executionOptions, sqlExecutionStep, tableSpecWithRotatorContext.distributedAliasOrRotatorDirective());

      if (DataContainerRotator == null)
      {
        // In a distributed database an update must name its data container. Without a rotator, the
        // statement is rejected and the message lists the active container aliases.
        if (Manager.GetIsDistributedDatabase(owner, executionOptions))
        {
          #region Exception

          // Technische bestemming met naam '~1' vereist voor: ~2.
          string activeDatacontainers = StringifyFormat.JoinNull(
            ", ",
            Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
              .Select(x => x.Key).Where(x => !string.IsNullOrEmpty(x)));

          if (!string.IsNullOrEmpty(FullTableName))
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgendid188",
              // Not specific enough for next step; need datacontainer alias!
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did188_user_message"),
              // Hint: distributed table '~1' requires explicit datacontainer on write. Data containers possible: ~2.
              StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did188_hint_par2"), FullTableName, activeDatacontainers));
          }
          else
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgendid189",
              // Not specific enough for next step; need datacontainer alias!
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did189_user_message"),
              // Hint: update requires explicit datacontainer on write. Data containers possible: ~1.
              StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did189_hint_par1"), activeDatacontainers));
          }

          #endregion
        }
      }

      // Fields to update.
      updateValuesListContext = context.updateValuesList();

      // Without a SET list the update has nothing to assign, so it is rejected.
      if (updateValuesListContext == null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgendid084",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did084_user_message"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did084_hint"));
      }

      whereClause = context.whereClause();

      // Converts the LIMIT constant to a long. The limit clause may be absent, in which case null
      // is passed on.
      limit = Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, Manager, context.limitClause()?.numericConstant());

      ContinueOnErrorsClause = context.continueOnErrorsClause();

      // Takes the name of the first result-set-name hint, if any. It is null when there are no
      // hints.
      ResultSetName = primaryDataSource.ExecutionHints?
        .OfType<ResultSetNameExecutionHint>().FirstOrDefault()?.Name;

      // The same instance is returned, now holding everything execution needs.
      return this;
    }

    /// <summary>
    /// Reads the update values list.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="context"></param>
    /// <param name="exprParser"></param>
    /// <returns></returns>
    private Dictionary<string, DraritixSQL.UpdateValueContext> GetUpdateValuesList(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.UpdateValuesListContext context,
      ExpressionParser exprParser)
    {
      // Keys use the column name comparer, so both duplicate detection and later lookups follow
      // that comparer.
      Dictionary<string, DraritixSQL.UpdateValueContext> result = new Dictionary<string, DraritixSQL.UpdateValueContext>(SqlUtility.ColumnNameComparer);

      // A null context or an empty SET list gives an empty dictionary instead of an error.
      if (context?
            .updateValue() != null)
      {
        foreach (DraritixSQL.UpdateValueContext updateValueContext in context
               .updateValue())
        {
          #region Normalise column name to metadata (include case check)

          // Extracts the column part of each assignment target, which becomes the dictionary key.
          string columnName = TransformToExpression.GetColumn(
            owner, executionOptions, sqlExecutionStep, updateValueContext.column()).Column;

          // A column assigned twice in SET, such as a = 1, a = 2, is rejected, because one of the
          // two values would have to be discarded.
          if (result.ContainsKey(columnName))
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgendid162",
              // Column '~1' appears in the SET clause of the update more than once.
              StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did162_user_message_par1"), columnName),
              // An update must be conflict-free so it is neededed to specify each column only once in the SET clause.
              StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did162_hint_par1"), columnName));
          }

          result.AddSafe(owner, executionOptions, columnName, updateValueContext);

          #endregion
        }
      }

      return result;
    }

    /// <summary>
    /// Builds the SELECT-column metadata for the assignment targets in UPDATE SET.
    /// The target name (e.g. ACCOUNT_ID) is used as the whole alias.
    /// </summary>
    private List<ProjectionMetadata> GetProjectionMetadata(GlobalState owner, ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep, Dictionary<string, 
      DraritixSQL.UpdateValueContext> updateValues,
      ExpressionParser exprParser)
    {
      // One entry per SET item, in the enumeration order of updateValues. UpdateRow later relies
      // on this order when it reads values by position.
      List<ProjectionMetadata> result = new List<ProjectionMetadata>();

      foreach (KeyValuePair<string, 
        DraritixSQL.UpdateValueContext> kvp in updateValues)
      {
        string columnName = kvp.Key;
        DraritixSQL.ExpressionContext expressionContext = kvp.Value.expression();

        // An item without an expression gets null metadata, so its type is null and it is not a
        // constant.
        ProjectionMeta meta = expressionContext != null ?
          exprParser.ParseExpression(owner, executionOptions, sqlExecutionStep, Manager, SqlEngine,
            expressionContext) : null;

        // Counts as a field only when the expression is a plain field identifier and its parsed
        // data is a column. A computed expression is neither a field nor, unless constant,
        // eligible for the set-based update.
        bool isField = expressionContext?.fieldIdentifier() != null && meta?.Data is DatabaseColumn;

        result.Add(new ProjectionMetadata()
                   {
                     Alias = columnName,
                     FullName = columnName,
                     Name = columnName,
                     Expr = meta,
                     ExprType = meta?.ExpressionType,
                     IsConstant = meta?.IsConstant ?? false,
                     IsField = isField
                   });
      }

      // The caller may append key and partition entries to this list later.
      return result;
    }
  }
}
