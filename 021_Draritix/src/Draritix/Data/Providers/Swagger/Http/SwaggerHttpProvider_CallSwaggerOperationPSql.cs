/*
 * Runs one Swagger operation exposed as a table function and streams its response as sparse-array
 * rows. The call arguments are checked against the function's parameters and converted to their
 * types, then one request is built and cloned for each page. Each page's response is read as JSON,
 * as a single text or binary document, or as a single row for a void response. Rows then go
 * through duplicate handling and client-side conversion, and are yielded before the next page is
 * fetched. After paging ends, an optional check reports JSON paths that carried values but map to
 * no column, and reports excessive column counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using App.Discretion;
using Discretion;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Microsoft.OData.Edm;
using Newtonsoft.Json;
using NSwag;

namespace  Draritix.Data.Providers.Swagger.Http;

public abstract partial class SwaggerHttpProvider
{
    /// <summary>
    /// Iterator method: because it uses yield return, none of its body runs, not even the argument
    /// checks that throw, until the caller starts enumerating the result.
    /// </summary>
    private IEnumerable<ISparseArray> CallSwaggerOperationPSql(
        GlobalState              owner,
        ExecutionOptions         executionOptions,
        SqlExecutionStep?        sqlExecutionStep,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object>? arguments,
        IDataProvider            callingProvider,
        SwaggerOperationTag      swaggerPSqlOperationTag
    )
    {
        // Keeps the worker configuration in a local because its invalid-JSON retry settings and
        // cache settings are read many times in the page loop.
        var httpWorkerConfig = HttpWorkerConfig;

        // The tag must carry the package function; it supplies the parameters, the fields and the
        // name used in every message below.
        var tableFunction = swaggerPSqlOperationTag.PredefinedPackageFunction
                            ?? throw new DraritixSystemException(owner, executionOptions, "itgensgr183", "Missing function.")
                                ;

        // A function with a procedure projection counts as a writing call for session IO
        // accounting; every other function counts as reading.
        var sessionIOAction = tableFunction.ProcedureProjection == null ? "READ" : "WRITE";

        // The fields are required because they become the column definitions for parsing and for
        // the rows that are yielded.
        if (tableFunction.Fields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensgr184", "Missing function fields.");
        }

        var fullQualifiedName = tableFunction.Name;
        // basePath, partitionCode, queryObject, swaggerObjectDefinition and
        // queryObjectDefinedPseudoColumns keep these fixed values for the whole call; the helpers
        // below take them as arguments.
        var basePath          = (string?) null;
        var partitionCode     = "DEFAULT";

        var queryObject                     = (QueryObject?) null;
        var swaggerObjectDefinition         = (SwaggerObjectDefinition?) null;
        var queryObjectDefinedPseudoColumns = (HashSet<string>?) null;

        ParameterList? parameters;

        // With at least one argument, each argument must name a declared parameter; an empty
        // dictionary is handled the same way as null.
        if (arguments != null && arguments.Count > 0)
        {
            // Arguments given to a function that declares no parameters are rejected before any
            // conversion takes place.
            if (tableFunction.Parameters == null)
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgensgr185",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr185_msg_par1"), tableFunction.Name),
                    partitionCode: partitionCode
                );
            }

            parameters = new();

            foreach (var argument in arguments)
            {
                // The lookup is by the argument's key, so an unknown name stops the call at the
                // first such argument.
                if (!tableFunction.Parameters.TryGetTableFunctionParameterByName(argument.Key, out var parameterDefinition))
                {
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgensgr187",
                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr187_msg_par2"), argument.Key, tableFunction.Name),
                        partitionCode: partitionCode
                    );
                }

                // Converts the supplied value to the parameter's .NET type, and to an array of
                // that type when the parameter is declared as an array.
                var rightValueConvertedToLeftValue = DataUtility.ConvertTo(owner, executionOptions, parameterDefinition.DotnetDataType, argument.Value, null, parameterDefinition.IsArray);

                // The parameter is stored under its SourceDefaulted name, which is the name that
                // request building and the pseudo columns see.
                parameters.Add(owner, executionOptions, parameterDefinition.SourceDefaulted, parameterDefinition.DotnetDataType, rightValueConvertedToLeftValue, false);
            }
        }
        else
        {
            // A function that declares required parameters without a default cannot be called
            // without arguments. The message lists the parameters that are required and have no
            // default.
            if (tableFunction.Parameters != null)
            {
                // Collects only parameters that must be present and have no default; optional
                // parameters, and parameters with a default, do not block a call that has no
                // arguments.
                var missingParameterNames =
                    tableFunction.Parameters.Where(i => i.IsPresenceRequired && i.DefaultValue == null).Select(i => i.Name).ToArray()
                        ;

                if (missingParameterNames.Length > 0)
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgensgr186",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr186_msg_par2"), tableFunction.Name, StringifyFormat.JoinNull(", ", missingParameterNames)),
                    partitionCode: partitionCode
                );
            }

            // A null parameter list tells the helpers below that no arguments were supplied.
            parameters = null;
        }

        // Describes every declared parameter as a column; it is passed only to request building
        // for tracing.
        var traceInformationProjection = new JsonDatabaseColumnDefinitionCollection(
            owner,
            executionOptions
        );

        if (tableFunction.Parameters != null)
        {
            // Ordinals start at 0 and follow the order in which the parameters are declared.
            var count = 0;

            foreach (var tableFunctionParameter in tableFunction.Parameters)
            {
                traceInformationProjection.Fields.Add(
                    new JsonDatabaseColumnDefinition(
                        owner, executionOptions,
                        count++,
                        tableFunctionParameter.SourceDefaulted,
                        tableFunctionParameter.DotnetDataType,
                        tableFunctionParameter.DatabaseDataType,
                        null, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, null, null,
                        true,
                        null, false, null, null, null, null, false, false, null,
                        false, false, false, false, false, false, false, false, false, false, false, false, null
                    )
                );
            }
        }

        // Not SqlCollectionDefinition but SqlColumnDefinitionCollection is required for name comparisons later on.
        var swaggerObjectDefinitionFields = tableFunction.Fields;

        // Only fields that are JSON column definitions are kept; any other kind of field
        // definition is dropped from the parse columns.
        var fields = new JsonDatabaseColumnDefinitionCollection(owner, executionOptions, swaggerObjectDefinitionFields.OfType<JsonDatabaseColumnDefinition>());

        // Walk information is derived once from the JSON fields and reused for every page passed
        // to ReadDataFromJsonToken.
        var allFieldTypes = ParameterTreeBuilder.GetJsonWalkInfoList(owner, executionOptions, fields);

        SpanInformation? spanStartInformation;

        // An activity span is started only for a partition code other than DEFAULT; the finally
        // block at the end ends it only when one was started.
        if (partitionCode != "DEFAULT")
        {
            spanStartInformation = executionOptions.StartActivityLocked(owner, $"Partition {partitionCode}", "request", "http", null, "itgensgr174");
        }
        else
        {
            spanStartInformation = null;
        }

        // The operation and its path template are read once and shared by request building, every
        // page fetch and the error messages.
        var selectOperation    = swaggerPSqlOperationTag.Operation;
        var selectOperationUrl = swaggerPSqlOperationTag.Operation.Path;

        try
        {
            // Resolves the partition to use, if any, from the step, the partition code and the
            // parameters.
            Partition? partition = ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, swaggerObjectDefinition, queryObject, parameters, true);

            // Splits the defaults into path/query values and public query parameters; both go into
            // the base request that is cloned for every page.
            var (pathAndQueryParameters, publicQueryParametersNewList) = GetDefaultParameters(
                owner,
                executionOptions,
                sqlExecutionStep,
                swaggerObjectDefinition,
                partition,
                selectOperation,
                queryObject,
                parameters
            );

            // Values which are not part of the URI path are parameters for this request.
            var swaggerRequest = BuildSwaggerRequest(
                owner,
                executionOptions,
                sqlExecutionStep,
                selectOperation,
                fullQualifiedName,
                partition,
                queryObject,
                parameters,
                selectOperationUrl,
                pathAndQueryParameters,
                publicQueryParametersNewList,
                traceInformationProjection
            );

            // rowsRetrieved is increased by reference in ReadDataFromJsonToken and drives both
            // paging and the row limit; rowsYielded only counts document and void rows.
            var rowsRetrieved    = 0L;
            var rowsYielded      = 0L;
            var pagesRetrieved   = 0;
            // Sets the initial capacity of a page's row list: the calculated page size, but never
            // below 100. After each page it becomes that page's row count.
            var typicalRowsPerPage = Math.Max(GetCalculatedPageSize(owner, executionOptions), 100);

            // Values stored here are filled into pseudo columns of every row and are passed to
            // request preparation and to paging decisions.
            var additionalResultInformation = new AdditionalResultInformation();

            // With a partition, every row can carry its code and name as pseudo columns.
            if (partition != null)
            {
                additionalResultInformation["partition_code"] = partition.Code;
                additionalResultInformation["partition_name"] = partition.Name;
            }

            // Add parameters to pseudo columns.
            if (parameters != null)
            {
                // Each argument value is exposed under its parameter name, so the inputs that
                // produced a row can be selected next to it.
                foreach (var parameter in parameters)
                {
                    additionalResultInformation[parameter.Name] = parameter.Value;
                }
            }

            // Resolves the request URL against the API base URL once; page URLs are built from
            // this absolute base.
            var swaggerRequestBaseUrl = HttpWorker.MakeUrlAbsolute(swaggerRequest.Url, GetApiBaseUrlTrimSlash(owner, executionOptions, swaggerObjectDefinition));

            // Maps each flattened JSON path seen on any page to the kind of its first occurrence;
            // it is filled only when hints are enabled.
            var allJsonPathsInUse = new Dictionary<string, JsonRefKind>();

            var giveHintsToReduceFieldCount = GetGiveHintsToReduceFieldCount(owner, executionOptions, swaggerObjectDefinition);

            // A next-page URL returned by HasMoreResults replaces the request URL when the next
            // page is cloned; null keeps the built URL.
            string? forcedNextPageUrl = null;

            var fetchNextPage           = true;
            // Holds the cache key of the previous page, so a page that comes back from the same
            // cache entry can be detected.
            string? previousCacheKey = null;

            // Counts attempts on the current page. Retries happen only while this count is below
            // the configured maximum. For example, with a maximum of 3, the first and second parse
            // failures are retried and the third is raised.
            var invalidJsonTries = 1;
            // Starting delay before a retry; it grows after each retry up to the configured
            // ceiling.
            var sleepInvalidJsonMs =  httpWorkerConfig.invalidJsonOnGetSleepInitialMs;

            List<string> produces;

            string? preferredMimeType;

            if (!String.IsNullOrEmpty(swaggerRequest.Accept) && swaggerRequest.Accept != "*/*")
            {
                produces          = [swaggerRequest.Accept];
                preferredMimeType = swaggerRequest.Accept;
            }
            else
            {
                // Without a usable Accept, the content types come from the operation's responses
                // and the preferred type is picked from the operation.
                produces          = SwaggerSchemaImporter.GetResponseContentTypes(selectOperation);
                preferredMimeType = GetPreferredMimeType(owner, executionOptions, selectOperation);
            }

            bool producesBinaryDocument;
            bool producesJson;
            bool producesTextDocument;
            bool producesCsvDocument;
            bool producesXmlDocument;
            bool producesImageDocument;

            // With no preferred type, the response is handled as JSON.
            if (preferredMimeType == null)
            {
                producesBinaryDocument = false;
                producesJson           = true;
                producesTextDocument   = false;
                producesCsvDocument    = false;
                producesXmlDocument    = false;
                producesImageDocument  = false;
            }
            else
            {
                // PDF, octet-stream and xlsx are handled as opaque bytes.
                producesBinaryDocument = preferredMimeType == "application/pdf"
                                         || preferredMimeType == "application/octet-stream"
                                         || preferredMimeType == "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                // A prefix test is used, so a value such as application/json; charset=utf-8 still
                // selects JSON.
                producesJson = preferredMimeType.StartsWith("application/json")
                               || preferredMimeType.StartsWith("application/hal+json");

                // Text, CSV, XML and image are taken from the whole content-type list, not only
                // from the preferred type, so several flags can be set at once.
                producesTextDocument = produces.Contains("text/plain");
                producesCsvDocument = produces.Contains("text/csv");
                producesXmlDocument = produces.Contains("text/xml") || produces.Contains("application/xml");
                producesImageDocument = produces.Contains("image/png") || produces.Contains("image/jpeg") || produces.Contains("image/jpg");
            }

            // A binary preferred type overrides every other format, so the bytes are never read as
            // text.
            if (producesBinaryDocument)
            {
                producesTextDocument = false;
                producesCsvDocument = false;
                producesJson = false;
                producesXmlDocument = false;
                producesImageDocument = false;
            }

            // Fails before any request is sent when none of the formats handled below applies.
            if (!producesJson && !producesBinaryDocument && !producesTextDocument && !producesCsvDocument && !producesXmlDocument && !producesImageDocument)
            {
                var joinedProduces             = StringifyFormat.JoinNull(", ", produces);
                var joinedAcceptableMimeTypesInPeriod = StringifyFormat.JoinNull(", ", SupportedMimeTypesImplemented);

                string tag;

                // One content type and several content types use different hint texts; both list
                // the content types that were found.
                if (produces.Count == 1)
                {
                    tag = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr045_hint1_par1"), joinedProduces);
                }
                else
                {
                    tag = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr045_hint2_par1"), joinedProduces);
                }

                throw new ValidationException(
                    owner, executionOptions, "itgensgr175",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr045_msg_par2"), fullQualifiedName, joinedAcceptableMimeTypesInPeriod),
                    tag,
                    partitionCode: partitionCode
                );
            }

            // Cache settings depend on the execution options and on whether the source is public.
            // They are shared by every fetch and by cache eviction.
            var cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(
                owner,
                executionOptions,
                IsPublicDataSource
            );

            // Fetches and yields one page per pass. The loop repeats while fetchNextPage is true,
            // and a retry's continue jumps to that same test with the flag unchanged.
            do
            {
                // Checked before each request, so a cancelled query stops between pages.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // Each page works on its own clone of the base request, so paging changes made by
                // PrepareSwaggerRequest never reach the next clone.
                var getRequest = swaggerRequest.Clone(owner, executionOptions, forcedNextPageUrl);

                // Add information for next page or similar information requiring information from last page.
                PrepareSwaggerRequest(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    swaggerObjectDefinition,
                    getRequest,
                    selectOperation,
                    queryObject,
                    parameters,
                    partition?.Code,
                    pagesRetrieved,
                    additionalResultInformation   
                );

                // Passed to both fetch methods, so every page asks for the latest data.
                var forceLatestData = true;

                // The final URL depends on the prepared request, so it is built after preparation
                // on every pass.
                var fullOperationUrl                   = ConstructUrlForSwaggerRequest(owner, executionOptions, getRequest, swaggerObjectDefinition, swaggerRequestBaseUrl);
                var queryParameters                    = getRequest.PublicQueryParameters;
                ExecutionStatistics? executionStatistics;

                string? responseText;
                byte[]? responseData;

                // Bytes are fetched for binary documents and for image-only responses; every other
                // case is fetched as text.
                if (producesBinaryDocument || (producesImageDocument && !producesJson && !producesTextDocument && !producesCsvDocument && !producesXmlDocument))
                {
                    responseText = null;

                    ExecuteSwaggerRequestBytes(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sessionIOAction,
                        selectOperation,
                        getRequest,
                        partitionCode,
                        swaggerObjectDefinition,
                        queryObject,
                        fullQualifiedName,
                        fullOperationUrl,
                        forceLatestData,
                        cacheSettings,
                        parameters,
                        preferredMimeType,
                        queryParameters,
                        out responseData,
                        out executionStatistics
                    );
                }
                else
                {
                    responseData = null;

                    ExecuteSwaggerRequest(
                        owner,
                        executionOptions,
                        sessionIOAction,
                        selectOperation,
                        getRequest,
                        partitionCode,
                        swaggerObjectDefinition,
                        queryObject,
                        fullQualifiedName,
                        fullOperationUrl,
                        forceLatestData,
                        cacheSettings,
                        parameters,
                        preferredMimeType,
                        queryParameters,
                        sqlExecutionStep,
                        out responseText,
                        out executionStatistics
                    );
                }


                // A non-empty cache key that equals the previous page's key means the same answer
                // would be read again and paging would never end.
                if (!String.IsNullOrEmpty(executionStatistics?.CacheKey) && executionStatistics.CacheKey == previousCacheKey)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions, "itgensgr176",
                        "Detecting repeating cache key. This will result in endless loops.",
                        parameter1: previousCacheKey,
                        partitionCode: partitionCode);
                }

                // A null or empty key is stored too, and the test above skips such keys.
                previousCacheKey = executionStatistics?.CacheKey;

                // Counted before parsing; a parse retry takes the increment back.
                pagesRetrieved += 1;

                // Each page gets its own pool of named arrays, shared by the row builders and by
                // the client-side conversion of this page.
                var namedArrayPool = new NamedArrayPool(100000);

                var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

                // Holds this page's rows until duplicate handling and conversion; no rows are kept
                // after the page is yielded.
                var rows = new List<NamedArray>(typicalRowsPerPage);

                // A null content-type list is handled as a void response: one row made only of
                // pseudo columns.
                if (produces != null)
                {
                    // JSON is tested first, so it wins over text, CSV, XML and image flags that
                    // may also be set.
                    if (producesJson)
                    {
                        JsonValueRef? answerToken;

                        try
                        {
                            // Parses the response text into a token; parse failures from here or
                            // from validation go to the catch clauses below.
                            answerToken = DeserializeJsonPlace(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                fullOperationUrl,
                                responseText,
                                fullOperationUrl,
                                swaggerObjectDefinition,
                                queryObject,
                                partitionCode,
                                parameters
                            );

                            // Validates the parsed response using the URL, the text and the
                            // execution statistics; it can throw like a parse failure.
                            ValidateJsonPlace(
                                owner,
                                executionOptions,
                                fullOperationUrl,
                                responseText,
                                executionStatistics
                            );
                        }
                        catch (Exception x) when (JsonProviderFromHttpBase.IsJsonParseFailure(x) && invalidJsonTries < httpWorkerConfig.invalidJsonOnGetMaxTries)
                        {
                            // Removes the bad answer from the caches so the retry fetches a fresh
                            // response instead of reading the cached invalid JSON again.
                            HttpWorker.EvictAnswerFromCachesByCacheId(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                this,
                                cacheSettings,
                                executionStatistics?.CacheKey,
                                swaggerObjectDefinition,
                                partitionCode, null
                            );

                            // Describes the retry for logging only; it is handed to the manager as
                            // a warning and never thrown.
                            var timedOutException = new DraritixSystemException(
                                owner, executionOptions, "itgenoda336",
                                $"Try again on receiving invalid JSON: try #{invalidJsonTries:N0}, maximum tries {httpWorkerConfig.invalidJsonOnGetMaxTries:N0}.",
                                parameter1: invalidJsonTries.ToString(),
                                innerException: x,
                                partitionCode: partitionCode,
                                tableName: swaggerObjectDefinition?.TableName
                            );

                            ((IBasicProviderManager)Manager).HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                timedOutException,
                                false,
                                null,
                                false,
                                null,
                                LoggingLevel.Warning,
                                null,
                                null,
                                null,
                                this
                            );

                            // Waits for the current delay multiplied by one plus a random
                            // variation factor, so retries from parallel calls spread out.
                            ThreadUtility.Sleep(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                (int) (sleepInvalidJsonMs *
                                       (1 + HttpWorker.NextTimeVariationOnExceptionFactor())),
                                "itgenoda789",
                                "invalid json rate limit swagger http api",
                                partitionCode: partitionCode,
                                tableName: swaggerObjectDefinition?.TableName,
                                consecutiveSleeps: invalidJsonTries
                            );

                            // Grows the delay geometrically with a ceiling. For example, with a
                            // start of 500 ms, a factor of 2 and a maximum of 3000 ms, the delays
                            // are 500, 1000, 2000 and then 3000 ms.
                            sleepInvalidJsonMs =
                                Math.Min(
                                    (long) (sleepInvalidJsonMs *
                                            httpWorkerConfig.invalidJsonOnGetSleepMultiplicator),
                                    httpWorkerConfig.invalidJsonOnGetSleepMaxMs
                                );

                            invalidJsonTries++;
                            // Undoes the page count, so the refetched page is counted as the same
                            // page by request preparation and paging.
                            pagesRetrieved -= 1;

                            // The retry may return the same cache key; clearing it keeps the
                            // repeating-key test from stopping a legitimate retry.
                            previousCacheKey = null;
                            // forcedNextPageUrl is left unchanged, so the next pass fetches the
                            // same page again.
                            continue;
                        }
                        catch (Exception x)
                        {
                            // Once retries are used up, a parse failure still evicts the cached
                            // answer, so a later query does not read the same invalid content.
                            if (JsonProviderFromHttpBase.IsJsonParseFailure(x))
                            {
                                HttpWorker.EvictAnswerFromCachesByCacheId(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    this,
                                    cacheSettings,
                                    executionStatistics?.CacheKey,
                                    swaggerObjectDefinition,
                                    partitionCode, null
                                );
                            }

                            // Attaches the raw response text to the exception data for diagnosis.
                            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-json", responseText);

                            // Errors from either JSON library are wrapped in an SQL error naming
                            // the URL; any other exception is rethrown unchanged.
                            if (x is Newtonsoft.Json.JsonException || x is System.Text.Json.JsonException)
                            {
                                throw new DraritixSqlException(owner, executionOptions, "itgenoda506",
                                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda506_user_message_par2"), fullOperationUrl, x.Message),
                                    innerException: x);
                            }

                            throw;
                        }

                        // A null token means no data, which ends paging.
                        if (answerToken != null)
                        {
                            // Turns the token into named-array rows with the walk information and
                            // the fields, adds pseudo columns, and increases rowsRetrieved.
                            ReadDataFromJsonToken(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                answerToken,
                                executionStatistics,
                                basePath,
                                allFieldTypes,
                                rows,
                                swaggerObjectDefinition,
                                fields,
                                queryObject,
                                parameters,
                                ref rowsRetrieved,
                                additionalResultInformation,
                                url: swaggerRequestBaseUrl,
                                partitionCode: partitionCode,
                                selectFields: queryObjectDefinedPseudoColumns,
                                fullQualifiedNameOverrule: fullQualifiedName,
                                namedArrayPool: namedArrayPool
                            );

                            if (giveHintsToReduceFieldCount)
                            {
                                foreach (var (jsonPath, value) in SwaggerSchemaImporter.Flatten(owner, executionOptions, answerToken, null))
                                {
                                    // Only the first sighting of a path is kept, together with its
                                    // value kind.
                                    if (!allJsonPathsInUse.ContainsKey(jsonPath))
                                    {
                                        allJsonPathsInUse.AddSafe(owner, executionOptions, jsonPath, value);
                                    }
                                }
                            }

                            (var nextFetch, var nextPageUrl) = HasMoreResults(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                swaggerObjectDefinition,
                                getRequest,
                                selectOperation,
                                fullOperationUrl,
                                partitionCode,
                                pagesRetrieved,
                                rowsRetrieved,
                                answerToken,
                                executionStatistics?.Headers,
                                additionalResultInformation
                            );

                            // HasMoreResults decides from the token, the headers and the counters;
                            // a returned URL is used as-is for the next clone.
                            fetchNextPage      = nextFetch;
                            forcedNextPageUrl = nextPageUrl;
                        }
                        else
                        {
                            fetchNextPage      = false;
                            forcedNextPageUrl = null;
                        }
                    }
                    else if (producesBinaryDocument | producesCsvDocument | producesTextDocument | producesXmlDocument | producesImageDocument)
                    {
                        object answerDocumentOrText;
                        string bytesColumnName;

                        // Text, CSV and XML keep the response string, while image and binary keep
                        // the bytes; each becomes one cell of a single row.
                        if (producesTextDocument)
                        {
                            answerDocumentOrText = responseText!;
                            // With exactly one declared field the cell takes that field's name;
                            // otherwise a fixed name for the format is used.
                            bytesColumnName      = fields.Count == 1 ? fields[0].Name : "TEXT";
                        }
                        else if (producesCsvDocument)
                        {
                            answerDocumentOrText = responseText!;
                            bytesColumnName      = fields.Count == 1 ? fields[0].Name : "CSV";
                        }
                        else if (producesXmlDocument)
                        {
                            answerDocumentOrText = responseText!;
                            bytesColumnName      = fields.Count == 1 ? fields[0].Name : "XML";
                        }
                        else if (producesImageDocument)
                        {
                            answerDocumentOrText = responseData!;
                            bytesColumnName      = fields.Count == 1 ? fields[0].Name : "IMAGE";
                        }
                        else
                        {
                            answerDocumentOrText = responseData!;
                            bytesColumnName      = fields.Count == 1 ? fields[0].Name : "DOCUMENT";
                        }

                        // The single row is taken from this page's pool with room for one value;
                        // pseudo columns are added next.
                        var namedArray = NamedArray.CreateWithPooling(
                            owner,
                            executionOptions,
                            namedArrayPool,
                            capacity: 1
                        );

                        namedArray[bytesColumnName] = answerDocumentOrText;

                        FillInPseudoColumnsDuringProcess(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            swaggerObjectDefinition,
                            null,
                            namedArray,
                            fields,
                            additionalResultInformation,
                            queryObjectDefinedPseudoColumns,
                            fullQualifiedName
                        );

                        rowsYielded += 1;

                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

                        rows.Add(namedArray);

                        // A document response is one row from one request, so no further page is
                        // fetched.
                        fetchNextPage = false;
                    }
                    else
                    {
                        // Reports every content type of the operation together with the table
                        // name.
                        var joinedProduces = StringifyFormat.JoinNull(", ", produces);

                        throw new DraritixSystemException(owner, executionOptions, "itgensgr177", $"Unsupported response content type(s) '{joinedProduces}' on table '{fullQualifiedName}'.", partitionCode: partitionCode);
                    }
                }
                else
                {
                    // void response.
                    var namedArray = NamedArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        namedArrayPool,
                        4);

                    // Even without a body, the row receives the pseudo columns, such as partition
                    // and argument values.
                    FillInPseudoColumnsDuringProcess(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        swaggerObjectDefinition,
                        null,
                        namedArray,
                        fields,
                        additionalResultInformation,
                        queryObjectDefinedPseudoColumns,
                        fullQualifiedName
                    );

                    rowsYielded += 1;

                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

                    rows.Add(namedArray);

                    fetchNextPage = false;
                }

                // The duplicate mode is read on every page and applied per page, with the primary
                // key field of the object definition.
                var duplicateRowHandling =
                    GetDuplicateRowHandlingModeUlt(owner, executionOptions, sqlExecutionStep, swaggerObjectDefinition);

                // The next page's row list starts with the capacity of this page's count.
                typicalRowsPerPage = rows.Count;

                // Adds the whole page's row count to session IO, on top of the single row counted
                // in the document and void branches.
                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rows.Count);

                var dataToAggregate = EnforceDuplicateRowHandling(
                    owner,
                    executionOptions,
                    rows,
                    fullQualifiedName,
                    swaggerObjectDefinition?.PrimaryKeyField,
                    duplicateRowHandling
                );

                // Yield result.
                var traceRowFilter = (DatabaseColumnDefinitionCollection?)null;

                // Converts the page's named arrays to sparse arrays with the declared field
                // definitions; no filters are applied here.
                var sparseArrays = ClientSideFilterNamedArrayRows(
                    owner,
                    executionOptions,
                    dataToAggregate,
                    new DatabaseColumnDefinitionCollection(owner, executionOptions, swaggerObjectDefinitionFields.Fields),
                    traceRowFilter,
                    filters: null,
                    namedArrayPool,
                    sparseArrayPool
                );

                // Yields row by row, so the caller consumes a page before the next request is
                // made.
                foreach (var sparseArray in sparseArrays)
                {
                    // Checks cancellation against the rows counted so far before each row is
                    // handed out.
                    CheckCancellationOnRowsRead(
                        owner,
                        executionOptions,
                        rowsYielded
                    );

                    // The finally block below ends the span when enumeration finishes or the
                    // caller disposes the enumerator early.
                    yield return sparseArray;
                }

                // The limit is checked after a whole page has been yielded, so the last page can
                // exceed the requested number of rows.
                if (queryObject != null && queryObject.NumberOfRows > 0
                                        && rowsRetrieved >= queryObject.NumberOfRows)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Requested number of rows {queryObject.NumberOfRows:N0} has been fetched: {rowsRetrieved:N0} rows.",
                        "itgensgr178",
                        LoggingLevel.Info,
                        partitionCode: partitionCode,
                        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds,
                        rows: rowsRetrieved
                    );

                    fetchNextPage = false;
                }

                // Cleared, so the next page's statistics come only from its own fetch.
                executionStatistics = null;
            } while (fetchNextPage);

            // The hint checks run only after paging has completed normally, because they need the
            // paths from every page.
            if (giveHintsToReduceFieldCount)
            {
                // A warning is issued only when there are more than 25 fields for each JSON path
                // that was actually seen.
                const int MinimalRatioToBeWorthReporting = 25;
                
                // With a base path, only paths under it are kept, and the prefix with its period
                // is removed. For example, base "data" turns "data.id" into "id" and drops
                // "meta.count".
                if (!String.IsNullOrEmpty(basePath))
                {
                    var basePathWithPeriod       = $"{basePath}.";
                    var basePathWithPeriodLength = basePathWithPeriod.Length;

                    allJsonPathsInUse =  allJsonPathsInUse
                        .Where(i => i.Key.StartsWith(basePathWithPeriod))
                        .ToDictionarySafe(
                            owner,
                            executionOptions,
                            i => i.Key.Substring(basePathWithPeriodLength),
                            i => i.Value
                        );
                }

                // Without any seen paths there is nothing to compare, so both checks are skipped.
                if (allJsonPathsInUse.Any())
                {
                    // For example, 3000 fields against 40 seen paths: 40 × 25 = 1000 < 3000, so
                    // the hint is raised if 3000 also exceeds the discovered-column maximum.
                    if (fields.Count > MaximumDiscoveredColumnCount
                        && fields.Count > allJsonPathsInUse.Count * MinimalRatioToBeWorthReporting
                       )
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"WARNING! You might want to reduce this number {fields.Count:N0} of available fields. It slows down calculation considerably and most of them are empty probably.",
                            "itgensgr179",
                            LoggingLevel.Warning,
                            partitionCode: partitionCode,
                            rows: fields.Count
                        );

                        // Pairs each field with a flag that is true when its source path is empty
                        // or a prefix of some seen path, and false otherwise.
                        var fieldsWithIsPresentConditions = fields
                            .Select(
                                i =>
                                {
                                    var field = i;

                                    // Tracing "x.y" with no seen path starting with it: the first
                                    // test is true, the second keeps it true, and the flag
                                    // returned below is false.
                                    var anyPresent =
                                        (!String.IsNullOrEmpty(field.SourcePath) &&
                                         (!allJsonPathsInUse.Any(j => j.Key.StartsWith(field.SourcePath))));

                                    anyPresent &=
                                        (!allJsonPathsInUse.Any(
                                            l => !String.IsNullOrEmpty(field.SourcePath) && l.Key.StartsWith(field.SourcePath)))
                                        ;

                                    return (field, !anyPresent);
                                }
                            )
                            .ToList();

                        // Groups fields whose flag is false into path prefixes, each with the
                        // number of columns it would save.
                        var nonConsecutiveCondenses = CondenseNonMatches(owner, executionOptions, fieldsWithIsPresentConditions);

                        // Each line is a ready-to-paste IgnoreRuleForType entry with the prefix
                        // and the columns it saves.
                        string hintMessage =
                            $"Optimize current excessive number {fields.Count:N0} of columns of object {fullQualifiedName} by including these in JsonPathsNotToBeDescended:{Environment.NewLine}" +
                            StringifyFormat.JoinNull(Environment.NewLine, nonConsecutiveCondenses.Select(i => $"                , new IgnoreRuleForType(\"{fullQualifiedName}\", \"{i.Key}\") // {i.Value} columns saved."));

                        DraritixTrace.WriteLine(
                            owner, executionOptions, hintMessage,
                            "itgensgr180",
                            LoggingLevel.Info,
                            tableName: fullQualifiedName,
                            partitionCode: partitionCode
                        );

                        // Stops the query after logging, so the hint cannot be missed.
                        throw new DraritixSystemException(owner, executionOptions, "itgensgr181", hintMessage, partitionCode: partitionCode);
                    }

                    // The set of source paths that columns already map to; empty paths are left
                    // out.
                    var knownColumnJsonPaths =
                        new HashSet<string>(fields.Select(i => i.SourcePath).WhereNotNullOrEmpty());

                    var notReferencedJsonSourcePaths = new List<(string path, JsonRefKind kind)>();

                    foreach (var jsonPath in allJsonPathsInUse)
                    {
                        var jsonPathString = jsonPath.Key;
                        var jsonPathKind = jsonPath.Value;

                        // Paths containing "[*]" are array element paths and are never reported.
                        if (!knownColumnJsonPaths.Contains(jsonPathString) && !jsonPathString.Contains("[*]"))
                        {
                            notReferencedJsonSourcePaths.Add((jsonPathString, jsonPathKind));
                        }
                    }

                    if (notReferencedJsonSourcePaths.Count > 0)
                    {
                        var unexpectedMessage                    = "itgensgr182";
                        var messageUnexpectedColumnJsonPaths     = $"The following {notReferencedJsonSourcePaths.Count:N0} JSON paths contain values but are not included as columns of table '{fullQualifiedName}' on '{selectOperation.Path}'.";

                        // Tuples sort by path first and then by kind, so the list comes out in a
                        // stable order.
                        notReferencedJsonSourcePaths.Sort();

                        var notReferencedJsonSourcePathsText = StringifyFormat.JoinNull(Environment.NewLine, notReferencedJsonSourcePaths.Select(x => $"{x.path} ({x.kind})"));
                        var detailedMessage                  = $"Make sure the paths have not been listed as excluded in JsonPathsNotToBeDescended:{Environment.NewLine}{notReferencedJsonSourcePathsText}{Environment.NewLine}Alternatively you can temporarily disable this check by setting the ignore-values-unknown-path setting to true.";

                        var x = new DraritixSystemException(
                            owner,
                            executionOptions,
                            unexpectedMessage,
                            messageUnexpectedColumnJsonPaths,
                            detailedMessage,
                            parameter1: fullQualifiedName,
                            partitionCode: partitionCode
                        );

                        // Unless IgnoreValuesUnknownPath is set, the unmapped paths stop the
                        // query; with it set, they are only logged as a warning.
                        if (!IgnoreValuesUnknownPath)
                        {
                            throw x;
                        }

                        ((IBasicProviderManager)Manager).HandleUnexpectedException(
                            owner,
                            executionOptions,
                            null,
                            x,
                            false,
                            null,
                            false,
                            null,
                            LoggingLevel.Warning,
                            null,
                            null,
                            null,
                            null
                        );
                    }
                }
            }
        }
        finally
        {
            // Ends the activity span only when one was started, which covers both normal
            // completion and exceptions.
            if (spanStartInformation != null)
            {
                executionOptions.EndActivitySpanLocked(owner, spanStartInformation);
            }
        }
    }
}
