/*
 * Inserts, updates and deletes rows through the REST operations described by an OpenAPI
 * definition, and reads the partition code out of a parameter list. Each write first resolves the
 * object definition by the entity's fully qualified name from the data container metadata, and
 * throws a system exception when none is found. Insert settles on exactly one non-empty partition.
 * It then either calls the object's own insert operation or falls back to InsertIntoPartition.
 * Update and delete validate the partition, then build, clone, prepare, address and execute a
 * request with caching disabled. Their failures are annotated with table, key, query and partition
 * details and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using NSwag;

namespace Draritix.Data.Providers.Swagger;

public abstract partial class SwaggerProvider: JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Returns Success with the service's JSON answer when the object has its own insert operation.
    /// Otherwise it sums the row counts from InsertIntoPartition and returns NoResult when that sum
    /// is not positive.
    /// </summary>
    protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep              sqlExecutionStep,
        EntityFieldCollection         entityFields,
        bool                          allowRetryOnConnectionLoss,
        ParameterList                 parameters,
        object                        identifiedBy = null,
        object                        attachTo     = null
    )
    {
        var metadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
        var tableName = entityFields.FullQualifiedName;

        var table = metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);

        if (table == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensgr019", $"Can't find object information for '{tableName}'.");
        }

        // Only the first value limits parallelism here; the second value appears only in the trace
        // message further down.
        var (maximumNumberOfPartitionRequests, maximumNumberOfActiveOnGenericRequests) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

        // First determine a partition to query.

        var queryFields =
            GetFieldsForObject(owner, executionOptions, sqlExecutionStep, tableName);

        // Partitions are chosen in a fixed order of precedence. Partitions given explicitly in the
        // execution options win. Next comes the value of the partition code column in the
        // parameters, provided that column exists on the object. Last comes the object's default
        // list from GetPartitionsToQuery.
        string[] partitionsToQuery;

        if (executionOptions?.Partitions is { Length: > 0 })
        {
            partitionsToQuery = executionOptions.Partitions;
        }
        else if (!string.IsNullOrEmpty(PartitionCodeColumnName) && parameters != null)
        {
            var partitionColumn = table.GetFields(owner, executionOptions, sqlExecutionStep)
                .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName, true);

            // A missing or empty value here drops through to GetPartitionsToQuery rather than
            // failing.
            var partitionCodeFromParameters = parameters.GetValueOrDefault<string>(owner, executionOptions, PartitionCodeColumnName);

            if (partitionColumn != null && !string.IsNullOrEmpty(partitionCodeFromParameters))
            {
                partitionsToQuery = new[] { partitionCodeFromParameters };

                // When the partition column can't be changed by users, its value is removed from
                // the caller's parameter list. The later insert calls then receive the parameters
                // without it; the caller sees the removal too.
                if (!partitionColumn.UserChangeable)
                {
                    parameters.Remove(PartitionCodeColumnName);
                }
            }
            else
            {
                partitionsToQuery = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, table);
            }
        }
        else
        {
            partitionsToQuery = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, table);
        }

        // These three checks leave exactly one non-empty partition code. For example, options
        // partitions ["A", ""] fail at the empty-code check with itgensgr021. ["A", "B"] pass the
        // first two checks and fail with itgensgr026.
        if (partitionsToQuery == null || partitionsToQuery.Length < 1)
        {
            throw new ValidationException(owner, executionOptions, "itgensgr020", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sgr020_user_message_par1"), tableName));
        }

        if (partitionsToQuery.Where(it => string.IsNullOrEmpty(it)).Any())
        {
            throw new ValidationException(owner, executionOptions, "itgensgr021", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sge021_user_message"));
        }

        if (partitionsToQuery.Length > 1)
        {
            throw new ValidationException(owner, executionOptions, "itgensgr026", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sge026_user_message"));
        }

        // Only a SwaggerObjectDefinition that allows inserts takes this path. Any other object, or
        // one with CanInsert false, falls through to the generic per-partition insert below.
        if (table is SwaggerObjectDefinition tableSwagger
            && tableSwagger.CanInsert)
        {
            // CanInsert alone is not enough; the definition must also carry the operation that
            // performs the insert.
            if (tableSwagger.InsertOperation == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensgr139", "Can't perform an insert while the insert operation is empty.");
            }

            JsonNode insertResponse = null;

            try
            {
                // We need to do it single-partition since the Swagger method might not support bulk inserts.

                if (partitionsToQuery.Length == 1 || maximumNumberOfPartitionRequests == 1)
                {
                    // With a single partition guaranteed above, this loop makes one call, and
                    // insertResponse holds that call's answer.
                    foreach (var partitionCode in partitionsToQuery)
                    {
                        insertResponse = InsertSinglePartition(owner, executionOptions, sqlExecutionStep, table, partitionCode, parameters);
                    }
                }
                else
                {
                    // Each worker assigns insertResponse, so with several partitions the returned
                    // answer is whichever assignment happened last.
                    ParallelUtility.ForEachWithAggregatedExceptions(
                        owner,
                        executionOptions,
                        partitionsToQuery,
                        new ParallelOptions
                        {
                            MaxDegreeOfParallelism = maximumNumberOfPartitionRequests
                        },
                        (partitionCode, _, _) =>
                        {
                            insertResponse = InsertSinglePartition(owner, executionOptions, sqlExecutionStep, table, partitionCode, parameters);
                        },
                        ShufflePartitions,
                        true,
                        true);
                }
            }
            catch (AggregateException ae)
            {
                // The aggregate is reduced by ErrorConstants.SimplifyAggregateException, and the
                // result is thrown in its place.
                throw ErrorConstants.SimplifyAggregateException(owner, executionOptions, ae);
            }

            // RowsInserted is the number of partitions called (1 here), not a count reported by
            // the service. No primary key is returned.
            return (ActionResultStatus.Success, new InsertResponse
            {
                RowsInserted = partitionsToQuery.Length,
                NativeAnswer = insertResponse,
                PrimaryKey   = null
            });
        }

        // Shared by all parallel workers, so each worker adds to it with Interlocked.Add rather
        // than a plain +=.
        long rowsInserted = 0;

        DraritixTrace.WriteLine(owner, executionOptions, $"Insert Swagger data with at most {maximumNumberOfPartitionRequests:N0} partition workers and {maximumNumberOfActiveOnGenericRequests:N0} active native call requests.", "itgensgr102", null, null, null, null, LoggingLevel.Info);

        // Runs InsertIntoPartition once per partition with at most
        // maximumNumberOfPartitionRequests in flight, in the order given by ShufflePartitions.
        // Exceptions from the workers are gathered by ForEachWithAggregatedExceptions.
        ParallelUtility.ForEachWithAggregatedExceptions(
            owner,
            executionOptions,
            partitionsToQuery,
            new ParallelOptions
            {
                MaxDegreeOfParallelism = maximumNumberOfPartitionRequests
            },
            (partitionCode, _, _) =>
            {
                var rowsInsertedInPartition = InsertIntoPartition(owner, executionOptions, sqlExecutionStep, table, queryFields, partitionCode, parameters);

                Interlocked.Add(ref rowsInserted, rowsInsertedInPartition);
            },
            ShufflePartitions,
            true,
            true);

        // For example, a worker reporting 3 rows yields Success with RowsInserted 3; a total of 0
        // yields NoResult with RowsInserted 0.
        if (rowsInserted > 0)
            return (ActionResultStatus.Success, new InsertResponse
            {
                RowsInserted = rowsInserted,
                PrimaryKey   = null,
                NativeAnswer = null
            });
        else
        {
            return (ActionResultStatus.NoResult, new InsertResponse
            {
                RowsInserted = rowsInserted,
                PrimaryKey   = null,
                NativeAnswer = null
            });
        }
    }

    /// <summary>
    /// Sends one request built from the object's update operation and always reports one affected
    /// row on success. When the definition is not a SwaggerObjectDefinition, no request is sent and
    /// Success with 1 is still returned.
    /// </summary>
    protected override (ActionResultStatus, long) UpdateReturningMessage(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        EntityFieldCollection         entityFields,
        QueryObject                   queryObject,
        ParameterList                 parameters,
        SqlExecutionStep              sqlExecutionStep,
        string                        partitionCode
    )
    {
        var tableName = entityFields.FullQualifiedName;

        var table = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);

        // This check sits outside the try block, so the catch below can rely on table being
        // non-null.
        if (table == null)
            throw new DraritixSystemException(owner, executionOptions, "itgensgr150", $"Can't find object information for '{tableName}'.", partitionCode: partitionCode);

        try
        {
            if (table is SwaggerObjectDefinition swaggerTable)
            {
                // Resolves and checks the partition from the code, query object and parameters.
                // The result may be null, which is why partition code and name are added only when
                // it is present.
                var partition =
                    ValidatePartitionUse(
                        owner, executionOptions, sqlExecutionStep,
                        partitionCode,
                        table,
                        queryObject, parameters, true);

                var updateOperation = swaggerTable.UpdateOperation;

                if (updateOperation == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensgr151", $"No update endpoint defined for '{swaggerTable.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' although update is enabled.", partitionCode: partitionCode);
                }

                // The request is built from the update operation using the query object and the
                // caller's parameters. PrepareSwaggerRequest then works on a clone of it, while
                // the URL is derived from the original.
                var swaggerRequest = BuildSwaggerRequest(owner, executionOptions, sqlExecutionStep, updateOperation, swaggerTable, partition, queryObject, parameters);

                // The request number is 0 because an update is a single call.
                // additionalResultInformation carries partition code and name into the preparation
                // step.
                var requestNumber = 0;
                var additionalResultInformation = new AdditionalResultInformation();

                if (partition != null)
                {
                    additionalResultInformation[ADDITIONAL_INFORMATION_PARTITION_CODE] = partition.Code;
                    additionalResultInformation[ADDITIONAL_INFORMATION_PARTITION_NAME] = partition.Name;
                }

                // A relative operation URL is resolved against the API base URL configured for
                // this object.
                var absoluteUrl = GenericProvider.MakeUrlAbsolute(swaggerRequest.Url, GetApiBaseUrlTrimSlash(owner, executionOptions, table));

                var preparedRequest = swaggerRequest.Clone(owner, executionOptions, null);

                PrepareSwaggerRequest(owner, executionOptions, sqlExecutionStep, swaggerTable, preparedRequest, updateOperation, queryObject, parameters, partition?.Code, requestNumber, additionalResultInformation);

                // Cache settings start from the all-disabled preset merged with the execution
                // options, with CacheType.None.
                var cacheSettings = PredefinedCacheSettings.AllDisabledSettings.ClonePredefinedAndMerge(executionOptions, CacheType.None);

                // Update always allows retry on connection loss; delete instead uses the caller's
                // allowRetryOnConnectionLoss argument.
                var allowRetryOnConnectionLoss = true;

                var requestUrl = ConstructUrlForSwaggerRequest(owner, executionOptions, preparedRequest, swaggerTable, absoluteUrl);

                // A response content type set on the object takes precedence over the operation's
                // preferred MIME type.
                var mimeType =
                    !string.IsNullOrEmpty(swaggerTable.ResponseContentType)
                        ? swaggerTable.ResponseContentType
                        : GetPreferredMimeType(owner, executionOptions, updateOperation);

                // The response and both out values are discarded. The update counts as successful
                // unless ExecuteSwaggerRequest throws.
                ExecuteSwaggerRequest(owner, executionOptions, updateOperation, preparedRequest, partitionCode, swaggerTable, queryObject, null, requestUrl, allowRetryOnConnectionLoss, cacheSettings, parameters, mimeType, null, sqlExecutionStep, out _, out _);
            }

            return (ActionResultStatus.Success, 1);
        }
        catch(Exception e)
        {
            // Partition properties, table name, primary key field name, the entity field
            // collection, the query object and the parameters are attached to the exception's Data
            // under fixed keys. The bare throw keeps the original stack trace.
            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, table, queryObject, parameters);

            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-update-table-name", tableName, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-update-table-pk", table.PrimaryKeyField, false);

            if (entityFields != null)
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-update-partition", entityFields.ToString(), false);

            if (queryObject != null)
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-update-query-object", queryObject.ToString(), false);

            if (parameters != null)
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", parameters.ToString(), false);

            throw;
        }
    }

    /// <summary>
    /// Deletes a single row identified by an equality filter on the primary key and reports one
    /// affected row on success. As with update, a definition that is not a SwaggerObjectDefinition
    /// results in no request and Success with 1.
    /// </summary>
    protected override (ActionResultStatus, long) DeleteReturningMessage(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep              sqlExecutionStep,
        EntityFieldCollection         entityFields,
        QueryObject                   queryObject,
        bool                          allowRetryOnConnectionLoss,
        string                        partitionCode
    )
    {
        var tableName = entityFields.FullQualifiedName;

        var table = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);

        if (table == null)
            throw new DraritixSystemException(owner, executionOptions, "itgensgr152", $"Can't find object information for '{tableName}'.", partitionCode: partitionCode);

        try
        {
            if (table is SwaggerObjectDefinition swaggerTable)
            {
                // Unlike update, no parameters are passed; the only value sent is the primary key
                // taken from the filters.
                var partition =
                    ValidatePartitionUse(
                        owner, executionOptions, sqlExecutionStep,
                        partitionCode,
                        table,
                        queryObject, null, true);

                var deleteOperation = swaggerTable.DeleteOperation;

                if (deleteOperation == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensgr153", $"No delete endpoint defined for '{swaggerTable.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' although delete is enabled.", partitionCode: partitionCode);
                }

                // The primary key column supplies the name and .NET type for the single parameter
                // built below.
                var primaryKeyDatabaseColumn = table.GetFields(owner, executionOptions, sqlExecutionStep)
                    .GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, table.PrimaryKeyField, true);

                // The filters are split for this one partition code, so the result should hold at
                // most one entry.
                var partitionsToExtract = new[] { partitionCode };

                // The checks that follow require the filters to yield exactly one partition entry
                // holding exactly one query object, whose first filter is an equality. For
                // example, a query filtered on key = 42 produces one entry and one filter with
                // value 42, which is passed on as the parameter.
                if (!TryGetPrimaryKeyFiltersFromQueryObject(
                        owner, executionOptions,
                        queryObject,
                        table,
                        entityFields,
                        tableName,
                        partitionsToExtract,
                        out var primaryKeyFilterQueryObjectPerPartition,
                        sqlExecutionStep
                    ))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensgr154", "Could not extract primary key value from filters.", partitionCode: partitionCode);
                }

                if (primaryKeyFilterQueryObjectPerPartition == null || primaryKeyFilterQueryObjectPerPartition.Count == 0)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensgr155", "Could not extract primary key value from filters.", partitionCode: partitionCode);
                }

                if (primaryKeyFilterQueryObjectPerPartition.Count > 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensgr156", "Too many partitions in filter when extracting primary key value from filters.", partitionCode: partitionCode);
                }

                var queryObjects = primaryKeyFilterQueryObjectPerPartition.Values.FirstOrDefault();

                if (queryObjects == null || queryObjects.Count != 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensgr157", "No filters when extracting primary key value from partitioned filters.", partitionCode: partitionCode);
                }

                // Only the first filter is taken; any further filters in that query object are not
                // checked or sent.
                var primaryKeyFilter = queryObjects[0].GetAllFilters().FirstOrDefault();

                if (primaryKeyFilter == null || primaryKeyFilter.CompareOperator != CompareOperator.Equality)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensgr158", "No primary key filter or the filter has the wrong operator.", partitionCode: partitionCode);
                }

                var pkValue = primaryKeyFilter.Value;
                // This parameter list holds just the primary key value and is used only to build
                // the request. Preparation and execution receive null parameters.
                var p       = new ParameterList();

                p.Add(owner, executionOptions,
                    primaryKeyDatabaseColumn.Name, primaryKeyDatabaseColumn.DotnetDataType, pkValue);

                var swaggerRequest = BuildSwaggerRequest(owner, executionOptions, sqlExecutionStep, deleteOperation, swaggerTable, partition, queryObject, p);

                var requestNumber = 0;
                var additionalResultInformation = new AdditionalResultInformation();

                if (partition != null)
                {
                    additionalResultInformation[ADDITIONAL_INFORMATION_PARTITION_CODE] = partition.Code;
                    additionalResultInformation[ADDITIONAL_INFORMATION_PARTITION_NAME] = partition.Name;
                }

                var absoluteUrl = GenericProvider.MakeUrlAbsolute(swaggerRequest.Url, GetApiBaseUrlTrimSlash(owner, executionOptions, table));

                var preparedRequest = swaggerRequest.Clone(owner, executionOptions, null);

                PrepareSwaggerRequest(owner, executionOptions, sqlExecutionStep, swaggerTable, preparedRequest, deleteOperation, queryObject, null, partition?.Code, requestNumber, additionalResultInformation);

                var cacheSettings = PredefinedCacheSettings.AllDisabledSettings.ClonePredefinedAndMerge(executionOptions, CacheType.None);

                var requestUrl = ConstructUrlForSwaggerRequest(owner, executionOptions, preparedRequest, swaggerTable, absoluteUrl);

                var mimeType =
                    !string.IsNullOrEmpty(swaggerTable.ResponseContentType)
                        ? swaggerTable.ResponseContentType
                        : GetPreferredMimeType(owner, executionOptions, deleteOperation);

                // The result is discarded as with update; success means ExecuteSwaggerRequest did
                // not throw.
                ExecuteSwaggerRequest(owner, executionOptions, deleteOperation, preparedRequest, partitionCode, swaggerTable, queryObject, null, requestUrl, allowRetryOnConnectionLoss, cacheSettings, null, mimeType, null, sqlExecutionStep, out _, out _);
            }

            return (ActionResultStatus.Success, 1);
        }
        catch(Exception e)
        {
            // The same annotation as for update, except that there are no caller parameters to
            // record.
            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, table, queryObject, null);

            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-delete-table-name", tableName, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-delete-table-pk", table.PrimaryKeyField, false);

            if (entityFields != null)
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-delete-partition", entityFields.ToString(), false);

            if (queryObject != null)
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-delete-query-object", queryObject.ToString(), false);

            throw;
        }
    }

    /// <summary>
    /// Returns the partition code column's value from the parameters, but only for
    /// partition-specific objects when a partition code column name is configured. In every other
    /// case it returns null. A missing parameter yields whatever GetValueOrDefault gives for a
    /// string.
    /// </summary>
    protected override string GetPartitionFromParameters(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, ParameterList parameters)
    {
        if (objectDefinition.IsPartitionSpecific
            && parameters != null
            && !string.IsNullOrEmpty(PartitionCodeColumnName)
            )
        {
            var codePartitionExpected = parameters.GetValueOrDefault<string>(owner, executionOptions, PartitionCodeColumnName);

            return codePartitionExpected;
        }

        return null;
    }
}
