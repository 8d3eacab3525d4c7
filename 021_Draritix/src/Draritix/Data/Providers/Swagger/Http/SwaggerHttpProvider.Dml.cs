/*
 * Deletes one record through the delete operation of a Swagger-described HTTP API, and reads a
 * partition code from REST call parameters. The delete resolves the object definition by its
 * qualified name and validates partition use. It requires exactly one partition whose single
 * filter group starts with an equality filter, and turns that filter's value into the primary key
 * parameter of the delete request. The request is built, cloned, prepared, addressed against the
 * API base URL and executed with caching disabled. Any exception raised inside the try block gets
 * partition, table and query details added to its Data and is then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// A provider for querying from a HTTP endpoint.
/// Specific code for DML (not defined in DrabeDexProvider).
/// </summary>
public abstract partial class SwaggerHttpProvider
{
    #region DML

    /// <summary>
    /// Returns a fixed result of Successful with one affected row unless an exception is thrown. If
    /// the object definition is not a SwaggerObjectDefinition, no request is sent and the same
    /// result is returned.
    /// </summary>
    protected override (ActionResultStatus status, long affected) DeleteReturningMessage(
        GlobalState                 owner,
        ExecutionOptions?           executionOptions,
        SqlExecutionStep?           sqlExecutionStep,
        EntityFieldCollection       entityFields,
        QueryObject?                queryObject,
        bool                        allowRetryOnConnectionLoss,
        string?                     partitionCode)
    {
        var fullyQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

        var metadata = GetDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep);

        var objectDefinition = metadata.GetObjectDefinitionByName(
            owner,
            executionOptions,
            sqlExecutionStep,
            fullyQualifiedName);

        // This check sits before the try block, so its exception does not get the partition and
        // table details that the catch block adds.
        if (objectDefinition is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensgr152",
                $"Can't find object information for '{fullyQualifiedName}'.",
                partitionCode: partitionCode);
        }

        try
        {
            // Support one partition at a time only for Swagger delete.

            if (objectDefinition is SwaggerObjectDefinition swaggerObject)
            {

                // The validated partition may be null; later steps handle that by adding partition
                // information and passing a partition code only when one exists.
                var partition =
                    ValidatePartitionUse(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        partitionCode,
                        objectDefinition,
                        queryObject,
                        null,
                        true);

                var operation = swaggerObject.DeleteOperation;

                if ( operation is null )
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensgr153",
                        $"No delete endpoint defined for '{swaggerObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' although delete is enabled.",
                        partitionCode: partitionCode);
                }

                // The column found for PrimaryKeyField supplies the parameter name and .NET type
                // used when the key value is added to the parameter list below.
                var primaryKeyColumnDefinition =
                    objectDefinition
                    .GetFields(owner, executionOptions, sqlExecutionStep)
                    .GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, objectDefinition.PrimaryKeyField, true);

                // Only the caller's partition code is offered, so the resulting per-partition
                // dictionary is expected to hold at most that one partition.
                if (!TryGetPrimaryKeyFiltersFromQueryObject(
                        owner,
                        executionOptions,
                        queryObject,
                        objectDefinition,
                        entityFields,
                        fullyQualifiedName,
                        new[] { partitionCode },
                        out var primaryKeyValuesPerPartition,
                        sqlExecutionStep))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensgr154",
                        $"Could not extract primary key value from filters.",
                        partitionCode: partitionCode);
                }

                // Taken together, these checks narrow the filters to one value. For example, a
                // dictionary with one entry, whose list holds one item whose first filter compares
                // the key with Equals 42, yields 42 as the key value.
                if (primaryKeyValuesPerPartition == null || primaryKeyValuesPerPartition.Count == 0)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensgr155",
                        $"Could not extract primary key value from filters.",
                        partitionCode: partitionCode);
                }

                if (primaryKeyValuesPerPartition.Count > 1)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensgr156",
                        $"Too many partitions in filter when extracting primary key value from filters.",
                        partitionCode: partitionCode);
                }

                var filtersForPartition = primaryKeyValuesPerPartition.Values.FirstOrDefault();

                if (filtersForPartition is null || filtersForPartition.Count != 1)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensgr157",
                        $"No filters when extracting primary key value from partitioned filters.",
                        partitionCode: partitionCode);
                }

                // Only the first filter returned by GetAllFilters is inspected; any further
                // filters in that group are not checked here.
                var filter = filtersForPartition[0].GetAllFilters().FirstOrDefault();

                if (filter is null || filter.CompareOperator != CompareOperator.Equals)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensgr158",
                        $"No primary key filter or the filter has the wrong operator.",
                        partitionCode: partitionCode);
                }

                var primaryKeyValue = filter.Value;

                // The request carries a single parameter: the primary key, named after its column,
                // so BuildSwaggerRequest can place it where the delete operation expects it.
                var parameters = new ParameterList();
                parameters.Add(
                    owner, executionOptions,
                    primaryKeyColumnDefinition.Name,
                    primaryKeyColumnDefinition.DotnetDataType,
                    primaryKeyValue);

                var swaggerRequest =
                    BuildSwaggerRequest(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        operation,
                        swaggerObject,
                        partition,
                        queryObject,
                        parameters);

                // Zero is the attempt number handed to PrepareSwaggerRequest; this method itself
                // makes one call to ExecuteSwaggerRequest.
                var retryCount = 0;

                var additionalResultInformation = new AdditionalResultInformation();

                // Partition code and name go into the additional result information only when
                // partition validation returned a partition.
                if ( partition != null)
                {
                    additionalResultInformation["partition_code"] = partition.Code;
                    additionalResultInformation["partition_name"] = partition.Name;
                }

                // The built request's URL may be relative, so it is resolved against the API base
                // URL configured for this object definition.
                var url =
                    HttpWorker.MakeUrlAbsolute(
                        swaggerRequest.Url,
                        GetApiBaseUrlTrimSlash(
                            owner,
                            executionOptions,
                            objectDefinition));

                // Preparation and URL construction work on the clone returned here, while
                // swaggerRequest supplies only its URL.
                var swaggerRequestToUse = swaggerRequest.Clone(owner, executionOptions, null);

                PrepareSwaggerRequest(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    swaggerObject,
                    swaggerRequestToUse,
                    operation,
                    queryObject,
                    null,
                    partition?.Code,
                    retryCount,
                    additionalResultInformation);

                // No cache use.
                var cacheSettings =
                    PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
                        owner,
                        executionOptions,
                        CacheType.Temporary,
                        IsPublicDataSource);

                // The final URL comes from the prepared clone combined with the absolute URL
                // computed above.
                var urlToUse =
                    ConstructUrlForSwaggerRequest(
                        owner,
                        executionOptions,
                        swaggerRequestToUse,
                        swaggerObject,
                        url);

                // A response content type set on the Swagger object takes precedence; when it is
                // null or empty, the operation's preferred MIME type is used.
                var mimeType =
                    !String.IsNullOrEmpty(swaggerObject.ResponseContentType)
                    ? swaggerObject.ResponseContentType
                    : GetPreferredMimeType(owner, executionOptions, operation);

                // The call is made in WRITE mode with caching disabled. The response is not
                // examined here, so success depends only on no exception being thrown.
                ExecuteSwaggerRequest(
                    owner,
                    executionOptions,
                    "WRITE",
                    operation,
                    swaggerRequestToUse,
                    partitionCode,
                    swaggerObject,
                    queryObject,
                    null,
                    urlToUse,
                    allowRetryOnConnectionLoss,
                    cacheSettings,
                    null,
                    mimeType,
                    null,
                    sqlExecutionStep,
                    out var fileNameForTemporaryResponse,
                    out var _);

                retryCount++;
            }

            return (ActionResultStatus.Successful, 1);
        }
        catch (Exception x)
        {
            // Partition properties are attached before the table-specific keys, so the rethrown
            // exception carries the partition context as well as the fully qualified name and
            // primary key field.
            AddPartitionPropertiesToException(
                owner,
                executionOptions,
                sqlExecutionStep,
                x,
                partitionCode,
                objectDefinition,
                queryObject,
                null);

            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-delete-table-name", fullyQualifiedName);
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-delete-table-pk", objectDefinition.PrimaryKeyField);

            // Entity fields and the query object are added as their string forms only when they
            // are not null.
            if (entityFields != null)
            {
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-delete-partition", entityFields.ToString());
            }

            if (queryObject != null)
            {
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-delete-query-object", queryObject.ToString());
            }

            // A bare throw rethrows the same exception with its original stack trace, now carrying
            // the extra Data entries.
            throw;
        }
    }



    #endregion

    #region ServicesPlatform-consumption-specific

    /// <summary>
    /// Gets the partition from input parameters.
    /// </summary>
    /// <param name="owner">Global state owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="parameters">REST function call input parameters.</param>
    /// <returns>Partition code if specified; else <c>null</c>.</returns>
    protected override string? GetPartitionFromParameters(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        ParameterList?   parameters)
    {
        // All three conditions must hold. For example, an object that is not partition-specific
        // yields null even when the parameters contain a value under the partition code column
        // name.
        if (objectDefinition.IsPartitionSpecific &&
            parameters is not null &&
            !String.IsNullOrEmpty(PartitionCodeColumnName))
        {
            // The value is read as a string under the configured partition code column name; what
            // comes back when that entry is absent depends on GetValueOrDefault.
            return parameters.GetValueOrDefault<string>(owner, executionOptions, PartitionCodeColumnName);
        }

        // Returned when the object is not partition-specific, when no parameters were passed, or
        // when no partition code column name is configured.
        return null;

    }

    #endregion
}
