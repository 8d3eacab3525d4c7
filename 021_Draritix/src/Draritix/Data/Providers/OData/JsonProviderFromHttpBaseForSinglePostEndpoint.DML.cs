using Draritix.Basics;
using Draritix.Data.Providers.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Base class for providers offering a Json REST OData endpoint.
/// </summary>
public abstract partial class JsonProviderFromHttpBase
{
  /// <summary>
  /// Cancelled by the first partition worker of an update that fails, so the workers not yet started return.
  /// </summary>
  private readonly System.Threading.CancellationTokenSource cancelPartitionRangeWorkersSource = new();

  /// <summary>
  /// Updates all adherent rows of a queryable with a service URL and a where condition.
  /// </summary>
  /// <param name="owner">Statement owner.</param>
  /// <param name="executionOptions">Data provider execution options.</param>
  /// <param name="sqlExecutionStep">Optional step in the execution of a SQL statement.</param>
  /// <param name="entityFields">Named collection of fields.</param>
  /// <param name="queryObject">Optional query object containing at least one filter.</param>
  /// <param name="values">Parameter name and its value, all should start with the param signifier (@@ in Management Studio).</param>
  /// <param name="sourceContext">Other result sets used to extract fields.</param>
  /// <returns>Tuple of result status and number of updated instances.</returns>
  public override (ActionResultStatus, long) Update(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList values, ResultSet sourceContext)
  {
    if (entityFields == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda084", "The list of fields to update is missing.");
    }

    if (queryObject == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda734", "Updating without filters is not supported.");
    }
    
    // The licence is checked before the provider state or metadata is touched, so an unlicensed
    // call fails even when the provider is closed.
    if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlUpdate"))
    {
      throw new DraritixLicenceException(owner, executionOptions, "itgenlic288", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic288_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic288_hint"), innerException: null, naturalKey: entityFields.GetFullQualifiedName(owner, executionOptions));
    }

    // A closed provider hands the whole call to the base implementation.
    if (!IsOpened)
    {
      return base.Update(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, values, sourceContext);
    }

    string requestedObjectDefinitionFQN = entityFields.GetFullQualifiedName(owner, executionOptions);

    long affectedCount;

    ActionResultStatus status;

    try
    {
      var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
        .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, requestedObjectDefinitionFQN);

      if (objectDefinition == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda301", "Can't find object information for '" +  requestedObjectDefinitionFQN + "'.");
      }

      if (objectDefinition is not ODataObjectDefinition)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda302", "Can't find object information for '" +  requestedObjectDefinitionFQN + "'.");
      }
      
      ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

      var partitionsInFilter =
        GetPartitionsFromQueryObject(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

      var partitionInParameters = GetPartitionFromParameters(owner, executionOptions, objectDefinition, values);

      string[] partitions;

      // Partitions are chosen in this order: partitions named in the filter, then a partition
      // passed in the parameters, then all partitions to query.
      if (partitionsInFilter is
          {
            Length: > 0
          })
      {
        partitions = partitionsInFilter;
      }
      else if (!string.IsNullOrEmpty(partitionInParameters))
      {
        partitions = new[] { partitionInParameters };
      }
      else
      {
        // No specific partitions from query - we query some or all partitions.
        
        partitions = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition).ToArray();
      }

      if (partitions is not { Length: > 0})
      {
        throw new ValidationException(owner, executionOptions, "itgenoda281",
          StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda281_user_message_par1"), requestedObjectDefinitionFQN));
      }

      // Every request targets one partition code, so an empty code anywhere is rejected before any
      // work starts.
      if (partitions.Any(i => string.IsNullOrEmpty(i)))
      {
        throw new ValidationException(owner, executionOptions, "itgenoda282", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda282_user_message"));
      }

      if (!TryGetPrimaryKeyFiltersFromQueryObject(owner, executionOptions, queryObject, objectDefinition, entityFields, requestedObjectDefinitionFQN, partitions, out var pkQueryObjects, sqlExecutionStep))
      {
        affectedCount = 0;
        status = ActionResultStatus.Error;
      }
      else if (pkQueryObjects == null)
      {
        affectedCount = 0;
        status = ActionResultStatus.Successful;
      }
      else
      {
        // This counts partition groups, not rows. One group can hold many row queries.
        DraritixTrace.WriteLine(owner, executionOptions, $"Update for {pkQueryObjects.Count:N0} partition groups across {partitions.Length:N0} available partitions.", 
          "itgenoda406", callingFrom: Name);

        if (pkQueryObjects.Count == 0)
        {
          affectedCount = 0;
          status = ActionResultStatus.Successful;
        }
        else if (pkQueryObjects.Count == 1)
        {
          (status, affectedCount) = UpdateMultipleOnePartition(owner, executionOptions, entityFields, pkQueryObjects.First(), values, sqlExecutionStep);
        }
        else
        {
          var (numberOfPartitionWorkers, maximumNativeHttpCallConcurrency) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

          DraritixTrace.WriteLine(owner, executionOptions, 
            $"Update OData data with at most {numberOfPartitionWorkers:N0} partition workers and {maximumNativeHttpCallConcurrency:N0} active native call requests..", 
            "itgenoda407", callingFrom: Name);
            
          try
          {
            affectedCount = 0;

            status = ActionResultStatus.Successful;

            ParallelUtility.ForEachBlocking(owner, executionOptions,
              pkQueryObjects, numberOfPartitionWorkers,
              (rowsPerPartition, worker) =>
              {
                // This cancellation source is a member field shared by all workers. Once any
                // partition sets Errors, the remaining partitions return without sending any
                // requests.
                if (cancelPartitionRangeWorkersSource.IsCancellationRequested)
                {
                  return;
                }

                ActionResultStatus partitionStatus;
                
                try
                {
                  (partitionStatus, var updateCountForCombination) = UpdateMultipleOnePartition(owner, executionOptions,
                    entityFields,
                    rowsPerPartition, values, sqlExecutionStep);

                  // Workers run concurrently and all add to the captured total, so the addition
                  // must happen under the lock.
                  lock (this)
                  {
                    affectedCount += updateCountForCombination;
                  }
                }
                catch (Exception e)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Error while updating partition code '{rowsPerPartition.Key}': {e.Message}", "fenladex199", errorException: e, callingFrom: Name);
                  
                  partitionStatus = ActionResultStatus.Error;
                }
                
                // Status precedence across partitions is Errors, then DidNotComplete, then Ok. A
                // DidNotComplete never replaces Errors, and Ok never replaces either of them. The
                // first partition error also cancels the workers that have not yet started.
                lock (this)
                {
                  if (partitionStatus == ActionResultStatus.Error)
                  {
                    status = ActionResultStatus.Error;

                    cancelPartitionRangeWorkersSource.Cancel();
                  }
                  else if (status == ActionResultStatus.Successful && partitionStatus == ActionResultStatus.Error)
                  {
                    status = ActionResultStatus.Error;
                  }
                }
              },
              rowsPerPartition => rowsPerPartition.Value.Count,
              true,
              true, ShufflePartitions);
          }
          catch (AggregateException ae)
          {
            ExceptionDispatchInfo.Capture(ErrorConstants.SimplifyAggregateException(owner, executionOptions,  ae)).Throw();

            throw; // Never reached
          }
        }
      }
    }
    catch (Exception e)
    {
      // Adds context for the outer handler, then rethrows with the original stack. The partition
      // workers catch their own exceptions, so only failures outside the workers reach this point.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-table-name", requestedObjectDefinitionFQN);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-fields", entityFields?.ToString());
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-query-object", queryObject?.ToString());
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-values", values?.ToString());
      
      throw;
    }

    DraritixTrace.WriteLine(owner, executionOptions, $"Updated {affectedCount:N0} rows.", 
      "itgenoda408", callingFrom: Name, rowsModified: affectedCount);

    return (status, affectedCount);
  }

  /// <summary>
  /// Tries to retrieve any filters validating the presence of the primary key.
  /// If all these are present, the result are query objects containing these filters
  /// for each row which needs to be updated.
  ///
  /// Doing so, the update operation is more efficient as none of the rows matching the filters
  /// need to be retrieved before the update is actually performed.
  /// </summary>
  /// <param name="owner">Statement owner.</param>
  /// <param name="executionOptions">Data provider execution options.</param>
  /// <param name="whereQueryObject">The 'where' part of the query.</param>
  /// <param name="objectDefinition">The metadata for the object to update.</param>
  /// <param name="entityFields">Names of fields with expressions to set in update.</param>
  /// <param name="requestedObjectDefinitionFQN">The name for error reporting.</param>
  /// <param name="partitions">The partitions to be queried.</param>
  /// <param name="pkQueryObjects">The per-row queries to update.</param>
  /// <param name="sqlExecutionStep">Optional step in the execution of a SQL statement.</param>
  /// <returns>True when the query can be optimized like this; false otherwise.</returns>
  /// <exception cref="DraritixSystemException">Issues with metadata.</exception>
  /// <exception cref="ValidationException">Issues with data on providers.</exception>
  protected virtual bool TryGetPrimaryKeyFiltersFromQueryObject(
    GlobalState owner,
    ExecutionOptions executionOptions,
    QueryObject whereQueryObject,
    ObjectDefinition objectDefinition, EntityFieldCollection entityFields, string requestedObjectDefinitionFQN, string[] partitions,
    out Dictionary<string, List<QueryObject>> pkQueryObjects, SqlExecutionStep sqlExecutionStep)
  {
    // Contract of this method: false means the rows cannot be isolated by key. True with null
    // means there is nothing to update. True with a dictionary means a list of per-row queries
    // keyed by partition code.
    if (whereQueryObject == null)
    {
      pkQueryObjects = null;
      
      return false;
    }

    if (partitions == null || partitions.Length == 0)
    {
      pkQueryObjects = null;

      return true;
    }

    string? primaryKeyFieldName = objectDefinition.PrimaryKeyField;

    string partitionFieldName = PartitionCodeColumnName;

    // A composite key is only used when it has more than one field. A one-field composite falls
    // back to PrimaryKeyField.
    string[]? compositeKeyFieldNames =
      objectDefinition.CompositePrimaryKeyFields is { Length: > 1 }
        ? objectDefinition.CompositePrimaryKeyFields
        : null;
    
    if ((string.IsNullOrEmpty(primaryKeyFieldName) && compositeKeyFieldNames == null))
    {
      pkQueryObjects = null;

      return false;
    }

    SimpleFilter primaryKeyFilter = null;
    SimpleFilter partitionFilter = null;

    var allFilters = whereQueryObject.GetAllFilters().ToArray();
    
    // When several filters use the same column, the last one wins.
    foreach (var filter in allFilters)
    {
      if (filter.Field is { } dbCol)
      {
        if (SqlUtility.ColumnNameComparer.Equals(dbCol.Name, primaryKeyFieldName))
        {
          primaryKeyFilter = filter;
        }
        else if (SqlUtility.ColumnNameComparer.Equals(dbCol.Name, partitionFieldName))
        {
          partitionFilter = filter;
        }
      }
    }

    // A non-empty partition filter value narrows the list to that single partition. Only a local
    // copy is reassigned, so the caller's array stays unchanged.
    if (partitionFilter is { } partitionFilterNotNull)
    {
      var partitionCodeFromFilter = DataBasicUtility.ConvertToString(owner, executionOptions, partitionFilterNotNull.Value);
      
      if (!string.IsNullOrEmpty(partitionCodeFromFilter))
      {
        // Could restrict.
        
        if (partitions.Contains(partitionCodeFromFilter))
        {
          partitions = new[] { partitionCodeFromFilter };
        }
        else
        {
          // Explicit condition on a partition not available.

          pkQueryObjects = null;

          return true;
        }
      }
    }

    pkQueryObjects = new Dictionary<string, List<QueryObject>>(1);
    
    /*
     * Check the following preconditions:
     *
     * - Primary key is the filter.
     * - Only one partition selected.
     * - Entire where clause only considers the primary key.
     * - No composite primary key in the object (for which we don't have separate values).
     *
     * We can reuse the filter for all operations.
     */
    if (compositeKeyFieldNames == null &&
        partitions.Length == 1 &&
        primaryKeyFilter is not null &&
        (allFilters.Length == 1 || (allFilters.Length == 2 && partitionFilter != null)))
    {
      if (primaryKeyFilter.CompareOperator == CompareOperator.Equals)
      {
        // The whole where clause, including any partition filter, is reused as the single row
        // query.
        pkQueryObjects.AddSafe(owner, executionOptions, partitions[0], new List<QueryObject> { whereQueryObject });
          
        return true;
      }
      
      // An IN list becomes one Equal query per value in the same partition. For example, IN (1, 2,
      // 3) gives three queries. A duplicated value gives a duplicated request, and an empty list
      // gives a group with no rows, which the caller reports as Ok with zero rows.
      if (primaryKeyFilter.CompareOperator == CompareOperator.In)
      {
        // Implement as separate statements per PK value.
        
        if (primaryKeyFilter.Value is System.Collections.IEnumerable pkValues)
        {
          if (primaryKeyFilter.Field is { } dbCol)
          {
            var queries = new List<QueryObject>();  
          
            foreach (object? pkValue in pkValues)
            {
              var query = new QueryObject();
              query.AddFilter(owner, executionOptions, dbCol, CompareOperator.Equals, pkValue);
              queries.Add(query);
            }

            pkQueryObjects.AddSafe(owner, executionOptions, partitions[0], queries);
          
            return true;
          }

          return false;
        }
      }
      
      // Not supported at the moment.
      
      return false;
    }
    
    // One ore more other filters, so need to query the result set to find the rows to patch.
    
    string[] keyFieldNames = compositeKeyFieldNames ?? new[] { primaryKeyFieldName ?? throw new DraritixSystemException(owner, executionOptions, "itgenoda907", "Missing primary key field.") };

    DatabaseColumn[] databaseColumnDefinitionsForPrimaryKey =
      objectDefinition
        .GetFields(owner, executionOptions, sqlExecutionStep)
        .Where(i => keyFieldNames.Any(j => SqlUtility.ColumnNameComparer.Equals(i.Name, j)))
        .ToArray();

    var retrievalQueryObject = whereQueryObject == null ? new QueryObject() : whereQueryObject.Clone(owner, executionOptions);

    if (databaseColumnDefinitionsForPrimaryKey.Length == keyFieldNames.Length)
    {
      retrievalQueryObject.SelectFields = new DatabaseColumnList(databaseColumnDefinitionsForPrimaryKey);
    }
    
    // Otherwise the matching rows are fetched first so their key values can be collected. A failed
    // or empty fetch gives up the optimisation.
    var (status, fetchResult) = FetchYieldUnfiltered(owner, executionOptions, sqlExecutionStep, entityFields, 
      whereQueryObject, null, false, false, 0, false);

    if (!status.IsSuccessState() || fetchResult == null)
    {
      pkQueryObjects = null;

      return false;
    }

    // Each entry pairs a key column with its position in the fetched rows.
    var fetchPrimaryKeyFieldPositions = keyFieldNames
      .Select(i => fetchResult.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, i))
      .Select(i => i != null
        ? (i, i.Position)
        : default)
      .ToArray();

    // A key column missing from the fetched result throws, rather than returning false.
    if (fetchPrimaryKeyFieldPositions.Any(k => k.i == null))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda303", "Can't find primary key in result set before updating '" + requestedObjectDefinitionFQN + "'.");
    }

    // Rows from partitions outside the selected list are dropped, so only those partitions receive
    // requests.
    fetchResult.Data = fetchResult.Data.Where(i => partitions.Contains(i.PartitionCode))
      .ToArray();
    
    int? fetchPartitionFieldPosition;

    // Without a partition column in the result, every row is assigned to partitions[0].
    if (!string.IsNullOrEmpty(PartitionCodeColumnName))
    {
      fetchPartitionFieldPosition = fetchResult.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, PartitionCodeColumnName)
        ?.Position;
    }
    else
    {
      fetchPartitionFieldPosition = null;
    }
    
    foreach (var sparseArray in fetchResult.SelectManyParallel(owner, executionOptions, sqlExecutionStep, ShufflePartitions))
    {
      var pkQuery = new QueryObject();

      // Each row query gets one Equal filter per key field. For a key made of A and B, that is one
      // filter on A and one on B, taking the row's values.
      foreach (var (i, position) in fetchPrimaryKeyFieldPositions)
      {
        pkQuery.AddFilter(owner, executionOptions, i!, CompareOperator.Equals, sparseArray[position]);
      }

      var partitionValue = fetchPartitionFieldPosition is not null
        ? DataBasicUtility.ConvertToString(owner, executionOptions, sparseArray[fetchPartitionFieldPosition.Value])
        : partitions[0];

      // A single row without a partition value abandons the whole result, including groups already
      // built.
      if (!string.IsNullOrEmpty(partitionValue))
      {
        if (!pkQueryObjects.TryGetValue(partitionValue!, out var rowsForPartition))
        {
          rowsForPartition = new List<QueryObject>();
          
          pkQueryObjects[partitionValue] = rowsForPartition;
        }
      
        rowsForPartition.Add(pkQuery);
      }
      else
      {
        pkQueryObjects = null;
        
        return false;
      }
    }
    
    return true;
  }

  /// <summary>
  /// Call an update for each row for the same partition code.
  /// </summary>
  /// <param name="owner">Statement owner.</param>
  /// <param name="executionOptions">Data provider execution options.</param>
  /// <param name="entityFields">Original base provider fields to update.</param>
  /// <param name="rowsPerPartition">Precisely defines the rows to update with the filter parameter.</param>
  /// <param name="values">Parameter name and its value, all should start with the param signifier (@@ in Management Studio).</param>
  /// <param name="sqlExecutionStep">Optional step in the execution of a SQL statement.</param>
  private (ActionResultStatus, long) UpdateMultipleOnePartition(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, KeyValuePair<string, List<QueryObject>> rowsPerPartition, ParameterList values, SqlExecutionStep sqlExecutionStep)
  {
    var partitionCode = rowsPerPartition.Key;

    var rowsUpdated = 0L;

    var status = ActionResultStatus.Successful;
      
    // Rows are sent one at a time. A failed row is not counted, and its status replaces the
    // overall status. A later successful row does not restore Ok. Exceptions are not caught here.
    foreach (var rowToUpdate in rowsPerPartition.Value)
    {
      var (statusForRow, updateCountForRow) = UpdateReturningMessage(owner, executionOptions, 
        entityFields,
      rowToUpdate, values, sqlExecutionStep, partitionCode);

      if (statusForRow.IsSuccessState())
      {
        rowsUpdated += updateCountForRow;
      }
      else
      {
        status = statusForRow;
      }
    }
      
    return (status, rowsUpdated);
  }

  /// <summary>
  /// Updates all adherent rows of a queryable with a service URL and a where condition.
  /// </summary>
  /// <param name="owner">Statement owner.</param>
  /// <param name="executionOptions">Data provider execution options.</param>
  /// <param name="entityFields">Original base provider fields to update.</param>
  /// <param name="queryObject">Query object with at least one filter.</param>
  /// <param name="parameters">Parameter name and its value, all should start with the param signifier (@@ in Management Studio).</param>
  /// <param name="sqlExecutionStep">Optional step in the execution of a SQL statement.</param>
  /// <param name="partition">Code of the partition to update.</param>
  /// <returns>Returning the number of rows updated.</returns>
  protected virtual (ActionResultStatus, long) UpdateReturningMessage(
    GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, SqlExecutionStep sqlExecutionStep, string partition)
  {
    string requestedObjectDefinitionFQN = entityFields.GetFullQualifiedName(owner, executionOptions);

    var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
      .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, requestedObjectDefinitionFQN);

    if (objectDefinition == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda304", "Can't find object information for '" +  requestedObjectDefinitionFQN + "'.");
    }

    try
    {
      var allFieldsInMetadata = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, requestedObjectDefinitionFQN);

      var partitionToQuery = GetPartitionCodeNotNull(partition, objectDefinition);

      // Only an OData definition with a non-empty update URL is sent over HTTP. Any other
      // definition goes to UpdateDataForAddedApplicationTables, which by default returns false,
      // giving DidNotComplete with zero rows.
      if (objectDefinition is ODataObjectDefinition { ServiceUrlForUpdate: { Length: > 0} } odataObjectDefinition)
      {
        var serviceUrl = odataObjectDefinition.ServiceUrlForUpdate;

        (var updateUrl, var updateNaturalKeyText) = GetUpdateUrlFromFilter(owner, executionOptions, objectDefinition, queryObject, serviceUrl );

        ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionToQuery, objectDefinition, queryObject, parameters);

        string updateJson = ParametersToPostJson(owner, executionOptions, sqlExecutionStep, objectDefinition, requestedObjectDefinitionFQN, entityFields, parameters, allFieldsInMetadata);

        try
        {
          UpdateDataOnePartition(owner, executionOptions, sqlExecutionStep, updateUrl, objectDefinition, queryObject,
            allowRetryOnConnectionLoss: true,
            partitionCode: partitionToQuery,
            updateJson, null, parameters,
            contentType: "application/json; charset=utf-8");
        }
        catch (Exception e)
        {
          // The natural key text is attached only when the HTTP call itself fails.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", updateNaturalKeyText);

          throw;
        }

        // Each successful request counts as exactly one updated row, whatever the response
        // contains. The response text is not read.
        return (ActionResultStatus.Successful, 1);
      }
      else
      {
        ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionToQuery, objectDefinition, queryObject, parameters);
        
        var updateResult = UpdateDataForAddedApplicationTables(owner, executionOptions, sqlExecutionStep, objectDefinition, allFieldsInMetadata, partition, queryObject, parameters);

        return updateResult ? (ActionResultStatus.Successful, 1) : (ActionResultStatus.Error, 0);
      }
    }
    catch (Exception e)
    {
      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partition, objectDefinition, queryObject, parameters);

      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-table-name", requestedObjectDefinitionFQN);
      // objectDefinition cannot be null here, because that case is thrown before the try block.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-table-pk", objectDefinition.PrimaryKeyField);
      
      if (entityFields != null)
      {
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-partition", entityFields.ToString());
      }

      if (queryObject != null)
      {
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-update-query-object", queryObject.ToString());
      }

      if (parameters != null)
      {
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", parameters.ToString());
      }

      throw;
    }
  }

  /// <summary>
  /// Patch fields of a row in one of the non-standard tables like default or filter tables.
  /// </summary>
  /// <param name="owner">Statement owner.</param>
  /// <param name="executionOptions">Data provider execution options.</param>
  /// <param name="sqlExecutionStep">Optional step in the execution of a SQL statement.</param>
  /// <param name="objectDefinition">The object in which the update occurs.</param>
  /// <param name="allFields">Object definition for all fields.</param>
  /// <param name="partitionCode">The partition of the provider containing the object to update.</param>
  /// <param name="queryObject">The query object containing the natural filters to use in the update.</param>
  /// <param name="values">The values for the fields.</param>
  /// <returns>True when the update is handled; false otherwise.</returns>
  protected virtual bool UpdateDataForAddedApplicationTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection allFields, string partitionCode, QueryObject queryObject, ParameterList values)
  {
    return false;
  }

  /// <summary>
  /// Sends the update body for one partition to the update service using PUT.
  /// </summary>
  /// <param name="owner">Statement ownner.</param>
  /// <param name="executionOptions">Data provider execution options.</param>
  /// <param name="sqlExecutionStep">Optional step in the execution of a SQL statement.</param>
  /// <param name="serviceUrl">Base url of the update service.</param>
  /// <param name="objectDefinition">The metadata for the object to update.</param>
  /// <param name="queryObject">The filter identifying the rows to update.</param>
  /// <param name="allowRetryOnConnectionLoss">Reinvoke the call when the connection drops.</param>
  /// <param name="partitionCode">Code of the partition to update.</param>
  /// <param name="updateBody">The body to invoke use as input.</param>
  /// <param name="callSafeNameOverrule">Custom caller name for testing purposes.</param>
  /// <param name="parameters">The available values.</param>
  /// <param name="contentType">The content type of the body provided.</param>
  /// <returns>The response text.</returns>
  protected string UpdateDataOnePartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string serviceUrl, ObjectDefinition objectDefinition, QueryObject queryObject, 
    bool allowRetryOnConnectionLoss, string partitionCode, string updateBody, string callSafeNameOverrule, ParameterList parameters, string contentType)
  {
    string serviceUrlEffective;

    // The partition placeholder is substituted only when both the URL and the placeholder are
    // non-empty. Otherwise the URL is used unchanged.
    if (!string.IsNullOrEmpty(serviceUrl) && !string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
    {
      serviceUrlEffective = serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);
    }
    else
    {
      serviceUrlEffective = serviceUrl;
    }
    
    // The body is encoded as UTF-8 without a byte order mark, matching the declared charset. With
    // a mark, extra bytes would come before the JSON.
    byte[] bytes = EncodingUtility.Utf8NoBom.GetBytes(updateBody);
    
    string? accessToken = null;
    Dictionary<string, string>? headers = null;
    var dataCacheSettings = PredefinedCacheSettings.AllUserDisabledSettings
      .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    // The request is sent with the PUT method even though it goes through the Post helper.
    string text = HttpWorker.Post(owner, executionOptions, sqlExecutionStep, this, "WRITE", serviceUrlEffective,
      headers, bytes, accessToken, dataCacheSettings, objectDefinition, queryObject,
      allowRetryOnConnectionLoss, parameters,
      out var _, out var _, "application/json", contentType,
      true, false, partitionCode, "PUT", callSafeNameOverrule, true);

    return text;
  }
}
