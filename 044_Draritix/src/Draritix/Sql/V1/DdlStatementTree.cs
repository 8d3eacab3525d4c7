/*
 * Runs CREATE TABLE for the DDL statement tree. It first resolves a data provider: temporary
 * tables need an in-memory provider, and other tables use the connection alias or the active
 * connection. That provider must support DDL. It then reads the table's metadata and reacts to an
 * existing table according to the create-or-replace mode. Rows come from a SELECT result set or
 * from explicit column definitions, wrapped in a FirehoseResultSet and passed to either a
 * CreateTable overload or CreateTableStreaming. The output is an async sequence of single-value
 * rows carrying an affected-row count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// SQL Parser and executing for the supported DDL statements as tree.
/// </summary>
internal partial class DdlStatementTree
  : StatementTree<DraritixSQL.DdlStatementContext>
{
  /// <summary>
  /// Create a table.
  /// </summary>
  /// <param name="owner">Context.</param>
  /// <param name="options">Execution options.</param>
  /// <param name="step">Query step used for derivation of following steps and logging purposes.</param>
  /// <param name="parameters">Parameters for the select statement.</param>
  /// <param name="expressionParser">Expression parser.</param>
  /// <returns>Rows holding the number of affected rows.</returns>
  private async IAsyncEnumerable<ISparseArray>
    CreateTable
      (GlobalState                     owner
      ,ExecutionOptions                options
      ,SqlExecutionStep                step
      ,IQueryStatePerExecution         _queryStatePerExecution
      ,SparseArrayPool                 _sparseArrayPool
      ,ISparseArray                    pSqlVariableRow
      ,SqlColumnDefinitionCollection?  oldNewTriggerFields
      ,ISparseArray?                   oldTriggerRow
      ,ISparseArray?                   newTriggerRow
      ,SqlColumnDefinitionCollection?  sourceTriggerFields
      ,ISparseArray?                   sourceTriggerRow
      ,ParameterList?                  parameters
      ,ExpressionParser                expressionParser
      )
  {
    // Every branch below either assigns the provider or throws, so it is always assigned before
    // the DDL check.
    IDataProvider? provider;
    
    // A temporary table must go to an InMemoryStorageProvider, whether it is named by alias or
    // found by type.
    if (CreateTableTemporary)
    {
      // Only plain REPLACE is rejected for temporary tables, and before any provider lookup;
      // CREATE OR REPLACE still passes here.
      if (CreateOrReplaceAction == CreateOrReplaceAction.Replace)
      {
        throw new ValidationException
          (owner
          ,options
          ,"itgendid448"
          ,((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_did448_user_message")
          );
    	}
    	
      if (!string.IsNullOrEmpty(DataContainerAlias))
      {
        provider =
          Manager
              .GetActiveProviderByConnectionAlias
                (owner
                ,options
                ,step
                ,DataContainerAlias
                ,true
                );

        // If the alias lookup returns null, the `is not` test is also true, so a missing provider
        // raises itgendid446 here instead of reaching the itgendid447 check.
        if (provider is not InMemoryStorageProvider)
        {
          throw new ValidationException(owner, options, "itgendid446", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_did446_user_message"));
        }
      }
      else
      {
        // Without an alias, the in-memory provider is looked up by its type rather than by
        // connection.
        provider =
          Manager
              .GetActiveDataProviderByType<InMemoryStorageProvider>
                (owner
                ,options
                ,step
                );
      }

      // In practice this check only catches a null from the by-type lookup, because a null from
      // the alias branch has already thrown.
      if (provider == null)
      {
        throw new ValidationException(owner, options, "itgendid447", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_did447_user_message"));
      }
    }
    else
    {
      // Non-temporary tables use the provider named by the alias if one is given, otherwise the
      // active connection's provider.
      if (!string.IsNullOrEmpty(DataContainerAlias))
      {
        provider =
          Manager
              .GetActiveProviderByConnectionAlias
                (owner
                ,options
                ,step
                ,DataContainerAlias
                ,true
                );
      }
      else
      {
        provider =
          Manager.ActiveConnectionProvider;
      }

      if (provider == null)
      {
        throw new ValidationException(owner, options, "itgendid145", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_did145_user_message"));
      }
    }

    // The provider must also implement IDdlProvider; otherwise the error message includes the
    // provider's name.
    IDdlProvider? ddlProvider = provider as IDdlProvider;

    if (ddlProvider == null)
    {
      throw new DraritixSqlException(owner, options, "itgensql047", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_sql047_user_message_par1").FormatSafe(provider.Name));
    }

    // True when header or init rows available.
    bool
      otherTableKnown;

    // True when atomic replace is requested and supported.
    bool
      atomicReplace =
        (CreateOrReplaceAction == CreateOrReplaceAction.CreateOrReplace || CreateOrReplaceAction == CreateOrReplaceAction.Replace) &&
        ddlProvider is IDdlStreamingProvider ddlStreamingProvider && ddlStreamingProvider.CanReplaceTableAtomically;

    // A streaming provider is only requested for a SELECT source or an atomic replace. If the DDL
    // provider is not an IDdlStreamingProvider, the cast yields null and the non-streaming
    // CreateTable overload is used, even for a SELECT.
    IDdlStreamingProvider? streamingProvider =
      (selectStatement != null || atomicReplace)
        ? ddlProvider as IDdlStreamingProvider
        : null;

    DataContainerColumnMetadata?
      metadata;

    // Any exception from the metadata lookup gets the provider's properties added, then the bare
    // `throw` rethrows it with its original stack trace.
    try
    {
      ValueTuple<ActionResultStatus, DataContainerColumnMetadata, string, string, string>
       getObjectMetadataResult =
          provider.GetObjectMetadata
                    (owner
                    ,options
                    ,step
                    ,new ObjectSpecification(CatalogName, SchemaName, TableName)
                    ,false
                    );
      
      // Item2 holds the column metadata and Item1 the status; both are read, but the status only
      // sets the first value of otherTableKnown.
      metadata = getObjectMetadataResult.Item2;
        
      otherTableKnown =
        getObjectMetadataResult.Item1.IsSuccessState();
    }
    catch (Exception e)
    {
      provider.AddProviderPropertiesToException
                (owner
                ,options
                ,step
                ,null
                ,e
                );

      throw;
    }

    // The metadata contents override the status. A successful lookup that returns no columns still
    // counts as "table not found", and a populated result counts as found.
    if (metadata == null || !metadata.Any())
    {
      otherTableKnown = false;
    }
    else
    {
      otherTableKnown = true;
    }

    // This is the count reported when no source is given, and it is also handed to both create
    // helpers.
    long statementInfo = 1;

    if (otherTableKnown)
    {
      // Each mode reacts to an existing table: strict creation fails, replace modes drop or skip
      // the drop, and if-not-exists stops early.
      switch (CreateOrReplaceAction)
      {
        case CreateOrReplaceAction.CreateStrict:
          throw new ValidationException(owner, options, "itgensql048", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_sql048_user_message_par1").FormatSafe(FullTableName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_sql048_hint"));
        
        case CreateOrReplaceAction.CreateOrReplace:
        case CreateOrReplaceAction.Replace:
          DraritixTrace.WriteLine(owner, options, String.Concat("The table '", FullTableName, "' exists, but 'or replace' is specified."), "itgendid249", LoggingLevel.Debug);

          // With an atomic replace the streaming provider swaps the table itself, so dropping it
          // first would be wasted work.
          if (atomicReplace)
          {
            // No use dropping when it will be replaced.
          }
          else
          {
            // The drop uses the same catalog, schema, partition code and required table name as
            // the create. A failed status raises itgendid231 naming the provider, the status and
            // the table.
            ActionResultStatus drop =
              ddlProvider.DropTable(owner, options, step, null, NonStandardizedPartitionCode, CatalogName, SchemaName, GetRequiredTableName(owner, options)).Item1;

            if (!drop.IsSuccessState())
            {
              throw new ValidationException(owner, options, "itgendid231", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_did231_user_message_par3").FormatSafe(ddlProvider.Name, drop, FullTableName));
            }
          }
          break;

        // An existing table under IF NOT EXISTS records 0 affected rows and yields one row holding
        // 0L without creating anything.
        case CreateOrReplaceAction.CreateIfNotExists:
          _queryStatePerExecution.SetLastRowsAffected(owner, options, 0);

          yield return SparseArray.CreateWithPooling(owner, options, 1, _sparseArrayPool, 0L);

          yield break;
      }
    }
    else
    {
      DraritixTrace.WriteLine(owner, options, String.Concat("The table '", FullTableName, "' does not yet exist."), "itgendid250", LoggingLevel.Debug);
    }

    // The batch-size tuning counters start at zero. They are ints and longs passed without ref, so
    // the helpers' changes are not seen here.
    int reclaimPendingBatchSizeRows = 0;

    int increasedBatchSizeRows = 0;
    
    long elapsedLastBatchSizeRowsIncrease =
      0L;

    // The expression is converted only when present; an absent limit stays null.
    long? maxBatchSizeRows =
      MaxBatchSizeRowsExpression != null
        ? Coerce.ConvertToInt64(owner, options, step, Manager, MaxBatchSizeRowsExpression)
        : null;

    // A lifted comparison with null is false, so no limit passes. A value of 0 or, for example, -5
    // throws itgensql360 with that value in the hint.
    if (maxBatchSizeRows < 1)
    {
      throw
        new ValidationException
          (owner
          ,options
          ,"itgensql360"
          ,((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_sql360_user_message")
          ,((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_sql360_hint_par1")
              .FormatSafe(maxBatchSizeRows)
          );
    }

    string?
      nonStandardizedPartitionCode =
        NonStandardizedPartitionCode;

    // CREATE TABLE AS SELECT runs the SELECT and feeds its result set to the chosen create helper.
    if (selectStatement != null)
    {
      // The SELECT runs on cloned options with DerivesDiscretionTypes turned on, leaving the outer
      // options unchanged.
      ExecutionOptions selectStatementQueryExecutionOptions = options.Clone(owner, options, "OnExecute");
      
      selectStatementQueryExecutionOptions.DerivesDiscretionTypes = true;
      
      SelectStatementTree subTreeSelect = 
          new SelectStatementTree(owner, selectStatementQueryExecutionOptions, step, Manager, ExecutionEnvironment, QueryPlanState);

      // The subtree must be prepared from the parsed SELECT before Execute can produce its result
      // set.
      subTreeSelect.Prepare(owner, selectStatementQueryExecutionOptions, step, selectStatement);

      FirehoseResultSet
        subResultSet =
          subTreeSelect.Execute(owner, selectStatementQueryExecutionOptions, step, parameters, null, expressionParser, _queryStatePerExecution);

      IAsyncEnumerable<ISparseArray> createTableRows;

      // A null streaming provider means either no streaming support or no need for it; both cases
      // go to the non-streaming overload.
      if (streamingProvider == null)
      {
        createTableRows =
          CreateTable
            (owner
            ,options
            ,step
            ,_queryStatePerExecution
            ,_sparseArrayPool
            ,subResultSet
            ,ddlProvider
            ,statementInfo
            ,pSqlVariableRow
            ,oldNewTriggerFields
            ,oldTriggerRow
            ,newTriggerRow
            ,sourceTriggerFields
            ,sourceTriggerRow
            ,maxBatchSizeRows
            ,reclaimPendingBatchSizeRows
            ,increasedBatchSizeRows
            ,elapsedLastBatchSizeRowsIncrease
            ,nonStandardizedPartitionCode
            );
      }
      else
      {
        createTableRows =
          CreateTableStreaming
            (owner
            ,options
            ,step
            ,_queryStatePerExecution
            ,_sparseArrayPool
            ,subResultSet
            ,streamingProvider
            ,atomicReplace
            ,statementInfo
            ,pSqlVariableRow
            ,oldNewTriggerFields
            ,oldTriggerRow
            ,newTriggerRow
            ,sourceTriggerFields
            ,sourceTriggerRow
            ,maxBatchSizeRows
            ,reclaimPendingBatchSizeRows
            ,increasedBatchSizeRows
            ,elapsedLastBatchSizeRowsIncrease
            ,nonStandardizedPartitionCode
            );
      }

      // Result rows are forwarded as they arrive, observing the options' cancellation token.
      await foreach (ISparseArray item in createTableRows.WithCancellation(options.CancellationToken).ConfigureAwait(false))
      {
        yield return item;
      }

      yield break;
    }
    else if (createTableArgumentList != null)
    {
      // For an explicit column list, the constraint indexes are derived first from the same
      // argument list as the columns.
      List<IndexSpecification>
        indexSpecifications =
          GetIndexesForCreateTableConstraints
            (owner
            ,options
            ,step
            ,GetRequiredTableName(owner, options)
            ,createTableArgumentList
            );
      
      IEnumerable<DatabaseColumn>
        columns =
          GetFieldsForCreateTableArguments
            (owner
            ,options
            ,step
            ,Manager
            ,createTableArgumentList
            );

      var
        sqlColumnDefinitions =
          new SqlColumnDefinitionCollection(owner, options, columns);

      // The result set carries only the column definitions and an empty row array, so the table is
      // created with no rows.
      FirehoseResultSet
        subResultSet =
          new FirehoseResultSet(owner, options, Manager, "createTable", sqlColumnDefinitions, new ISparseArray[] {}, false, null);

      IAsyncEnumerable<ISparseArray> createTableRows;

      if (streamingProvider == null)
      {
        createTableRows =
          CreateTable
            (owner
            ,options
            ,step
            ,_queryStatePerExecution
            ,_sparseArrayPool
            ,subResultSet
            ,ddlProvider
            ,statementInfo
            ,pSqlVariableRow
            ,oldNewTriggerFields
            ,oldTriggerRow
            ,newTriggerRow
            ,sourceTriggerFields
            ,sourceTriggerRow
            ,maxBatchSizeRows
            ,reclaimPendingBatchSizeRows
            ,increasedBatchSizeRows
            ,elapsedLastBatchSizeRowsIncrease
            ,nonStandardizedPartitionCode
            );
      }
      else
      {
        createTableRows =
          CreateTableStreaming
            (owner
            ,options
            ,step
            ,_queryStatePerExecution
            ,_sparseArrayPool
            ,subResultSet
            ,streamingProvider
            ,atomicReplace
            ,statementInfo
            ,pSqlVariableRow
            ,oldNewTriggerFields
            ,oldTriggerRow
            ,newTriggerRow
            ,sourceTriggerFields
            ,sourceTriggerRow
            ,maxBatchSizeRows
            ,reclaimPendingBatchSizeRows
            ,increasedBatchSizeRows
            ,elapsedLastBatchSizeRowsIncrease
            ,nonStandardizedPartitionCode
            );
      }

      // All result rows are buffered, sized for one, so the create helper finishes before the
      // constraint indexes are built.
      List<ISparseArray> rows = new List<ISparseArray>(1);

      await foreach (ISparseArray item in createTableRows.WithCancellation(options.CancellationToken).ConfigureAwait(false))
      {
        rows.Add(item);
      }

      // Indexes are only created when the constraints produced at least one specification; the
      // buffered count is yielded afterwards.
      if (indexSpecifications.Count > 0)
      {
        CreateConstraintIndexes(owner, options, step, indexSpecifications);
      }

      foreach (ISparseArray row in rows)
      {
        yield return row;
      }

      yield break;
    }
    else
    {
      // With neither a SELECT nor a column list, no create helper is called. The preset count of 1
      // is recorded and returned as the single row.
      _queryStatePerExecution.SetLastRowsAffected(owner, options, statementInfo);

      yield return
        SparseArray.CreateWithPooling
          (owner
          ,options
          ,1
          ,_sparseArrayPool
          ,statementInfo
          );
    }
  }
}
