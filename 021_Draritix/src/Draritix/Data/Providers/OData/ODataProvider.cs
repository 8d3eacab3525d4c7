/*
 * Fetches the rows of one object of an OData-style container and returns them with a status and a
 * row count. It first checks the field list and the license, then requires an open provider and a
 * connection manager, and looks up the object's definition by its full name. OData table
 * definitions are read over HTTP: a partition list is chosen and checked, server-side filter URL
 * parts are built, and each partition is walked as JSON in parallel into sparse-array rows,
 * stopping early at the query limit. View definitions are served as native scalar requests, as
 * predefined SQL views run through the manager, as in-memory code value tables, or through a
 * partition path. Any other definition goes to the base HTTP provider, and failures are rethrown
 * with fetch details attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using A;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;
using JsonWalkCallback = A.JsonWalkCallback;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Container metadata provider for ODATA.
/// </summary>
public abstract partial class ODataProvider : HttpBasedProvider, IJsonConsumingProvider
{
    /// <inheritdoc/>
    protected override (ActionResultStatus actionResultStatus, ResultSet? resultSet, long rowCount) FetchInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, EntityFieldCollection entityFields, QueryObject? queryObject, ParameterList? parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
    {
        // This check sits before the try block, so a missing field list is thrown without the
        // fetch details that the catch below attaches to other failures.
        if (entityFields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda081", "The list of fields to retrieve is missing.");
        }

        try
        {
            // The license error is raised only when both hold: the select module is not licensed
            // and this particular object is one whose select needs a license. A licensed module,
            // or an object that needs none, passes through.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect") &&
                LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName))
            {
                throw new DraritixLicenseException(owner, executionOptions, "itgenlic287",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic287_user_message"),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic287_hint"),
                    entityFields.FullQualifiedName);
            }

            // A provider that is not open does not throw; it falls through to the Unknown result
            // with row count -1 at the end.
            if (IsOpened)
            {
                // Manager is used to build every result set and to run views, so nothing below can
                // run without it.
                if (Manager == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda273", "The connection manager has not yet been initialized.");
                }

                // The full qualified name is the key for the metadata lookup, the views
                // dictionary, the native request name check and the field lookup below.
                string objectName = entityFields.GetFullQualifiedName(owner, executionOptions);

                DateTime start = DateTime.UtcNow;
                // The object definition is taken from the container metadata, and its runtime type
                // decides the branch: OData table definition, view definition, or anything else,
                // which goes to the base class.
                ObjectDefinition? objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                                                    .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

                // These fields describe the result columns for the native request and code value
                // table results in the view branch.
                FieldDefinitionCollection objectDefinitionFields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                // OData table path: choose partitions, validate them, build filters, then fetch
                // each partition over HTTP.
                if (objectDefinition is ODataObjectDefinition oDataObjectDefinition)
                {
                    (int maximumWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                    // This result set starts empty. Fields are set below, and Data is assigned
                    // only after every partition has been fetched; until then the limit checks
                    // inside the lambdas read its current Data count.
                    ResultSet fetchResultRef = new(owner, executionOptions, Manager, "itgenoda847", QueryTreeType.Select);

                    // The object's use is validated before any partition work or HTTP request
                    // begins.
                    ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

                    // This is null when the query names no columns, and it is passed as such to
                    // the column lookup that shapes the result fields.
                    string[] selectFieldsPassed = queryObject is { SelectFields: not null } && queryObject.SelectFields.Any()
                                                      ? queryObject.SelectFields.Select(h => h.Name).ToArray()
                                                      : null;

                    // See what partitions to process.

                    string[]? selectedPartitionsFromTableFunctionOrFilter;

                    // Records which rule picked the partitions, for the diagnostic data on a
                    // validation error: 1 explicit option, 2 table-function parameter, 3 table
                    // function without a partition parameter, 4 derived from the query filter, 5
                    // no selection.
                    int selectedPartitionsFromTableFunctionOrFilterOrigin;

                    // Partitions filter has highest priority.

                    if (executionOptions.Partitions?.Length > 0)
                    {
                        // Partitions given in the execution options win over any parameter or
                        // filter; an empty array counts as not given.
                        selectedPartitionsFromTableFunctionOrFilter = executionOptions.Partitions;
                        selectedPartitionsFromTableFunctionOrFilterOrigin = 1;
                    }
                    else
                    {
                        // Ordinal, case-sensitive comparison, so only the exact lower-case value
                        // "tablefunction" takes the parameter path.
                        if (objectDefinition.TableType == "tablefunction")
                        {
                            // A table function can name its partition through a parameter; when it
                            // does, that single partition is the selection.
                            string? partition = GetPartitionFromParameters(owner, executionOptions, objectDefinition, parameters);

                            if (!string.IsNullOrEmpty(partition))
                            {
                                selectedPartitionsFromTableFunctionOrFilter = new[]
                                                                              {
                                                                                  partition
                                                                              };

                                // Example: a table function called with a partition parameter
                                // whose value is "P1" gives the selection ["P1"] with origin 2.
                                selectedPartitionsFromTableFunctionOrFilterOrigin = 2;
                            }
                            else
                            {
                                // With no selection, the partitions are not restricted here and
                                // the full list from GetPartitionsToQuery is used.
                                selectedPartitionsFromTableFunctionOrFilter = null;
                                selectedPartitionsFromTableFunctionOrFilterOrigin = 3;
                            }
                        }
                        else if (queryObject != null &&
                            queryObject.HasAnyFilter &&
                            objectDefinition.IsPartitionSpecific)
                        {
                            // Partitions are derived from the filter only when the object is
                            // partition-specific and the query has a filter.
                            selectedPartitionsFromTableFunctionOrFilter = GetPartitionsFromQueryObject(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);
                            selectedPartitionsFromTableFunctionOrFilterOrigin = 4;
                        }
                        else
                        {
                            // Neither an explicit list, a table function, nor a partition-specific
                            // filter applies, so no partition restriction is set.
                            selectedPartitionsFromTableFunctionOrFilter = null;
                            selectedPartitionsFromTableFunctionOrFilterOrigin = 5;
                        }
                    }

                    if (selectedPartitionsFromTableFunctionOrFilter != null)
                    {
                        // Duplicates are removed with the default ordinal, case-sensitive string
                        // comparison, so ["A","A","B"] becomes ["A","B"], but "a" and "A" both
                        // stay.
                        selectedPartitionsFromTableFunctionOrFilter = selectedPartitionsFromTableFunctionOrFilter.Distinct().ToArray();
                    }

                    string[] partitionsToQueryEffective;

                    // In force mode the selected partitions are queried as given, even ones that
                    // GetPartitionsToQuery would not return.
                    if (executionOptions.ForcePartitionsOutOfContext && selectedPartitionsFromTableFunctionOrFilter != null)
                    {
                        partitionsToQueryEffective = selectedPartitionsFromTableFunctionOrFilter.ToArray();
                    }
                    else
                    {
                        // A null partition list becomes empty, so no partition is queried and the
                        // result has no rows.
                        string[] partitionsToQuery = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition) ?? Array.Empty<string>();

                        // Blank or whitespace-only partition names are dropped so no request is
                        // built from an empty prefix.
                        partitionsToQueryEffective = partitionsToQuery
                                                    .Where(h => !string.IsNullOrWhiteSpace(h))
                                                    .ToArray();
                    }
                    
                    // Every selected partition must be among those being queried. Example:
                    // selected ["A","B"] against queried ["A","C"] leaves "B" as missing.
                    if (selectedPartitionsFromTableFunctionOrFilter != null)
                    {
                        // Verify that exactly the same are queried as were filtered.

                        string[] missingDivisions = selectedPartitionsFromTableFunctionOrFilter.Except(partitionsToQueryEffective)
                                                    .Where(h => !string.IsNullOrEmpty(h))
                                                    .ToArray();

                        // Empty names are ignored in the missing list, so a selection of only
                        // empty strings never fails this check.
                        if (missingDivisions.Length != 0)
                        {
                            string missingDivisionsText = StringifyFormat.JoinNull(", ", missingDivisions);

                            // Outside force mode a selected partition that cannot be queried is an
                            // error rather than being silently skipped.
                            if (!executionOptions.ForcePartitionsOutOfContext)
                            {
                                // The message takes the object's full name and the comma-joined
                                // missing partitions as its two format arguments.
                                ValidationException validationException = new(owner, executionOptions, "itgenoda147",
                                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_division_missing_in_filter_par2"),
                                        objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                        missingDivisionsText),
                                    messageParameters: missingDivisionsText);

                                // The queried list, the selected list, the object name, whether it
                                // is partition-specific and the origin code are attached to help
                                // trace why a partition was missing.
                                validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-partitions-to-query", StringifyFormat.JoinNull(", ", partitionsToQueryEffective));
                                validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-partitions-selected", StringifyFormat.JoinNull(", ", selectedPartitionsFromTableFunctionOrFilter));
                                validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-object-name", oDataObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-object-partition-specific", oDataObjectDefinition.IsPartitionSpecific);
                                // The origin code is the number set above, from 1 to 5.
                                validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-partition-origin", selectedPartitionsFromTableFunctionOrFilterOrigin);

                                throw validationException;
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    "Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: " +
                                    missingDivisionsText + ".",
                                    "itgenoda392");
                            }
                        }
                    }

                    // Built with the column-name comparer from the same select list as above; it
                    // is not null only when at least one select field is named.
                    HashSet<string>? selectFields = queryObject is { SelectFields: { Count: > 0 } }
                                                        ? new HashSet<string>(queryObject.SelectFields.Select(h => h.Name), SqlUtility.ColumnNameComparer)
                                                        : null;

                    // The object's full field list is the source for the result column
                    // definitions, the JSON walk descriptions and the visible column set.
                    FieldDefinitionCollection allFields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, objectName);

                    // The result columns are the definitions matching the selected names; the
                    // false argument is passed through to that lookup as given.
                    fetchResultRef.Fields = allFields.GetDatabaseColumnDefinitionByColumnNames(owner, executionOptions, selectFieldsPassed, false);

                    // Maps all of the object's columns against the result columns, giving the set
                    // of columns the JSON walk is told are visible.
                    HashSet<string> allToVisibleColumns = GetVisibleFieldsForResult(owner, executionOptions,
                                                                               (IColumnDefinitionCollection)new DatabaseColumnDefinitionCollection(owner, executionOptions, allFields.Fields),
                                                                               fetchResultRef.Fields);

                    // Only definitions with a select service URL can be fetched; otherwise the
                    // error at the end of this branch is thrown.
                    if (oDataObjectDefinition.ServiceUrlForSelect != null)
                    {
                        // Produces the filter suffixes appended to each partition below, plus full
                        // URLs that are used here only for the check that follows.
                        GetServerSideFilters(owner, executionOptions, sqlExecutionStep, objectName, objectName, oDataObjectDefinition, allFields, queryObject, parameters, oDataObjectDefinition.ServiceUrlForSelect,
                            out List<string> filters,
                            out List<string> fullServiceUrls);
                        
                        // A URL ending in the encoded form of " and " means a filter was joined
                        // with a trailing conjunction and nothing after it, so it is rejected
                        // before any request is sent.
                        string? invalidUrl = fullServiceUrls.FirstOrDefault(h => h.EndsWith("%20and%20"));
                        if (!string.IsNullOrEmpty(invalidUrl))
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenoda766", "An invalid URL was generated.", extraData: invalidUrl);
                        }

                        // Describes every field of the object so the JSON walker can map values
                        // into row columns.
                        List<JsonWalkInfo> allFieldTypes = allFields.GetJsonWalkInfoList(owner, executionOptions);

                        // The base path is passed to each walker as the place in the JSON response
                        // where row data is read.
                        string basePath = oDataObjectDefinition.BasePath;

                        // Called once with true before the parallel fetch starts; its return value
                        // is not used here.
                        GetPartitionInfo(owner, executionOptions, sqlExecutionStep, true);

                        // Each partition runs the lambda below and returns its own list;
                        // SelectManyParallel combines these lists into the result data, with
                        // maximumWorkers as the concurrency bound and ShufflePartitions passed
                        // through.
                        fetchResultRef.Data = partitionsToQueryEffective
                                             .SelectManyParallel(owner, executionOptions, sqlExecutionStep, ShufflePartitions,
                                                                 partition =>
                                                                 {
                                                                     // Values are converted after each line has been
                                                                     // parsed.
                                                                     const ParsingTime parsingTime = ParsingTime.AfterLineParsing;

                                                                     // The date settings and type translators are created
                                                                     // inside the lambda, so each partition gets its own
                                                                     // instances.
                                                                     Dictionary<string, bool> datesWithTimeZone = this.GetDatesWithTimeZone(owner, executionOptions, sqlExecutionStep);

                                                                     DataTypeTranslators dataTypeTranslators = new DataTypeTranslators();
                                                                     
                                                                     // Rows for this partition only; the lists of other
                                                                     // partitions are separate until the combined data is
                                                                     // assigned.
                                                                     List<ISparseArray> queryResult = new();

                                                                     // One GET request is sent per filter for each
                                                                     // partition. Example: 2 partitions and 3 filters
                                                                     // make 6 requests.
                                                                     foreach (string filter in filters)
                                                                     {
                                                                         // The limit is checked before each request so no
                                                                         // further request is sent once enough rows are
                                                                         // stored.
                                                                         try
                                                                         {
                                                                             // Counts the rows already in the result data plus
                                                                             // this partition's rows; rows gathered by other
                                                                             // partitions running at the same time are not in
                                                                             // either.
                                                                             int storedCount = fetchResultRef.Data.Count + queryResult.Count;

                                                                             // The limit applies only when it is positive and no
                                                                             // count is requested. Example: Limit 100 with 100
                                                                             // rows stored stops before the next filter.
                                                                             if (queryObject is { Limit: > 0 } &&
                                                                                 storedCount >= queryObject.Limit &&
                                                                                 !fetchCount)
                                                                             {
                                                                                 DraritixTrace.WriteLine(owner, executionOptions, "Maximum count of " + queryObject.Limit + " reached after " + storedCount + " rows retrieved already.");

                                                                                 break;
                                                                             }
                                                                         }
                                                                         catch (Exception ex)
                                                                         {
                                                                             // Any exception raised while checking the limit is
                                                                             // passed to the shared HTTP exception handler under
                                                                             // this message code.
                                                                             HttpClientUtility.HandleHttpRequestMessageException(owner, executionOptions, this, ex, "fenladex094");
                                                                         }

                                                                         // The request URL is the partition string with the
                                                                         // filter suffix appended directly, with no separator
                                                                         // added.
                                                                         string fullServiceUrl = partition + filter;

                                                                         // Each request carries the container alias, the
                                                                         // caller context, the manager, the built URL, a JSON
                                                                         // content type and the GET method.
                                                                         OData.HttpClientUtility.GetJsonWalkParameters jsonParameters = new()
                                                                                                                                        {
                                                                                                                                            DataContainerAlias = DataContainerAlias,
                                                                                                                                            Owner = owner,
                                                                                                                                            ExecutionOptions = executionOptions,
                                                                                                                                            Manager = Manager,
                                                                                                                                            Url = fullServiceUrl,
                                                                                                                                            ContentType = "application/json",
                                                                                                                                            Method = OData.HttpClientUtility.HttpMethodTyped.GET
                                                                                                                                        };

                                                                         // The walker gets the field descriptions, base path,
                                                                         // visible columns and conversion settings, and calls
                                                                         // the lambda once for each parsed row.
                                                                         JsonWalkCallback jsonWalkCallback = new(jsonParameters, allFieldTypes, basePath, allToVisibleColumns,
                                                                                                                 parsingTime, dataTypeTranslators, datesWithTimeZone,
                                                                                                                 (type, row, path) =>
                                                                                                                 {
                                                                                                                     // The same limit test is applied per row, so a
                                                                                                                     // response can be cut short before all of its rows
                                                                                                                     // are stored.
                                                                                                                     long currentCount = fetchResultRef.Data.Count + queryResult.Count;

                                                                                                                     if (queryObject is { Limit: > 0 } &&
                                                                                                                         currentCount >= queryObject.Limit &&
                                                                                                                         !fetchCount)
                                                                                                                     {
                                                                                                                         // Throwing an interrupt exception is how the walk is
                                                                                                                         // stopped once the limit is reached. Example: Limit
                                                                                                                         // 50 with 50 rows stored rejects the 51st row before
                                                                                                                         // it is added.
                                                                                                                         throw new InterruptWalkingException("Maximum count of " + queryObject.Limit + " reached.");
                                                                                                                     }

                                                                                                                     // Rows are added only to this partition's local
                                                                                                                     // list; the shared result is replaced after all
                                                                                                                     // partitions finish.
                                                                                                                     queryResult.Add(row);
                                                                                                                 });

                                                                         // Sends the request and walks the JSON response,
                                                                         // calling the callback for each row found.
                                                                         OData.HttpClientUtility.HttpJsonWalk(jsonParameters, jsonWalkCallback);
                                                                     }

                                                                     // An empty list is returned when every filter was
                                                                     // skipped by the limit or no rows came back.
                                                                     return queryResult;
                                                                 },
                                                                 maximumConcurrencyDegree: maximumWorkers)
                                             .ToList();

                        // The row count returned is the number of rows actually stored, which can
                        // be below the limit or zero.
                        long fetchedRowCount = fetchResultRef.Data.Count;

                        return (ActionResultStatus.Available, fetchResultRef, fetchedRowCount);
                    }
                    else
                    {
                        // An OData table definition without a select service URL cannot be
                        // fetched.
                        throw new DraritixSystemException(owner, executionOptions, "itgenoda767", $"Table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' has not service URL specified.");
                    }
                }
                else if (objectDefinition is ViewObjectDefinition viewObjectDefinition)
                {
                    // A view whose name matches the native scalar request name, compared
                    // case-insensitively, is answered from the native request rows instead of a
                    // query. An empty native name disables this path.
                    if (!string.IsNullOrEmpty(NativePlatformScalarRequestsFullQualifiedName) &&
                        string.Equals(objectName, NativePlatformScalarRequestsFullQualifiedName,
                                      StringComparison.OrdinalIgnoreCase))
                    {
                        // The name can match while the platform lacks support; that case is an
                        // error rather than a fallback to the other view paths.
                        if (SupportsNativeScalarRequests)
                        {
                            // All query arguments are passed on, so the native request rows can
                            // honor filters, single fetch, count options and paging steps.
                            List<ISparseArray> requestBodySequences = GetNativePlatformRequestsRows(owner, executionOptions, sqlExecutionStep, Manager, objectDefinition,
                                                                                                    queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

                            // The result columns come from the view's own field definitions, not
                            // from the select list.
                            ResultSet nativePlatformRequests = new(owner, executionOptions, Manager, "itgenoda850", QueryTreeType.Select,
                                                                   objectDefinitionFields, requestBodySequences);

                            // The returned count is the number of native request rows built.
                            long recordCount = requestBodySequences.Count;

                            return (ActionResultStatus.Available, nativePlatformRequests, recordCount);
                        }
                        else
                        {
                            // Raised when the view name matches but SupportsNativeScalarRequests
                            // is false.
                            throw new DraritixSystemException(owner, executionOptions, "itgenoda776",
                                "Platform does not support native scalar requests.");
                        }
                    }

                    // Predefined views are looked up by the same full qualified name used for the
                    // metadata lookup.
                    PredefinedQueryDefinitions? views = GetViews(owner, executionOptions, sqlExecutionStep);
                    
                    // A found view is run as its stored SQL query; the parameters and query object
                    // of this fetch are not passed to it.
                    if (views != null && views.TryGetValue(objectName, out PredefinedQueryDefinition? predefinedQueryDefinition))
                    {
                        // Views and code value tables both require the views module license.
                        if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlViews"))
                        {
                            // The options are cloned so that setting the calling provider alias
                            // does not change the caller's options object.
                            ExecutionOptions viewExecutionOptions = executionOptions.Clone(owner, executionOptions, nameof(FetchInternal));
                            // The alias tells the view's nested query which provider is calling
                            // it.
                            viewExecutionOptions.CallingProviderAlias = DataContainerAlias;

                            // The stored query runs through the manager with no extra argument in
                            // the last parameter; the result may be null.
                            ResultSet? evaluationResult = Manager.PassthroughSqlActionTable(owner, viewExecutionOptions, sqlExecutionStep, predefinedQueryDefinition.Query, null);

                            // A null result counts as zero rows, while the null result set itself
                            // is still returned.
                            long recordCount = evaluationResult?.Data.Count ?? 0;

                            return (ActionResultStatus.Available, evaluationResult, recordCount);
                        }
                        else
                        {
                            // A predefined view exists, but the license does not allow views.
                            throw new DraritixLicenseException(owner, executionOptions, "itgenoda768",
                                                                $"Can't query view '{objectName}' since views are not allowed within this license.");
                        }
                    }

                    // Code value tables are matched on the table name, not on the full qualified
                    // name used for views.
                    if (GetPredefinedCodeValueTables(owner, executionOptions)
                        .TryGetValue(objectDefinition.TableName, out IList<PredefinedDomainValue>? predefinedDomainValues))
                    {
                        // Same views license rule as predefined views.
                        if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlViews"))
                        {
                            // Rows are rented from the pool linked to these execution options
                            // rather than being allocated one by one.
                            SparseArrayPool sparseArrayPool = ExtensionMethods.GetSparseArrayObjectPool(executionOptions);

                            // Builds one row per domain value, in the list's order; the list is
                            // materialized once when the result set is created.
                            IList<ISparseArray> BuildRows()
                            {
                                return predefinedDomainValues
                                      .Select(x =>
                                              {
                                                  // Each rented row gets only the three columns set
                                                  // below.
                                                  SparseArray sa = sparseArrayPool.Rent<SparseArray>();
                                                  
                                                  // The column names are fixed upper-case keys:
                                                  // category, code and description of each domain
                                                  // value.
                                                  sa["CATEGORY"] = x.Category;
                                                  sa["CODE"] = x.Code;
                                                  sa["DESCRIPTION"] = x.Description;

                                                  return (ISparseArray)sa;
                                              })
                                      .ToList()
                                ;
                            }

                            // The result uses the view's field definitions as columns and the rows
                            // just built as data.
                            ResultSet ResultSet = new(owner, executionOptions, Manager, "itgenoda848", QueryTreeType.Select,
                                                      objectDefinitionFields,
                                                      BuildRows());

                            // The count is read from the result set's data after construction.
                            return (ActionResultStatus.Available, ResultSet, ResultSet.Data.Count);
                        }
                        else
                        {
                            // A code value table exists for this name, but the license does not
                            // allow views.
                            throw new DraritixLicenseException(owner, executionOptions, "itgenoda774",
                                                                $"Can't query view '{objectName}' since views are not allowed within this license.");
                        }
                    }
                    else
                    {
                        (int maximumWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                        // Views that are neither native requests, predefined queries nor code
                        // value tables follow a partition path with the same setup as the OData
                        // table branch.
                        ResultSet fetchResultRef = new(owner, executionOptions, Manager, "itgenoda849", QueryTreeType.Select);

                        ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

                        // Null when no select fields are named, as in the OData branch.
                        string[] selectFieldsPassed = queryObject is { SelectFields: not null } && queryObject.SelectFields.Any()
                                                          ? queryObject.SelectFields.Select(h => h.Name).ToArray()
                                                          : null;

                        // See what partitions to process.

                        string[]? selectedPartitionsFromTableFunctionOrFilter;
                        // Uses the same origin codes 1 to 5 as the OData branch and stores them in
                        // the validation error data.
                        int               selectedPartitionsFromTableFunctionOrFilterOrigin;

                        // Partitions filter has highest priority.

                        if (executionOptions.Partitions?.Length > 0)
                        {
                            selectedPartitionsFromTableFunctionOrFilter = executionOptions.Partitions;
                            selectedPartitionsFromTableFunctionOrFilterOrigin = 1;
                        }
                        else
                        {
                            // Same exact lower-case table function check as above; a partition
                            // parameter narrows the selection to that one partition.
                            if (objectDefinition.TableType == "tablefunction")
                            {
                                string? partition = GetPartitionFromParameters(owner, executionOptions, objectDefinition, parameters);

                                if (!string.IsNullOrEmpty(partition))
                                {
                                    selectedPartitionsFromTableFunctionOrFilter = new[]
                                                                                  {
                                                                                      partition
                                                                                  };

                                    selectedPartitionsFromTableFunctionOrFilterOrigin = 2;
                                }
                                else
                                {
                                    selectedPartitionsFromTableFunctionOrFilter = null;
                                    selectedPartitionsFromTableFunctionOrFilterOrigin = 3;
                                }
                            }
                            else if (queryObject != null &&
                                queryObject.HasAnyFilter &&
                                objectDefinition.IsPartitionSpecific)
                            {
                                selectedPartitionsFromTableFunctionOrFilter = GetPartitionsFromQueryObject(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);
                                selectedPartitionsFromTableFunctionOrFilterOrigin = 4;
                            }
                            else
                            {
                                selectedPartitionsFromTableFunctionOrFilter = null;
                                selectedPartitionsFromTableFunctionOrFilterOrigin = 5;
                            }
                        }

                        // Duplicates in the selection are removed with ordinal string comparison
                        // before they are compared with the queried list.
                        if (selectedPartitionsFromTableFunctionOrFilter != null)
                        {
                            selectedPartitionsFromTableFunctionOrFilter = selectedPartitionsFromTableFunctionOrFilter.Distinct().ToArray();
                        }

                        string[] partitionsToQueryEffective;

                        // In force mode the selected partitions are used as given instead of the
                        // container's list.
                        if (executionOptions.ForcePartitionsOutOfContext && selectedPartitionsFromTableFunctionOrFilter != null)
                        {
                            partitionsToQueryEffective = selectedPartitionsFromTableFunctionOrFilter.ToArray();
                        }
                        else
                        {
                            string[] partitionsToQuery = GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition);

                            partitionsToQueryEffective = partitionsToQuery
                                                        .Where(h => !string.IsNullOrWhiteSpace(h))
                                                        .ToArray();
                        }
                        
                        if (selectedPartitionsFromTableFunctionOrFilter != null)
                        {
                            // Verify that exactly the same are queried as were filtered.

                            string[] missingDivisions = selectedPartitionsFromTableFunctionOrFilter.Except(partitionsToQueryEffective)
                                                        .Where(h => !string.IsNullOrEmpty(h))
                                                        .ToArray();

                            // Any selected, non-empty partition that is not among those being
                            // queried leads to the error below unless force mode is set.
                            if (missingDivisions.Length != 0)
                            {
                                string missingDivisionsText = StringifyFormat.JoinNull(", ", missingDivisions);

                                if (!executionOptions.ForcePartitionsOutOfContext)
                                {
                                    // Same message key as the OData branch, with this error code
                                    // and this view's full name as the object.
                                    ValidationException validationException = new(owner, executionOptions, "itgenoda771",
                                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_division_missing_in_filter_par2"),
                                            objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                            missingDivisionsText),
                                        messageParameters: missingDivisionsText);

                                    validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-partitions-to-query", StringifyFormat.JoinNull(", ", partitionsToQueryEffective));
                                    validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-partitions-selected", StringifyFormat.JoinNull(", ", selectedPartitionsFromTableFunctionOrFilter));
                                    // The diagnostics use the view definition for the object name
                                    // and the partition-specific flag.
                                    validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-object-name", viewObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                    validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-object-partition-specific", viewObjectDefinition.IsPartitionSpecific);
                                    validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-partition-origin", selectedPartitionsFromTableFunctionOrFilterOrigin);

                                    throw validationException;
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        "Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: " +
                                        missingDivisionsText + ".",
                                        "itgenoda772");
                                }
                            }
                        }

                        HashSet<string>? selectFields = queryObject is { SelectFields.Count: > 0 }
                                                            ? new HashSet<string>(queryObject.SelectFields.Select(h => h.Name), SqlUtility.ColumnNameComparer)
                                                            : null;

                        // Fields are taken by the full qualified name, as in the OData branch.
                        FieldDefinitionCollection allFields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, objectName);

                        // The result columns follow the select list, or the null value when none
                        // is named.
                        fetchResultRef.Fields = allFields.GetDatabaseColumnDefinitionByColumnNames(owner, executionOptions, selectFieldsPassed, false);

                        fetchResultRef.Data = partitionsToQueryEffective
                                             .SelectManyParallel(owner, executionOptions, sqlExecutionStep, ShufflePartitions,
                                                                 partition =>
                                                                 {
                                                                     List<ISparseArray> queryResult = new();

                                                                     {
                                                                         throw new DraritixSystemException(owner, executionOptions, "itgenoda775", "Eliminated caller.");
                                                                     }
                                                                     
                                                                     return queryResult;
                                                                 },
                                                                 maximumConcurrencyDegree: maximumWorkers)
                                             .ToList();

                        long fetchedRowCount = fetchResultRef.Data.Count;

                        return (ActionResultStatus.Available, fetchResultRef, fetchedRowCount);
                    }
                }
                else
                {
                    // Any other definition type is fetched by the base HTTP provider with all
                    // arguments passed on unchanged.
                    return base.FetchInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
                }
            }
            else
            {
                // Only a trace line is written; callers see the Unknown status, a null result set
                // and -1 rows.
                DraritixTrace.WriteLine(owner, executionOptions, "Fetch not possible since provider not open.", "itgenoda770");

                return (ActionResultStatus.Unknown, null, -1);
            }
        }
        catch (Exception ex)
        {
            // The table name, parameters and fetch flags are attached to any failure from the try
            // block to help diagnose it.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-table-name", entityFields?.FullQualifiedName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-parameters", parameters?.ToString());
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-fetch-single", fetchSingle);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-fetch-count-first", fetchCountFirst);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-fetch-count", fetchCount);

            // A bare rethrow keeps the original exception and its stack trace, now carrying the
            // attached data.
            throw;
        }
    }

}
