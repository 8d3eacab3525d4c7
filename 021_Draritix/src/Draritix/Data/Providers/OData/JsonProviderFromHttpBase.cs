/*
 * Reads rows for SQL queries from a JSON-over-HTTP OData source and turns SQL criteria into OData
 * filter text. FetchInternal returns rows that are read in full. FetchYieldUnfilteredInternal
 * returns one lazily read stream per partition. Both check the select license, look up the object
 * definition, pick the partitions, compare them with those in context, and then branch on the kind
 * of definition. GetODataFilter turns one criterion into filter text with a probability estimate,
 * and SplitOrTruncateODataFiltersForUrlLength cuts or trims filter collections so that each
 * request stays within the URL length and filter count limits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Information source based on JSON via HTTP.
    /// </summary>
    public abstract partial class JsonProviderFromHttpBase
      : HttpBasedProvider,
        IJsonConsumingProvider
    {
        /// <summary>
        /// The supported OData EDM version.
        /// </summary>
        public abstract int? SupportedEdmVersion { get; }

        /// <summary>
        /// Whether the use of the object is licensed.
        /// </summary>
        public abstract bool IsObjectUseLicensed(
                                                 GlobalState      owner
                                               , ExecutionOptions executionOptions
                                               , ObjectDefinition objectDefinition
                                               , QueryObject      queryObject
                                               );

        /// <summary>
        /// Log on using the credentials.
        /// </summary>
        protected abstract bool Login(
                                      GlobalState      owner
                                    , ExecutionOptions executionOptions
                                    , SqlExecutionStep sqlExecutionStep
                                    , Credentials      credentials
                                    );

        /// <summary>
        /// The metadata of the data container, obtained asynchronously: by default the registered metadata. A provider
        /// whose listing is its own (CbsNl) overrides it.
        /// </summary>
        public virtual Task<DataContainerMetadata> GetMetadataForDataContainerAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string defaultCatalog, ParameterList parameters, bool? waitForReady = null)
            => Task.FromResult(GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep));

        /// <summary>
        /// Fetches information from JSON providers.
        /// </summary>
        /// <param name="owner">Connection context.</param>
        /// <param name="executionOptions">Execution options for this operation.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="entityFields">SQL column specifications.</param>
        /// <param name="queryObject">SQL query information (joins, filters etc.).</param>
        /// <param name="parameters">Parameters to place in the query.</param>
        /// <param name="fetchSingle">Fetch is limited to a single row.</param>
        /// <param name="fetchCountFirst">Count should be the only field retrieved.</param>
        /// <param name="pagingSteps">Indication of the number of paging steps until all rows are retrieved.</param>
        /// <param name="fetchCount">Number of rows to fetch.</param>
        /// <returns>Resultset with containing the information.</returns>
        protected override ( ActionResultStatus, ResultSet, long ) FetchInternal(
                                                                          GlobalState          owner
                                                                        , ExecutionOptions     executionOptions
                                                                        , SqlExecutionStep     sqlExecutionStep
                                                                        , EntityFieldCollection entityFields
                                                                        , QueryObject          queryObject
                                                                        , ParameterList        parameters
                                                                        , bool                 fetchSingle
                                                                        , bool                 fetchCountFirst
                                                                        , int                  pagingSteps
                                                                        , bool                 fetchCount
                                                                        )
        {
            // This check sits before the try block. Its exception therefore leaves without the
            // table name, parameters and fetch flags that the catch block at the end adds to every
            // other failure of this method.
            if (entityFields == null)
            {
                // A null field collection leaves no table name to resolve, so no step below could
                // run. It is reported as a system error rather than as an empty result.
                throw new DraritixSystemException(
                                owner
                              , executionOptions
                              , "itgenoda081"
                              , "The list of fields to retrieve is missing."
                              );
            }

            // Everything from here on runs inside the try. Any failure, including the license and
            // validation exceptions thrown on purpose below, then carries the table, parameter and
            // flag context that the catch adds before rethrowing.
            try
            {
                // The full qualified table name feeds the license test and is passed as context to
                // the licence exception. The same name is computed again further down for the
                // metadata lookup and the URL building.
                var table = entityFields.GetFullQualifiedName(owner, executionOptions);

                // The licence exception is raised only when both tests hold: the select module is
                // not licensed, and this table is one whose selection needs that license. A table
                // that needs no license is read even without the module, and a licensed module
                // lets every table through this check.
                if (   !LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect")
                    && LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, table)
                   )
                {
                    // The user message and the hint are translated resource texts. The table name
                    // is passed as the last argument, so the exception names the table that was
                    // refused.
                    throw new DraritixLicenceException(
                                                        owner
                                                      , executionOptions
                                                      , "itgenlic287"
                                                      , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic287_user_message")
                                                      , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic287_hint")
                                                      , null
                                                      , null
                                                      , table
                                                      );
                }

                // The three results are declared without values. Every path that reaches the
                // shared return at the end of the try assigns all three, and the paths that return
                // earlier build their own tuple.
                ActionResultStatus state;
                ResultSet?         result;
                long               rowsAffected;

                // A provider that is not open does not throw here. It logs at debug level and
                // returns an Error status with a null result set and -1 rows, so callers must test
                // the status before they use the result.
                if (IsOpened)
                {
                    // Every result set built below and the inline view passthrough need the
                    // manager. An open provider without one is treated as a system error, not as
                    // an empty fetch.
                    if (Manager == null)
                    {
                        throw new DraritixSystemException(
                                        owner
                                      , executionOptions
                                      , "itgenoda273"
                                      , "The connection manager has not yet been initialized."
                                      );
                    }

                    // This name drives the metadata lookup, the field list, the server-side
                    // filters and the tests for the native request view and the inline view below.
                    var fullDataContainerNames = entityFields.GetFullQualifiedName(owner, executionOptions);

                    var currentDateTime = DateTime.UtcNow;

                    // The object definition is looked up by its full name in the container
                    // metadata. Its runtime type decides the branch: an ODataObjectDefinition is
                    // read over its service URLs, a ViewObjectDefinition takes the view paths, and
                    // any other definition goes to the base class.
                    var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(
                                                                                                                                          owner
                                                                                                                                        , executionOptions
                                                                                                                                        , sqlExecutionStep
                                                                                                                                        , fullDataContainerNames
                                                                                                                                        );

                    // An unknown name is a system error here, and the message carries the name,
                    // because no branch can go on without a definition.
                    if (objectDefinition == null)
                    {
                        throw new DraritixSystemException(
                                        owner
                                      , executionOptions
                                      , "itgenoda920"
                                      , $"Missing object definition of '{fullDataContainerNames}'."
                                      );
                    }

                    // The definition's fields are read once, before the branches. The view
                    // branches use them for their result sets and column maps, while the OData
                    // branch builds its layout from GetFieldsForObject.
                    var objectDefinitionFields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                    var oDataObjectDefinition = objectDefinition as ODataObjectDefinition;

                    // OData branch. It builds the request URLs with server-side filters, reads
                    // every partition in parallel, passes the rows through the local filter and
                    // materializes every row into the result set before returning.
                    if (oDataObjectDefinition is not null)
                    {
                        // Only the first item of the tuple is used. It is the worker count handed
                        // to SelectManyParallel further down, which caps how many partitions are
                        // read at the same time.
                        var (maximumNumberPartitionWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                        // The result set starts without fields or data. Fields is set from the
                        // selected column names and Data from the partition reads before the
                        // method returns.
                        result = new ResultSet(
                                               owner
                                             , executionOptions
                                             , Manager
                                             , "itgenoda847"
                                             , QueryTreeType.Select
                                             );

                        // Object use is validated before any partition is chosen or any URL is
                        // built. Any exception it raises therefore comes before this fetch sends
                        // any request.
                        ValidateObjectUse(
                                          owner
                                        , executionOptions
                                        , sqlExecutionStep
                                        , objectDefinition
                                        , queryObject
                                        );

                        // This holds the names of the columns the query selects. It is null when
                        // there is no query object or when its select list is null or empty. The
                        // array decides which of the read columns the result set exposes.
                        var queryObjectSelectFieldNames = queryObject != null && queryObject.SelectFields != null && queryObject.SelectFields.Count != 0
                                                              ? queryObject.SelectFields.Select(i => i.Name).ToArray()
                                                              : null;

                        string[]? selectedPartitionsFromTableFunctionOrFilter;
                        int       partitionOrigin;

                        // Partition sources are tried in a fixed order, and the first that applies
                        // wins. The order is: explicit partitions in the execution options (origin
                        // 1), the partition parameter of a table function (2, or 3 when it is
                        // empty), a filter on a partition-specific object (4), and otherwise no
                        // selection (5). The origin number only appears in the diagnostic data of
                        // the missing partition exception.
                        if ((executionOptions.Partitions?.Length ?? 0) > 0)
                        {
                            // The options' array is taken as it is. The Distinct step below
                            // replaces this reference with a new array, so the array held by the
                            // execution options is not changed.
                            selectedPartitionsFromTableFunctionOrFilter = executionOptions.Partitions;
                            partitionOrigin                             = 1;
                        }
                        else if (objectDefinition.TableType == "tablefunction")
                        {
                            // A table function names its single partition through a parameter. A
                            // null or empty value leaves the selection null, and the partitions
                            // then come from GetPartitionsToQuery.
                            var partition = GetPartitionFromParameters(
                                                                       owner
                                                                     , executionOptions
                                                                     , objectDefinition
                                                                     , parameters
                                                                     );

                            if (!string.IsNullOrEmpty(partition))
                            {
                                selectedPartitionsFromTableFunctionOrFilter = new string[] { partition };
                                partitionOrigin                             = 2;
                            }
                            else
                            {
                                selectedPartitionsFromTableFunctionOrFilter = null;
                                partitionOrigin                             = 3;
                            }
                        }
                        else if (queryObject != null && queryObject.HasAnyFilter && objectDefinition.IsPartitionSpecific)
                        {
                            // This triggers partition specific construction of the requests.
                            //
                            selectedPartitionsFromTableFunctionOrFilter = GetPartitionsFromQueryObject(
                                                                                                       owner
                                                                                                     , executionOptions
                                                                                                     , sqlExecutionStep
                                                                                                     , objectDefinition
                                                                                                     , queryObject
                                                                                                     );

                            // Origin 4 marks partitions taken from the query's filters. This
                            // branch needs a query object with at least one filter and an object
                            // definition flagged as partition specific.
                            partitionOrigin = 4;
                        }
                        else
                        {
                            selectedPartitionsFromTableFunctionOrFilter = null;
                            partitionOrigin                             = 5;
                        }

                        if (selectedPartitionsFromTableFunctionOrFilter != null)
                        {
                            // Duplicates are removed with the default ordinal string comparison.
                            // For example, [A, A, B] becomes [A, B], while "A" and "a" both stay.
                            // Without this step, a repeated name would be read twice whenever the
                            // selection itself becomes the list to query.
                            selectedPartitionsFromTableFunctionOrFilter = selectedPartitionsFromTableFunctionOrFilter.Distinct().ToArray();
                        }

                        // Partitions in context.
                        //
                        var partitionsToQuery = executionOptions.ForcePartitionsOutOfContext && selectedPartitionsFromTableFunctionOrFilter != null
                                                    ? selectedPartitionsFromTableFunctionOrFilter
                                                    : (GetPartitionsToQuery(
                                                                            owner
                                                                          , executionOptions
                                                                          , sqlExecutionStep
                                                                          , objectDefinition
                                                                          )
                                                               ?? new[] { "DEFAULT" })
                                                      .ToArray();

                        // The partitionsToQuery value computed just above is the selection itself
                        // only when force-out-of-context is on and a selection exists. Otherwise
                        // it is what GetPartitionsToQuery returns, or the single partition DEFAULT
                        // when that is null. When there is a selection, every selected name must
                        // be among the partitions to query.
                        if (selectedPartitionsFromTableFunctionOrFilter != null)
                        {
                            // These are the selected names that are not in the list to query,
                            // skipping null or empty names. For example, selected [A, B, C] and to
                            // query [A, C] give missing [B]. Except compares ordinally and also
                            // returns each missing name once.
                            var missingDivisions = selectedPartitionsFromTableFunctionOrFilter
                                                   .Except(partitionsToQuery)
                                                   .Where(i => !string.IsNullOrEmpty(i))
                                                   .ToArray();

                            // A missing name means that the options, the parameter or the filter
                            // ask for a partition outside the current context. With
                            // force-out-of-context off, that is a validation error and nothing is
                            // read.
                            if (missingDivisions.Length != 0)
                            {
                                // The missing names are joined with a comma and a space, so [B, D]
                                // becomes "B, D". The same text fills the message and is passed as
                                // the exception's last argument.
                                var missingDivisionsString = StringifyFormat.JoinNull(", ", missingDivisions);

                                if (!executionOptions.ForcePartitionsOutOfContext)
                                {
                                    // The translated message has two placeholders, filled with the
                                    // object's full name and the joined missing names. The
                                    // exception type is ValidationException, not the system
                                    // exception used for internal failures in this method.
                                    var exception = new ValidationException(
                                                                            owner
                                                                          , executionOptions
                                                                          , "itgenoda147"
                                                                          , Helpers.Translations.GetTranslationOfKey(
                                                                                                                 owner
                                                                                                               , executionOptions
                                                                                                               , "fenladex_sql_division_missing_in_filter_par2"
                                                                                                               )
                                                                            .FormatSafe(
                                                                                        objectDefinition.GetFullQualifiedName(
                                                                                                                              owner
                                                                                                                            , executionOptions
                                                                                                                            , sqlExecutionStep
                                                                                                                            )
                                                                                      , missingDivisionsString
                                                                                       )
                                                                          , null
                                                                          , null
                                                                          , missingDivisionsString
                                                                          );

                                    // The diagnostic entries record the partitions to query, the
                                    // selection, the object name, whether the object is partition
                                    // specific and the origin number. A log can then show which
                                    // source asked for the missing partition.
                                    exception.Data.AddOrKeepUntyped(
                                                                    owner
                                                                  , executionOptions
                                                                  , "draritix-odata-fetch-partitions-to-query"
                                                                  , StringifyFormat.JoinNull(", ", partitionsToQuery)
                                                                  );

                                    exception.Data.AddOrKeepUntyped(
                                                                    owner
                                                                  , executionOptions
                                                                  , "draritix-odata-fetch-partitions-selected"
                                                                  , StringifyFormat.JoinNull(", ", selectedPartitionsFromTableFunctionOrFilter)
                                                                  );

                                    exception.Data.AddOrKeepUntyped(
                                                                    owner
                                                                  , executionOptions
                                                                  , "draritix-odata-fetch-object-name"
                                                                  , oDataObjectDefinition.GetFullQualifiedName(
                                                                                                               owner
                                                                                                             , executionOptions
                                                                                                             , sqlExecutionStep
                                                                                                             )
                                                                  );

                                    exception.Data.AddOrKeepUntyped(
                                                                    owner
                                                                  , executionOptions
                                                                  , "draritix-odata-fetch-object-partition-specific"
                                                                  , oDataObjectDefinition.IsPartitionSpecific
                                                                  );

                                    exception.Data.AddOrKeepUntyped(
                                                                    owner
                                                                  , executionOptions
                                                                  , "draritix-odata-fetch-partition-origin"
                                                                  , partitionOrigin
                                                                  );

                                    throw exception;
                                }

                                // For force partitions out of context it is allowed to specify partitions using the filter or
                                // parameters (or table/path) which are not in context.
                                // The partitions being in context are 1st used to query, if none are supplied that way then partitions
                                // to query are determined based on the table/path specified and the filters on partitions.

                                DraritixTrace.WriteLine(
                                                         owner
                                                       , executionOptions
                                                       , $"Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: {missingDivisionsString}."
                                                       , "itgenoda392"
                                                       , LoggingLevel.Warning
                                                       , null, null, null, null, null
                                                       , Name
                                                       );
                            }
                        }

                        // Ensure fields used in filter are retrieved as well.
                        //
                        var selectFields       = GetFieldNamesToSelect(queryObject, objectDefinition);
                        // GetFieldNamesToSelect, on the line above, builds the field names the
                        // requests ask for from the query and the definition. allFields holds
                        // every field of the object and is the column layout of the rows read,
                        // which the later steps index into.
                        var allFields          = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, fullDataContainerNames);
                        // The result keeps only the columns named in the query's select list, and
                        // the false flag is passed through unchanged. The number of these columns
                        // sets the width of every result row built below.
                        result.Fields = allFields.GetDatabaseColumnDefinitionByColumnNames(owner, executionOptions, queryObjectSelectFieldNames, false);
                        // This maps each read column index to the result positions with the same
                        // name. For example, read [A, B, C] and result [C, A] give {0: [1], 1: [],
                        // 2: [0]}. B is read but not returned, and a name selected twice maps to
                        // two positions.
                        var allToVisibleColumns = GetVisibleFieldsForResult(
                                                                            owner
                                                                          , executionOptions
                                                                          , new DatabaseColumnDefinitionCollection(owner, executionOptions, allFields.Fields)
                                                                          , result.Fields
                                                                          );

                        // An OData definition without a select service URL cannot be read. That
                        // case ends in the system exception of the else branch.
                        if (oDataObjectDefinition.ServiceUrlForSelect != null)
                        {
                            // This produces two outputs from the query and the parameters. The
                            // filters are handed later to ClientSideFilterNamedArrayRows, and
                            // fullServiceUrls holds the request URLs, every one of which is read
                            // for every partition. The full name is passed for two separate
                            // parameters.
                            GetServerSideFilters(
                                                 owner
                                               , executionOptions
                                               , sqlExecutionStep
                                               , fullDataContainerNames
                                               , fullDataContainerNames
                                               , oDataObjectDefinition
                                               , allFields
                                               , queryObject
                                               , parameters
                                               , oDataObjectDefinition.ServiceUrlForSelect
                                               , out var filters
                                               , out var fullServiceUrls
                                               );

                            // A URL ending in an encoded " and " has a dangling AND with nothing
                            // after it, as in "...$filter=a%20eq%201%20and%20". The first such URL
                            // stops the fetch with a system exception that carries the URL itself.
                            var computedUrlWithUnnecessaryTrailer = fullServiceUrls.FirstOrDefault(i => i.EndsWith("%20and%20"));

                            if (!string.IsNullOrEmpty(computedUrlWithUnnecessaryTrailer))
                            {
                                throw new DraritixSystemException(
                                                owner
                                              , executionOptions
                                              , "itgenoda766"
                                              , "An invalid URL was generated."
                                              , null
                                              , null
                                              , computedUrlWithUnnecessaryTrailer
                                              );
                            }

                            // The JSON walk info and the base path are computed once, outside the
                            // per-partition lambda. Parallel workers then share them instead of
                            // rebuilding them for each partition.
                            var allFieldTypes = Discretion.ParameterTreeBuilder.GetJsonWalkInfoList(owner, executionOptions, allFields);
                            var basePath      = oDataObjectDefinition.BasePath;

                            // The lambda reads the result's field count through this local, which
                            // refers to the same result set object.
                            var fetchResultRef = result;

                            // This is called once on the calling thread with true as its last
                            // argument, before the parallel reads start. Its return value is not
                            // used here.
                            GetPartitionInfo(
                                             owner
                                           , executionOptions
                                           , sqlExecutionStep
                                           , true
                                           );

                            // Each partition name goes to SelectManyParallel together with
                            // ShufflePartitions and the worker count. Spreading into a collection
                            // expression enumerates the whole output, so every row of every
                            // partition is in memory before Data is set.
                            result.Data =
                            [
                                ..partitionsToQuery.SelectManyParallel(
                                                                       owner
                                                                     , executionOptions
                                                                     , sqlExecutionStep
                                                                     , ShufflePartitions
                                                                     , (
                                                                        partitionsToRetrieve
                                                                      , cancellationToken
                                                                       ) =>
                                                                       {
                                                                           // Each partition reads the pages of every request URL; the rows
                                                                           // read by name go back to this pool once placed in result rows.
                                                                           var namedArrayPool = new NamedArrayPool(NamedArrayPool.DefaultSize);

                                                                           // For this partition, SelectMany lazily concatenates
                                                                           // the rows that FetchDataOnePartition reads from
                                                                           // each URL. ClientSideFilterNamedArrayRows receives
                                                                           // them with the read layout, the result width, the
                                                                           // column map, the filters from GetServerSideFilters,
                                                                           // this partition's named array pool and the sparse
                                                                           // array pool.
                                                                           return ClientSideFilterNamedArrayRows(
                                                                                                   owner
                                                                                                 , executionOptions
                                                                                                 , fullServiceUrls.SelectMany(fullServiceUrl => FetchDataOnePartition(owner, executionOptions, fullServiceUrl, partitionsToRetrieve, basePath, allFieldTypes, oDataObjectDefinition, allFields, queryObject, parameters, sqlExecutionStep, null, selectFields, namedArrayPool))
                                                                                                 , allFields.Fields
                                                                                                 , fetchResultRef.Fields.Count
                                                                                                 , allToVisibleColumns
                                                                                                 , filters
                                                                                                 , namedArrayPool
                                                                                                 , SparseArrayPoolExtensions.GetSparseArrayObjectPool(executionOptions)
                                                                                                 );
                                                                       }
                                                                     , maximumNumberPartitionWorkers
                                                                     , nameof(FetchInternal)
                                                                     )
                            ];

                            // Rows affected is the number of rows produced by
                            // ClientSideFilterNamedArrayRows over all partitions.
                            rowsAffected = result.Data.Count;
                            state        = ActionResultStatus.Successful;
                        }
                        else
                        {
                            // This is reached when the OData definition has no select service URL.
                            // The message names the table by its full qualified name.
                            throw new DraritixSystemException(
                                                               owner
                                                             , executionOptions
                                                             , "itgenoda767"
                                                             , $"Table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' has not service URL specified."
                                                             );
                        }
                    }
                    else
                    {
                        // View definitions go through four cases in order: the native scalar
                        // requests view, an inline SQL view, a predefined code table, and a
                        // partition read. Any other definition type is passed unchanged to the
                        // base class's FetchInternal.
                        var viewObjectDefinition = objectDefinition as ViewObjectDefinition;

                        if (viewObjectDefinition is not null)
                        {
                            // The view name is matched ignoring case with an ordinal comparison. A
                            // provider whose NativePlatformScalarRequestsFullQualifiedName is null
                            // or empty, as the base property returns, never takes this branch.
                            if (   !string.IsNullOrEmpty(NativePlatformScalarRequestsFullQualifiedName)
                                && string.Equals(
                                                 fullDataContainerNames
                                               , NativePlatformScalarRequestsFullQualifiedName
                                               , StringComparison.OrdinalIgnoreCase
                                               )
                               )
                            {
                                // A name match on a platform that does not support native scalar
                                // requests is a system error. It uses the same code that the base
                                // GetNativePlatformRequestsRows throws.
                                if (SupportsNativeScalarRequests)
                                {
                                    // VIEW native_platform_scalar_requests.
                                    //
                                    var rowQueuesListNpsr = GetNativePlatformRequestsRows(
                                                                                          owner
                                                                                        , executionOptions
                                                                                        , sqlExecutionStep
                                                                                        , Manager
                                                                                        , objectDefinition
                                                                                        , queryObject
                                                                                        , parameters
                                                                                        , fetchSingle
                                                                                        , fetchCountFirst
                                                                                        , pagingSteps
                                                                                        , fetchCount
                                                                                        );

                                    // The rows from GetNativePlatformRequestsRows become the
                                    // result as they are, together with the definition's fields.
                                    // The method returns at once with their count and skips the
                                    // shared exit.
                                    result = new ResultSet(
                                                           owner
                                                         , executionOptions
                                                         , Manager
                                                         , "itgenoda850"
                                                         , QueryTreeType.Select
                                                         , objectDefinitionFields
                                                         , rowQueuesListNpsr
                                                         );

                                    rowsAffected = rowQueuesListNpsr.Count;

                                    return ( ActionResultStatus.Successful, result, rowsAffected );
                                }

                                throw new DraritixSystemException(
                                                                   owner
                                                                 , executionOptions
                                                                 , "itgenoda776"
                                                                 , "Platform does not support native scalar requests."
                                                                 );
                            }

                            // Inline views are looked up by their full name. A null dictionary
                            // means the provider has no inline views, and the code moves on to the
                            // code table test.
                            var predefinedCodeValueViews = GetViews(owner, executionOptions, sqlExecutionStep);

                            if (   predefinedCodeValueViews != null
                                && predefinedCodeValueViews.TryGetValue(
                                                                        fullDataContainerNames
                                                                      , out var view
                                                                       )
                               )
                            {
                                // Inline views need the views module license. Without it, the
                                // fetch fails with a licence exception whose message names the
                                // view.
                                if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlViews"))
                                {
                                    // Inline view.
                                    //
                                    var viewSelectOptions = executionOptions.Clone(
                                                                                   owner
                                                                                 , executionOptions
                                                                                 , nameof(FetchInternal)
                                                                                  );

                                    // The options were cloned first, so setting the calling
                                    // provider alias affects only the view's statement and not the
                                    // caller's options.
                                    viewSelectOptions.CallingProviderAlias
                                        = DataContainerAlias;

                                    // The view's SQL runs through the manager's passthrough with
                                    // the cloned options, and the three trailing arguments are
                                    // null. A null result is accepted and gives zero rows
                                    // affected.
                                    result = Manager.PassthroughSqlActionTable(
                                                                                      owner
                                                                                    , viewSelectOptions
                                                                                    , sqlExecutionStep
                                                                                    , view.Query
                                                                                    , null, null, null
                                                                                    );

                                    rowsAffected = result?.Data.Count ?? 0;
                                    state        = ActionResultStatus.Successful;
                                }
                                else
                                {
                                    // This licence failure names the inline view by its full
                                    // qualified name, through a translated message with one
                                    // placeholder.
                                    throw new DraritixLicenceException(
                                                    owner
                                                  , executionOptions
                                                  , "itgenoda768"
                                                  , Helpers.Translations.GetTranslationOfKey(
                                                                                         owner
                                                                                       , executionOptions
                                                                                       , "fenladex_oda768_msg_par1"
                                                                                        ).FormatSafe(fullDataContainerNames)
                                                   );
                                }
                            }
                            else if (GetPredefinedCodeValueTables(owner, executionOptions).TryGetValue(objectDefinition.TableName, out var predefinedDomainValues))
                            {
                                // Predefined code tables are keyed by the plain table name, not by
                                // the full qualified name. They also need the views module
                                // license.
                                if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlViews"))
                                {
                                    // GetDataCopy, declared below as a local function, is called
                                    // while the result set is built. It turns each code into one
                                    // pooled sparse-array row taken from this pool.
                                    var sparseArrayPool = SparseArrayPoolExtensions.GetSparseArrayObjectPool(executionOptions);

                                    result = new ResultSet(
                                                           owner
                                                         , executionOptions
                                                         , Manager
                                                         , "itgenoda848"
                                                         , QueryTreeType.Select
                                                         , objectDefinitionFields
                                                         , GetDataCopy()
                                                         );

                                    rowsAffected = result.Data.Count;
                                    state        = ActionResultStatus.Successful;

                                    // Turn predefined domains into sparse arrays.
                                    //
                                    List<ISparseArray> GetDataCopy()
                                        => GetCodeTableRows(owner, executionOptions, sparseArrayPool, objectDefinition.TableName, predefinedDomainValues);
                                }
                                else
                                {
                                    // This licence failure names the code table by its full
                                    // qualified name.
                                    throw new DraritixLicenceException(
                                                    owner
                                                  , executionOptions
                                                  , "itgenoda774"
                                                  , Helpers.Translations.GetTranslationOfKey(
                                                                                         owner
                                                                                       , executionOptions
                                                                                       , "fenladex_oda774_msg_par1"
                                                                                        ).FormatSafe(fullDataContainerNames)
                                                   );
                                }
                            }
                            else
                            {
                                // The remaining views are read per partition, with the same
                                // partition selection and missing-partition check as the OData
                                // branch.
                                var (maximumNumberPartitionWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                                result = new ResultSet(
                                                       owner
                                                     , executionOptions
                                                     , Manager
                                                     , "itgenoda849"
                                                     , QueryTreeType.Select
                                                     );

                                // As in the OData branch, object use is validated before any
                                // partition is chosen.
                                ValidateObjectUse(
                                                      owner
                                                    , executionOptions
                                                    , sqlExecutionStep
                                                    , objectDefinition
                                                    , queryObject
                                                    );

                                // These are the selected column names, or null when the query has
                                // no select list. The result set's columns are taken from them.
                                var queryObjectSelectFieldNames = queryObject != null && queryObject.SelectFields != null && queryObject.SelectFields.Count != 0
                                                                      ? queryObject.SelectFields.Select(i => i.Name).ToArray()
                                                                      : null;

                                string[]? selectedPartitionsFromTableFunctionOrFilter;
                                int       partitionOrigin;

                                // The partition sources have the same precedence as in the OData
                                // branch: options, the table function parameter, a filter on a
                                // partition-specific object, and none. The origin numbers are the
                                // same too.
                                if ((executionOptions.Partitions?.Length ?? 0) > 0)
                                {
                                    selectedPartitionsFromTableFunctionOrFilter = executionOptions.Partitions;
                                    partitionOrigin                             = 1;
                                }
                                else if (objectDefinition.TableType == "tablefunction")
                                {
                                    // A table function supplies at most one partition name through
                                    // its parameter.
                                    var partition = GetPartitionFromParameters(
                                                                               owner
                                                                             , executionOptions
                                                                             , objectDefinition
                                                                             , parameters
                                                                             );

                                    if (!string.IsNullOrEmpty(partition))
                                    {
                                        selectedPartitionsFromTableFunctionOrFilter = new string[] { partition };
                                        partitionOrigin                             = 2;
                                    }
                                    else
                                    {
                                        selectedPartitionsFromTableFunctionOrFilter = null;
                                        partitionOrigin                             = 3;
                                    }
                                }
                                else if (queryObject != null && queryObject.HasAnyFilter && objectDefinition.IsPartitionSpecific)
                                {
                                    // This triggers partition specific construction of the requests.
                                    //
                                    selectedPartitionsFromTableFunctionOrFilter = GetPartitionsFromQueryObject(
                                                                                                               owner
                                                                                                             , executionOptions
                                                                                                             , sqlExecutionStep
                                                                                                             , objectDefinition
                                                                                                             , queryObject
                                                                                                             );

                                    partitionOrigin = 4;
                                }
                                else
                                {
                                    selectedPartitionsFromTableFunctionOrFilter = null;
                                    partitionOrigin                             = 5;
                                }

                                // Duplicate selected names are dropped before they can become the
                                // list to query.
                                if (selectedPartitionsFromTableFunctionOrFilter != null)
                                {
                                    selectedPartitionsFromTableFunctionOrFilter = selectedPartitionsFromTableFunctionOrFilter.Distinct().ToArray();
                                }

                                // Partitions in context.
                                //
                                var partitionsToQuery = executionOptions.ForcePartitionsOutOfContext && selectedPartitionsFromTableFunctionOrFilter != null
                                                            ? selectedPartitionsFromTableFunctionOrFilter
                                                            : (GetPartitionsToQuery(
                                                                                   owner
                                                                                 , executionOptions
                                                                                 , sqlExecutionStep
                                                                                 , objectDefinition
                                                                                  )
                                                            ?? new[] { "DEFAULT" })
                                                            .ToArray();

                                // The partitions to query follow the same rule as in the OData
                                // branch. Selected names outside that list fail the fetch unless
                                // force-out-of-context is on.
                                if (selectedPartitionsFromTableFunctionOrFilter != null)
                                {
                                    var missingDivisions = selectedPartitionsFromTableFunctionOrFilter
                                                           .Except(partitionsToQuery)
                                                           .Where(i => !string.IsNullOrEmpty(i))
                                                           .ToArray();

                                    if (missingDivisions.Length != 0)
                                    {
                                        var missingDivisionsString = StringifyFormat.JoinNull(", ", missingDivisions);

                                        if (!executionOptions.ForcePartitionsOutOfContext)
                                        {
                                            // This exception differs from the one in the OData
                                            // branch only in its code and in reading the object
                                            // name and partition flag from the view definition
                                            // cast back to ObjectDefinition.
                                            var exception = new ValidationException(
                                                                                    owner
                                                                                  , executionOptions
                                                                                  , "itgenoda771"
                                                                                  , Helpers.Translations.GetTranslationOfKey(
                                                                                                                         owner
                                                                                                                       , executionOptions
                                                                                                                       , "fenladex_sql_division_missing_in_filter_par2"
                                                                                                                       )
                                                                                    .FormatSafe(
                                                                                                objectDefinition.GetFullQualifiedName(
                                                                                                                                      owner
                                                                                                                                    , executionOptions
                                                                                                                                    , sqlExecutionStep
                                                                                                                                    )
                                                                                              , missingDivisionsString
                                                                                               )
                                                                                  , null
                                                                                  , null
                                                                                  , missingDivisionsString
                                                                                  );

                                            exception.Data.AddOrKeepUntyped(
                                                                            owner
                                                                          , executionOptions
                                                                          , "draritix-odata-fetch-partitions-to-query"
                                                                          , StringifyFormat.JoinNull(", ", partitionsToQuery)
                                                                          );

                                            exception.Data.AddOrKeepUntyped(
                                                                            owner
                                                                          , executionOptions
                                                                          , "draritix-odata-fetch-partitions-selected"
                                                                          , StringifyFormat.JoinNull(", ", selectedPartitionsFromTableFunctionOrFilter)
                                                                          );

                                            exception.Data.AddOrKeepUntyped(
                                                                            owner
                                                                          , executionOptions
                                                                          , "draritix-odata-fetch-object-name"
                                                                          , ((ObjectDefinition)viewObjectDefinition).GetFullQualifiedName(
                                                                                                                                          owner
                                                                                                                                        , executionOptions
                                                                                                                                        , sqlExecutionStep
                                                                                                                                        )
                                                                          );

                                            exception.Data.AddOrKeepUntyped(
                                                                            owner
                                                                          , executionOptions
                                                                          , "draritix-odata-fetch-object-partition-specific"
                                                                          , ((ObjectDefinition)viewObjectDefinition).IsPartitionSpecific
                                                                          );

                                            exception.Data.AddOrKeepUntyped(
                                                                            owner
                                                                          , executionOptions
                                                                          , "draritix-odata-fetch-partition-origin"
                                                                          , partitionOrigin
                                                                          );

                                            throw exception;
                                        }

                                        // For force partitions out of context it is allowed to specify partitions using the filter or
                                        // parameters (or table/path) which are not in context.
                                        // The partitions being in context are 1st used to query, if none are supplied that way then partitions
                                        // to query are determined based on the table/path specified and the filters on partitions.

                                        DraritixTrace.WriteLine(
                                                                 owner
                                                               , executionOptions
                                                               , $"Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: {missingDivisionsString}."
                                                               , "itgenoda772"
                                                               , LoggingLevel.Warning
                                                               , null, null, null, null, null
                                                               , Name
                                                               );
                                    }
                                }

                                // Ensure fields used in filter are retrieved as well.
                                //
                                var selectFields = GetFieldNamesToSelect(queryObject, objectDefinition);
                                // Every field of the view object, found by its full name. The next
                                // line narrows the result's columns to the selected names.
                                var allFields    = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, fullDataContainerNames);

                                // The result's columns are the read fields matching the select
                                // list. Their count is the width each row gets.
                                result.Fields = allFields.GetDatabaseColumnDefinitionByColumnNames(owner, executionOptions, queryObjectSelectFieldNames, false);

                                // Here the column map is built from the definition's fields rather
                                // than from allFields.
                                var visibleFieldsInUse = GetVisibleFieldsForResult(
                                                                                        owner
                                                                                      , executionOptions
                                                                                      , objectDefinitionFields
                                                                                      , result.Fields
                                                                                      );

                                result.Data =
                                [
                                    ..partitionsToQuery.SelectManyParallel(
                                                                           owner
                                                                         , executionOptions
                                                                         , sqlExecutionStep
                                                                         , ShufflePartitions
                                                                         , (
                                                                            partitionToQuery
                                                                          , cancellationToken
                                                                           ) => ClientSideFilterNamedArrayRows(
                                                                                                 owner
                                                                                               , executionOptions
                                                                                               , Array.Empty<string>().SelectMany(serviceUrl => FetchDataOnePartition(owner, executionOptions, serviceUrl, partitionToQuery, null, Discretion.ParameterTreeBuilder.GetJsonWalkInfoList(owner, executionOptions, allFields), objectDefinition, allFields, queryObject, parameters, sqlExecutionStep, null, selectFields, NamedArrayPool.NoPooling))
                                                                                               , objectDefinitionFields
                                                                                               , result.Fields.Count
                                                                                               , visibleFieldsInUse
                                                                                               , null
                                                                                               , NamedArrayPool.NoPooling
                                                                                               , SparseArrayPoolExtensions.GetSparseArrayObjectPool(executionOptions)
                                                                                               )
                                                                         , maximumNumberPartitionWorkers
                                                                         , nameof(FetchInternal)
                                                                         )
                                ];

                                rowsAffected = result.Data.Count;
                                state        = ActionResultStatus.Successful;
                            }
                        }
                        else
                        {
                            (state, result, rowsAffected) = base.FetchInternal(
                                                                             owner
                                                                           , executionOptions
                                                                           , sqlExecutionStep
                                                                           , entityFields
                                                                           , queryObject
                                                                           , parameters
                                                                           , fetchSingle
                                                                           , fetchCountFirst
                                                                           , pagingSteps
                                                                           , fetchCount
                                                                           );
                        }
                    }
                }
                else
                {
                    // This is only a debug trace. The caller learns that the provider is closed
                    // from the Error status.
                    DraritixTrace.WriteLine(
                                             owner
                                           , executionOptions
                                           , "Fetch not possible since provider not open."
                                           , "itgenoda770"
                                           , LoggingLevel.Debug
                                           , null, null, null, null, null
                                           , Name
                                           );

                    // -1 rows marks a fetch that was not attempted. A completed fetch that found
                    // nothing reports 0.
                    result       = null;
                    rowsAffected = -1;
                    state        = ActionResultStatus.Error;
                }

                // This is the common exit for every branch that did not return early.
                return ( state, result, rowsAffected );
            }
            catch (Exception exception)
            {
                // Context is added to the exception's Data, and throw; rethrows it with its
                // original stack trace. Every value comes from the arguments, so this works
                // wherever the failure happened.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-table-name", entityFields?.GetFullQualifiedName(owner, executionOptions));
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-parameters", parameters?.ToString());
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-fetch-single", fetchSingle);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-fetch-count-first", fetchCountFirst);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-fetch-count", fetchCount);

                throw;
            }
        }

        /// <summary>
        /// Fetches information from JSON providers.
        /// </summary>
        /// <param name="owner">Connection context.</param>
        /// <param name="executionOptions">Execution options for this operation.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="entityFields">SQL column specifications.</param>
        /// <param name="queryObject">SQL query information (joins, filters etc.).</param>
        /// <param name="parameters">Parameters to place in the query.</param>
        /// <param name="fetchSingle">Fetch is limited to a single row.</param>
        /// <param name="fetchCountFirst">Count should be the only field retrieved.</param>
        /// <param name="pagingSteps">Indication of the number of paging steps until all rows are retrieved.</param>
        /// <param name="fetchCount">Number of rows to fetch.</param>
        /// <returns>Yielded resultset with containing the information.</returns>
        protected override ( ActionResultStatus, YieldedResultSet? ) FetchYieldUnfilteredInternal(
                                                                                 GlobalState          owner
                                                                               , ExecutionOptions     executionOptions
                                                                               , SqlExecutionStep     sqlExecutionStep
                                                                               , EntityFieldCollection entityFields
                                                                               , QueryObject          queryObject
                                                                               , ParameterList        parameters
                                                                               , bool                 fetchSingle
                                                                               , bool                 fetchCountFirst
                                                                               , int                  pagingSteps
                                                                               , bool                 fetchCount
                                                                               )
        {
            // As in FetchInternal, this check sits outside the try, so its exception carries none
            // of the context the catch adds.
            if (entityFields == null)
            {
                throw new DraritixSystemException(
                                owner
                              , executionOptions
                              , "itgenoda082"
                              , "The list of fields to retrieve is missing."
                              );
            }

            // Everything below is wrapped so that failures gain table, parameter and flag context.
            // The Data keys use the fetch-yield-unfi prefix, which tells them apart from those of
            // FetchInternal.
            try
            {
                var fullQualifiedTableName = entityFields.GetFullQualifiedName(
                                                                               owner
                                                                             , executionOptions
                                                                             );

                // This is the same two-part license rule as in FetchInternal, with its own codes
                // and resource keys.
                if (   !LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect")
                    && LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, fullQualifiedTableName)
                   )
                {
                    throw new DraritixLicenceException(
                                                        owner
                                                      , executionOptions
                                                      , "itgenlic307"
                                                      , Helpers.Translations.GetTranslationOfKey(
                                                                                             owner
                                                                                           , executionOptions
                                                                                           , "fenladex_sql_lic307_user_message"
                                                                                            )
                                                      , Helpers.Translations.GetTranslationOfKey(
                                                                                             owner
                                                                                           , executionOptions
                                                                                           , "fenladex_sql_lic307_hint"
                                                                                            )
                                                      , null
                                                      , null
                                                      , fullQualifiedTableName
                                                       );
                }

                // Only a status and a yielded result are returned. Unlike FetchInternal there is
                // no row count, because the partition streams are built here and consumed later.
                ActionResultStatus    state;
                YieldedResultSet? fetchResult;

                // A closed provider again gives an Error status and a null result, without
                // throwing.
                if (IsOpened)
                {
                    if (Manager == null)
                    {
                        throw new DraritixSystemException(
                                        owner
                                      , executionOptions
                                      , "itgenoda300"
                                      , "The connection manager has not yet been initialized."
                                      );
                    }

                    var fullQualifiedTableName2 = entityFields.GetFullQualifiedName(owner, executionOptions);

                    var currentDateTime = DateTime.UtcNow;

                    // The definition is not tested for null here. A null definition fails both
                    // type tests below and goes to the base class with the original arguments.
                    var objectDefinition = GetDataContainerMetadata(
                                                                    owner
                                                                  , executionOptions
                                                                  , sqlExecutionStep
                                                                   )
                        .GetObjectDefinitionByName(
                                                   owner
                                                 , executionOptions
                                                 , sqlExecutionStep
                                                 , fullQualifiedTableName2
                                                  );

                    // One sparse array pool is taken for the whole fetch. Every partition stream
                    // and the code table rows below share it.
                    var sparseArrayPool = SparseArrayPoolExtensions.GetSparseArrayObjectPool(executionOptions);

                    var oDataObjectDefinition = objectDefinition as ODataObjectDefinition;

                    if (oDataObjectDefinition is not null)
                    {
                        // The worker count goes to the YieldedResultSet together with the page
                        // size, instead of to a parallel select as in FetchInternal.
                        var (maximumNumberPartitionWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                        // The yielded set starts empty. Fields and Data are filled further down.
                        fetchResult = new YieldedResultSet(
                                owner
                              , executionOptions
                              , Manager
                              , PageSize
                              , maximumNumberPartitionWorkers
                               )
                        {
                        };

                        // Object use is validated before the partitions are chosen, as in
                        // FetchInternal.
                        ValidateObjectUse(
                                          owner
                                        , executionOptions
                                        , sqlExecutionStep
                                        , objectDefinition
                                        , queryObject
                                        );

                        // This is null when there is no query object or its select list is empty.
                        // Otherwise the names pick the yielded set's columns.
                        var queryObjectSelectFieldNames = queryObject != null && queryObject.SelectFields != null && queryObject.SelectFields.Count != 0
                                                              ? queryObject.SelectFields.Select(i => i.Name).ToArray()
                                                              : null;

                        string[]? selectedPartitionsFromTableFunctionOrFilter;
                        int       partitionOrigin;

                        // The source order is the same as in FetchInternal: options (1), the table
                        // function parameter (2, or 3 when empty), a filter on a
                        // partition-specific object (4), and none (5).
                        if ((executionOptions.Partitions?.Length ?? 0) > 0)
                        {
                            selectedPartitionsFromTableFunctionOrFilter = executionOptions.Partitions;
                            partitionOrigin                             = 1;
                        }
                        else if (objectDefinition.TableType == "tablefunction")
                        {
                            // For a table function, the parameter supplies a single partition
                            // name.
                            var partition = GetPartitionFromParameters(
                                                                       owner
                                                                     , executionOptions
                                                                     , objectDefinition
                                                                     , parameters
                                                                     );

                            if (!string.IsNullOrEmpty(partition))
                            {
                                selectedPartitionsFromTableFunctionOrFilter = new string[] { partition };
                                partitionOrigin                             = 2;
                            }
                            else
                            {
                                selectedPartitionsFromTableFunctionOrFilter = null;
                                partitionOrigin                             = 3;
                            }
                        }
                        else if (queryObject != null && queryObject.HasAnyFilter && objectDefinition.IsPartitionSpecific)
                        {
                            // This triggers partition specific construction of the requests.
                            //
                            selectedPartitionsFromTableFunctionOrFilter = GetPartitionsFromQueryObject(
                                                                                                       owner
                                                                                                     , executionOptions
                                                                                                     , sqlExecutionStep
                                                                                                     , objectDefinition
                                                                                                     , queryObject
                                                                                                     );

                            partitionOrigin = 4;
                        }
                        else
                        {
                            selectedPartitionsFromTableFunctionOrFilter = null;
                            partitionOrigin                             = 5;
                        }

                        // Duplicates are removed as in FetchInternal, into a new array.
                        if (selectedPartitionsFromTableFunctionOrFilter != null)
                        {
                            selectedPartitionsFromTableFunctionOrFilter = selectedPartitionsFromTableFunctionOrFilter.Distinct().ToArray();
                        }

                        // Partitions in context.
                        //
                        var partitionsToQuery = executionOptions.ForcePartitionsOutOfContext && selectedPartitionsFromTableFunctionOrFilter != null
                                                    ? selectedPartitionsFromTableFunctionOrFilter
                                                    : (GetPartitionsToQuery(
                                                                           owner
                                                                         , executionOptions
                                                                         , sqlExecutionStep
                                                                         , objectDefinition
                                                                          )
                                                     ?? new[] { "DEFAULT" })
                                                     .ToArray();

                        // Selected names outside the partitions to query end the fetch with a
                        // validation exception unless force-out-of-context is on.
                        if (selectedPartitionsFromTableFunctionOrFilter != null)
                        {
                            var missingDivisions = selectedPartitionsFromTableFunctionOrFilter
                                                   .Except(partitionsToQuery)
                                                   .Where(i => !string.IsNullOrEmpty(i))
                                                   .ToArray();

                            if (missingDivisions.Length != 0)
                            {
                                var missingDivisionsString = StringifyFormat.JoinNull(", ", missingDivisions);

                                if (!executionOptions.ForcePartitionsOutOfContext)
                                {
                                    // This exception matches the one in FetchInternal apart from
                                    // its code and the prefix of its Data keys.
                                    var exception = new ValidationException(
                                                                            owner
                                                                          , executionOptions
                                                                          , "itgenoda093"
                                                                          , Helpers.Translations.GetTranslationOfKey(
                                                                                                                 owner
                                                                                                               , executionOptions
                                                                                                               , "fenladex_sql_division_missing_in_filter_par2"
                                                                                                               )
                                                                            .FormatSafe(
                                                                                        objectDefinition.GetFullQualifiedName(
                                                                                                                              owner
                                                                                                                            , executionOptions
                                                                                                                            , sqlExecutionStep
                                                                                                                            )
                                                                                      , missingDivisionsString
                                                                                       )
                                                                          , null
                                                                          , null
                                                                          , missingDivisionsString
                                                                          );

                                    // These entries record the partitions to query, the selection,
                                    // the object name, the partition flag and the origin number
                                    // under this method's prefix.
                                    exception.Data.AddOrKeepUntyped(
                                                                    owner
                                                                  , executionOptions
                                                                  , "draritix-odata-fetch-yield-unfi-partitions-to-query"
                                                                  , StringifyFormat.JoinNull(", ", partitionsToQuery)
                                                                  );

                                    exception.Data.AddOrKeepUntyped(
                                                                    owner
                                                                  , executionOptions
                                                                  , "draritix-odata-fetch-yield-unfi-partitions-selected"
                                                                  , StringifyFormat.JoinNull(", ", selectedPartitionsFromTableFunctionOrFilter)
                                                                  );

                                    exception.Data.AddOrKeepUntyped(
                                                                    owner
                                                                  , executionOptions
                                                                  , "draritix-odata-fetch-yield-unfi-object-name"
                                                                  , oDataObjectDefinition.GetFullQualifiedName(
                                                                                                               owner
                                                                                                             , executionOptions
                                                                                                             , sqlExecutionStep
                                                                                                             )
                                                                  );

                                    exception.Data.AddOrKeepUntyped(
                                                                    owner
                                                                  , executionOptions
                                                                  , "draritix-odata-fetch-yield-unfi-object-partition-specific"
                                                                  , oDataObjectDefinition.IsPartitionSpecific
                                                                  );

                                    exception.Data.AddOrKeepUntyped(
                                                                    owner
                                                                  , executionOptions
                                                                  , "draritix-odata-fetch-yield-unfi-partition-origin"
                                                                  , partitionOrigin
                                                                  );

                                    throw exception;
                                }

                                // For force partitions out of context it is allowed to specify partitions using the filter or
                                // parameters (or table/path) which are not in context.
                                // The partitions being in context are 1st used to query, if none are supplied that way then partitions
                                // to query are determined based on the table/path specified and the filters on partitions.

                                DraritixTrace.WriteLine(
                                                         owner
                                                       , executionOptions
                                                       , $"Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: {missingDivisionsString}."
                                                       , "itgenoda395"
                                                       , LoggingLevel.Debug
                                                       , null, null, null, null, null
                                                       , Name
                                                       );
                            }
                        }

                        // Ensure fields used in filter are retrieved as well.
                        //
                        var selectFields          = GetFieldNamesToSelect(queryObject, objectDefinition);
                        // All fields of the object give the read layout. The next line narrows the
                        // yielded set's columns to the selected names.
                        var allFields             = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, fullQualifiedTableName2);
                        fetchResult.Fields   = allFields.GetDatabaseColumnDefinitionByColumnNames(owner, executionOptions, queryObjectSelectFieldNames, false);
                        // This maps read column indexes to result positions, as in FetchInternal.
                        // For example, read [A, B] with result [B] give {0: [], 1: [0]}.
                        var allToVisibleColumns = GetVisibleFieldsForResult(
                                                                            owner
                                                                          , executionOptions
                                                                          , new DatabaseColumnDefinitionCollection(owner, executionOptions, allFields.Fields)
                                                                          , fetchResult.Fields
                                                                          );

                        // An OData definition without a select service URL fails with a system
                        // exception.
                        if (oDataObjectDefinition.ServiceUrlForSelect != null)
                        {
                            // This yields the filters for local filtering and the URLs that each
                            // partition stream reads in full.
                            GetServerSideFilters(
                                                 owner
                                               , executionOptions
                                               , sqlExecutionStep
                                               , fullQualifiedTableName2
                                               , fullQualifiedTableName2
                                               , oDataObjectDefinition
                                               , allFields
                                               , queryObject
                                               , parameters
                                               , oDataObjectDefinition.ServiceUrlForSelect
                                               , out var filters
                                               , out var fullServiceUrls
                                               );

                            // A URL ending in an encoded trailing " and " is rejected before any
                            // partition stream is built.
                            var computedUrlWithUnnecessaryTrailer = fullServiceUrls.FirstOrDefault(i => i.EndsWith("%20and%20"));

                            if (!string.IsNullOrEmpty(computedUrlWithUnnecessaryTrailer))
                            {
                                throw new DraritixSystemException(
                                                owner
                                              , executionOptions
                                              , "itgenoda481"
                                              , "An invalid URL was generated."
                                              , null
                                              , null
                                              , computedUrlWithUnnecessaryTrailer
                                              );
                            }

                            // Computed once and shared by all partition streams, not rebuilt in
                            // each one.
                            var allFieldTypes = Discretion.ParameterTreeBuilder.GetJsonWalkInfoList(owner, executionOptions, allFields);
                            var basePath      = oDataObjectDefinition.BasePath;

                            // The stream lambdas capture this local to read the yielded set's
                            // field count.
                            var fetchResultRef = fetchResult;

                            // Called once, before the partition streams are built, as in
                            // FetchInternal.
                            GetPartitionInfo(
                                             owner
                                           , executionOptions
                                           , sqlExecutionStep
                                           , true
                                           );

                            // One PartitionData is built per partition, one after another, with no
                            // parallel work here. The URL sequence handed to
                            // ClientSideFilterNamedArrayRows is deferred by SelectMany, so
                            // FetchDataOnePartition runs only when that sequence is enumerated.
                            fetchResult.Data =
                            [
                                ..partitionsToQuery.Select(partitionToRetrieve =>
                                                           {
                                                               // The partition name is copied into a local that the
                                                               // URL lambda captures.
                                                               var stepPartitions = partitionToRetrieve;
                                                               // Each partition stream gets its own named array
                                                               // pool of the default size, so streams consumed at
                                                               // the same time do not share one pool.
                                                               var namedArrayPool = new NamedArrayPool(NamedArrayPool.DefaultSize);

                                                               // Each stream is tagged with the container id, the
                                                               // abbreviation, the partition name and this
                                                               // provider. Its rows are the output of
                                                               // ClientSideFilterNamedArrayRows, turned into an
                                                               // async enumerable.
                                                               return new PartitionData(
                                               owner
                                           , executionOptions
                                           , DataContainerId
                                           , Abbreviation
                                           , stepPartitions
                                           , this
                                           , ClientSideFilterNamedArrayRows(
                                                              owner
                                                            , executionOptions
                                                            , fullServiceUrls.SelectMany(fullServiceUrl => FetchDataOnePartition(owner, executionOptions, fullServiceUrl, stepPartitions, basePath, allFieldTypes, oDataObjectDefinition, allFields, queryObject, parameters, sqlExecutionStep, null, selectFields, namedArrayPool))
                                                            , allFields.Fields
                                                            , fetchResultRef.Fields.Count
                                                            , allToVisibleColumns
                                                            , filters
                                                            , namedArrayPool
                                                            , sparseArrayPool
                                                             ).ToAsyncEnumerable()
                                                              );
                                                           }
                                                          )
                            ];
                            // Success here means the streams are set up. An error raised while a
                            // stream is enumerated after this method has returned falls outside
                            // this method's catch.
                            state        = ActionResultStatus.Successful;
                        }
                        else
                        {
                            // The message is the same as in FetchInternal, under its own code.
                            throw new DraritixSystemException(
                                                               owner
                                                             , executionOptions
                                                             , "itgenoda753"
                                                             , $"Table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' has not service URL specified."
                                                             );
                        }
                    }
                    else
                    {
                        // View definitions take the same four cases as in FetchInternal. Other
                        // definitions, including a null one, go to the base class.
                        var viewObjectDefinition = objectDefinition as ViewObjectDefinition;

                        if (viewObjectDefinition is not null)
                        {
                            // The view's own fields are loaded only on this branch. They define
                            // the columns of the native request, code table and partition read
                            // results.
                            var objectDefinitionFields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                            // The native scalar requests view is matched by full name, ignoring
                            // case. It is never matched while the name property is null or empty.
                            if (   !string.IsNullOrEmpty(NativePlatformScalarRequestsFullQualifiedName)
                                && string.Equals(
                                                 fullQualifiedTableName2
                                               , NativePlatformScalarRequestsFullQualifiedName
                                               , StringComparison.OrdinalIgnoreCase
                                               )
                               )
                            {
                                // Without support for native scalar requests, a name match ends in
                                // the same system error as in FetchInternal.
                                if (SupportsNativeScalarRequests)
                                {
                                    // VIEW native_platform_scalar_requests.
                                    //
                                    var rowQueuesListNpsr = GetNativePlatformRequestsRows(
                                                                                          owner
                                                                                        , executionOptions
                                                                                        , sqlExecutionStep
                                                                                        , Manager
                                                                                        , objectDefinition
                                                                                        , queryObject
                                                                                        , parameters
                                                                                        , fetchSingle
                                                                                        , fetchCountFirst
                                                                                        , pagingSteps
                                                                                        , fetchCount
                                                                                        );

                                    // The native request rows are already in memory. They are
                                    // wrapped as one async enumerable with this provider as the
                                    // source, and the method returns at once.
                                    var fetchResult2 = new YieldedResultSet(
                                                           owner
                                                         , executionOptions
                                                         , this
                                                         , objectDefinitionFields
                                                         , rowQueuesListNpsr.ToAsyncEnumerable()
                                                          );

                                    return ( ActionResultStatus.Successful, fetchResult2 );
                                }

                                throw new DraritixSystemException(
                                                                   owner
                                                                 , executionOptions
                                                                 , "itgenoda775"
                                                                 , "Platform does not support native scalar requests."
                                                                 );
                            }

                            // Inline SQL views are looked up by full name. A null dictionary means
                            // the provider has none.
                            var viewDefinitions = GetViews(owner, executionOptions, sqlExecutionStep);

                            if (   viewDefinitions != null
                                && viewDefinitions.TryGetValue(
                                                               fullQualifiedTableName2
                                                             , out var view
                                                              )
                               )
                            {
                                // The views module license is required. The licence exception
                                // after this block is reached only when it is missing, because the
                                // licensed path returns.
                                if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlViews"))
                                {
                                    // The cloned options carry the calling provider alias without
                                    // changing the caller's options.
                                    var viewSelectOptions = executionOptions.Clone(
                                                                                   owner
                                                                                 , executionOptions
                                                                                 , nameof(FetchYieldUnfilteredInternal)
                                                                                  );

                                    viewSelectOptions.CallingProviderAlias
                                        = DataContainerAlias;

                                    // Unlike FetchInternal, the view's SQL runs through the SQL
                                    // engine with the query object and this provider passed in.
                                    // Its yielded result is returned directly.
                                    var inlineView = Manager.ExecuteSqlStatementUsingSqlEngine(
                                                                                               owner
                                                                                             , viewSelectOptions
                                                                                             , sqlExecutionStep
                                                                                             , view.Query
                                                                                             , null
                                                                                             , queryObject
                                                                                             , this
                                                                                              );

                                    return ( ActionResultStatus.Successful, inlineView );
                                }

                                throw new DraritixLicenceException(
                                                owner
                                              , executionOptions
                                              , "itgenoda763"
                                              , Helpers.Translations.GetTranslationOfKey(
                                                                                     owner
                                                                                   , executionOptions
                                                                                   , "fenladex_oda763_msg_par1"
                                                                                    ).FormatSafe(fullQualifiedTableName2)
                                               );
                            }

                            // Predefined code tables are keyed by the plain table name.
                            if (    GetPredefinedCodeValueTables(owner, executionOptions)
                                    .TryGetValue(objectDefinition.TableName, out var predefinedCodeValues))
                            {
                                if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlViews"))
                                {
                                    // The code table is a single partition, but the yielded set
                                    // still takes the worker count like the others.
                                    var (maximumNumberPartitionWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                                    // The whole code table becomes one partition named DEFAULT
                                    // with the definition's fields. GetDataCopy builds its rows
                                    // right away, and only then are they wrapped as an async
                                    // enumerable.
                                    var fetchResult2 = new YieldedResultSet(
                                                                                                  owner
                                                                                                , executionOptions
                                                                                                , Manager
                                                                                                , PageSize
                                                                                                , maximumNumberPartitionWorkers
                                                                                                 )
                                                                           {
                                                                               Fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                                                                             , Data   =
                                                                               [
                                                                                   new PartitionData(
                                                       owner
                                                   , executionOptions
                                                   , DataContainerId
                                                   , Abbreviation
                                                   , "DEFAULT"
                                                   ,                                 this
                                                   , GetDataCopy().ToAsyncEnumerable()
                                                                   )
                                                                               ]
                                                                           };
                                    // The code table result falls through to the shared return
                                    // with a successful status.
                                    fetchResult = fetchResult2;

                                    state = ActionResultStatus.Successful;

                                    // This local function creates one pooled sparse array per code
                                    // through GetCodeTableRows, using the pool taken at the start
                                    // of the fetch.
                                    List<ISparseArray> GetDataCopy()
                                        => GetCodeTableRows(owner, executionOptions, sparseArrayPool, objectDefinition.TableName, predefinedCodeValues);
                                }
                                else
                                {
                                    // This licence failure names the code table by its full
                                    // qualified name.
                                    throw new DraritixLicenceException(
                                                    owner
                                                  , executionOptions
                                                  , "itgenoda773"
                                                  , Helpers.Translations.GetTranslationOfKey(
                                                                                         owner
                                                                                       , executionOptions
                                                                                       , "fenladex_oda773_msg_par1"
                                                                                        ).FormatSafe(fullQualifiedTableName2)
                                                   );
                                }
                            }
                            else
                            {
                                // The remaining views are read per partition, with the same
                                // selection and missing-partition rules as the OData branch.
                                var (maximumNumberPartitionWorkers2, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                                // The yielded set gets the page size and worker count. Fields and
                                // Data are filled below.
                                fetchResult = new YieldedResultSet(
                                        owner
                                      , executionOptions
                                      , Manager
                                      , PageSize
                                      , maximumNumberPartitionWorkers2
                                       )
                                {
                                };

                                // Object use is validated before any partition is chosen.
                                ValidateObjectUse(
                                                  owner
                                                , executionOptions
                                                , sqlExecutionStep
                                                , objectDefinition
                                                , queryObject
                                                );

                                // These are the selected column names, or null without a select
                                // list.
                                var queryObjectSelectFieldNames = queryObject != null && queryObject.SelectFields != null && queryObject.SelectFields.Count != 0
                                                                      ? queryObject.SelectFields.Select(i => i.Name).ToArray()
                                                                      : null;

                                string[]? selectedPartitionsFromTableFunctionOrFilter;
                                int       partitionOrigin;

                                // The partition sources are tried in the same order, with the same
                                // origin numbers, as above.
                                if ((executionOptions.Partitions?.Length ?? 0) > 0)
                                {
                                    selectedPartitionsFromTableFunctionOrFilter = executionOptions.Partitions;
                                    partitionOrigin                             = 1;
                                }
                                else if (objectDefinition.TableType == "tablefunction")
                                {
                                    var partition = GetPartitionFromParameters(
                                                                               owner
                                                                             , executionOptions
                                                                             , objectDefinition
                                                                             , parameters
                                                                             );

                                    if (!string.IsNullOrEmpty(partition))
                                    {
                                        selectedPartitionsFromTableFunctionOrFilter = new string[] { partition };
                                        partitionOrigin                             = 2;
                                    }
                                    else
                                    {
                                        selectedPartitionsFromTableFunctionOrFilter = null;
                                        partitionOrigin                             = 3;
                                    }
                                }
                                else if (queryObject != null && queryObject.HasAnyFilter && objectDefinition.IsPartitionSpecific)
                                {
                                    // This triggers partition specific construction of the requests.
                                    //
                                    selectedPartitionsFromTableFunctionOrFilter = GetPartitionsFromQueryObject(
                                                                                                               owner
                                                                                                             , executionOptions
                                                                                                             , sqlExecutionStep
                                                                                                             , objectDefinition
                                                                                                             , queryObject
                                                                                                             );

                                    partitionOrigin = 4;
                                }
                                else
                                {
                                    selectedPartitionsFromTableFunctionOrFilter = null;
                                    partitionOrigin                             = 5;
                                }

                                // Duplicate selected partitions are dropped.
                                if (selectedPartitionsFromTableFunctionOrFilter != null)
                                {
                                    selectedPartitionsFromTableFunctionOrFilter = selectedPartitionsFromTableFunctionOrFilter.Distinct().ToArray();
                                }

                                // Partitions in context.
                                //
                                var partitionsToQuery = executionOptions.ForcePartitionsOutOfContext && selectedPartitionsFromTableFunctionOrFilter != null
                                                            ? selectedPartitionsFromTableFunctionOrFilter
                                                            : (GetPartitionsToQuery(
                                                                                   owner
                                                                                 , executionOptions
                                                                                 , sqlExecutionStep
                                                                                 , objectDefinition
                                                                                  )
                                                             ?? new[] { "DEFAULT" })
                                                             .ToArray();

                                // Every selected partition must be in the list to query unless
                                // force-out-of-context is on.
                                if (selectedPartitionsFromTableFunctionOrFilter != null)
                                {
                                    var missingDivisions = selectedPartitionsFromTableFunctionOrFilter
                                                           .Except(partitionsToQuery)
                                                           .Where(i => !string.IsNullOrEmpty(i))
                                                           .ToArray();

                                    if (missingDivisions.Length != 0)
                                    {
                                        var missingDivisionsString = StringifyFormat.JoinNull(", ", missingDivisions);

                                        if (!executionOptions.ForcePartitionsOutOfContext)
                                        {
                                            // Only the code differs from the OData branch's
                                            // exception, and the Data keys use the same
                                            // fetch-yield-unfi prefix.
                                            var exception = new ValidationException(
                                                                                    owner
                                                                                  , executionOptions
                                                                                  , "itgenoda755"
                                                                                  , Helpers.Translations.GetTranslationOfKey(
                                                                                                                         owner
                                                                                                                       , executionOptions
                                                                                                                       , "fenladex_sql_division_missing_in_filter_par2"
                                                                                                                       )
                                                                                    .FormatSafe(
                                                                                                objectDefinition.GetFullQualifiedName(
                                                                                                                                      owner
                                                                                                                                    , executionOptions
                                                                                                                                    , sqlExecutionStep
                                                                                                                                    )
                                                                                              , missingDivisionsString
                                                                                               )
                                                                                  , null
                                                                                  , null
                                                                                  , missingDivisionsString
                                                                                  );

                                            exception.Data.AddOrKeepUntyped(
                                                                            owner
                                                                          , executionOptions
                                                                          , "draritix-odata-fetch-yield-unfi-partitions-to-query"
                                                                          , StringifyFormat.JoinNull(", ", partitionsToQuery)
                                                                          );

                                            exception.Data.AddOrKeepUntyped(
                                                                            owner
                                                                          , executionOptions
                                                                          , "draritix-odata-fetch-yield-unfi-partitions-selected"
                                                                          , StringifyFormat.JoinNull(", ", selectedPartitionsFromTableFunctionOrFilter)
                                                                          );

                                            exception.Data.AddOrKeepUntyped(
                                                                            owner
                                                                          , executionOptions
                                                                          , "draritix-odata-fetch-yield-unfi-object-name"
                                                                          , ((ObjectDefinition)viewObjectDefinition).GetFullQualifiedName(
                                                                                                                                          owner
                                                                                                                                        , executionOptions
                                                                                                                                        , sqlExecutionStep
                                                                                                                                        )
                                                                          );

                                            exception.Data.AddOrKeepUntyped(
                                                                            owner
                                                                          , executionOptions
                                                                          , "draritix-odata-fetch-yield-unfi-object-partition-specific"
                                                                          , ((ObjectDefinition)viewObjectDefinition).IsPartitionSpecific
                                                                          );

                                            exception.Data.AddOrKeepUntyped(
                                                                            owner
                                                                          , executionOptions
                                                                          , "draritix-odata-fetch-yield-unfi-partition-origin"
                                                                          , partitionOrigin
                                                                          );

                                            throw exception;
                                        }

                                        // For force partitions out of context it is allowed to specify partitions using the filter or
                                        // parameters (or table/path) which are not in context.
                                        // The partitions being in context are 1st used to query, if none are supplied that way then partitions
                                        // to query are determined based on the table/path specified and the filters on partitions.

                                        DraritixTrace.WriteLine(
                                                                 owner
                                                               , executionOptions
                                                               , $"Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: {missingDivisionsString}."
                                                               , "itgenoda756"
                                                               , LoggingLevel.Debug
                                                               , null, null, null, null, null
                                                               , Name
                                                               );
                                    }
                                }

                                // Ensure fields used in filter are retrieved as well.
                                //
                                var selectFields       = GetFieldNamesToSelect(queryObject, objectDefinition);
                                // This is the read layout of the view object, found by its full
                                // name.
                                var allFields          = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, fullQualifiedTableName2);
                                // The yielded set's columns are the read fields that match the
                                // select list.
                                fetchResult.Fields = allFields.GetDatabaseColumnDefinitionByColumnNames(owner, executionOptions, queryObjectSelectFieldNames, false);
                                // Unlike the OData branch, one pool sized 100,000 is created here
                                // and shared by all partition streams of this view.
                                var namedArrayPool = new NamedArrayPool(100_000);

                                // This is the column map from the definition's fields to the
                                // yielded set's columns.
                                var visibleFieldsInUse = GetVisibleFieldsForResult(
                                                                                        owner
                                                                                      , executionOptions
                                                                                      , objectDefinitionFields
                                                                                      , fetchResult.Fields
                                                                                      );

                                fetchResult.Data =
                                [
                                    ..partitionsToQuery.Select(partitionToQuery =>
                                                                            {
                                                                                return new PartitionData(
                                                    owner
                                                , executionOptions
                                                , DataContainerId
                                                , Abbreviation
                                                , partitionToQuery
                                                , this
                                                , ClientSideFilterNamedArrayRows(
                                                                   owner
                                                                 , executionOptions
                                                                 , Array.Empty<string>().SelectMany(serviceUrl => FetchDataOnePartition(owner, executionOptions, serviceUrl, partitionToQuery, null, Discretion.ParameterTreeBuilder.GetJsonWalkInfoList(owner, executionOptions, allFields), objectDefinition, allFields, queryObject, parameters, sqlExecutionStep, null, selectFields, namedArrayPool))
                                                                 , objectDefinitionFields
                                                                 , fetchResult.Fields.Count
                                                                 , visibleFieldsInUse
                                                                 , null
                                                                 , namedArrayPool
                                                                 , sparseArrayPool
                                                                  ).ToAsyncEnumerable()
                                                                       );
                                                                            }
                                                                           )
                                ];
                                state = ActionResultStatus.Successful;
                            }
                        }
                        else
                        {
                            (state, fetchResult) = base.FetchYieldUnfilteredInternal(
                                                                         owner
                                                                       , executionOptions
                                                                       , sqlExecutionStep
                                                                       , entityFields
                                                                       , queryObject
                                                                       , parameters
                                                                       , fetchSingle
                                                                       , fetchCountFirst
                                                                       , pagingSteps
                                                                       , fetchCount
                                                                       );
                        }
                    }
                }
                else
                {
                    // This is a debug trace. The Error status with a null result tells the caller
                    // that the provider is closed.
                    DraritixTrace.WriteLine(
                                             owner
                                           , executionOptions
                                           , "Fetch yield unfiltered not possible since provider not open."
                                           , "itgenoda727"
                                           , LoggingLevel.Debug
                                           , null, null, null, null, null
                                           , Name
                                           );

                    fetchResult = null;
                    state        = ActionResultStatus.Error;
                }

                // This is the common exit. Branches that return early build their own tuple.
                return ( state, fetchResult );
            }
            catch (Exception exception)
            {
                // The same context as in FetchInternal is added under keys with the
                // fetch-yield-unfi prefix. throw; keeps the stack trace.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-table-name", entityFields?.GetFullQualifiedName(owner, executionOptions));
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-parameters", parameters?.ToString());
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-fetch-single", fetchSingle);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-fetch-count-first", fetchCountFirst);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-yield-unfi-fetch-count", fetchCount);

                throw;
            }
        }

        private int maxOrForUsingServer;

        private bool ignoreResultLimit;

        private bool synchronousCloseAfter;

        private string? currentServiceUrl;

        private const string AlwaysTrueFilter = "$filter=1 eq 1";

        private static int? maxPartitionOrCount;

        private static int? maxPartitionOrLength;

        [ThreadStatic]
        private static bool? asynchronousRead;

        private int bufferLength;

        /// <summary>
        /// Null constant.
        /// </summary>
        private const string NullValueString = "null";

        /// <summary>
        /// Buffer length.
        /// </summary>
        private const int BufferLength = 256;

        private bool apostrophesNeedDoubling;

        /// <summary>
        /// GetODataFilter strips this character from a LIKE pattern to count its remaining
        /// characters against the field's maximum length.
        /// </summary>
        private static char likeAnyWildcard;

        /// <summary>
        /// When a LIKE pattern contains this character and the field has a maximum length,
        /// GetODataFilter searches on the longest fixed piece, joined with a length test.
        /// </summary>
        private static char likeMiddleWildcard;

        /// <summary>
        /// These characters split a LIKE pattern into its fixed pieces when the longest piece is
        /// chosen. Empty pieces are removed.
        /// </summary>
        private static char[] likeWildcards;

        private static readonly Dictionary<string, decimal?> defaultProbabilities;

        /// <summary>
        /// For each column read, by its index in <paramref name="readFields"/>, the positions of the result columns of
        /// the same name; empty for a column the result leaves out.
        /// </summary>
        private static Dictionary<int, List<int>> GetVisibleFieldsForResult(
                                                                          GlobalState                        owner
                                                                        , ExecutionOptions                   executionOptions
                                                                        , DatabaseColumnDefinitionCollection readFields
                                                                        , DatabaseColumnDefinitionCollection resultFields
                                                                         )
        {
            // The capacity is the number of read columns, because each of them gets an entry, even
            // when its list is empty.
            var allToVisibleColumns = new Dictionary<int, List<int>>(readFields.Count);

            for (var index = 0; index < readFields.Count; index++)
            {
                var name = readFields[index].Name;

                // For each read column, every result position is scanned for an equal name under
                // SqlUtility.ColumnNameComparer, so the cost grows with the product of the two
                // counts. A name selected twice gives two positions: result [A, A] gives A the
                // list [0, 1].
                allToVisibleColumns[index] = Enumerable.Range(0, resultFields.Count).Where(position => SqlUtility.ColumnNameComparer.Equals(resultFields[position].Name, name)).ToList();
            }

            return allToVisibleColumns;
        }

        /// <summary>
        /// Full qualified name of the view on the native platform scalar requests of the provider; null when it has none.
        /// </summary>
        protected virtual string? NativePlatformScalarRequestsFullQualifiedName => null;

        /// <summary>
        /// Rows of the view <see cref="NativePlatformScalarRequestsFullQualifiedName"/>, for a provider that supports native
        /// scalar requests; the base has no such view.
        /// </summary>
        protected virtual List<ISparseArray> GetNativePlatformRequestsRows(
                                                                          GlobalState      owner
                                                                        , ExecutionOptions executionOptions
                                                                        , SqlExecutionStep sqlExecutionStep
                                                                        , IProviderManager manager
                                                                        , ObjectDefinition objectDefinition
                                                                        , QueryObject      queryObject
                                                                        , ParameterList    parameters
                                                                        , bool             fetchSingle
                                                                        , bool             fetchCountFirst
                                                                        , int              pagingSteps
                                                                        , bool             fetchCount
                                                                         )
            => throw new DraritixSystemException(owner, executionOptions, "itgenoda776", "Platform does not support native scalar requests.");

        /// <summary>
        /// Whether a filter is an in-list of at least two values, which can be cut into several IN filters.
        /// </summary>
        private static bool IsSuitableForIn(ODataFilter oDataFilter)
            => !string.IsNullOrEmpty(oDataFilter.InListFieldName) && oDataFilter.InListValueTexts is { Count: >= 2 };

        /// <summary>
        /// Cuts OR alternatives, in order, into groups of at most <paramref name="maxUrlLengthPerGroup"/> characters
        /// (" or " included) and <paramref name="maxFiltersPerGroup"/> filters; each group holds at least one filter.
        /// </summary>
        private static IEnumerable<ODataFilterCollection> SplitOrFilter(
                                                                      GlobalState           owner
                                                                    , ExecutionOptions      executionOptions
                                                                    , ODataFilterCollection oDataFilters
                                                                    , int                   maxUrlLengthPerGroup
                                                                    , int                   maxFiltersPerGroup
                                                                     )
        {
            // This is an iterator, so nothing runs until the caller enumerates. The callers shown
            // enumerate at once with ToArray. Empty input yields no group at all.
            var group       = new ODataFilterCollection();
            var groupLength = 0;

            foreach (var oDataFilter in oDataFilters)
            {
                // This is the length a filter adds to the current group: its own length, plus four
                // for " or " when it is not the first. For example, with a limit of 25 and three
                // filters of 10, the second brings 24 and the third would bring 38, so the groups
                // are [f1, f2] and [f3].
                var length = oDataFilter.TotalFilterLength + (group.Count == 0 ? 0 : " or ".Length);

                // The group is closed only when it already holds a filter. A single filter longer
                // than the limit, or a filter limit reached, still leaves each filter in some
                // group.
                if (group.Count != 0 && (groupLength + length > maxUrlLengthPerGroup || group.Count >= maxFiltersPerGroup))
                {
                    yield return group;

                    group       = new ODataFilterCollection();
                    // The new group starts with this filter alone, so no separator is counted for
                    // it.
                    length      = oDataFilter.TotalFilterLength;
                    groupLength = 0;
                }

                // The input filter objects are changed in place: the LogicalOperator of each one
                // becomes Or, including the first filter of every group.
                oDataFilter.LogicalOperator = LogicalOperator.Or;
                group.Add(oDataFilter);
                groupLength += length;
            }

            // The last, partly filled group is yielded here. Without this step the tail filters
            // would be lost.
            if (group.Count != 0)
            {
                yield return group;
            }
        }

        /// <summary>
        /// A wider version of a contains, startswith or endswith filter on a fixed word whose text exceeds
        /// <paramref name="maxLength"/>: the word is cut (a part of it for contains, its start for startswith, its end
        /// for endswith) so the filter fits; null when the filter is no such clause or cannot be cut to fit.
        /// </summary>
        private static ODataFilter? ModifyODataFixedWordRegularExpressionClauseForMaxUrlLength(ODataFilter oDataFilter, int maxLength)
        {
            // The whole filter text must be one call: contains, startswith or endswith, then a
            // field with no comma, then a quoted word in which a doubled apostrophe stays part of
            // the word. Any other text returns null, and a null FilterText is matched as empty and
            // fails.
            var match = System.Text.RegularExpressions.Regex.Match(oDataFilter.FilterText ?? string.Empty, "^(contains|startswith|endswith)\\(([^,]+),'((?:[^']|'')*)'\\)$");

            if (!match.Success)
            {
                return null;
            }

            var function  = match.Groups[1].Value;
            var word      = match.Groups[3].Value;
            // keep is the room left for the word once the rest of the text is counted. For
            // example, "contains(Name,'abcdefgh')" has 25 characters and a word of 8. With
            // maxLength 20, keep is 20 - 17 = 3, giving "contains(Name,'abc')" of exactly 20.
            var keep      = maxLength - (oDataFilter.FilterText!.Length - word.Length);

            // A keep below 1 leaves room for no character at all. A keep at or above the word
            // length means the text already fits, so there is nothing to cut. Both cases return
            // null.
            if (keep < 1 || keep >= word.Length)
            {
                return null;
            }

            // A doubled apostrophe is one character in OData; a cut may not split it.
            var cutWord = function == "endswith" ? word.Substring(word.Length - keep) : word.Substring(0, keep);

            // A single apostrophe left after removing the doubled ones means the cut fell inside a
            // pair. For example, the word "ab''cd" cut to 3 gives "ab'", which becomes "ab", and
            // for endswith the cut "'cd" becomes "cd". The word is then one shorter than keep.
            if (cutWord.Replace("''", string.Empty).Contains('\''))
            {
                cutWord = function == "endswith" ? cutWord.Substring(1) : cutWord.Substring(0, cutWord.Length - 1);
            }

            // The field part is copied from the match, so only the quoted word changes.
            var filterText = $"{function}({match.Groups[2].Value},'{cutWord}')";

            // The new filter keeps only the logical operator and takes the new text's length.
            // Probability and the field and value texts are not copied. A shorter word matches at
            // least every row the full word matches, so the server returns a superset.
            return new ODataFilter
                   {
                       LogicalOperator   = oDataFilter.LogicalOperator,
                       FilterText        = filterText,
                       TotalFilterLength = filterText.Length
                   };
        }

        /// <summary>
        /// Creates a filter based on multiple filters in an OR relationship and puts it together with subsequent AND.
        /// </summary>
        /// <param name="owner">Connection context.</param>
        /// <param name="executionOptions">Execution options for this operation.</param>
        /// <param name="oDataFilters">Filters to transform.</param>
        /// <param name="maxUrlLengthPerGroup">Maximum URL length supported.</param>
        /// <param name="maxFiltersPerGroup">Maximum#filters supported.</param>
        /// <returns>Collection per AND element.</returns>
        [SuppressMessage("Otimizer", "HAA0401:Possible allocation of reference type enumerator")]
        private ODataFilterCollection[] SplitOrTruncateODataFiltersForUrlLength(
                                                                                GlobalState         owner
                                                                              , ExecutionOptions    executionOptions
                                                                              , ODataFilterCollection  oDataFilters
                                                                              , int                 maxUrlLengthPerGroup
                                                                              , int                 maxFiltersPerGroup
                                                                              )
        {
            // Null input is a system error. The two limits are checked next.
            if (oDataFilters == null)
            {
                throw new DraritixSystemException(
                                owner
                              , executionOptions
                              , "itgenoda344"
                              , "Missing input OData filters."
                              );
            }

            // A zero or negative length budget leaves room for no filter, so it is treated as a
            // caller error rather than as a request without filters.
            if (maxUrlLengthPerGroup <= 0)
            {
                throw new DraritixSystemException(
                                owner
                              , executionOptions
                              , "itgenoda343"
                              , $"Incorrect remaining URL length {maxUrlLengthPerGroup:N0}."
                              );
            }

            // Likewise, the filter count budget must be at least one. The message shows the value
            // received.
            if (maxFiltersPerGroup <= 0)
            {
                throw new DraritixSystemException(
                                owner
                              , executionOptions
                              , "itgenoda438"
                              , $"Incorrect maximum number of filters per group of {maxFiltersPerGroup:N0}."
                              );
            }

            // A collection holding one filter that has children is only a pair of brackets around
            // them. The method recurses on the children with the same limits, removing one level
            // of nesting per call.
            if (oDataFilters.Count == 1 && oDataFilters[0].ChildFilters is { } childFilters)
            {
                // Strip unnecessary brackets.
                //
                return SplitOrTruncateODataFiltersForUrlLength(
                                                               owner
                                                             , executionOptions
                                                             , childFilters
                                                             , maxUrlLengthPerGroup
                                                             , maxFiltersPerGroup
                                                              );
            }

            // This flat copy of AllFilters serves the single-filter test, the counts in the traces
            // and the filter list added to a failing exception.
            var oDataFiltersCopy = oDataFilters.AllFilters.ToArray();

            try
            {
                DraritixTrace.WriteLine(
                                         owner
                                       , executionOptions
                                       , $"Split {oDataFiltersCopy.Length:N0} OData filters and keep what can be fit in {maxUrlLengthPerGroup:N0} characters using at most {maxFiltersPerGroup:N0} filters."
                                       , "itgenoda672"
                                       , LoggingLevel.Debug
                                       , null, null, null
                                       , oDataFiltersCopy.Length
                                       , null
                                       , Name
                                       );

                // This branch handles a copy with at most one filter. A suitable in-list is first
                // cut into IN pieces. Otherwise a filter longer than the accepted length is
                // trimmed or dropped, and anything else is returned unchanged.
                if (!oDataFiltersCopy.Skip(1).Any())
                {
                    // 1) Only 1 source filter.
                    //
                    if (oDataFiltersCopy.Length == 1 && IsSuitableForIn(oDataFiltersCopy[0]))
                    {
                        // Rewrite to acceptable IN filter.

                        var rewritten = ODataFilterCollection.SplitInList(
                                                                    owner
                                                                  , executionOptions
                                                                  , oDataFiltersCopy[0]
                                                                  , maxUrlLengthPerGroup
                                                                  , MaxRewriteInCount
                                                                  );

                        // Each piece from SplitInList becomes its own collection with the And
                        // operator. A null result means the list could not be cut, and the length
                        // test below runs instead.
                        if (rewritten != null)
                        {
                            return rewritten.Select(i =>
                                                    {
                                                        // The piece's operator is set in place to And before
                                                        // it is wrapped in its own one-filter collection.
                                                        i.LogicalOperator = LogicalOperator.And;

                                                        return new ODataFilterCollection()
                                                               {
                                                                   i
                                                               };
                                                    }
                                                   )
                                            .ToArray();
                        }
                    }

                    // The accepted length adds to the budget the gap between the accepted and
                    // desired URL lengths, never less than zero. For example, a budget of 1,000
                    // with accepted 2,000 and desired 1,500 gives 1,500, and with accepted below
                    // desired it stays 1,000.
                    var maxAcceptedUrlLength = maxUrlLengthPerGroup + Math.Max(0, HttpWorkerConfig.MaxAcceptedUrlLengthDefaulted - HttpWorkerConfig.MaxDesiredUrlLengthDefaulted);

                    // Only a single filter longer than the accepted length is trimmed or dropped.
                    // One that lies between the budget and the accepted length is sent as it is.
                    if (oDataFiltersCopy.Length == 1 && oDataFiltersCopy[0].TotalFilterLength > maxAcceptedUrlLength)
                    {
                        // The trim aims at the budget, not at the accepted length, so a trimmed
                        // filter is never longer than maxUrlLengthPerGroup.
                        var modified = ModifyODataFixedWordRegularExpressionClauseForMaxUrlLength(
                                                                                                  oDataFiltersCopy[0]
                                                                                                , maxUrlLengthPerGroup
                                                                                                 );

                        if (modified != null)
                        {
                            DraritixTrace.WriteLine(
                                                     owner
                                                   , executionOptions
                                                   , $"The only OData filter takes {oDataFiltersCopy[0].TotalFilterLength:N0} characters, more than the {maxAcceptedUrlLength:N0} the platform accepts; it is sent as '{modified.FilterText}' and applied locally."
                                                   , "itgenoda933"
                                                   , LoggingLevel.Debug
                                                   , null, null, null
                                                   , oDataFiltersCopy[0].TotalFilterLength
                                                   , null
                                                   , Name
                                                   );

                            // The trimmed, wider filter is sent on its own. The trace records that
                            // the original condition is applied locally.
                            return new[]
                                   {
                                       new ODataFilterCollection { modified }
                                   };
                        }

                        // The filter is not a trimmable contains, startswith or endswith, or it
                        // cannot be cut to fit, so it is left out of the request.
                        DraritixTrace.WriteLine(
                                                 owner
                                               , executionOptions
                                               , $"The only OData filter takes {oDataFiltersCopy[0].TotalFilterLength:N0} characters, more than the {maxAcceptedUrlLength:N0} the platform accepts; it is applied locally instead."
                                               , "itgenoda932"
                                               , LoggingLevel.Debug
                                               , null, null, null
                                               , oDataFiltersCopy[0].TotalFilterLength
                                               , null
                                               , Name
                                               );

                        // An empty array means no server-side filter at all for this collection.
                        return Array.Empty<ODataFilterCollection>();
                    }

                    // The original collection is returned here, not the flattened copy.
                    return new[]
                           {
                               oDataFilters
                           };
                }

                // This is the AND branch: every filter after the first has the And operator. The
                // first filter's own operator is not checked.
                if (oDataFilters.Skip(1).All(i => i.LogicalOperator == LogicalOperator.And))
                {
                    // Original is an AND filter.
                    //
                    // 1) Put as many as possible in the filter.
                    //
                    var remainingLength   = maxUrlLengthPerGroup;
                    // These budgets are consumed by the filters kept below: the characters left
                    // and the filter slots left.
                    var remainingFilters  = maxFiltersPerGroup;
                    var oDataFiltersAnd   = new ODataFilterCollection(oDataFilters.Count);
                    // The first too-long OR group and the first suitable in-list are set aside for
                    // splitting. Each kind is set aside at most once.
                    var oDataFiltersOr    = (ODataFilterCollection?)null;
                    var oDataFiltersOther = (ODataFilter?)null;

                    // Filters are tried in descending ProbabilityPerCharacterInUrl, so the budget
                    // goes first to those with the highest value per character. For example, a
                    // budget of 100 and filters of 40, 50 and 30 in that order keep the 40 and the
                    // 50, leaving 10, and the 30 is set aside or skipped.
                    foreach (var oDataFilter in oDataFilters.OrderByDescending(i => i.ProbabilityPerCharacterInUrl))
                    {
                        var suitableForIn = IsSuitableForIn(oDataFilter);

                        // A filter is kept whole when it fits the characters left, a slot is left,
                        // and it is not an in-list of two or more values. Such in-lists go on to
                        // the set-aside tests even when they fit.
                        if (   remainingLength >= oDataFilter.TotalFilterLength
                            && remainingFilters >= 1
                            && !suitableForIn)
                        {
                            DraritixTrace.WriteLine(
                                                     owner
                                                   , executionOptions
                                                   , $"Add AND-filter with probability {oDataFilter.Probability:N10} and probability per character of {oDataFilter.ProbabilityPerCharacterInUrl:N10}: filter '{oDataFilter}'."
                                                   , "itgenoda673"
                                                   , LoggingLevel.Debug
                                                   , null, null, null, null, null
                                                   , Name
                                                   );

                            oDataFiltersAnd.Add(oDataFilter);

                            // The kept filter's full length and one slot are taken from the
                            // budgets.
                            remainingLength -= oDataFilter.TotalFilterLength;
                            --remainingFilters;
                        }
                        else
                        {
                            // The first filter that does not fit and whose children after the
                            // first all use OR is set aside to be split, as in (a eq 1 or b eq 2)
                            // and c eq 3.
                            if (    remainingLength < oDataFilter.TotalFilterLength
                                 && oDataFiltersOr == null
                                 && oDataFilter.ChildFilters != null
                                 && oDataFilter.ChildFilters.Any()
                                 && oDataFilter.ChildFilters.Skip(1).All(i => i.LogicalOperator == LogicalOperator.Or)
                                )
                            {
                                // 2) Split OR-values identical to 2nd level filters
                                //
                                // Only a single 2nd level or; split if multiple.
                                // All 2nd level filters should divide with OR. Example:
                                //      (a eq 1 or b eq 2) and c eq 3.
                                //
                                oDataFiltersOr = oDataFilter.ChildFilters;
                                continue;
                            }

                            // Only the first other candidate is kept: an in-list of more than one
                            // value that either does not fit, or is suitable for IN while a slot
                            // is left. In this test && binds tighter than ||.
                            if (oDataFiltersOther == null)
                            {
                                if (oDataFilter.InListValueTexts?.Count > 1)
                                {
                                    if (    remainingLength < oDataFilter.TotalFilterLength
                                         || suitableForIn && remainingFilters >= 1)
                                    {
                                        oDataFiltersOther = oDataFilter;
                                        continue;
                                    }
                                }
                            }

                            // A filter neither kept nor set aside is left out of the request and
                            // does not appear in any returned collection.
                            DraritixTrace.WriteLine(
                                                     owner
                                                   , executionOptions
                                                   , $"Skip AND-filter with probability {oDataFilter.Probability:N10} and probability per character of {oDataFilter.ProbabilityPerCharacterInUrl:N10}: filter '{oDataFilter}'."
                                                   , "itgenoda674"
                                                   , LoggingLevel.Debug
                                                   , null, null, null, null, null
                                                   , Name
                                                   );
                        }
                    }

                    var oDataFlterCollections = new List<ODataFilterCollection>();
                    // This is the filter count limit for the OR groups, which is normally the
                    // number of slots left after the kept AND filters.
                    var remainingFilters2     = remainingFilters;

                    // With no OR group but an in-list set aside, the in-list is cut by SplitInList
                    // within the characters left, and each OR group is limited to a single piece.
                    if (oDataFiltersOr == null && oDataFiltersOther != null)
                    {
                        // Only 1 filter remaining.
                        //
                        remainingFilters2 = 1;
                        oDataFiltersOr    = ODataFilterCollection.SplitInList(
                                                                                     owner
                                                                                   , executionOptions
                                                                                   , oDataFiltersOther
                                                                                   , remainingLength
                                                                                   , MaxRewriteInCount
                                                                                   );

                        // The in-list cannot be cut to fit, so it is left out. The kept AND
                        // filters, if any, are then returned on their own.
                        if (oDataFiltersOr == null)
                        {
                            DraritixTrace.WriteLine(
                                                     owner
                                                   , executionOptions
                                                   , $"Skip AND-filter with probability {oDataFiltersOther.Probability:N10}, since the choice it states cannot be cut into pieces fitting {remainingLength:N0} characters: filter '{oDataFiltersOther}'."
                                                   , "itgenoda899"
                                                   , LoggingLevel.Debug
                                                   , null, null, null, null, null
                                                   , Name
                                                   );
                        }
                    }

                    // Each OR group becomes one collection: the group wrapped in a bracket node,
                    // plus a second bracket node holding every kept AND filter. For example,
                    // groups [p1, p2] and [p3] with kept [a] give [(p1 or p2), (a)] and [(p3),
                    // (a)].
                    if (oDataFiltersOr != null)
                    {
                        // This is null when no AND filter was kept, so that no empty bracket node
                        // is added.
                        var filtersAndToAdd = oDataFiltersAnd.Count > 0
                                                  ? oDataFiltersAnd
                                                  : null;

                        // The OR children are split within the characters left after the AND
                        // filters. SplitOrFilter sets each child's operator to Or in place.
                        var recomputed = SplitOrFilter(
                                                       owner
                                                     , executionOptions
                                                     , oDataFiltersOr
                                                     , remainingLength
                                                     , remainingFilters2
                                                      )
                                         .ToArray();

                        foreach (var current in recomputed)
                        {
                            // The group's filters are copied out first, because the collection is
                            // then cleared and reused to hold the bracket nodes.
                            var group = current.ToList();

                            current.Clear();

                            var innerFilter = new ODataFilter()
                                              {
                                                  ChildFilters = new ODataFilterCollection()
                                              };

                            innerFilter.ChildFilters.AddRange(group);

                            current.Add(innerFilter);

                            if (filtersAndToAdd != null)
                            {
                                // The same kept AND collection object becomes the child list of
                                // the AND node in every group, not a copy per group.
                                var s = new ODataFilter()
                                        {
                                            ChildFilters = filtersAndToAdd
                                        };

                                current.Add(s);
                            }

                            oDataFlterCollections.Add(current);
                        }

                        DraritixTrace.WriteLine(
                                                 owner
                                               , executionOptions
                                               , $"Constructed {recomputed.Length:N0} OData filters from splitting {oDataFiltersOr.Count:N0} OData 2nd level OR-filters and {oDataFiltersAnd.Count:N0} AND-filters."
                                               , "itgenoda675"
                                               , LoggingLevel.Debug
                                               , null, null, null, null, null
                                               , Name
                                               );
                    }
                    else if (oDataFiltersAnd.Count > 0)
                    {
                        // With no OR split, the kept AND filters form the only collection.
                        DraritixTrace.WriteLine(
                                                 owner
                                               , executionOptions
                                               , $"Constructed {oDataFiltersAnd.Count:N0} OData AND-filters from {oDataFiltersCopy.Length:N0} AND-ed original OData filters."
                                               , "itgenoda676"
                                               , LoggingLevel.Debug
                                               , null, null, null, null, null
                                               , Name
                                               );

                        oDataFlterCollections.Add(oDataFiltersAnd);
                    }
                    else
                    {
                        // Nothing fit the budget, so the caller gets no server-side filter.
                        DraritixTrace.WriteLine(
                                                 owner
                                               , executionOptions
                                               , $"Constructed no OData AND-filters from {oDataFiltersCopy.Length:N0} original OData filters."
                                               , "itgenoda735"
                                               , LoggingLevel.Debug
                                               , null, null, null
                                               , oDataFiltersCopy.Length
                                               , null
                                               , Name
                                               );
                    }

                    if (oDataFlterCollections.Count > 0)
                    {
                        return oDataFlterCollections.ToArray();
                    }

                    return Array.Empty<ODataFilterCollection>();
                }

                // This is the OR branch: every filter after the first has the Or operator. The
                // filters are cut into groups within the limits, and each group is one collection.
                if (oDataFilters.Skip(1).All(i => i.LogicalOperator == LogicalOperator.Or))
                {
                    // Original was an OR filter.
                    //
                    // 1) Split OR filter.
                    //
                    var recomputed = SplitOrFilter(
                                                   owner
                                                 , executionOptions
                                                 , oDataFilters
                                                 , maxUrlLengthPerGroup
                                                 , maxFiltersPerGroup
                                                  )
                                     .ToArray();

                    DraritixTrace.WriteLine(
                                             owner
                                           , executionOptions
                                           , $"Constructed {recomputed.Length:N0} filters from splitting {oDataFilters.Count:N0} OData filters ."
                                           , "itgenoda677"
                                           , LoggingLevel.Debug
                                           , null, null, null, null, null
                                           , Name
                                           );

                    return recomputed;
                }

                // AND and OR mixed at the top level are not forwarded, and an empty array is
                // returned.
                DraritixTrace.WriteLine(
                                         owner
                                       , executionOptions
                                       , $"The filters use mixed notation of AND and OR on top-level; do not forward any of the {oDataFiltersCopy.Length:N0} OData filters."
                                       , "itgenoda678"
                                       , LoggingLevel.Debug
                                       , null, null, null
                                       , oDataFiltersCopy.Length
                                       , null
                                       , Name
                                       );

                return Array.Empty<ODataFilterCollection>();
            }
            catch (Exception exception)
            {
                // On failure, both limits and the text of each flattened filter, joined with a
                // comma and a space, are added to the exception before rethrowing.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-split-filter-remaining-length", maxUrlLengthPerGroup);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-split-filter-remaining-filters", maxFiltersPerGroup);

                var filters = StringifyFormat.JoinNull(
                                                       ", "
                                                     , oDataFiltersCopy.Select(i => i.ToString())
                                                     );

                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-split-filter-filters", filters);

                throw;
            }
        }

        /// <summary>
        /// Translates common criterion to OData compliant filters.
        /// </summary>
        /// <param name="owner">Connection context.</param>
        /// <param name="executionOptions">Execution options for this operation.</param>
        /// <param name="filter">Filter to interpret.</param>
        /// <param name="fieldDefinition">Definition of the field to filter.</param>
        /// <param name="fields">Field information for optimization in some cases (e.g. exists()), may be null for bare minimum operation.</param>
        /// <param name="dataObject">Name of the data object. Can be null.</param>
        /// <returns>Filter for the filtering.</returns>
        [SuppressMessage("Otimizer", "HAA0401:Possible allocation of reference type enumerator")]
        private ODataFilter? GetODataFilter(
                                            GlobalState owner
                                          , ExecutionOptions executionOptions
                                          , SimpleFilter filter
                                          , JsonDatabaseColumnDefinition fieldDefinition
                                          , JsonDatabaseColumnDefinitionCollection fields
                                          , string? dataObject
                                           )
        {
            // The tuple's first item tells whether the criterion can be filtered on the server at
            // all, and its second item is the value as an EDM literal. When the first is false,
            // the method returns null at the end.
            var edmQueryInfo = GetODataEdmValueStringForFilter(
                                                               owner
                                                             , executionOptions
                                                             , filter
                                                             , fieldDefinition
                                                             , fields
                                                             , dataObject
                                                              );

            // !edmQueryInfo.Item1 means: get all data without filters (at least for the time being).

            if (edmQueryInfo.Item1)
            {
                // These are working copies. The IN-to-equals step below may replace the operator,
                // the value and the literal without touching the filter itself.
                var compareOperator = filter.CompareOperator;
                var query           = filter.Value;
                var query2          = filter.Value2;
                var logicalOperator = filter.LogicalOperator;
                var value           = edmQueryInfo.Item2;

                // Convert IN with a single element in the in-list to =.
                //
                if (compareOperator == CompareOperator.In || compareOperator == CompareOperator.NotIn)
                {
                    // At most two elements are counted, stopping at the second, so a long in-list
                    // costs no more here than a short one.
                    if (filter.Value is IEnumerable queryEnum)
                    {
                        var queryEnumCount = 0;
                        var queryOnly      = false;
                        var first          = (object?)null;

                        foreach (var o in queryEnum)
                        {
                            ++queryEnumCount;

                            if (queryEnumCount == 1)
                            {
                                queryOnly = true;
                                first     = o;
                            }
                            else if (queryEnumCount >= 2)
                            {
                                queryOnly = false;

                                break;
                            }
                        }

                        // An In list of exactly one non-null value becomes Equals with that value,
                        // converted again to a literal. For example, f In (5) becomes f eq 5.
                        // NotIn with one value, and In with a single null, keep their operator.
                        if (queryOnly && compareOperator == CompareOperator.In && first != null && !(first is DBNull))
                        {
                            compareOperator = CompareOperator.Equals;
                            query           = first;

                            value = ConvertValueToEdmTypeValue(
                                                                   owner
                                                                 , executionOptions
                                                                 , query
                                                                 , fieldDefinition.DotnetDataTypeChecked
                                                                 , fieldDefinition.NameWithOrigin
                                                                 , fieldDefinition.MinimumLengthCharacters
                                                                 , fieldDefinition.MinimumLengthPadding
                                                                 , fieldDefinition.DataFormat
                                                                  );
                        }
                    }
                }

                // Every case returns a filter or null. Null means the criterion is not sent to the
                // server.
                switch (compareOperator)
                {
                case CompareOperator.IsNull:
                {
                    // Some fields cannot be compared with null on the platform. For those, is-null
                    // is left out of the request.
                    if (!CanFilterAgainstNullServerSide(owner, executionOptions, fieldDefinition, dataObject))
                    {
                        DraritixTrace.WriteLine(
                                                 owner
                                               , executionOptions
                                               , $"Skipping field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'is null', since the platform refuses a comparison of this field with null."
                                               , "itgenoda935"
                                               , LoggingLevel.Debug
                                               , null, null, null, null, null
                                               , Name
                                               );

                        return null;
                    }

                    // The value tells whether null or non-null is wanted, and a value that
                    // converts to null counts as true. For example, true or null gives
                    // Name%20eq%20null, and false gives Name%20ne%20null.
                    var b = DataUtility.ConvertToBoolean(owner, executionOptions, query);

                    var forward = b ?? true;

                    string filterx;

                    if (forward)
                    {
                        filterx = $"{fieldDefinition.FilterNameNn}%20eq%20{NullValueString}";
                    }
                    else
                    {
                        filterx = $"{fieldDefinition.FilterNameNn}%20ne%20{NullValueString}";
                    }

                    DraritixTrace.WriteLine(
                                             owner
                                           , executionOptions
                                           , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'is null' as '{filterx}'."
                                           , "itgenoda687"
                                           , LoggingLevel.Debug
                                           , null, null, null, null, null
                                           , Name
                                           );

                    // The estimate comes from the equals estimate with no value, and its negation
                    // flag is set for ne null.
                    var probability = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, null, !forward);

                    return new ODataFilter
                           {
                               LogicalOperator = logicalOperator
                             , FilterText      = filterx
                             , Probability     = probability
                           };
                }
                // Equals is the only plain comparison that also records the field name and the
                // literal separately.
                case CompareOperator.Equals:
                {
                    var filterx = $"{fieldDefinition.FilterNameNn}%20eq%20{value}";

                    DraritixTrace.WriteLine(
                                             owner
                                           , executionOptions
                                           , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '=' as '{filterx}'."
                                           , "itgenoda688"
                                           , LoggingLevel.Debug
                                           , null, null, null, null, null
                                           , Name
                                           );

                    var probability = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, query, false);

                    return new ODataFilter
                           {
                               LogicalOperator = logicalOperator
                             , FilterText      = filterx
                             , Probability     = probability
                             , FilterFieldName = fieldDefinition.FilterNameNn
                             , FilterValueText = value
                           };
                }
                // Not equal uses the equals estimate with its negation flag set.
                case CompareOperator.NotEqual:
                {
                    var filterx = $"{fieldDefinition.FilterNameNn}%20ne%20{value}";

                    DraritixTrace.WriteLine(
                                             owner
                                           , executionOptions
                                           , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '!=' as '{filterx}'."
                                           , "itgenoda689"
                                           , LoggingLevel.Debug
                                           , null, null, null, null, null
                                           , Name
                                           );

                    var probability = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, query, true);

                    return new ODataFilter
                           {
                               LogicalOperator = logicalOperator
                             , FilterText      = filterx
                             , Probability     = probability
                           };
                }
                // Ordered comparisons against the null literal are not sent, and null is returned
                // for them. Each ordered operator has its own probability estimate.
                case CompareOperator.LessThan:
                {
                    if (value != NullValueString)
                    {
                        var filterx = $"{fieldDefinition.FilterNameNn}%20lt%20{value}";

                        DraritixTrace.WriteLine(
                                                 owner
                                               , executionOptions
                                               , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '<' as '{filterx}'."
                                               , "itgenoda690"
                                               , LoggingLevel.Debug
                                               , null, null, null, null, null
                                               , Name
                                               );

                        var probability = GetProbabilityUsingLessThanOperator(owner, executionOptions, fieldDefinition, query);

                        return new ODataFilter
                               {
                                   LogicalOperator = logicalOperator
                                 , FilterText      = filterx
                                 , Probability     = probability
                               };
                    }

                    return null;
                }
                case CompareOperator.LessThanOrEqual:
                {
                    if (value != NullValueString)
                    {
                        var filterx = $"{fieldDefinition.FilterNameNn}%20le%20{value}";

                        DraritixTrace.WriteLine(
                                                 owner
                                               , executionOptions
                                               , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering on '<=' as '{filterx}'."
                                               , "itgenoda691"
                                               , LoggingLevel.Debug
                                               , null, null, null, null, null
                                               , Name
                                               );

                        var probability = GetProbabilityUsingLessThanOrEqualOperator(owner, executionOptions, fieldDefinition, query);

                        return new ODataFilter
                               {
                                   LogicalOperator = logicalOperator
                                 , FilterText      = filterx
                                 , Probability     = probability
                               };
                    }

                    return null;
                }
                case CompareOperator.MoreThan:
                {
                    if (value != NullValueString)
                    {
                        var filterx = $"{fieldDefinition.FilterNameNn}%20gt%20{value}";

                        DraritixTrace.WriteLine(
                                                 owner
                                               , executionOptions
                                               , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '>' as '{filterx}'."
                                               , "itgenoda692"
                                               , LoggingLevel.Debug
                                               , null, null, null, null, null
                                               , Name
                                               );

                        var probability = GetProbabilityUsingGreaterThanOperator(owner, executionOptions, fieldDefinition, query);

                        return new ODataFilter
                               {
                                   LogicalOperator = logicalOperator
                                 , FilterText      = filterx
                                 , Probability     = probability
                               };
                    }

                    return null;
                }
                case CompareOperator.MoreThanOrEqual:
                {
                    if (value != NullValueString)
                    {
                        var filterx = $"{fieldDefinition.FilterNameNn}%20ge%20{value}";

                        DraritixTrace.WriteLine(
                                                 owner
                                               , executionOptions
                                               , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator '>=' as '{filterx}'."
                                               , "itgenoda693"
                                               , LoggingLevel.Debug
                                               , null, null, null, null, null
                                               , Name
                                               );

                        var probability = GetProbabilityUsingGreaterThanOrEqualOperator(owner, executionOptions, fieldDefinition, query);

                        return new ODataFilter
                               {
                                   LogicalOperator = logicalOperator
                                 , FilterText      = filterx
                                 , Probability     = probability
                               };
                    }

                    return null;
                }
                // LIKE is sent only in shapes that map to OData functions. A pattern with no
                // wildcard becomes eq, a single leading % becomes endswith, and a single trailing
                // % becomes startswith. Anything else is approximated from its longest fixed
                // piece, and NOT LIKE drops approximations.
                case CompareOperator.Like:
                case CompareOperator.NotLike:
                {
                    var not = compareOperator == CompareOperator.NotLike;

                    var sqlLike = DataBasicUtility.ConvertToString(owner, executionOptions, query);

                    // A LIKE value that does not convert to a string is a system error.
                    if (sqlLike is null)
                    {
                        throw new DraritixSystemException(
                                        owner
                                      , executionOptions
                                      , "itgenoda924"
                                      , "Missing value of like filter."
                                      );
                    }

                    // The wildcard counts come from the length lost by removing each wildcard. For
                    // example, "%ab_c%" has 2 % and 1 _.
                    var pctCount = sqlLike.Length - sqlLike.Replace("%", "").Length;
                    var uscCount = sqlLike.Length - sqlLike.Replace("_", "").Length;

                    string? filterx;
                    decimal? probability;

                    // An empty pattern sends nothing.
                    if (string.IsNullOrEmpty(sqlLike))
                    {
                        filterx     = null;
                        probability = null;
                    }
                    else if (pctCount == 0 && uscCount == 0)
                    {
                        // No wildcards: equals...
                        //
                        filterx     = $"{fieldDefinition.FilterNameNn}%20eq%20{value}";
                        // With no wildcard, the filter is a plain eq with the literal already
                        // converted for the field.
                        probability = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, query, not);
                    }
                    else if (   uscCount == 0
                             && pctCount == 1
                             && sqlLike.StartsWith("%")
                             && fieldDefinition.MinimumLengthPadding != TextPadding.Right
                            )
                    {
                        // Probably faster to use endswith.
                        //
                        var sqlValue = sqlLike.Substring(1);

                        // Right-padded fields are excluded from endswith, since the stored value
                        // would end in padding. The tail after the % is converted with a minimum
                        // length of 0 and left padding, so no padding is added. For example,
                        // "%abc" gives endswith over the literal of abc.
                        var stValue = ConvertValueToEdmTypeValue(
                                                                     owner
                                                                   , executionOptions
                                                                   , sqlValue
                                                                   , fieldDefinition.DotnetDataTypeChecked
                                                                   , fieldDefinition.NameWithOrigin
                                                                   , 0
                                                                   , TextPadding.Left
                                                                   , null
                                                                    );

                        filterx     = $"endswith({fieldDefinition.FilterNameNn},{stValue})";
                        // The estimate is taken on the converted literal, not on the raw pattern.
                        probability = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, stValue, not);
                    }
                    else if (   uscCount == 0
                             && pctCount == 1
                             && sqlLike.EndsWith("%")
                             && fieldDefinition.MinimumLengthPadding != TextPadding.Left
                            )
                    {
                        // Probably faster to use startswith.
                        //
                        var sqlValue = sqlLike.Substring(0, sqlLike.Length - 1);

                        // In the mirror case, a single trailing % gives startswith over the head
                        // of the pattern, and it is not used for left-padded fields.
                        var stValue = ConvertValueToEdmTypeValue(
                                                                     owner
                                                                   , executionOptions
                                                                   , sqlValue
                                                                   , fieldDefinition.DotnetDataTypeChecked
                                                                   , fieldDefinition.NameWithOrigin
                                                                   , 0
                                                                   , TextPadding.Left
                                                                   , null
                                                                    );

                        filterx     = $"startswith({fieldDefinition.FilterNameNn},{stValue})";
                        probability = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, stValue, not);
                    }
                    else
                    {
                        filterx     = null;
                        probability = null;
                    }

                    // skipReason marks that no exact mapping was found. Anything built after this
                    // point is only an approximation.
                    var skipReason = filterx is null;

                    if (filterx == null && !string.IsNullOrEmpty(sqlLike))
                    {
                        // The field's maximum length allows two shortcuts. A pattern whose
                        // characters cannot fit matches nothing, and a middle-wildcard pattern
                        // gets a minimum length test.
                        var maximumNumberOfCharacters = fieldDefinition.MaximumLengthCharacters;

                        if (maximumNumberOfCharacters.HasValue)
                        {
                            var nonFixedText = sqlLike.Replace(likeAnyWildcard.ToString(), null);

                            // If more characters remain than the field can hold, no value matches,
                            // so "1 eq 0" is sent. skipReason is cleared, so NOT LIKE keeps it as
                            // not(1 eq 0), which every row passes. For example: a pattern with 6
                            // characters left after removing likeAnyWildcard, on a field with a
                            // maximum of 5.
                            if (nonFixedText.Length > maximumNumberOfCharacters)
                            {
                                // No text can be found with such a length, no match possible.
                                //
                                filterx     = "1 eq 0";
                                probability = null;
                                skipReason  = false;
                            }
                            else if (sqlLike.Contains(likeMiddleWildcard))
                            {
                                // Optimize on the longest part in the middle.
                                //
                                var middleText = sqlLike
                                                 .Split(
                                                        likeWildcards
                                                      , StringSplitOptions.RemoveEmptyEntries
                                                       )
                                                 .OrderByDescending(i => i.Length)
                                                 .FirstOrDefault();

                                // The longest fixed piece is searched together with a length test
                                // of at least the count of the remaining characters. That keeps
                                // rows too short for the pattern out of the response.
                                if (!string.IsNullOrEmpty(middleText))
                                {
                                    var stValue2 = ConvertValueToEdmTypeValue(
                                                                              owner
                                                                            , executionOptions
                                                                            , middleText
                                                                            , fieldDefinition.DotnetDataTypeChecked
                                                                            , fieldDefinition.NameWithOrigin
                                                                            , fieldDefinition.MinimumLengthCharacters
                                                                            , fieldDefinition.MinimumLengthPadding
                                                                            , fieldDefinition.DataFormat
                                                                             );

                                    // substringof takes the searched text first and the field
                                    // second, the reverse of contains.
                                    if (SupportedEdmVersion >= 4)
                                    {
                                        filterx = $"(length({fieldDefinition.FilterNameNn}) ge {nonFixedText.Length} and contains({fieldDefinition.FilterNameNn},{stValue2}))";
                                    }
                                    else
                                    {
                                        filterx
                                            = $"(length({fieldDefinition.FilterNameNn}) ge {nonFixedText.Length} and substringof({stValue2},{fieldDefinition.FilterNameNn}))";
                                    }

                                    probability = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, middleText, not);
                                }
                                else
                                {
                                    filterx     = null;
                                    probability = null;
                                }
                            }
                            else
                            {
                                filterx     = null;
                                probability = null;
                            }
                        }
                        else
                        {
                            filterx     = null;
                            probability = null;
                        }

                        // When the steps above gave nothing, the fallback is contains, or
                        // substringof before EDM 4, over the longest fixed piece. Every matching
                        // row contains that piece, so the server returns a superset. With no piece
                        // left, no filter is built.
                        if (string.IsNullOrEmpty(filterx))
                        {
                            // Best guess option: add a '%...%' around it.
                            //
                            var middleText = sqlLike
                                             .Split(
                                                    likeWildcards
                                                  , StringSplitOptions.RemoveEmptyEntries
                                                   )
                                             .OrderByDescending(i => i.Length)
                                             .FirstOrDefault();

                            if (!string.IsNullOrEmpty(middleText))
                            {
                                var stValue2 = ConvertValueToEdmTypeValue(
                                                                          owner
                                                                        , executionOptions
                                                                        , middleText
                                                                        , fieldDefinition.DotnetDataTypeChecked
                                                                        , fieldDefinition.NameWithOrigin
                                                                        , fieldDefinition.MinimumLengthCharacters
                                                                        , fieldDefinition.MinimumLengthPadding
                                                                        , fieldDefinition.DataFormat
                                                                         );

                                if (SupportedEdmVersion >= 4)
                                {
                                    filterx = $"contains({fieldDefinition.FilterNameNn}, {stValue2})";
                                }
                                else
                                {
                                    filterx = $"substringof({stValue2},{fieldDefinition.FilterNameNn})";
                                }

                                probability = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, middleText, not);
                            }
                        }
                    }

                    // NOT LIKE cannot use an approximation. A row that contains the piece but
                    // fails the pattern must be kept by NOT LIKE, yet not(contains) would drop it.
                    // Only the exact forms and the length shortcut survive this step.
                    if (not && skipReason)
                    {
                        filterx = null;
                    }

                    if (!string.IsNullOrEmpty(filterx))
                    {
                        // NOT LIKE wraps the exact forms in not(...), so an eq becomes
                        // not(Name%20eq%20literal).
                        if (not)
                        {
                            DraritixTrace.WriteLine(
                                                     owner
                                                   , executionOptions
                                                   , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'not like'."
                                                   , "itgenoda694"
                                                   , LoggingLevel.Debug
                                                   , null, null, null, null, null
                                                   , Name
                                                   );

                            if (!string.IsNullOrEmpty(filterx))
                            {
                                filterx = "not(" + filterx + ")";
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                                     owner
                                                   , executionOptions
                                                   , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'like'."
                                                   , "itgenoda695"
                                                   , LoggingLevel.Debug
                                                   , null, null, null, null, null
                                                   , Name
                                                   );
                        }

                        return new ODataFilter
                               {
                                   LogicalOperator = logicalOperator
                                 , FilterText      = filterx
                                 , Probability     = probability
                               };
                    }

                    return null;
                }
                case CompareOperator.Contains:
                {
                    DraritixTrace.WriteLine(
                                             owner
                                           , executionOptions
                                           , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'contains'."
                                           , "itgenoda696"
                                           , LoggingLevel.Debug
                                           , null, null, null, null, null
                                           , Name
                                           );

                    string filterx;

                    // The value is already a literal. It is used with contains on EDM 4 and later,
                    // and with substringof, arguments swapped, before that.
                    if (SupportedEdmVersion >= 4)
                    {
                        // The value is already a quoted literal.
                        filterx = $"contains({fieldDefinition.FilterNameNn}, {value})";
                    }
                    else
                    {
                        filterx = $"substringof({value},{fieldDefinition.FilterNameNn})";
                    }

                    var probability = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, query, false);

                    return new ODataFilter
                           {
                               LogicalOperator = logicalOperator
                             , FilterText      = filterx
                             , Probability     = probability
                           };
                }
                // Between becomes ge and le joined by and. NotBetween becomes lt or gt in
                // brackets, so the OR stays grouped when it is ANDed with other filters. Both ends
                // must be non-null literals, or nothing is sent.
                case CompareOperator.Between:
                case CompareOperator.NotBetween:
                {
                    // Between start and end.
                    //
                    DraritixTrace.WriteLine(
                                             owner
                                           , executionOptions
                                           , $"Using field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering operator 'between'."
                                           , "itgenoda697"
                                           , LoggingLevel.Debug
                                           , null, null, null, null, null
                                           , Name
                                           );

                    var value2 = ConvertValueToEdmTypeValue(
                                                                owner
                                                              , executionOptions
                                                              , query2
                                                              , fieldDefinition.DotnetDataTypeChecked
                                                              , fieldDefinition.NameWithOrigin
                                                              , fieldDefinition.MinimumLengthCharacters
                                                              , fieldDefinition.MinimumLengthPadding
                                                              , fieldDefinition.DataFormat
                                                               );

                    if (    value    != NullValueString
                         && value2   != NullValueString)
                    {
                        var filterx = compareOperator == CompareOperator.NotBetween
                                          ? $"({fieldDefinition.FilterNameNn}%20lt%20{value}%20or%20{fieldDefinition.FilterNameNn}%20gt%20{value2})"
                                          : $"{fieldDefinition.FilterNameNn}%20ge%20{value}%20and%20{fieldDefinition.FilterNameNn}%20le%20{value2}";

                        // Both between forms take the equals estimate on the lower value, negated
                        // for NotBetween.
                        var probability = GetProbabilityUsingEqualsOperator(
                                                                            owner
                                                                          , executionOptions
                                                                          , fieldDefinition
                                                                          , query
                                                                          , compareOperator == CompareOperator.NotBetween
                                                                           );

                        return new ODataFilter
                               {
                                   LogicalOperator = logicalOperator
                                 , FilterText      = filterx
                                 , Probability     = probability
                               };
                    }

                    return null;
                }
                case CompareOperator.In:
                case CompareOperator.NotIn:
                {
                    // In a list of values.
                    //
                    if (query is IEnumerable enumerable)
                    {
                        // Remove duplicates.
                        var inListValues = new List<object>(4);
                        // Nulls are noted rather than listed, and the other values are
                        // deduplicated with SqlUtility.ValueComparer in first-seen order. For
                        // example, (3, 1, 3, null) gives [3, 1] with hasNull set.
                        var valueSet     = new HashSet<object>(SqlUtility.ValueComparer);
                        var hasNull      = false;

                        foreach (var e in enumerable)
                        {
                            if (e == null || e is DBNull)
                            {
                                hasNull = true;
                            }
                            else if (valueSet.Add(e))
                            {
                                inListValues.Add(e);
                            }
                        }

                        // A server-side IN operator is only considered for In, never for NotIn.
                        var oDataFilterIn = compareOperator == CompareOperator.In
                                                ? SupportsFilterInOperator
                                                : false;

                        // The list is rewritten only when at least one value remains, NotIn has no
                        // null in its list, and the list is within MaxRewriteInCount or the server
                        // supports IN for this In. That support lifts the count limit, but the
                        // filter is still written as single comparisons.
                        if (inListValues.Count > 0 && (!hasNull || compareOperator != CompareOperator.NotIn) && (inListValues.Count <= MaxRewriteInCount || oDataFilterIn))
                        {
                            DraritixTrace.WriteLine(
                                                     owner
                                                   , executionOptions
                                                   , $"Rewrite {logicalOperator} to a list of AND/ORs with {inListValues.Count:N0} elements of {fieldDefinition.DotnetDataTypeChecked} data type."
                                                   , "itgenoda819"
                                                   , LoggingLevel.Debug
                                                   , null, null, null
                                                   , inListValues.Count
                                                   , null
                                                   , Name
                                                   );

                            var result2 = new ODataFilter
                                           {
                                               LogicalOperator = logicalOperator
                                             , ChildFilters    = new ODataFilterCollection()
                                           };

                            // In gives eq children joined by Or, and NotIn gives ne children
                            // joined by And. For example, In (1, 2) gives Name eq 1 or Name eq 2,
                            // while NotIn (1, 2) gives Name ne 1 and Name ne 2 and Name ne null.
                            var isNot = compareOperator == CompareOperator.NotIn;

                            foreach (var o in inListValues)
                            {
                                value = ConvertValueToEdmTypeValue(
                                                                   owner
                                                                 , executionOptions
                                                                 , o
                                                                 , fieldDefinition.DotnetDataTypeChecked
                                                                 , fieldDefinition.NameWithOrigin
                                                                 , fieldDefinition.MinimumLengthCharacters
                                                                 , fieldDefinition.MinimumLengthPadding
                                                                 , fieldDefinition.DataFormat
                                                                  );

                                var subComparison  = isNot
                                                         ? "ne"
                                                         : "eq";
                                var subLogicalOp   = isNot
                                                         ? LogicalOperator.And
                                                         : LogicalOperator.Or;

                                var filterx        = $"{fieldDefinition.FilterNameNn}%20{subComparison}%20{value}";
                                var probability    = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, o, isNot);

                                DraritixTrace.WriteLine(
                                                         owner
                                                       , executionOptions
                                                       , $"Using field '{fieldDefinition.FilterNameNn}' from object '{dataObject}' for server-side filtering operator '{compareOperator}' as '{filterx}' (probability {probability:N5})."
                                                       , "itgenoda698"
                                                       , LoggingLevel.Debug
                                                       , null, null, null, null, null
                                                       , Name
                                                       );

                                // Only In children record the field name and the literal
                                // separately. NotIn children leave both null.
                                result2.ChildFilters.Add(
                                                             new ODataFilter
                                                             {
                                                                 LogicalOperator = subLogicalOp
                                                               , FilterText      = filterx
                                                               , Probability     = probability
                                                               , FilterFieldName = isNot
                                                                                       ? null
                                                                                       : fieldDefinition.FilterNameNn
                                                               , FilterValueText = isNot
                                                                                       ? null
                                                                                       : value
                                                             }
                                                            );
                            }

                            // NotIn also requires the field to be non-null. This matches SQL,
                            // where NOT IN never returns a null value, while in OData null ne 1 is
                            // true, so null rows would otherwise pass.
                            if (isNot)
                            {
                                var filterZ = $"{fieldDefinition.FilterNameNn}%20ne%20{NullValueString}";

                                result2.ChildFilters.Add(
                                                                 new ODataFilter
                                                                 {
                                                                     LogicalOperator = LogicalOperator.And
                                                                   , FilterText      = filterZ
                                                                   , Probability     = GetProbabilityUsingEqualsOperator(owner, executionOptions, fieldDefinition, null, true)
                                                                 }
                                                        );
                            }

                            return result2;
                        }

                        // The list is not rewritten because it is too long without server IN
                        // support, empty, or a NotIn containing a null. Nothing is sent for it.
                        DraritixTrace.WriteLine(
                                                 owner
                                               , executionOptions
                                               , $"Do not rewrite {logicalOperator} with {inListValues.Count:N0} elements to an OData3 compatible OR/AND."
                                               , "itgenoda818"
                                               , LoggingLevel.Debug
                                               , null, null, null
                                               , inListValues.Count
                                               , null
                                               , Name
                                               );

                        return null;
                    }

                    // A value that is not enumerable cannot be an in-list, and nothing is sent.
                    return null;
                }
                // Other operators are not translated and stay out of the request.
                default:
                    DraritixTrace.WriteLine(
                                             owner
                                           , executionOptions
                                           , $"Skipping field '{fieldDefinition.FilterNameNn}' from object '{dataObject}' for server-side filtering, since it is a not yet supported construct."
                                           , "itgenoda699"
                                           , LoggingLevel.Debug
                                           , null, null, null, null, null
                                           , Name
                                           );

                    return null;
                }
            }

            // This is reached when the first item of the EDM tuple is false.
            return null;
        }

        /// <summary>
        /// The rows of a code table: one row per code, with the table, the code, its value and the resource code of
        /// its translation.
        /// </summary>
        private List<ISparseArray> GetCodeTableRows(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, string tableName, PredefinedDomainValues codeValues)
        {
            // One pooled row is built per code value, in the dictionary's enumeration order. Each
            // row holds the table name, the key, its value and the resource code for that key
            // under ShortNameResource.
            return
            [
                ..codeValues.Select(codeValue => SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, tableName, codeValue.Key, codeValue.Value, PredefinedDomainValues.GetResourceCode(owner, executionOptions, ShortNameResource, tableName, codeValue.Key)))
            ];
        }
    }
}
