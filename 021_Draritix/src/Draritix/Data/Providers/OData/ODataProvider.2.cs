using Draritix.Basics;
using Draritix.Data.Providers.Http;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.OData
{
    public abstract partial class ODataProvider 
        : HttpBasedProvider, 
        IJsonConsumingProvider
    {
        /// <summary>
        /// Returns the content of the object queried using the connector and the object definition.
        /// </summary>
        /// <param name="owner">official owner of the statement for correct sharing and cleanup</param>
        /// <param name="executionOptions">options in scope for the execution</param>
        /// <param name="sqlExecutionStep">step to use unique instances for each query</param>
        /// <param name="entityFields">list of fields for the object</param>
        /// <param name="queryObject">The query object used to filter server side, if possible.</param>
        /// <param name="parameters">The list of parameters to use in the query filter.</param>
        /// <param name="fetchSingle">Indicates that a single value is expected.</param>
        /// <param name="fetchCountFirst">
        /// Whether to fetch the count first; while this can decrease total query time, it decreases the time to the first row.
        /// </param>
        /// <param name="pagingSteps">Number of fetched pages iterated through by server side cursor.</param>
        /// <param name="fetchCount">Whether to fetch count.</param>
        protected override (ActionResultStatus action, YieldedResultSet fetchResult) FetchYieldUnfilteredInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject? queryObject,
            ParameterList? parameters,
            bool fetchSingle,
            bool fetchCountFirst,
            int pagingSteps,
            bool fetchCount
        )
        {
            // This null check runs before the try block, so its exception leaves without the extra
            // Data entries that the catch adds. Everything after it can dereference entityFields
            // without further checks.
            if (entityFields == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda082",
                    "The list of fields to retrieve is missing."
                );
            }

            // Everything from the license check to the return runs inside this try. Any failure is
            // therefore tagged with the call's arguments before it is rethrown, including HTTP
            // errors raised while the partition lambdas run under ToArray.
            try
            {
                // A select needs this per-object check only when the DraritixSqlSelect module
                // itself is unlicensed. Even then, only objects for which DoesSelectRequireLicense
                // answers true are refused, so an unlicensed installation can still read the
                // objects it exempts.
                if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect"))
                {
                    if (LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName))
                    {
                        // The license error carries a translated user message, a translated hint
                        // and the object's qualified name, so the refused object can be identified
                        // from the exception alone.
                        throw new DraritixLicenseException(
                            owner,
                            executionOptions,
                            "itgenlic307",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic307_user_message"),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic307_hint"),
                            null,
                            null,
                            entityFields.FullQualifiedName
                        );
                    }
                }

                // Every path that reaches the final return assigns both locals. Each branch either
                // sets them, returns early with its own tuple, or throws.
                YieldedResultSet? fetchResult;
                ActionResultStatus action;

                // A closed provider does not throw. It skips all work and reports Failure with a
                // null result set, so callers must check the status before using the result.
                if (IsOpened)
                {
                    // Manager is needed by every YieldedResultSet built below and by the SQL
                    // engine call for views. Its absence is reported here, with a clear message,
                    // rather than surfacing later as a null dereference.
                    if (Manager == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenoda300",
                            "The connection manager has not yet been initialized."
                        );
                    }

                    // This qualified name is the key for the object definition lookup, for loading
                    // the object's fields, for matching views and the native scalar request name,
                    // and for messages.
                    String entitySetName = entityFields.GetFullQualifiedName(owner, executionOptions);

                    DateTime currentUtcTime = DateTime.UtcNow;

                    // Retrieve the object in which the entity is located.
                    DataContainerMetadata? metadata = GetDataContainerMetadata(
                        owner,
                        executionOptions,
                        sqlExecutionStep
                    );

                    // The runtime type of this definition drives the rest of the method. An OData
                    // definition goes to HTTP, a view definition goes to the view paths, and
                    // anything else goes to the base provider, including a null result, since the
                    // as-cast then yields null and the is-test fails.
                    ObjectDefinition? objectDefinition = metadata.GetObjectDefinitionByName(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        entitySetName
                    );

                    ClrBoundedObjectPool<SparseArray>? objectPool = executionOptions.GetSparseArrayObjectPool();

                    ODataObjectDefinition? oDataObjectDefinition = objectDefinition as ODataObjectDefinition;

                    // OData branch: a result set is created, partitions are resolved and checked,
                    // fields are narrowed, and each partition is then read over HTTP with paging.
                    if (oDataObjectDefinition != null)
                    {
                        // Retrieve the values.
                        (int Minimum, int Maximum) maximumNumberPartitionWorkers =
                                GetMaximumNumberPartitionWorkers(
                                    owner,
                                    executionOptions
                                );

                        // Paging uses the provider's PageSize. The worker count passed is the
                        // lower bound of the configured partition worker range, not the upper one.
                        fetchResult = new YieldedResultSet(
                            owner,
                            executionOptions,
                            Manager,
                            PageSize,
                            maximumNumberPartitionWorkers.Minimum
                        );

                        // Validation happens before any URL is built or any partition is resolved,
                        // so a use of the object that the validator refuses never causes an HTTP
                        // request.
                        ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

                        // Construct request, asking only for the used columns (select or relevant for the query)
                        string[]? columnsInResult = queryObject?.SelectFields != null && queryObject.SelectFields.Count != 0
                            ? queryObject.SelectFields.Select(
                                h => h.Name
                            ).ToArray()
                            : null;

                        /*
                        * Based on the settings in the session context, data is retrieved for various configured divisions.
                        */

                        string[]? selectedPartitionsFromTableFunctionOrFilter;
                        string[] partitionsToQuery;
                        // partitionOrigin records which rule produced the selection, as a code
                        // from 1 to 5: 1 for execution options, 2 for a table-function parameter,
                        // 3 for a table function without one, 4 for the query filter and 5 for
                        // none. It is only reported in the Data of the missing-division exception.
                        int partitionOrigin;

                        // Partitions are chosen by the first rule that applies, in this order:
                        // explicit partitions in the execution options, then the partition
                        // parameter of a table function, then partitions derived from the filter
                        // of a partition-specific object. An empty Partitions array counts as
                        // absent, because the null case defaults the length to zero and the length
                        // must be positive.
                        if ((executionOptions.Partitions?.Length ?? 0) > 0)
                        {
                            selectedPartitionsFromTableFunctionOrFilter = executionOptions.Partitions;
                            // Partitions given in the execution options override any
                            // table-function parameter or filter, even when the query names a
                            // different partition.
                            partitionOrigin = 1;
                        }
                        else if (objectDefinition.TableType == "tablefunction")
                        {
                            //
                            // Check if table function has been called with a 'partition' parameter.
                            // Example: 'select * from [partition@some_odata](:sys$partition)' .
                            //
                            string? partitionAccordingToParameter = GetPartitionFromParameters(
                                owner,
                                executionOptions,
                                objectDefinition,
                                parameters
                            );

                            // An empty parameter value is treated like a missing one. The
                            // selection then stays null, so every available partition is queried.
                            if (!String.IsNullOrEmpty(partitionAccordingToParameter))
                            {
                                // A table function called with a partition parameter is narrowed
                                // to exactly that one partition, as a one-element selection.
                                selectedPartitionsFromTableFunctionOrFilter = new[] { partitionAccordingToParameter };
                                partitionOrigin = 2;
                            }
                            else
                            {
                                selectedPartitionsFromTableFunctionOrFilter = null;
                                partitionOrigin = 3;
                            }
                        }
                        else if (queryObject != null
                            && queryObject.HasAnyFilter
                            && objectDefinition.IsPartitionSpecific
                        )
                        {
                            // Filter-derived partitions apply only when the query has a filter and
                            // the object is partition-specific. For an object that is not
                            // partition-specific, a filter never narrows the partitions at this
                            // level.
                            selectedPartitionsFromTableFunctionOrFilter =
                                GetPartitionsFromQueryObject(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    objectDefinition,
                                    queryObject
                                );

                            partitionOrigin = 4;
                        }
                        else
                        {
                            // With no explicit partitions, no table-function parameter and no
                            // applicable filter, the selection stays null and every available
                            // partition is queried.
                            selectedPartitionsFromTableFunctionOrFilter = null;
                            partitionOrigin = 5;
                        }

                        // Duplicates are removed because in forced mode the selection itself
                        // becomes the list of partitions to query. For example, a selection of {A,
                        // A, B} becomes {A, B}, so A is fetched only once.
                        if (selectedPartitionsFromTableFunctionOrFilter != null)
                        {
                            selectedPartitionsFromTableFunctionOrFilter = selectedPartitionsFromTableFunctionOrFilter.Distinct().ToArray();
                        }

                        // With ForcePartitionsOutOfContext and a selection, the selected
                        // partitions are queried as given, even ones that GetPartitionsToQuery
                        // does not list. In this case partitionsToQuery equals the selection, so
                        // the missing-division check below finds nothing.
                        if (executionOptions.ForcePartitionsOutOfContext
                            && selectedPartitionsFromTableFunctionOrFilter != null
                        )
                        {
                            partitionsToQuery = selectedPartitionsFromTableFunctionOrFilter;
                        }
                        else
                        {
                            // Otherwise the available partitions are filtered. A partition is kept
                            // when its name is empty or it is in the selection; with no selection,
                            // all are kept. For example, available {A, C, ""} with selection {A,
                            // B} gives {A, ""}.
                            partitionsToQuery =
                                GetPartitionsToQuery(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    objectDefinition
                                )?.Where(
                                    h => String.IsNullOrEmpty(h)
                                    || (selectedPartitionsFromTableFunctionOrFilter == null
                                        || selectedPartitionsFromTableFunctionOrFilter.Contains(h)
                                    )
                                )
                                .ToArray();
                        }

                        // Is (partly) handled by code at higher levels.
                        if (selectedPartitionsFromTableFunctionOrFilter != null)
                        {
                            // Selected partitions absent from the list to query are collected,
                            // ignoring empty names. Continuing the example, {A, B} minus {A, ""}
                            // leaves {B}, which makes the selection invalid.
                            string[] missingDivisions = selectedPartitionsFromTableFunctionOrFilter
                                .Except(partitionsToQuery)
                                .Where(
                                    h => !String.IsNullOrEmpty(h)
                                )
                                .ToArray();

                            // An empty list means every selected partition is available, and
                            // fetching proceeds without further checks.
                            if (missingDivisions.Length != 0)
                            {
                                string missingDivisionsAsList = StringifyFormat.JoinNull(", ", missingDivisions);

                                // Outside forced mode, a missing partition counts as a validation
                                // error rather than being skipped silently. The translated message
                                // names the object and lists the missing partitions, separated by
                                // commas.
                                if (!executionOptions.ForcePartitionsOutOfContext)
                                {
                                    ValidationException exception = new ValidationException(
                                        owner,
                                        executionOptions,
                                        "itgenoda093",
                                        Helpers.Translations.GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_sql_division_missing_in_filter_par2"
                                        ).FormatSafe(
                                            objectDefinition.GetFullQualifiedName(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep
                                                ),
                                            missingDivisionsAsList
                                        ),
                                        null,
                                        null,
                                        missingDivisionsAsList
                                    );

                                    // The exception carries both the partitions to query and the
                                    // selected partitions as comma-joined strings, so the
                                    // difference can be examined without reproducing the call.
                                    exception.Data.AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-fetch-yield-unfi-partitions-to-query",
                                        StringifyFormat.JoinNull(", ", partitionsToQuery)
                                    );

                                    exception.Data.AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-fetch-yield-unfi-partitions-selected",
                                        StringifyFormat.JoinNull(", ", selectedPartitionsFromTableFunctionOrFilter)
                                    );

                                    exception.Data.AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-fetch-yield-unfi-object-name",
                                        oDataObjectDefinition.GetFullQualifiedName(
                                            owner, 
                                            executionOptions, 
                                            sqlExecutionStep
                                       )
                                    );

                                    // The partition-specific flag shows whether the filter rule
                                    // could have supplied the selection.
                                    exception.Data.AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-fetch-yield-unfi-object-partition-specific",
                                        oDataObjectDefinition.IsPartitionSpecific
                                    );

                                    // The origin code shows which selection rule produced the
                                    // partitions. For example, 4 means they were derived from the
                                    // query filter and 1 means they came from the execution
                                    // options.
                                    exception.Data.AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-fetch-yield-unfi-partition-origin",
                                        partitionOrigin
                                    );

                                    throw exception;
                                }

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Ignoring missing divisions in your filter since force partitions out of context mode is activated. "
                                    + $"Missing divisions: {missingDivisionsAsList}.",
                                    "itgenoda395"
                                );
                            }
                        }

                        HashSet<string>? selectFields = queryObject?.SelectFields?.Count > 0
                            ? new HashSet<string>(
                                queryObject.SelectFields.Select(
                                    h => h.Name
                                ),
                                SqlUtility.ColumnNameComparer
                            )
                            : null;

                        // All fields of the object are loaded by entity set name. The result's
                        // columns are then narrowed to the select list, while allFields stays
                        // complete and is used for the JSON walk info and the visible-column map
                        // below.
                        FieldDefinitionCollection allFields =
                            GetFieldsForObject(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                entitySetName
                            );

                        // When the query names select fields, the result set exposes those
                        // columns. When it names none, columnsInResult is null and the choice of
                        // columns is left to GetDatabaseColumnDefinitionByColumnNames.
                        fetchResult.Fields = allFields.GetDatabaseColumnDefinitionByColumnNames(
                            owner,
                            executionOptions,
                            columnsInResult,
                            false
                        );

                        // The map is built from every field of the object together with the
                        // narrowed result fields. It is passed unchanged to each page request, so
                        // the full and the visible column lists stay consistent across all
                        // partitions.
                        IDictionary<int, string> allToVisibleColumns = GetVisibleFieldsForResult(
                            owner,
                            executionOptions,
                            new DatabaseColumnDefinitionCollection(
                                owner,
                                executionOptions,
                                allFields.Fields
                             ),
                            fetchResult.Fields
                        );

                        // Only an OData definition with a select service URL can be read. Without
                        // one the method throws rather than falling back to the base provider.
                        if (oDataObjectDefinition.ServiceUrlForSelect != null)
                        {
                            // Builds the service URLs for the select from the query object, the
                            // parameters and all fields. The filter text comes back as an out
                            // value but is not used further here.
                            GetServerSideFilters(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                entitySetName,
                                entitySetName,
                                oDataObjectDefinition,
                                allFields,
                                queryObject,
                                parameters,
                                oDataObjectDefinition.ServiceUrlForSelect,
                                    out String? filters,     // Only for debugging.
                                    out string[]? fullServiceUrls
                            );

                            // A URL ending in an encoded " and " has a trailing conjunction with
                            // nothing after it, so the request would be malformed. The first such
                            // URL is placed in the exception for diagnosis.
                            String? containingTodayTimeWindow = fullServiceUrls.FirstOrDefault(
                                h => h.EndsWith("%20and%20")
                            );

                            if (!String.IsNullOrEmpty(containingTodayTimeWindow))
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenoda481",
                                    "An invalid URL was generated.",
                                    null,
                                    null,
                                    containingTodayTimeWindow
                                );
                            }

                            // Walk info is derived once from all fields and shared by every page
                            // request of every partition.
                            IList<JsonWalkInfo> allFieldTypes = JsonWalkInfoHelper.GetJsonWalkInfoList(
                                owner,
                                executionOptions,
                                allFields
                            );

                            String basePath = oDataObjectDefinition.BasePath;

                            GetPartitionInfo(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                true
                            );

                            // ToArray forces every partition's requests to run now, inside the
                            // try, rather than when a consumer first enumerates Data. Each
                            // partition becomes one PartitionData tagged with this provider's
                            // container id and abbreviation.
                            fetchResult.Data = partitionsToQuery.Select(
                                partition =>
                                {
                                    // The first page is requested with GET. resultCount receives
                                    // the total reported by the service, if any, and decides
                                    // whether further pages are requested.
                                    IList<ISparseArray>? jsonResult = DecodeToSparseArrayAndRelease(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        "GET",
                                        fullServiceUrls[0],
                                        oDataObjectDefinition.GetFullQualifiedName(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep
                                        ),
                                        parameters,
                                        allFieldTypes,
                                        allToVisibleColumns,
                                        basePath,
                                        out long httpStatusCode,
                                        out int? resultCount,
                                        out string httpResult
                                    );

                                    // The first page is copied into a list, so later pages can be
                                    // appended while jsonResult is replaced by each new page.
                                    List<ISparseArray> allJsonRows = jsonResult.ToList();

                                    // Without a reported count, the total defaults to -1, which
                                    // can never exceed the row count, so only the first page is
                                    // read. The total is taken from the first response only; later
                                    // responses do not change it.
                                    long xcount = resultCount.DefaultTo(-1);

                                    // Normal length is less.
                                    while (jsonResult.Count != 0
                                        && xcount > allJsonRows.Count
                                    )
                                    {
                                        // The loop continues while the last page had rows and the
                                        // total exceeds the rows collected. For example, with a
                                        // total of 250 and pages of 100, requests use $skip=100
                                        // and then $skip=200, and the loop stops at 250. An empty
                                        // page ends the loop even if fewer rows than the total
                                        // have arrived.
                                        var fullQualifiedName = oDataObjectDefinition.GetFullQualifiedName(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep
                                        );

                                        // $skip equals the number of rows gathered so far, so each
                                        // request continues where the previous page ended,
                                        // assuming the service returns rows in a stable order.
                                        jsonResult = DecodeToSparseArrayAndRelease(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            "GET",
                                            $"{fullServiceUrls[0]}&$skip={allJsonRows.Count}",
                                            fullQualifiedName,
                                            parameters,
                                            allFieldTypes,
                                            allToVisibleColumns,
                                            basePath,
                                            out httpStatusCode,
                                            out resultCount,
                                            out httpResult
                                        );

                                        // Pages are appended in the order they were requested, so
                                        // the partition's rows follow the service's page order.
                                        allJsonRows.AddRange(jsonResult);
                                    }

                                    // Each row is upcast to ISparseArray, and the collected list
                                    // is handed over as an enumerable that becomes this
                                    // partition's data.
                                    YieldedResultSetData partitionResult = new YieldedResultSetData(
                                        owner,
                                        executionOptions,
                                        allJsonRows.Select(
                                            h => (ISparseArray)h
                                        )
                                    );

                                    // Each partition's rows are wrapped with the partition name
                                    // and this provider, so consumers can tell which partition a
                                    // row came from.
                                    return new PartitionData(
                                        owner,
                                        executionOptions,
                                        DataContainerId,
                                        Abbreviation,
                                        partition,
                                        this,
                                        partitionResult
                                    );
                                }
                            )
                            .ToArray();

                            // Success is reported only after the Data array is built; by then
                            // every HTTP request for every partition has completed.
                            action = ActionResultStatus.Success;
                        }
                        else
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenoda753",
                                $"Table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' " + $"has not service URL specified."
                            );
                        }
                    }
                    else if (objectDefinition is ViewObjectDefinition viewObjectDefinition)
                    {
                        // These fields describe the rows of the native scalar request result,
                        // which is returned with them directly.
                        FieldDefinitionCollection? objectDefinitionFields = objectDefinition.GetFields(
                            owner,
                            executionOptions,
                            sqlExecutionStep
                        );

                        // The native scalar request view is matched by a case-insensitive
                        // comparison of qualified names. The comparison happens only when the
                        // provider defines such a name at all.
                        if (!String.IsNullOrEmpty(NativePlatformScalarRequestsFullQualifiedName)
                            && String.Equals(
                                entitySetName,
                                NativePlatformScalarRequestsFullQualifiedName,
                                StringComparison.OrdinalIgnoreCase
                            )
                        )
                        {
                            // When the name matches but the platform lacks native scalar requests,
                            // the method throws instead of trying the other view paths.
                            if (SupportsNativeScalarRequests)
                            {
                                // All rows are fetched at once into a list and returned with the
                                // view's fields, without the partition resolution of the other
                                // paths. The single, count and paging flags are passed through to
                                // the request.
                                List<ISparseArray> allRows = GetNativePlatformRequestsRows(
                                     owner,
                                     executionOptions,
                                     sqlExecutionStep,
                                     Manager,
                                     objectDefinition,
                                     queryObject,
                                     parameters,
                                     fetchSingle,
                                     fetchCountFirst,
                                     pagingSteps,
                                     fetchCount
                                 );

                                YieldedResultSet yieldedResultSet = new YieldedResultSet(
                                    owner,
                                    executionOptions,
                                    this,
                                    objectDefinitionFields,
                                    allRows
                                );

                                return (ActionResultStatus.Success, yieldedResultSet);
                            }

                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenoda775",
                                "Platform does not support native scalar requests."
                            );
                        }

                        // Predefined views are checked before code lists and the generic view
                        // path, and they are looked up by entity set name.
                        PredefinedQueryDefinitions? allViews = GetViews(
                            owner,
                            executionOptions,
                            sqlExecutionStep
                        );

                        PredefinedQueryDefinition viewReplacement;

                        if (allViews != null
                            && allViews.TryGetValue(
                                entitySetName,
                                out viewReplacement
                            )
                        )
                        {
                            // Views require the DraritixSqlViews module. Unlike the select check
                            // above, there is no per-object exemption.
                            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlViews"))
                            {
                                // The provider alias is set on the cloned options, and only the
                                // clone is passed to the SQL engine. The options given by the
                                // caller are not modified by this method.
                                ExecutionOptions fields = executionOptions.Clone(owner, executionOptions, "FetchYieldUnfilteredInternal");

                                fields.CallingProviderAlias = DataContainerAlias;

                                // The view's stored SQL runs through the manager's SQL engine with
                                // the original query object and this provider. Its result set is
                                // returned as it is, without any partition handling here.
                                YieldedResultSet yieldedResultSet = Manager.ExecuteSqlStatementUsingSqlEngine(
                                    owner,
                                    fields,
                                    sqlExecutionStep,
                                    viewReplacement.Query,
                                    null,
                                    queryObject,
                                    this
                                );

                                return (ActionResultStatus.Success, yieldedResultSet);
                            }

                            throw new DraritixLicenseException(
                                owner,
                                executionOptions,
                                "itgenoda763",
                                $"Can't query view '{entitySetName}' since views are not allowed within this license."
                            );
                        }

                        // Code lists are looked up by TableName, while views are looked up by
                        // entitySetName. Code lists need the same DraritixSqlViews license as
                        // views.
                        if (GetPredefinedCodeValueTables(
                                owner,
                                executionOptions
                            ).TryGetValue(
                                objectDefinition.TableName,
                                out IDictionary<String, IDictionary<String, String?>?>? predefinedDomainValues
                           )
                        )
                        {
                            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlViews"))
                            {
                                (int Minimum, int Maximum) maximumNumberPartitionWorkers =
                                    GetMaximumNumberPartitionWorkers(
                                        owner,
                                        executionOptions
                                    );

                                fetchResult = new YieldedResultSet(
                                    owner,
                                    executionOptions,
                                    Manager,
                                    PageSize,
                                    maximumNumberPartitionWorkers.Minimum
                                );

                                fetchResult.Fields = objectDefinition.GetFields(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep
                                );

                                // A code list is answered from memory as a single partition named
                                // DEFAULT, holding the predefined values converted to sparse rows;
                                // no request is sent.
                                fetchResult.Data = new[]
                                {
                                    new PartitionData(
                                        owner,
                                        executionOptions,
                                        DataContainerId,
                                        Abbreviation,
                                        "DEFAULT",
                                        this,
                                        predefinedDomainValues.GetSparseValues(
                                            owner,
                                            executionOptions
                                        )
                                    )
                                };

                                action = ActionResultStatus.Success;
                            }
                            else
                            {
                                throw new DraritixLicenseException(
                                    owner,
                                    executionOptions,
                                    "itgenoda773",
                                    $"Can't query view '{entitySetName}' since views are not allowed within this license."
                                );
                            }
                        }
                        else
                        {
                            // Retrieve the values.
                            (int Minimum, int Maximum) maximumNumberPartitionWorkers =
                                    GetMaximumNumberPartitionWorkers(
                                        owner,
                                        executionOptions
                                    );

                            // The remaining view objects follow the same partition resolution and
                            // missing-partition rules as the OData branch. Only the source of the
                            // rows differs.
                            fetchResult = new YieldedResultSet(
                                owner,
                                executionOptions,
                                Manager,
                                PageSize,
                                maximumNumberPartitionWorkers.Minimum
                            );

                            ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

                            // Construct request, asking only for the used columns (select or relevant for the query)
                            string[]? columnsInResult = queryObject?.SelectFields != null && queryObject.SelectFields.Count != 0
                                ? queryObject.SelectFields.Select(
                                    h => h.Name
                                ).ToArray()
                                : null;

                            string[]? selectedPartitionsFromTableFunctionOrFilter;
                            string[] partitionsToQuery;
                            int partitionOrigin;

                            // An empty Partitions array is ignored here as well, so the later
                            // rules decide the selection.
                            if ((executionOptions.Partitions?.Length ?? 0) > 0)
                            {
                                selectedPartitionsFromTableFunctionOrFilter = executionOptions.Partitions;
                                partitionOrigin = 1;
                            }
                            else if (objectDefinition.TableType == "tablefunction")
                            {
                                //
                                // Check if table function has been called with a 'partition' parameter.
                                // Example: 'select * from [partition@some_odata](:sys$partition)' .
                                //
                                string? partitionAccordingToParameter = GetPartitionFromParameters(
                                    owner,
                                    executionOptions,
                                    objectDefinition,
                                    parameters
                                );

                                if (!String.IsNullOrEmpty(partitionAccordingToParameter))
                                {
                                    selectedPartitionsFromTableFunctionOrFilter = new[] { partitionAccordingToParameter };
                                    partitionOrigin = 2;
                                }
                                else
                                {
                                    selectedPartitionsFromTableFunctionOrFilter = null;
                                    partitionOrigin = 3;
                                }
                            }
                            else if (queryObject != null
                                && queryObject.HasAnyFilter
                                && objectDefinition.IsPartitionSpecific
                            )
                            {
                                selectedPartitionsFromTableFunctionOrFilter =
                                    GetPartitionsFromQueryObject(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        objectDefinition,
                                        queryObject
                                    );

                                partitionOrigin = 4;
                            }
                            else
                            {
                                selectedPartitionsFromTableFunctionOrFilter = null;
                                partitionOrigin = 5;
                            }

                            // Deduplication matters only in forced mode, where the selection
                            // itself becomes the list of partitions to query.
                            if (selectedPartitionsFromTableFunctionOrFilter != null)
                            {
                                selectedPartitionsFromTableFunctionOrFilter = selectedPartitionsFromTableFunctionOrFilter.Distinct().ToArray();
                            }

                            if (executionOptions.ForcePartitionsOutOfContext
                                && selectedPartitionsFromTableFunctionOrFilter != null
                            )
                            {
                                partitionsToQuery = selectedPartitionsFromTableFunctionOrFilter;
                            }
                            else
                            {
                                // Empty partition names always pass this filter, so an object
                                // whose only partition is unnamed is still queried under any
                                // selection.
                                partitionsToQuery =
                                    GetPartitionsToQuery(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        objectDefinition
                                    ).Where(
                                        h => String.IsNullOrEmpty(h)
                                        || (selectedPartitionsFromTableFunctionOrFilter == null || selectedPartitionsFromTableFunctionOrFilter.Contains(h))
                                    ).ToArray();
                            }

                            // Is (partly) handled by code at higher levels.
                            if (selectedPartitionsFromTableFunctionOrFilter != null)
                            {
                                // For example, a selection of {A, B} with available partitions {A}
                                // leaves B missing, which raises the validation error below unless
                                // forced mode is on.
                                string[] missingDivisions = selectedPartitionsFromTableFunctionOrFilter
                                    .Except(partitionsToQuery)
                                    .Where(
                                        h => !String.IsNullOrEmpty(h)
                                    )
                                    .ToArray();

                                if (missingDivisions.Length != 0)
                                {
                                    string missingDivisionsAsList = StringifyFormat.JoinNull(", ", missingDivisions);

                                    if (!executionOptions.ForcePartitionsOutOfContext)
                                    {
                                        ValidationException exception = new ValidationException(
                                            owner,
                                            executionOptions,
                                            "itgenoda755",
                                            Helpers.Translations.GetTranslationOfKey(
                                                owner,
                                                executionOptions,
                                                "fenladex_sql_division_missing_in_filter_par2"
                                            ).FormatSafe(
                                                objectDefinition.GetFullQualifiedName(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep
                                                ),
                                                missingDivisionsAsList
                                            ),
                                            null,
                                            null,
                                            missingDivisionsAsList
                                        );

                                        exception.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-odata-fetch-yield-unfi-partitions-to-query",
                                            StringifyFormat.JoinNull(", ", partitionsToQuery)
                                        );

                                        exception.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-odata-fetch-yield-unfi-partitions-selected",
                                            StringifyFormat.JoinNull(", ", selectedPartitionsFromTableFunctionOrFilter)
                                        );

                                        // For views, the object name and the partition-specific
                                        // flag in the Data entries come from the view definition.
                                        exception.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-odata-fetch-yield-unfi-object-name",
                                            viewObjectDefinition.GetFullQualifiedName(
                                                owner, 
                                                executionOptions, 
                                                sqlExecutionStep
                                           )
                                        );

                                        exception.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-odata-fetch-yield-unfi-object-partition-specific",
                                            viewObjectDefinition.IsPartitionSpecific
                                        );

                                        exception.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-odata-fetch-yield-unfi-partition-origin",
                                            partitionOrigin
                                        );

                                        throw exception;
                                    }

                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: {missingDivisionsAsList}.",
                                        "itgenoda756"
                                    );
                                }
                            }

                            HashSet<string>? selectFields = queryObject?.SelectFields?.Count > 0
                                ? new HashSet<string>(
                                    queryObject.SelectFields.Select(
                                        h => h.Name
                                    ),
                                    SqlUtility.ColumnNameComparer
                                )
                                : null;

                            // Fields are resolved by entity set name and narrowed to the select
                            // list for the result, the same way as for OData objects.
                            FieldDefinitionCollection allFields =
                                GetFieldsForObject(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    entitySetName
                                );

                            fetchResult.Fields = allFields.GetDatabaseColumnDefinitionByColumnNames(
                                owner,
                                executionOptions,
                                columnsInResult,
                                false
                            );

                            // One pool is created per call and shared by the row reading of every
                            // partition.
                            NamedArrayPool pool = new NamedArrayPool(100000);

                            // ToArray calls ReadRequestRows for each partition now. Whether the
                            // rows are actually read at that moment or only when Data is
                            // enumerated depends on the enumerable that ReadRequestRows returns.
                            fetchResult.Data = partitionsToQuery.Select(
                                    partition =>
                                    {
                                        // Each partition is read with the view definition, the
                                        // partition name and the call's parameters. The query
                                        // object is not passed, so no filter is applied at this
                                        // level.
                                        IEnumerable<ISparseArray> allRows = ReadRequestRows(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            this,
                                            viewObjectDefinition,
                                            partition,
                                            parameters,
                                            pool
                                        );

                                        YieldedResultSetData data = new YieldedResultSetData(
                                            owner,
                                            executionOptions,
                                            allRows
                                        );

                                        return new PartitionData(
                                            owner,
                                            executionOptions,
                                            DataContainerId,
                                            Abbreviation,
                                            partition,
                                            this,
                                            data
                                        );
                                    }
                            )
                            .ToArray();

                            action = ActionResultStatus.Success;
                        }
                    }
                    else
                    {
                        (action, fetchResult) = base.FetchYieldUnfilteredInternal(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            queryObject,
                            parameters,
                            fetchSingle,
                            fetchCountFirst,
                            pagingSteps,
                            fetchCount
                        );
                    }
                }
                else
                {
                    // The trace records why the fetch was skipped, since the caller only receives
                    // Failure and a null result set.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Fetch yield unfiltered not possible since provider not open.",
                        "itgenoda727"
                    );

                    fetchResult = null;
                    action = ActionResultStatus.Failure;
                }

                return (action, fetchResult);
            }
            catch (Exception exception)
            {
                // Context is attached to any exception that escapes the try, including the ones
                // this method throws itself: the table name, the parameters as text and the three
                // fetch flags.
                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-fetch-yield-unfi-table-name",
                    entityFields?.FullQualifiedName
                );

                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-fetch-yield-unfi-parameters",
                    parameters?.ToString()
                );

                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-fetch-yield-unfi-fetch-single",
                    fetchSingle
                );

                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-fetch-yield-unfi-fetch-count-first",
                    fetchCountFirst
                );

                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-fetch-yield-unfi-fetch-count",
                    fetchCount
                );

                // A bare throw rethrows the same exception with its original stack trace, so the
                // Data entries added here travel with it to the caller.
                throw;
            }
        }
    }
}
