using Draritix.Basics;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;

using static System.Net.Mime.MediaTypeNames;
using static Draritix.Basics.ErrorConstants;

using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.OData;

partial class JsonProviderFromHttpBase
{

    #region IDmlProvider implementation

    /// <summary>
    /// Deletes data based on criteria in <paramref name="queryObject"/> and <paramref name="entityFields"/>.
    /// </summary>
    /// <param name="owner">State of an object with global properties.</param>
    /// <param name="executionOptions">Options specified by a developer along with a SQL statement execute.</param>
    /// <param name="sqlExecutionStep">SQL execution step for access to tracing services / statement resource limits.</param>
    /// <param name="queryObject">Parsed query.</param>
    /// <param name="entityFields">Filled list of entity fields (columns) to return.</param>
    /// <returns>Status.</returns>
    public sealed override (ActionResultStatus ResultStatus, long RowCount) Delete(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection entityFields,
        QueryObject queryObject
    )
    {
        // This check must come before the licence check, because the licence error calls
        // entityFields.GetFullQualifiedName.
        if (entityFields == null)
        {
            throw
                new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda085",
                    "The list of fields to delete is missing."
                );
        }

            // The licence is checked before IsOpened is tested, so the delegation to the base
            // implementation also needs the licence.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDelete"))
            {
                throw new
                    DraritixLicenceException(
                        owner,
                        executionOptions,
                        "itgenlic286",
                        Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_lic286_user_message"),
                        Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_lic286_hint"),
                        null,
                        null,
                        naturalKey: entityFields.GetFullQualifiedName(owner, executionOptions)
                    );
            }

        ActionResultStatus
        status;

        long
            affected;

        // A provider that is not opened hands the whole delete to the base class. That path skips
        // the final trace below.
        if (IsOpened)
        {
            var objectFullQualifiedName =
                entityFields.GetFullQualifiedName(
                    owner,
                    executionOptions
                );

            var objectDefinition =
                GetDataContainerMetadata(
                    owner,
                    executionOptions,
                    sqlExecutionStep)
                    .GetObjectDefinitionByName(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectFullQualifiedName
                    );

            // A missing definition and a definition that is not OData carry different error codes.
            if (objectDefinition == null)
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenodr023",
                        $"Can't find object information for '{objectFullQualifiedName}'.");
            }

            // The delete path below needs an ODataObjectDefinition.
            if (objectDefinition is not ODataObjectDefinition)
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenodr024",
                        $"Can't find object information for '{objectFullQualifiedName}'.");
            }

            // Use of the object is validated once per statement, before the partitions are
            // resolved.
            ValidateObjectUse(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                queryObject);

            string[] partitionsFromQuery;

            if (queryObject != null)
            {
                partitionsFromQuery =
                    GetPartitionsFromQueryObject(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject
                    );
            }
            else
            {
                partitionsFromQuery =
                    null;
            }

            string[] relevantPartitions;

            // Partitions are chosen in order of precedence: first those in the execution options,
            // then those named in the query, then all partitions of the object. With options
            // ["A","B"] and a query naming "C", only A and B are used.
            if (executionOptions.Partitions?.Length > 0)
            {
                relevantPartitions =
                    executionOptions.Partitions;
            }
            else if (partitionsFromQuery != null && partitionsFromQuery.Length > 0)
            {
                relevantPartitions =
                    partitionsFromQuery;
            }
            else
            {
                relevantPartitions =
                    GetPartitionsToQuery(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition
                    ).ToArray();
            }

            // An empty list from all three sources is a validation error. Each entry becomes a
            // partition code in the URL, so null entries are rejected as well.
            if (relevantPartitions == null || relevantPartitions.Length < 1)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenoda284",
                    Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_oda284_user_message_par1").FormatSafe(objectFullQualifiedName)
                );
            }

            if (relevantPartitions.Any(i => i == null))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenoda285",
                    Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_oda285_user_message")
                );
            }

            // When the primary keys cannot be determined, the statement ends with Failure and zero
            // rows rather than an exception. An empty dictionary is handled below as a Success
            // with zero rows.
            if (
                !TryGetPrimaryKeyFiltersFromQueryObject(
                    owner,
                    executionOptions,
                    queryObject,
                    objectDefinition,
                    entityFields,
                    objectFullQualifiedName,
                    relevantPartitions,
                    out var primaryKeysByPartition,
                    sqlExecutionStep)
                || primaryKeysByPartition == null)
            {
                affected =
                    0;

                status =
                    ActionResultStatus.Error;
            }
            else
            {
                // Retrying on connection loss is always allowed for deletes.
                bool
                    allowRetryOnConnectionLoss =
                        true;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Delete for {primaryKeysByPartition.Count:N0} partition groups across {relevantPartitions.Length:N0} available partitions.",
                    "itgenoda409",
                    traceLevel: LoggingLevel.Debug,
                    naturalKey: Name
                );

                // A single partition is handled on the calling thread, without the parallel
                // utility or its transaction context handling.
                if (primaryKeysByPartition.Count == 0)
                {
                    status =
                        ActionResultStatus.Successful;

                    affected =
                        0;
                }
                else if (primaryKeysByPartition.Count == 1)
                {
                    (var status2, var affected2) =
                        DeleteMultipleOnePartition(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            allowRetryOnConnectionLoss,
                            primaryKeysByPartition.First()
                        );

                    status =
                        status2;

                    affected =
                        affected2;
                }
                else
                {
                    (int maximumPartitionWorkers, int maximumConnectionRequests) =
                        GetMaximumNumberPartitionWorkers(
                            owner,
                            executionOptions
                        );

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Delete OData data with at most {maximumPartitionWorkers:N0} partition workers and {maximumConnectionRequests:N0} active native call requests.",
                        "itgenoda410",
                        traceLevel: LoggingLevel.Debug,
                        naturalKey: Name
                    );

                    try
                    {
                        // Workers add their row counts to affected through Interlocked.Add, so it
                        // must be set to zero before ParallelUtility.ForEachBlocking starts. A
                        // partition whose status is not a success adds nothing, even for rows it
                        // deleted before the failing one. For example, three deleted rows followed
                        // by a failing fourth add zero here.
                        affected =
                            0;

                        status =
                            ActionResultStatus.Successful;

                        // Partitions are weighted by their number of primary key filters
                        // (Value.Count), and at most maximumPartitionWorkers run at once. Every
                        // partition receives the same owner, executionOptions and sqlExecutionStep
                        // instances.
                        ParallelUtility.ForEachBlocking(
                            owner,
                            executionOptions,
                            primaryKeysByPartition,
                            maximumPartitionWorkers,
                            (item, _) =>
                            {
                                (var status_, var affected_) =
                                        DeleteMultipleOnePartition(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            entityFields,
                                            allowRetryOnConnectionLoss,
                                            item
                                        );

                                if (status_.IsSuccessState())
                                {
                                    Interlocked.Add(
                                        ref affected,
                                        affected_
                                    );
                                }
                                else
                                {
                                    // Any failing partition replaces the Success status. When
                                    // several partitions fail, the status kept is whichever
                                    // assignment ran last.
                                    status =
                                        status_;
                                }
                            },
                            i => i.Value.Count,
                            synchronousExecutionSingleWorker: true,
                            maintainTransactionContext: true,
                            shufflePartitions:
                                ShufflePartitions
                            );
                    }
                    catch (AggregateException e)
                    {
                        // The AggregateException from the parallel run is simplified and rethrown
                        // with its original stack trace.
                        ExceptionDispatchInfo.Capture(
                                ErrorConstants.SimplifyAggregateException(owner, executionOptions, e)
                            )
                            .Throw();

                        // This line is never reached. It ends the catch block so that status and
                        // affected count as assigned on every path that reaches the final trace.
                        throw;
                    }
                }
            }
        }
        else
        {
            // The base result is returned unchanged.
            return
                base.Delete(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    entityFields,
                    queryObject
                );
        }

        // Only the opened path reaches this trace.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Deleted {affected:N0} rows.",
            "itgenoda411",
            LoggingLevel.Debug,
            null,
            null,
            null,
            affected,
            null,
            Name
        );

        return (status, affected);
    }

    /// <summary>
    /// Rows of one partition are deleted one after another on the calling thread. A failing row
    /// does not stop the rows after it. The last failing status is returned, and only successful
    /// rows are counted in the affected total.
    /// </summary>
    private (ActionResultStatus status, long affected) DeleteMultipleOnePartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection entityFields,
        bool allowRetryOnConnectionLoss,
        KeyValuePair<string, List<QueryObject>> rowsPerPartition)
    {
        var partitionCode =
            rowsPerPartition.Key;

        long rowsAffected =
            0;

        ActionResultStatus
            rowsStatus =
                ActionResultStatus.Successful;

        foreach (var rowObject in rowsPerPartition.Value)
        {
            // Each primary key filter has its own query object and leads to one separate service
            // call.
            var (iteratedRowStatus, iteratedRowAffected) =
                DeleteReturningMessage(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    entityFields,
                    rowObject,
                    allowRetryOnConnectionLoss,
                    partitionCode
                );

            if (iteratedRowStatus.IsSuccessState())
            {
                rowsAffected +=
                    iteratedRowAffected;
            }
            else
            {
                rowsStatus =
                    iteratedRowStatus;
            }
        }

        return (rowsStatus, rowsAffected);
    }

    /// <summary>
    /// Deletes data from the OData source for a single set of parameters (specified in the query object).
    /// </summary>
    /// <param name="owner">State of an object with global properties.</param>
    /// <param name="executionOptions">Options specified by a developer along with a SQL statement execute.</param>
    /// <param name="sqlExecutionStep">SQL execution step for access to tracing services / statement resource limits.</param>
    /// <param name="entityFields">Requested entity fields.</param>
    /// <param name="queryObject">Parsed query.</param>
    /// <param name="allowRetryOnConnectionLoss">Is a retry possible on timeout/connection loss?</param>
    /// <param name="partitionCode">Code of the partition to use for querying.</param>
    /// <returns>Status of the query and the affected count.</returns>
    protected virtual (ActionResultStatus status, long affected) DeleteReturningMessage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection entityFields,
        QueryObject queryObject,
        bool allowRetryOnConnectionLoss,
        string partitionCode)
    {
        // The object definition is resolved again for every row, because this method can also be
        // called on its own by derived providers.
        var objectFullQualifiedName =
            entityFields.GetFullQualifiedName(
                owner,
                executionOptions
            );

        var objectDefinition =
            GetDataContainerMetadata(
                    owner,
                    executionOptions,
                    sqlExecutionStep)
                .GetObjectDefinitionByName(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectFullQualifiedName
                );

        if (objectDefinition == null)
        {
            throw
                new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda305",
                    $"Can't find object information for '{objectFullQualifiedName}'.");
        }

        // Only OData definitions with a non-empty ServiceUrlForDelete can delete.
        if (objectDefinition is ODataObjectDefinition oDataObjectDefinition
            && !string.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForDelete))
        {
            var
                serviceBaseUrl =
                    oDataObjectDefinition.ServiceUrlForDelete;

            if (objectDefinition == null)
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda286",
                        $"Can't find object information for '{objectFullQualifiedName}'.");
            }

            var deleteUrl =
                GetDeleteUrlFromFilter(
                    owner,
                    executionOptions,
                    objectDefinition,
                    queryObject,
                    serviceBaseUrl);

            var partitionCodeNotNull =
                GetPartitionCodeNotNull(
                    partitionCode,
                    objectDefinition
                );

            ParameterList
                parameters = null;

            ValidatePartitionUse(
                owner,
                executionOptions,
                sqlExecutionStep,
                partitionCodeNotNull,
                objectDefinition,
                queryObject,
                parameters);

            DeleteDataOnePartition(
                owner,
                executionOptions,
                sqlExecutionStep,
                deleteUrl,
                objectDefinition,
                queryObject,
                allowRetryOnConnectionLoss,
                partitionCodeNotNull,
                null,
                parameters
            );

            // The answer of the call is discarded. Reaching this point always counts exactly one
            // deleted row for this query object.
            return (
                ActionResultStatus.Successful,
                1
            );
        }
        else
        {
            // Objects that are not OData definitions, or that have no delete URL, return Failure
            // with zero rows instead of throwing. The caller records this as a failed status.
            return (
                ActionResultStatus.Error,
                0
            );
        }
    }

    /// <summary>
    /// Returns the URL to perform an update for the specified object with the information from the query parameters.
    /// </summary>
    /// <param name="owner">State of an object with global properties.</param>
    /// <param name="executionOptions">Options specified by a developer along with a SQL statement execute.</param>
    /// <param name="objectDefinition">Object where to update data.</param>
    /// <param name="queryObject">Parsed SQL statement with data.</param>
    /// <param name="serviceBaseUrl">Base URL for a service update operation, including parameter place holders.</param>
    /// <returns>Update statement.</returns>
    protected virtual (string serviceUrl, string primaryKeyValue) GetUpdateUrlFromFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        string serviceBaseUrl)
    {
        // The rules for selecting filters and the error codes here mirror those of
        // GetDeleteUrlFromFilter.
        var primaryKeyFilters =
            queryObject
                .GetAllFilters()
                .Where(i => i.Field !=null && SqlUtility.ColumnNameComparer.Equals(i.Field.Name, objectDefinition.PrimaryKeyField))
                .ToArray();

        if(primaryKeyFilters == null || primaryKeyFilters.Length < 1)
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenodr039",
                    Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_odr011_user_message"
                    )
                );
        }

        if(primaryKeyFilters.Length > 1)
        {
            throw new
                ValidationException(
                    owner,
                    executionOptions,
                    "itgenodr043",
                    Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_odr018_user_message"
                    )
                );
        }

        var primaryKeyFilter =
            primaryKeyFilters[0];

        // This check uses ordinal string equality, whereas the selection above used the column
        // name comparer.
        if (primaryKeyFilter.Field?.Name != objectDefinition.PrimaryKeyField)
        {
            throw new
                ValidationException(
                    owner,
                    executionOptions,
                    "itgenodr019",
                    Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_odr019_user_message")
                );
        }

        object
            rawPrimaryKeyValue =
                primaryKeyFilter.Value;

        // The value is formatted as is, without EDM conversion.
        var
            primaryKeyValue =
                $"{rawPrimaryKeyValue}";

        // The key is always wrapped as a guid literal. A base URL "Accounts" with key "k1" gives
        // "Accounts(guid'k1')". The unwrapped key is returned as well.
        return (
            $"{serviceBaseUrl}(guid'{primaryKeyValue}')"
            , primaryKeyValue
            );
    }

    /// <summary>
    /// Returns the URL to perform a delete for the specified object with the information from the query parameters.
    /// </summary>
    /// <param name="owner">State of an object with global properties.</param>
    /// <param name="executionOptions">Options specified by a developer along with a SQL statement execute.</param>
    /// <param name="objectDefinition">Object where to delete data.</param>
    /// <param name="queryObject">Parsed SQL statement with data.</param>
    /// <param name="serviceBaseUrl">Base URL for a service delete operation, including parameter place holders.</param>
    /// <returns>Delete statement.</returns>
    protected virtual string GetDeleteUrlFromFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        string serviceBaseUrl)
    {
        // Filters are matched to the primary key column with SqlUtility.ColumnNameComparer.
        // Filters without a field are ignored.
        var primaryKeyFilters =
            queryObject
                .GetAllFilters()
                .Where(i => i.Field != null && SqlUtility.ColumnNameComparer.Equals(i.Field.Name, objectDefinition.PrimaryKeyField))
                .ToArray();

        if (primaryKeyFilters == null || primaryKeyFilters.Length < 1)
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenodr020",
                    Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_odr020_user_message"
                    )
                );
        }

        // Exactly one filter on the primary key column is required. Two filters on it, even with
        // equal values, are rejected.
        if (primaryKeyFilters.Length > 1)
        {
            throw new
                ValidationException(
                    owner,
                    executionOptions,
                    "itgenodr021",
                    Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_odr021_user_message"
                    )
                );
        }

        var primaryKeyFilter =
            primaryKeyFilters[0];

        // This check uses ordinal string equality, whereas the selection above used the column
        // name comparer.
        if (primaryKeyFilter.Field?.Name != objectDefinition.PrimaryKeyField)
        {
            throw new
                ValidationException(
                    owner,
                    executionOptions,
                    "itgenodr022",
                    Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_odr022_user_message")
                );
        }

        string
            primaryKeyValue;

        if (primaryKeyFilter.Field != null)
        {
            // The key is written as an EDM literal using the column's .NET type, its minimum
            // length and padding, and the data format when the column is a
            // JsonDatabaseColumnDefinition.
            primaryKeyValue =
                ConvertValueToEdmTypeValue(
                    owner,
                    executionOptions,
                    primaryKeyFilter.Value,
                    primaryKeyFilter.Field.DotnetDataTypeChecked,
                    primaryKeyFilter.Field.NameWithOrigin,
                    primaryKeyFilter.Field.MinimumLengthCharacters,
                    primaryKeyFilter.Field.MinimumLengthPadding,
                    (primaryKeyFilter.Field as JsonDatabaseColumnDefinition)?.DataFormat
                );
        }
        else
        {
            primaryKeyValue =
                primaryKeyFilter.Value?.ToString();
        }

        // With a base URL "Orders" and a converted key "42", the result is "Orders(42)".
        return
            $"{serviceBaseUrl}({primaryKeyValue})";
    }


    /// <summary>
    /// Deletes data from the OData web service.
    /// </summary>
    /// <param name="owner">State of an object with global properties.</param>
    /// <param name="executionOptions">Options specified by a developer along with a SQL statement execute.</param>
    /// <param name="sqlExecutionStep">SQL execution step for access to tracing services / statement resource limits.</param>
    /// <param name="serviceUrl">OData web service URL including parameters to delete.</param>
    /// <param name="objectDefinition">Object which is being deleted from.</param>
    /// <param name="queryObject">Criteria according to which the deletion should occur.</param>
    /// <param name="allowRetryOnConnectionLoss">Is a retry possible on timeout/connection loss?</param>
    /// <param name="partitionCode">Code of the partition to use for querying.</param>
    /// <param name="callSafeNameOverrule">Overrule for the real name to log, e.g. including password.</param>
    /// <param name="parameters">Optional parameters to use for deleting the object.</param>
    /// <returns>Result given by the ODataTable query.</returns>
    protected virtual string
        DeleteDataOnePartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string serviceUrl,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            bool allowRetryOnConnectionLoss,
            string partitionCode,
            string callSafeNameOverrule,
            ParameterList parameters)
    {
        string
            serviceUrlAdapted;

        // The partition placeholder is replaced everywhere in the URL. With a placeholder "{p}"
        // and partition "EU", "Orders{p}(5)" becomes "OrdersEU(5)". Without a URL or placeholder,
        // the URL is used as given.
        if (!string.IsNullOrEmpty(serviceUrl) && !string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
        {
            serviceUrlAdapted =
                serviceUrl.Replace(
                    ServiceUrlPartitionPlaceHolder,
                    partitionCode);
        }
        else
        {
            serviceUrlAdapted =
                serviceUrl;
        }

        // The call carries no body, content type or custom headers. The primary key is present
        // only in the URL.
        byte[]
            bytesPost = null;

        string
            contentTypePost = null;

        Dictionary<string, string>
            customHeaders = null;

        // Caching starts from the settings with all user caching disabled, so that a write answer
        // is never served from or stored into the underlying cache.
        var
            cacheSettings =
                PredefinedCacheSettings
                    .AllUserDisabledSettings
                    .ClonePredefinedAndMerge(
                        owner,
                        executionOptions,
                        CacheType.Temporary,
                        IsPublicDataSource);

        // The call is tagged "WRITE" and iterated as "DELETE". It is excluded from web call
        // recording and marked not safe for concurrent execution. The service answer is returned
        // to the caller.
        return
            HttpWorker.Post(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    this,
                    "WRITE",
                    serviceUrlAdapted,
                    customHeaders,
                    bytesPost,
                    contentTypePost,
                    cacheSettings,
                    objectDefinition,
                    queryObject,
                    allowRetryOnConnectionLoss,
                    parameters,
                    out _,
                    out _,
                    acceptMimeType: "application/json",
                    partitionCode: partitionCode,
                    method: "DELETE",
                    callSafeNameOverrule: callSafeNameOverrule
                );
    }

    #endregion

    #region 1.1 Count

    /// <summary>
    /// Base URL for a count of a query.
    /// </summary>
    /// <param name="baseUrl">Source base URL.</param>
    /// <param name="filterQueryParameter">Possible filter to tack on.</param>
    /// <returns>URL for count.</returns>
    protected virtual string GetUrlForCount(string baseUrl, string filterQueryParameter)
    {
        // The base class supplies no count URL.
        return null;
    }

    /// <summary>
    /// Base URL for a count of a query.
    /// </summary>
    /// <param name="baseUrl">Source base URL.</param>
    /// <param name="filterQueryParameter">Possible filter to tack on.</param>
    /// <param name="fullServiceUrl">Full service URL from the connect string.</param>
    /// <returns>URL for count.</returns>
    protected virtual string GetUrlForCount(
        string baseUrl,
        string filterQueryParameter,
        string fullServiceUrl)
    {
        // The full service URL is ignored here, so a derived provider may override either
        // overload.
        return GetUrlForCount(baseUrl, filterQueryParameter);
    }

    /// <summary>
    /// Table functions are encoded and squeezed into the parameters for the OData service.
    /// Since the count is performed on a different URL, the table function encoding must be done there, too.
    /// </summary>
    protected virtual bool CountRequestCarriesTableFunctionParameters => false;

    /// <summary>
    /// Acceptable MIME types for the count service.
    /// </summary>
    protected virtual string AcceptHeaderForCount =>
        "text/plain, application/json;q=0.5";

    /// <summary>
    /// Returns the count for the specified answer, or null if it cannot be determined.
    /// </summary>
    /// <param name="owner">State of an object with global properties.</param>
    /// <param name="executionOptions">Options specified by a developer along with a SQL statement execute.</param>
    /// <param name="answer">Source data to examine.</param>
    /// <returns>Count for the <paramref name="answer"/> or null if it cannot be determined.</returns>
    protected virtual long? GetCountFromAnswer(GlobalState owner, ExecutionOptions executionOptions, string answer)
    {
        // Only a non-empty, non-JSON answer is parsed, matching the text/plain preference of
        // AcceptHeaderForCount. An answer "1234" gives 1234, and a JSON body gives null.
        if (string.IsNullOrEmpty(answer) || DataUtility.IsTextPossiblyJson(answer))
        {
            return null;
        }

        return DataUtility.ConvertToLong(owner, executionOptions, answer);
    }

    #endregion

    #region 1.2 Extreme

    /// <summary>
    /// Base URL for the extreme value of an OData collection.
    /// </summary>
    /// <param name="baseUrl">Source base URL.</param>
    /// <param name="filterQueryParameter">Possible filter to tack on.</param>
    /// <param name="columnName">Service column name to sort and select (read) on; skip when no simple column name applies (e.g. user-defined function table, custom SQL expression column).</param>
    /// <param name="descending">True for the maximum value; false for minimum value.</param>
    /// <returns>URL for extreme.</returns>
    protected virtual string GetUrlForExtreme(string baseUrl, string filterQueryParameter, string columnName, bool descending)
    {
        // The base class supplies no extreme-value URL.
        return null;
    }

    /// <summary>
    /// Builds an OData URL for picking the minimum or maximum value of a column via <c>$orderby</c> and <c>$top=1</c>.
    /// </summary>
    /// <param name="baseUrl">Source base URL.</param>
    /// <param name="filterQueryParameter">Possible filter to tack on (already URL-encoded).</param>
    /// <param name="columnName">Service column name to sort and select.</param>
    /// <param name="descending">True for the maximum value; false for minimum value.</param>
    /// <returns>URL for the extreme of the column.</returns>
    protected static string BuildODataUrlForExtreme(string baseUrl, string filterQueryParameter, string columnName, bool descending)
    {
        // The extra 96 characters cover the fixed query options plus a short column name and
        // filter.
        var sb = new StringBuilder(baseUrl.Length + 96);

        sb.Append(baseUrl);
        // The first option joins with '?', or with '&' when the base URL already has a query
        // string.
        sb.Append(baseUrl.Contains("?") ? '&' : '?');
        sb.Append("$select=");
        // The column name is appended unencoded, so it must already be valid in a URL.
        sb.Append(columnName);

        if (!string.IsNullOrEmpty(filterQueryParameter))
        {
            sb.Append('&');
            // The filter is appended as given and must already be URL-encoded.
            sb.Append(filterQueryParameter);
        }

        sb.Append("&$orderby=");
        sb.Append(columnName);

        if (descending)
        {
            // "%20" is the encoded space between the column name and "desc".
            sb.Append("%20desc");
        }

        // With baseUrl "Orders", column "Amount", filter "$filter=x" and descending set, the
        // result is "Orders?$select=Amount&$filter=x&$orderby=Amount%20desc&$top=1".
        sb.Append("&$top=1");

        return sb.ToString();
    }

    /// <summary>
    /// Returns the OData filter expression for a column being not-null, for the extreme-value pushdown.
    /// </summary>
    /// <param name="columnName">Service column name.</param>
    /// <returns>Filter expression (ASCII); null to skip the extreme-value pushdown.</returns>
    protected virtual string GetFilterExpressionColumnIsNotNull(string columnName)
    {
        // The base class returns null, which skips the extreme-value pushdown.
        return null;
    }

    #endregion

    /// <inheritdoc/>
    public override bool SupportsAggregatePushdown => true;
}
