/*
 * Inserts rows into a JSON-over-HTTP data source and replays queued insert actions.
 * InsertReturningMessage resolves the target object's metadata and settles on exactly one
 * partition, taken from the execution options, from a partition value inside the inserted values,
 * or from the provider's partition list. It then posts the values as JSON through
 * InsertDataOnePartition, which puts the partition code into the service URL and sends the POST
 * through HttpWorker. HandlePostponedInsertActions replays queued actions through
 * InsertReturnAffectedCount. For objects registered in PostponedInsertActionLineEntities, it first
 * folds the child actions' values into the parent as a nested list, so a header and its lines go
 * out as one insert.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Microsoft.OData.Edm;
using Decimal = System.Decimal;
using Type = System.Type;
using Version = System.Version;


namespace Draritix.Data.Providers.OData;

/// <summary>
/// Supports JSON responses from an HTTP source using an HTTP library.
/// </summary>
public abstract partial class JsonProviderFromHttpBase : HttpBasedProvider, IJsonConsumingProvider
{
  /// <summary>
  /// Insert one row and returns the single line returned from the insert.
  /// </summary>
  /// <param name="owner">Owner of the query; determines the context of the query to handle multiple queries at the same time.</param>
  /// <param name="executionOptions">Settings for processing SQL statements.</param>
  /// <param name="sqlExecutionStep">Step during the execution plan.</param>
  /// <param name="entityFields">Fields to return after insert.</param>
  /// <param name="allowRetryOnConnectionLoss">Retry asking data anew or continue using the exiting table iterator on connection loss of an exporter.</param>
  /// <param name="values">Values to insert.</param>
  /// <param name="identifiedBy">Plugin-specific identifier for this values clause to call later. Good for pipelining transactions in the plugin. Optional field.</param>
  /// <param name="attachTo">Plugin-specific identifier for this values clause to attach this values clause to. Good for pipelining transactions in the plugin. Optional field.</param>
  protected virtual (ActionResultStatus, InsertResponse) InsertReturningMessage(GlobalState owner,
                                                                                ExecutionOptions executionOptions,
                                                                                SqlExecutionStep sqlExecutionStep,
                                                                                EntityFieldCollection entityFields,
                                                                                bool allowRetryOnConnectionLoss,
                                                                                ParameterList values,
                                                                                object identifiedBy,
                                                                                object attachTo)
  {
    // No query context exists for an insert, so every partition call below gets a null query
    // object.
    QueryObject? queryObject = null;

    // The fully qualified name is resolved before the try block so the catch handler can attach it
    // to any exception.
    var requestedObjectDefinitionFQN = entityFields.GetFullQualifiedName(owner, executionOptions);

    try
    {
      // The object definition comes from the data container metadata for this execution step; a
      // null result means the name is unknown to the source.
      var objectDefinition =
        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).
          GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, requestedObjectDefinitionFQN);

      if (objectDefinition is null)
      {
        throw new DraritixSystemException(owner, executionOptions,
                                           "itgenoda280",
                                           "Can't find object information for '" + requestedObjectDefinitionFQN + "'.");
      }

      // The first limit caps concurrent partition workers; the second is only reported in the
      // trace message below.
      var (maximalParallelOdataPartitions, maximalParallelCalls) =
        base.GetMaximumNumberPartitionWorkers(owner, executionOptions);

      var allFields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, requestedObjectDefinitionFQN);

      string[] partitions;

      // Partition choice has three sources in priority order: explicit partitions in the execution
      // options, then a partition code carried in the inserted values, then every partition the
      // provider would query for this object.
      if ((executionOptions.Partitions?.Length ?? 0) > 0)
      {
        partitions = executionOptions.Partitions;
      }
      else if (!string.IsNullOrEmpty(PartitionCodeColumnName))
      {
        // The partition column is looked up in the object's own field list. It must exist there
        // before a value from the parameters is trusted as the partition code.
        var maybePartitionColumn =
          objectDefinition.
            GetFields(owner, executionOptions, sqlExecutionStep).
            GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName, true);

        // Example: with PartitionCodeColumnName "Division" and values holding Division = "12", the
        // insert targets only partition "12".
        var maybeValue =
          values.GetValueOrDefault<String>(owner, executionOptions, PartitionCodeColumnName);

        if (maybePartitionColumn is not null &&
          !string.IsNullOrEmpty(maybeValue))
        {
          partitions = [maybeValue];

          // A partition column the user may not change is dropped from the values here, before
          // ToJson runs below, so it is used only to route the request and is not sent in the
          // body.
          if (!maybePartitionColumn.UserChangeable)
          {
            values.Remove(PartitionCodeColumnName);
          }
        }
        else
        {
          // Falls back to the full partition list when the object lacks the partition column or
          // the values carry no code for it; more than one result is rejected below.
          partitions = this.GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition).ToArray();
        }
      }
      else
      {
        partitions = this.GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition).ToArray();
      }

      // Rejects a null or empty partition list, naming the object so the user can see which insert
      // had nowhere to go.
      if (partitions is null || partitions.Length < 1)
      {
        throw new ValidationException(owner, executionOptions,
                                      "itgenoda270",
                                      Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda270_user_message_par1").
                                                   FormatSafe(requestedObjectDefinitionFQN),
                                      Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda270_hint"));
      }

      // An empty code would leave the service URL placeholder replaced by nothing, so any blank
      // entry fails validation.
      if (partitions.Any(i => string.IsNullOrEmpty(i)))
      {
        throw new ValidationException(owner, executionOptions,
                                      "itgenoda271",
                                      Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda271_user_message"));
      }

      // An insert must land in exactly one partition. Past this check partitions.Length is always
      // 1, which the row count and native answer below depend on.
      if (partitions.Length > 1)
      {
        throw new ValidationException(owner, executionOptions,
                                      "itgenoda309",
                                      Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda309_user_message"));
      }

      var oDataObjectDefinition = objectDefinition as ODataObjectDefinition;

      // Objects with a dedicated insert URL follow this branch and return the service's raw
      // answer; other definitions fall through to the counting path further down.
      if (oDataObjectDefinition is not null &&
          !string.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForInsert))
      {
        // The response starts with zero rows and no native answer; both are filled in after the
        // POST.
        var insertResponse = new InsertResponse(null, 0, null);

        try
        {
          // With one partition or a single allowed worker, partitions are inserted one after
          // another on the calling thread.
          if (partitions.Length == 1 ||
              maximalParallelOdataPartitions == 1)
          {
            foreach (var partition in partitions)
            {
              // In case of a filter by partition using DraritixSqlQualifierPartitions only the specific
              // partition is called and otherwise all partitions.

              var result =
                InsertDataOnePartition(owner, executionOptions, sqlExecutionStep, oDataObjectDefinition.ServiceUrlForInsert, objectDefinition, queryObject,
                                       allowRetryOnConnectionLoss, partition, values.ToJson(owner, executionOptions), "application/json; odata=verbose",
                                       "ODataInsertData", values);

              // The raw response text is kept only when exactly one partition was written, so the
              // answer can be traced to a single insert.
              if (partitions.Length == 1)
              {
                insertResponse.NativeAnswer = result;
              }
            }
          }
          else
          {
            ParallelUtility.ForEachWithAggregatedExceptions(owner,
                                                            executionOptions,
                                                            partitions,
                                                            new ParallelOptions
                                                            {
                                                              MaxDegreeOfParallelism = maximalParallelOdataPartitions
                                                            },
                                                            (partition, _, _) =>
                                                            {
                                                              var result =
                                                                InsertDataOnePartition(owner, executionOptions, sqlExecutionStep, oDataObjectDefinition.ServiceUrlForInsert,
                                                                                       objectDefinition, queryObject, allowRetryOnConnectionLoss, partition, values.ToJson(owner, executionOptions), null,
                                                                                       "ODataInsertDataParallel", values);
                                                            },
                                                            ShufflePartitions);
          }
        }
        catch (AggregateException ex)
        {
          // Reduces the aggregate to a simpler exception and rethrows it with its original stack
          // trace, so callers see the underlying error rather than the wrapper.
          ExceptionDispatchInfo.Capture(ErrorConstants.SimplifyAggregateException(owner, executionOptions, ex)).Throw();
        }

        var actionResultStatus = ActionResultStatus.Successful;

        // The row count equals the number of partitions posted, which is 1 after validation; the
        // service's answer is not parsed for a count.
        insertResponse.RowsInserted = partitions.Length;
        return (actionResultStatus, insertResponse);
      }

      // Logged at debug level with both limits formatted with thousands separators.
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"Insert OData data with at most {maximalParallelOdataPartitions:N0} partition workers and {maximalParallelCalls:N0} active native call requests.",
                               "itgenoda404",
                               LoggingLevel.Debug, null, null, null, null, null, Name, null);

      // Shared across the parallel workers and changed only through Interlocked.
      var successfulCount = 0;

      ParallelUtility.ForEachWithAggregatedExceptions(owner,
                                                      executionOptions,
                                                      partitions,
                                                      new ParallelOptions
                                                      {
                                                        MaxDegreeOfParallelism = maximalParallelOdataPartitions
                                                      },
                                                      (partition, _, _) =>
                                                      {
                                                        var result =
                                                          InsertDataOnePartition(owner, executionOptions, sqlExecutionStep, oDataObjectDefinition.ServiceUrlForInsert,
                                                                                 objectDefinition, queryObject, allowRetryOnConnectionLoss, partition, values.ToJson(owner, executionOptions), null,
                                                                                 "ODataInsertDataParallel", values);

                                                        // The increment comes after the POST, so a partition
                                                        // whose insert throws is not counted; Interlocked
                                                        // keeps concurrent increments from being lost.
                                                        Interlocked.Increment(ref successfulCount);
                                                      },
                                                      ShufflePartitions);

      // Reports success whenever at least one partition insert completed, with the count of
      // completed partitions as the number of rows inserted.
      if (successfulCount > 0)
      {
        var actionResultStatus = ActionResultStatus.Successful;

        var insertResponse = new InsertResponse(null, successfulCount, null);
        return (actionResultStatus, insertResponse);
      }

      // Reached only when no partition call finished, which gives an Error status with zero rows.
      return (ActionResultStatus.Error, new InsertResponse(null, 0, null));
    }
    catch (Exception exception)
    {
      // Adds the object name, requested fields and values to the exception data; AddOrKeep keeps
      // any entry an inner handler already set under the same key.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-return-table-name", requestedObjectDefinitionFQN);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-return-fields", entityFields?.ToString());
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-insert-return-values", values?.ToString());

      // A bare throw keeps the original stack trace and exception type for the caller.
      throw;
    }
  }

  /// <summary>
  /// Insert in a partition.
  /// </summary>
  /// <param name="owner">Owner of the query; determines the context of the query to handle multiple queries at the same time.</param>
  /// <param name="executionOptions">Settings for processing SQL statements.</param>
  /// <param name="sqlExecutionStep">Step during the execution plan.</param>
  /// <param name="serviceUrl">Endpoint to call for the data.</param>
  /// <param name="objectDefinition">Metadata of the columns returned by the queryObject.</param>
  /// <param name="queryObject">Query with context for the GET action.</param>
  /// <param name="allowRetryOnConnectionLoss">Retry asking data anew or continue using the exiting table iterator on connection loss of an exporter.</param>
  /// <param name="partitionCode">Partition of the data to get.</param>
  /// <param name="json">JSON representation of the data to insert.</param>
  /// <param name="contentType">Hint contents for the HTTP POST.</param>
  /// <param name="callSafeNameOverrule">Identifier for logging native call.</param>
  /// <param name="parameters">Values of the values clause.</param>
  protected string InsertDataOnePartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    string serviceUrl, ObjectDefinition objectDefinition, QueryObject? queryObject, bool allowRetryOnConnectionLoss, string partitionCode, string json,
    string? contentType, string callSafeNameOverrule, ParameterList parameters)
  {
    string effectiveServiceUrl;

    // Substitution happens only when both the URL and the provider's placeholder are set. Example:
    // placeholder "{division}" with partition "12" turns "root/{division}/Items" into
    // "root/12/Items".
    if (!string.IsNullOrEmpty(serviceUrl) &&
        !string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
    {
      effectiveServiceUrl = serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);
    }
    else
    {
      effectiveServiceUrl = serviceUrl;
    }

    // No cache file and no form data are given, so the request body is just the JSON bytes.
    string? cacheFile = null;
    Dictionary<string, string>? formData = null;

    // Cache settings start from the predefined user-disabled set and are merged as temporary
    // cache, taking into account whether the source is public.
    var cacheSettings =
      PredefinedCacheSettings.AllUserDisabledSettings.
        ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    // Sends a POST tagged "WRITE" with the JSON encoded as UTF-8, asking for JSON back. The
    // content type may be null, as in the parallel calls. The partition code and call name go to
    // the worker for logging. The statistics and error outputs are not used here.
    var result =
      HttpWorker.Post(owner, executionOptions, sqlExecutionStep,
                      this, "WRITE", effectiveServiceUrl, formData, Encoding.UTF8.GetBytes(json), cacheFile,
                      cacheSettings, objectDefinition, queryObject, allowRetryOnConnectionLoss, parameters,
                      out var executionStatistics,
                      out var odataError,
                      "application/json",
                      contentType, true, false, partitionCode, "POST", callSafeNameOverrule);

    // Returns the response text unchanged; InsertReturningMessage stores it as the native answer.
    return result;
  }

  /// <summary>
  /// Child action line entities.
  /// </summary>
  protected virtual Dictionary<string, (string, string)> PostponedInsertActionLineEntities =>
    lineEntities;

  /// <summary>
  /// Handle the postponed insert actions.
  /// </summary>
  /// <param name="owner">Owner of the query; determines the context of the query to handle multiple queries at the same time.</param>
  /// <param name="executionOptions">Settings for processing SQL statements.</param>
  /// <param name="actions">Actions to handle.</param>
  /// <param name="objectDefinitionIn">Object to handle the actions for.</param>
  /// <param name="queryObject">Query where the action was defined within and related to the plugin at this moment.</param>
  /// <param name="parameters">Handling values.</param>
  protected override void HandlePostponedInsertActions(GlobalState owner, ExecutionOptions executionOptions, PostponedInsertActions actions,
                                                       ObjectDefinition? objectDefinitionIn, QueryObject? queryObject, ParameterList parameters, SqlExecutionStep sqlExecutionStep)
  {
    try
    {
      // Actions run one at a time in dictionary order; the first failure stops the loop and skips
      // the remaining actions.
      foreach (var action in actions.Values)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
                                 $"Executing delayed action with identifier '{action.IdentifiedBy}'.",
                                 "itgenoda405",
                                 LoggingLevel.Debug, null, null, null, null, null, Name, null);

        // Entity fields name the target object, so without them the metadata lookup below cannot
        // run.
        if (action.EntityFields is null)
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenoda382",
                                             "No entity fields for action with identifier '" + action.IdentifiedBy + "'.");
        }

        var objectName = action.EntityFields.GetFullQualifiedName(owner, executionOptions);

        // Fresh metadata is requested by the action's own object name, rather than using the
        // objectDefinitionIn argument.
        var (actionResultStatus, objectMetadata, _, _, _) = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, objectName, true);

        if (!actionResultStatus.IsSuccessState() ||
            objectMetadata is null)
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenoda383",
                                             $"Requesting the metadata for object '{objectName}' resulted in an invalid status.");
        }

        // Only the first entry of the returned metadata is used as the action's object definition.
        var objectDefinitionLocal =
          objectMetadata.FirstOrDefault().Value;

        if (objectDefinitionLocal is null)
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenoda384",
                                             $"Can't find object '{objectName}'.");
        }

        // A match means the object is a header with line entities, so its child actions become
        // part of the header insert instead of separate inserts.
        if (PostponedInsertActionLineEntities is not null &&
          PostponedInsertActionLineEntities.TryGetValue(objectDefinitionLocal.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), out var childActionInfo))
        {
          var (lineTableName, lineKeyColumn) = childActionInfo;

          // The action's values are cloned, so adding the line list leaves the queued action's
          // original values unchanged.
          var mergedActionValues = action.Values.Clone(owner, executionOptions);

          // Each child action's values become one element of the list, stored under the line table
          // name and linked through the key column. Example: a header with three child actions is
          // sent with a three-element line list.
          mergedActionValues.AddList(owner, executionOptions, lineTableName, lineKeyColumn, action.ChildActions.Values.Select(i => i.Values).ToArray());

          var (actionResultStatus1, _) =
            InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep,
                                      action.EntityFields, mergedActionValues, action.PartitionCode, null, null);

          // A failed status from the combined header-and-lines insert becomes a translated
          // validation error naming the object.
          if (!actionResultStatus1.IsSuccessState())
          {
            throw new ValidationException(owner, executionOptions,
                                          "itgenoda385",
                                          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda385_user_message_par1").
                                                       FormatSafe(objectDefinitionLocal.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));
          }
        }
        else
        {
          // In this branch the action's own values are inserted into its recorded partition.
          var (actionResultStatus1, _) =
            InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep,
                                      action.EntityFields, action.Values, action.PartitionCode, null, null);

          if (!actionResultStatus1.IsSuccessState())
          {
            throw new ValidationException(owner, executionOptions,
                                          "itgenoda386",
                                          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda386_user_message_par1").
                                                       FormatSafe(objectDefinitionLocal.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));
          }
        }
      }
    }
    catch (Exception)
    {
      // Rethrows unchanged, so the caller sees the original exception and stack trace.
      throw;
    }
  }
}
