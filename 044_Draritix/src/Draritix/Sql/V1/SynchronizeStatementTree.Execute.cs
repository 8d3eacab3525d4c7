/*
 * Runs a synchronize statement between a left (source) table and a right (destination) table. It
 * first checks the licence, then makes a copy of the execution options with caching turned off.
 * For each side it picks a provider, reads the table metadata and checks that the table exists and
 * can be selected, then executes that side's primary data source to get the rows. It evaluates the
 * batch size, the error tolerance and the number of apply workers once per call, and caches the
 * trigger projections in a field. All of this is captured in a delegate that CreateResultSet
 * receives, and the delegate hands the work to SynchronizeCore.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Linq;

namespace Draritix.Sql.V1;

partial class SynchronizeStatementTree
  : StatementTree<DraritixSQL.SynchronizeStatementContext>
      , IPSqlExecutionHost
{
  /// <summary>
  /// Parses the maximum rows clause: the maximum number of rows and whether the ERROR keyword was specified.
  /// </summary>
  /// <param name="owner">The global state in which the operation is executed.</param>
  /// <param name="executionOptions">Execution options to use.</param>
  /// <param name="sqlExecutionStep">Supports profiling using named execution steps.</param>
  /// <param name="synchronizeMaxRowsStatementContext">The maximum rows clause, if any.</param>
  /// <returns>A tuple with the maximum number of rows and whether the ERROR keyword was specified.</returns>
  (long? Rows, bool Warning) ParseMaxRows(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , DraritixSQL.SynchronizeMaxRowsStatementContext synchronizeMaxRowsStatementContext
    )
  {
    // When the clause is absent the result is (null, false), with no evaluation. Otherwise
    // numberOfRows is coerced to a long, and the second element is true only when the clause holds
    // an ERROR token.
    return
      synchronizeMaxRowsStatementContext != null
        ? (
            Coerce.ConvertToInt64(
              owner
            , executionOptions
            , sqlExecutionStep
            , Manager
            , synchronizeMaxRowsStatementContext.numberOfRows
              )
          , synchronizeMaxRowsStatementContext.ERROR_() != null
            )
        : (
            null
          , false
            );
  }

  /// <summary>
  /// Every validation below throws before any result set is built. Both sides are read here, so a
  /// failure on either side stops the statement before SynchronizeCore is reached.
  /// </summary>
  protected override FirehoseResultSet OnExecute(
    GlobalState owner
  , ExecutionOptions executionOptionsOriginal
  , SqlExecutionStep sqlExecutionStep
  , SparseArrayPool sparseArrayPool
  , ParameterList parameters
  , QueryObject additionalFilters
  , ExpressionParser expressionParser
  , IQueryStatePerExecution queryStatePerExecution
    )
  {
    // The licence check comes first, so an unlicensed call fails before any provider is resolved
    // or any expression is evaluated.
    if (!LicenseUtility.IsModuleLicensed(owner, executionOptionsOriginal, "DraritixSqlSynchronize"))
    {
      throw new DraritixLicenceException(
        owner
      , executionOptionsOriginal
      , "itgenlic540"
      , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_cloud_lic540_user_message")
      , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_cloud_lic540_hint")
        );
    }

    // The cache flags are changed on the object Clone returns, not on executionOptionsOriginal.
    // Metadata lookups, both row reads and SynchronizeCore use this clone, while exceptions,
    // traces and expression coercion keep the original options.
    var executionOptionsWithoutCaches
      = executionOptionsOriginal.Clone(owner, executionOptionsOriginal, null);

    // Reading from and storing into the disk cache and the HTTP memory cache, as well as the
    // operational data store, are switched off, so neither side is answered from those sources.
    executionOptionsWithoutCaches.RetrieveFromDiskCache = false;
    executionOptionsWithoutCaches.RetrieveFromHttpMemoryCache = false;
    executionOptionsWithoutCaches.StoreInDiskCache = false;
    executionOptionsWithoutCaches.StoreInHttpMemoryCache = false;
    executionOptionsWithoutCaches.UseOperationalDataStore = false;

    PSqlParallel.InheritAmbient(executionOptionsOriginal, executionOptionsWithoutCaches);

    IDataProvider leftProvider;

    {
      // A null or empty alias selects the manager's active provider. Any other alias is looked up
      // by name, passing true as the final argument.
      if (!String.IsNullOrEmpty(LeftDataContainerName))
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptionsOriginal
        , $"Synchronize LEFT data from a remote data container with alias '{LeftDataContainerName}', instantiate a provider."
        , "itgensse009"
            );

        leftProvider = Manager.GetActiveProviderByConnectionAlias(owner,
          
                           executionOptionsOriginal,
                           sqlExecutionStep,
                           LeftDataContainerName,
                           true
                       );
      }
      else
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptionsOriginal
        , "Synchronize LEFT data from the primary data container."
        , "itgensse010"
        );

        leftProvider = Manager.ActiveConnectionProvider;
      }
    }

    // Either branch above can yield null, and a null provider is rejected here before metadata is
    // requested.
    if (leftProvider == null)
    {
      throw new ValidationException(
        owner
      , executionOptionsOriginal
      , "itgensql224"
      , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_sql_sql224_user_message")
        );
    }

    DataContainerColumnMetadata leftObjectMetadata;

    // Any exception raised in this block gets the provider's properties attached and is rethrown
    // with a bare throw, which keeps its stack trace. This includes the ValidationException thrown
    // for a non-success status.
    try
    {
      ActionResultStatus leftStatus;

      (
        leftStatus
      , leftObjectMetadata
      , _
      , _
      , _
        ) = leftProvider.GetObjectMetadata(
            owner
          , executionOptionsWithoutCaches
          , sqlExecutionStep
          , new ObjectSpecification(
              LeftCatalogName
            , LeftSchemaName
            , LeftTableName
              )
          , true
            );

      // A call that returns instead of throwing can still report failure through its status. That
      // case is turned into an error naming the provider and the status.
      if (!leftStatus.IsSuccessState())
      {
        throw new ValidationException(
          owner
        , executionOptionsOriginal
        , "itgensql225"
        , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_sql_sql225_user_message_par2").FormatSafe(leftProvider.Name, leftStatus)
          );
      }
    }
    catch (Exception e)
    {
      leftProvider.AddProviderPropertiesToException(
        owner
      , executionOptionsOriginal
      , sqlExecutionStep
      , null
      , e
        );

      throw;
    }

    // Only the Value of the first metadata entry is used. A null metadata collection yields null
    // here, which is reported as a missing table.
    var leftObjectDefinition
      = leftObjectMetadata?.FirstOrDefault().Value;

    if (leftObjectDefinition == null)
    {
      throw new ValidationException(
        owner
      , executionOptionsOriginal
      , "itgensql226"
      , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_sql_sql226_user_message_par1").FormatSafe(LeftFullTableName)
        );
    }

    // The left side must allow select, because its rows are read as the synchronization source.
    if (!leftObjectDefinition.CanSelect)
    {
      throw new DraritixSqlException(
        owner
      , executionOptionsOriginal
      , "itgensql227"
      , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_sql_sql227_user_message_par1").FormatSafe(LeftFullTableName)
        );
    }

    // The right provider is resolved the same way as the left one: an alias if one is given,
    // otherwise the active provider.
    IDataProvider rightProvider;

    {
      if (!String.IsNullOrEmpty(RightDataContainerName))
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptionsOriginal
        , $"Synchronize RIGHT data to a remote data container with alias '{RightDataContainerName}', instantiate a provider."
        , "itgensse011"
            );

        rightProvider
          = Manager.GetActiveProviderByConnectionAlias(owner,
                executionOptionsOriginal,
                sqlExecutionStep,
                RightDataContainerName,
                true
              );
      }
      else
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptionsOriginal
        , "Synchronize RIGHT data to the primary data container."
        , "itgensse012"
        );

        rightProvider
          = Manager.ActiveConnectionProvider;
      }
    }

    if (rightProvider == null)
    {
      throw new ValidationException(
        owner
      , executionOptionsOriginal
      , "itgensql228"
      , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_sql_sql228_user_message")
        );
    }

    DataContainerColumnMetadata rightObjectMetadata;

    try
    {
      ActionResultStatus rightStatus;

      (
        rightStatus
      , rightObjectMetadata
      , _
      , _
      , _
        ) = rightProvider.GetObjectMetadata(
            owner
          , executionOptionsWithoutCaches
          , sqlExecutionStep
          , new ObjectSpecification(
              RightCatalogName
            , RightSchemaName
            , RightTableName
              )
          , true
            );

      if (!rightStatus.IsSuccessState())
      {
        throw new ValidationException(
          owner
        , executionOptionsOriginal
        , "itgensql229"
        , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_sql_sql229_user_message_par2").FormatSafe(rightProvider.Name, rightStatus)
          );
      }
    }
    catch (Exception e)
    {
      rightProvider.AddProviderPropertiesToException(
        owner
      , executionOptionsOriginal
      , sqlExecutionStep
      , null
      , e
        );

      throw;
    }

    // As on the left side, only the first metadata entry describes the destination table.
    var rightObjectDefinition = rightObjectMetadata?.FirstOrDefault().Value;

    if (rightObjectDefinition == null)
    {
      throw new ValidationException(
        owner
      , executionOptionsOriginal
      , "itgensql230"
      , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_sql_sql230_user_message_par1").FormatSafe(RightFullTableName)
        );
    }

    // The destination also has to be selectable, since its current rows are read for the
    // comparison.
    if (!rightObjectDefinition.CanSelect)
    {
      throw new DraritixSqlException(
        owner
      , executionOptionsOriginal
      , "itgensql231"
      , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_sql_sql231_user_message_par1").FormatSafe(RightFullTableName)
        );
    }

    // The two primary data sources are fields of this tree. They are checked only after both
    // tables are validated, so metadata errors are reported first.
    if (leftPrimaryDataSource == null)
    {
      throw new DraritixSqlException(
        owner
      , executionOptionsOriginal
      , "itgensql530"
      , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_sql530_msg")
        );
    }

    if (rightPrimaryDataSource == null)
    {
      throw new DraritixSqlException(
        owner
      , executionOptionsOriginal
      , "itgensql531"
      , Helpers.Translations.GetTranslationOfKey(owner, executionOptionsOriginal, "fenladex_sql531_msg")
        );
    }

    // Both sides run with the cache-free options, the same parameters and the same per-execution
    // query state. The left side is executed before the right side.
    var leftRowsToSynchronize
      = leftPrimaryDataSource
        .Execute(
          owner
        , executionOptionsWithoutCaches
        , sqlExecutionStep
        , parameters
        , null
        , null
        , queryStatePerExecution
          );

    var rightRowsToSynchronize
      = rightPrimaryDataSource
        .Execute(
          owner
        , executionOptionsWithoutCaches
        , sqlExecutionStep
        , parameters
        , null
        , null
        , queryStatePerExecution
          );

    // Reading the source or the destination side is a governed table read.
    DiscretionMask.CheckCopy(owner, executionOptionsOriginal, leftRowsToSynchronize.Fields);
    // Both checks use the original options and run only after both sides have already been
    // executed.
    DiscretionMask.CheckCopy(owner, executionOptionsOriginal, rightRowsToSynchronize.Fields);

    // The batch size is optional. When no expression is given it stays null and is passed on as
    // null.
    var maxBatchSizeRows
      = MaxBatchSizeRowsExpression is not null
          ? Coerce.ConvertToInt64(
              owner
            , executionOptionsOriginal
            , sqlExecutionStep
            , Manager
            , MaxBatchSizeRowsExpression
              )
          : null;

    // A null value skips this check. Values of 1 or more pass, while 0 or -5 are rejected, and the
    // hint includes the value.
    if (maxBatchSizeRows.HasValue && (maxBatchSizeRows.Value < 1))
    {
      throw new ValidationException(
        owner
      , executionOptionsOriginal
      , "itgensql361"
      , Helpers.Translations.GetTranslationOfKey(owner
                                               , executionOptionsOriginal
                                               , "fenladex_sql_sql361_user_message"
                                                )
      , Helpers.Translations.GetTranslationOfKey(owner
                                               , executionOptionsOriginal
                                               , "fenladex_sql_sql361_hint_par1"
                                                ).FormatSafe(maxBatchSizeRows)
        );
    }

    // Gives back whether errors are swallowed and an optional overall maximum on the error count.
    var (
      errorsSwallow
    , errorCntOverallMax
      )
      = QueryTree.GetContinueOnErrors(
          owner
        , executionOptionsOriginal
        , sqlExecutionStep
        , Manager
        , ContinueOnErrorsClause
          );

    long? errorCntOverallMaxHandeled;

    // This maps to a single nullable limit. Not swallowing gives null. Swallowing with no maximum
    // gives Int64.MaxValue, and swallowing with a maximum of 10 gives 10.
    if (!errorsSwallow)
    {
      errorCntOverallMaxHandeled
        = null;
    }
    else
    { 
      errorCntOverallMaxHandeled
        = errorCntOverallMax ?? Int64.MaxValue;
    }

    // The worker count is resolved once per execution, before the delegate is built, and the
    // delegate captures it.
    var effectiveParallelDegree = ResolveApplyPhaseDegree(
        owner
      , executionOptionsOriginal
      , sqlExecutionStep
        );

    // The projections are computed only while the field is null. After that, later executions of
    // this tree reuse the ones built from the first execution's table definitions.
    triggerProjections ??= GetTriggerProjections(
      owner
    , executionOptionsOriginal
    , sqlExecutionStep
    , leftObjectDefinition
    , rightObjectDefinition
    , queryStatePerExecution
      );

    // The result set carries the right table's full name. The delegate ignores the execution
    // options it is given and passes the cache-free clone instead, along with the captured rows,
    // providers, definitions, limits and worker count, plus 0, 0 and 0L as its final starting
    // arguments.
    return CreateResultSet(
      owner
    , executionOptionsOriginal
    , RightFullTableName
    , new DataSourceFunc(
        (
          _owner
        , _executionOptions
        , _sqlExecutionStep
        , _sparseArrayPool
        , _queryStatePerExecution
        , _outerRow
        , _pSqlVariableRow
        , _oldNewTriggerFields
        , _oldTriggerRow
        , _newTriggerRow
        , _sourceTriggerFields
        , _sourceTriggerRow
          ) => SynchronizeCore(
                 _owner
               , executionOptionsWithoutCaches
               , _sqlExecutionStep
               , _queryStatePerExecution
               , _sparseArrayPool
               , leftRowsToSynchronize
               , leftProvider
               , leftObjectDefinition
               , rightRowsToSynchronize
               , rightProvider
               , rightObjectDefinition
               , parameters
               , _pSqlVariableRow
               , _oldNewTriggerFields
               , _oldTriggerRow
               , _newTriggerRow
               , _sourceTriggerFields
               , _sourceTriggerRow
               , maxBatchSizeRows
               , errorCntOverallMaxHandeled
               , effectiveParallelDegree
               , 0
               , 0
               , 0L
               , triggerProjections
                 )
          )
      );
  }

  /// <summary>
  /// Resolves the degree of parallelism used to apply the differences.
  /// </summary>
  /// <param name="owner">The global state.</param>
  /// <param name="executionOptions">Execution options to use.</param>
  /// <param name="sqlExecutionStep">Supports profiling using named execution steps.</param>
  /// <returns>The number of workers that apply the differences.</returns>
  /// <exception cref="ValidationException"><see cref="MaxParallelDegreeExpression"/> evaluates to a number below 1.</exception>
  private int ResolveApplyPhaseDegree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Without a parallel clause the answer is one worker, and the maximum-degree expression is
    // never evaluated.
    if (!parallelClausePresent)
    {
      return 1;
    }

    int? maximumDegree = null;

    // The maximum is optional. A value of 4 becomes the cap passed below, while 0 or any negative
    // value throws.
    if (MaxParallelDegreeExpression is not null)
    {
      var maximumDegreeValue = Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, Manager, MaxParallelDegreeExpression);

      if (maximumDegreeValue < 1)
      {
        throw new ValidationException(owner, executionOptions, "itgensse043", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sse043_msg_par1").FormatSafe(maximumDegreeValue), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sse043_hint"));
      }

      maximumDegree = (int?)maximumDegreeValue;
    }

    // A worker of the enclosing PSQL statement runs its subqueries sequentially: the synchronization is no exception.
    if (PSqlParallel.GetWorkerContext(executionOptions) is not null)
    {
      // The maximum has already been validated at this point, so an invalid value still throws
      // even when the statement is running on a worker.
      DraritixTrace.WriteLine(owner, executionOptions, "The parallel clause of the synchronize statement is ignored: the statement itself runs on a PSQL parallel worker, so the differences are applied sequentially.", "itgensse044", LoggingLevel.Warning);

      return 1;
    }

    // The optional cap and a null final argument are passed to the shared resolver. Its result is
    // traced at info level and becomes the worker count.
    var effectiveDegree = PSqlParallel.ResolveEffectiveDegree(owner, executionOptions, Manager, maximumDegree, null);

    DraritixTrace.WriteLine(owner, executionOptions, $"The differences of the synchronize statement are applied using at most {effectiveDegree:N0} worker(s).", "itgensse045", LoggingLevel.Info, null, null, null, effectiveDegree);

    return effectiveDegree;
  }
}
