/*
 * Runs one Swagger/OpenAPI function call and returns its rows lazily. It checks the supplied
 * arguments against the function's parameters and builds one base request. It then loops page by
 * page: it clones and prepares the request, picks how to read the response from its MIME type, and
 * yields the filtered rows of each page. Paging goes on while a JSON response reports more
 * results. It stops after a non-JSON response or once the requested row count is reached, and it
 * fails when two pages in a row return the same cache key. Because the method is an iterator,
 * nothing runs until enumeration starts. After the last page it can compare the JSON value paths
 * seen in the data with the defined columns and raise or report an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Sql;

using Newtonsoft.Json.Linq;

using NSwag;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// Abstract ancestor of a Swagger/OpenAPI 3 provider of generic information.
/// </summary>
public abstract partial class SwaggerProvider
    : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Executes the Swagger request.
    /// </summary>
    protected IEnumerable<ISparseArray> ExecuteSwaggerFunction(GlobalState globalState, ExecutionOptions? executionOptions, SwaggerFunctionDefinition functionDefinition, Dictionary<string, object?>? arguments, SqlExecutionStep? executionStep)
    {
        // The resolved function supplies the name, parameters and fields used below. Both the
        // function and its field list must exist, otherwise a system exception is thrown before
        // any request is made.
        var function = functionDefinition.GetFunction();

        if (function == null)
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgensgr183", "Missing function.");
        }

        if (function.Fields == null)
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgensgr184", "Missing function fields.");
        }

        // The function name serves as the table name in every error message, trace and pseudo
        // column below.
        string realTableName = function.Name;
        // These values are never reassigned in this method; they are passed on to the shared
        // helpers as they are. Every exception and trace below is tagged with partitionCode
        // "DEFAULT".
        string? descendPath = null;
        string partitionCode = "DEFAULT";
        QueryObject? queryObject = null;
        SwaggerObjectDefinition? queryObjectDefinition = null;
        string? queryEndpointRoute = null;

        ParameterList? argumentValues;

        // With arguments, each key must match a parameter name. Its value is converted to that
        // parameter's .NET type by DataUtility.ConvertTo and added under the parameter's
        // SourceDefaulted name. An unknown key fails the whole call at once, even if other keys
        // are valid.
        if (arguments != null && arguments.Count > 0)
        {
            if (function.Parameters == null)
            {
                throw new DraritixSqlException(globalState, executionOptions, "itgensgr185", "Arguments specified but no arguments on function '" + function.Name + "'.", partitionCode: partitionCode);
            }

            argumentValues = new ParameterList();

            // Declared once outside the loop; TryGetTableFunctionParameterByName fills it by ref
            // for each argument.
            TableFunctionParameter? parameter = null;

            foreach (var argument in arguments)
            {
                if (!function.Parameters.TryGetTableFunctionParameterByName(argument.Key, ref parameter))
                {
                    throw new DraritixSqlException(globalState, executionOptions, "itgensgr187", $"There is no argument with name '{argument.Key}' on function '{function.Name}'.", partitionCode: partitionCode);
                }

                var argumentValue = DataUtility.ConvertTo(globalState, executionOptions, parameter.DotnetDataType, argument.Value, null);

                argumentValues.Add(globalState, executionOptions, parameter.SourceDefaulted, parameter.DotnetDataType, argumentValue, null, false, false);
            }
        }
        else
        {
            // With no arguments, a required parameter is an error. The message lists their
            // SourceDefaulted names; for example, required "from" and "to" produce "...: from,
            // to.".
            if (function.Parameters != null)
            {
                string[] requiredArgumentNames = function.Parameters
                    .Where(p => p.IsRequired)
                    .Select(p => p.SourceDefaulted)
                    .ToArray();

                if (requiredArgumentNames.Length > 0)
                {
                    throw new DraritixSqlException(globalState, executionOptions, "itgensgr186", $"No arguments specified but required arguments on function '{function.Name}': {StringifyFormat.JoinNull(", ", requiredArgumentNames)}.", partitionCode: partitionCode);
                }
            }

            argumentValues = null;
        }

        // One input column per parameter, in parameter order with a zero-based index, whether or
        // not arguments were supplied. BuildSwaggerRequest receives these columns.
        var argumentColumns = new JsonDatabaseColumnDefinitionCollection();

        if (function.Parameters != null)
        {
            int columnIndex = 0;

            foreach (var functionParameter in function.Parameters)
            {
                argumentColumns.Fields.Add(new JsonDatabaseColumnDefinition(
                    globalState,
                    executionOptions,
                    columnIndex,
                    functionParameter.SourceDefaulted,
                    functionParameter.DotnetDataType,
                    functionParameter.DatabaseDataType,
                    isInputColumn: true
                ));

                columnIndex++;
            }
        }

        var fields = function.Fields;

        // Only fields that are JsonDatabaseColumnDefinition take part in JSON walking and in
        // naming single-value output columns. The full fields list is still used for client-side
        // filtering further down.
        var jsonColumnDefinitionList = new JsonDatabaseColumnDefinitionCollection(fields.OfType<JsonDatabaseColumnDefinition>());

        // Computed once and reused for every page.
        var jsonWalkInfoList = GetJsonWalkInfoList(globalState, executionOptions, jsonColumnDefinitionList);

        using ElasticApmSpanStartInformation? span = partitionCode != "DEFAULT"
            ? executionOptions?.StartElasticApmSpanLocked(globalState, "Partition " + partitionCode, "request", "http", null, "itgensgr174")
            : null;

        // The partition may be null, which is why its code and name are only recorded when it
        // exists.
        var partition = ValidatePartitionUse(globalState, executionOptions, executionStep!, partitionCode, queryObjectDefinition, queryObject, argumentValues, true);

        var functionSwaggerData = functionDefinition.OperationDescription;

        var targetUrl = functionDefinition.GetTargetUrl();

        var defaultParameters = GetDefaultParameters(globalState, executionOptions, executionStep, queryObjectDefinition, partition, functionSwaggerData, queryObject, argumentValues);

        // The base request is built once. Every page works on a clone of it, so this object is
        // never prepared or sent itself.
        var swaggerRequest = BuildSwaggerRequest(globalState, executionOptions, executionStep, functionSwaggerData, realTableName, partition,
            queryObject, argumentValues, targetUrl, defaultParameters, argumentColumns);

        // resultSetCount is raised by ReadDataFromJsonToken through ref and drives the row limit
        // check. logicalRowNumber counts only the single-value rows built for non-JSON responses.
        long resultSetCount = 0;
        long logicalRowNumber = 0;

        // Zero for the first PrepareSwaggerRequest call. It is incremented right after each
        // response, so HasMoreResults sees 1 after the first page.
        int pageNumber2 = 0;

        // At least 100: PageSize 50 with no requested size gives 100, and a requested size of 500
        // gives 500. It only sets the capacity of the row list, and after each page it becomes
        // that page's row count.
        int pageSize = Math.Max(RequestedPageSize ?? PageSize, 100);

        // Collects the partition code and name plus each argument value by name.
        // PrepareSwaggerRequest, ReadDataFromJsonToken, the pseudo columns and HasMoreResults all
        // receive it.
        var actualArgumentValuesFromURI = new AdditionalResultInformation();

        if (partition != null)
        {
            actualArgumentValuesFromURI[GenericProvider.ADDITIONAL_INFORMATION_PARTITION_CODE] = partition.Code;
            actualArgumentValuesFromURI[GenericProvider.ADDITIONAL_INFORMATION_PARTITION_NAME] = partition.Name;
        }

        if (argumentValues != null)
        {
            foreach (var param in argumentValues)
            {
                actualArgumentValuesFromURI[param.Name] = param.Value;
            }
        }

        // The base request URL made absolute against the API base URL. It is computed once and
        // reused for URL construction and pseudo columns on every page.
        string browserUrl = GenericProvider.MakeUrlAbsolute(swaggerRequest.Url, GetApiBaseUrlTrimSlash(globalState, executionOptions, queryObjectDefinition));
        // Accumulates across all pages. For each path only the first JToken type seen is kept,
        // because later duplicates are skipped.
        var jvalueProperties = new Dictionary<string, JTokenType>();
        bool giveHintsToReduceFieldCount = GetGiveHintsToReduceFieldCount(globalState, executionOptions, queryObjectDefinition);

        // nextLinkUrl is null for the first page and afterwards holds the URL returned by
        // HasMoreResults, which Clone receives. lastQueryUrlCacheKey holds the previous page's
        // cache key for loop detection.
        string? nextLinkUrl = null;
        string? lastQueryUrlCacheKey = null;

        bool hasMoreResults;

        do
        {
            // Only this clone is prepared and sent for the current page, so per-page changes are
            // made on it rather than on the base request.
            SwaggerRequest swaggerRequestToUse
                = swaggerRequest.Clone(globalState, executionOptions, nextLinkUrl);

            PrepareSwaggerRequest(
                globalState,
                executionOptions,
                executionStep,
                queryObjectDefinition,
                swaggerRequestToUse,
                functionSwaggerData,
                queryObject,
                argumentValues,
                partition?.Code,
                pageNumber2,
                actualArgumentValuesFromURI
            );

            var cacheSettings2
                = GetCacheSettingsFromExecutionOptions(globalState, executionOptions);

            // Always true here and passed unchanged to both request executors.
            bool forceRefresh = true;

            #region Determine preferred MIME type.
            List<string>? acceptableContentTypes;
            string? preferredMimeType;

            // Workaround to explicitly load specified Accept parameter instead of calculating an ACCEPT column.
            if (!string.IsNullOrEmpty(swaggerRequestToUse.Accept) && swaggerRequestToUse.Accept != "*/*")
            {
                acceptableContentTypes = new List<string>
                {
                    swaggerRequestToUse.Accept
                };

                preferredMimeType = swaggerRequestToUse.Accept;
            }
            else
            {
                acceptableContentTypes = GetAcceptableContentTypes(functionSwaggerData);

                preferredMimeType = GetPreferredMimeType(globalState, executionOptions, functionSwaggerData);
            }

            bool isBinaryFile;
            bool isJson;
            bool isOutputAsTextRequested;
            bool isOutputAsCsvRequested;
            bool isOutputAsXmlRequested;
            bool isOutputAsImageRequested;

            // JSON is matched by prefix, so "application/json; charset=utf-8" counts as JSON. The
            // text, CSV, XML and image flags test the acceptable list rather than the preferred
            // type, so several of them can be true at once.
            if (preferredMimeType != null)
            {
                isBinaryFile = preferredMimeType == "application/pdf" ||
                               preferredMimeType == "application/octet-stream" ||
                               preferredMimeType == "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

                isJson = preferredMimeType.StartsWith("application/json") ||
                         preferredMimeType.StartsWith("application/hal+json");

                isOutputAsTextRequested = acceptableContentTypes!.Contains("text/plain");
                isOutputAsCsvRequested = acceptableContentTypes.Contains("text/csv");
                isOutputAsXmlRequested = acceptableContentTypes.Contains("text/xml") || acceptableContentTypes.Contains("application/xml");
                isOutputAsImageRequested = acceptableContentTypes.Contains("image/png") || acceptableContentTypes.Contains("image/jpeg") || acceptableContentTypes.Contains("image/jpg");
            }
            else
            {
                // Without a preferred MIME type the response is treated as JSON.
                isBinaryFile = false;
                isJson = true;
                isOutputAsTextRequested =
                    isOutputAsCsvRequested =
                    isOutputAsXmlRequested =
                    isOutputAsImageRequested =
                        false;
            }

            // Binary takes precedence: every other flag is cleared, so the response is fetched as
            // bytes and returned as one row.
            if (isBinaryFile)
            {
                isOutputAsTextRequested
                    = isOutputAsCsvRequested
                        = isJson
                            = isOutputAsXmlRequested
                                = isOutputAsImageRequested
                                    = false;
            }
            #endregion

            #region Execution and flow.
            string? resultBody;
            byte[]? binaryFileBody;
            ExecutionStatistics? executionStatistics;

            // No usable category means the response cannot be read. The translated exception names
            // the table and the supported types, and the detail wording depends on whether one or
            // several acceptable types were offered.
            if (!(isJson || isBinaryFile || isOutputAsTextRequested || isOutputAsCsvRequested || isOutputAsXmlRequested || isOutputAsImageRequested))
            {
                var joinedMimeTypeList = StringifyFormat.JoinNull(", ", acceptableContentTypes);
                var joinedSupportedMimeTypeList = StringifyFormat.JoinNull(", ", SUPPORTED_MIME_TYPES);

                string messageDetail;

                if (acceptableContentTypes!.Count == 1)
                {
                    messageDetail = StringifyFormat.FormatSafe(
                        Translations.GetTranslationOfKey(globalState, executionOptions, "fenladex_sgr045_hint1_par1")!,
                    joinedMimeTypeList);
                }
                else
                {
                    messageDetail = StringifyFormat.FormatSafe(
                        Translations.GetTranslationOfKey(globalState, executionOptions, "fenladex_sgr045_hint2_par1")!,
                        joinedMimeTypeList);
                }

                throw new ValidationException(
                    globalState,
                    executionOptions,
                    "itgensgr175",
                    StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(globalState, executionOptions, "fenladex_sgr045_msg_par2")!,
                        realTableName, joinedSupportedMimeTypeList),
                    messageDetail,
                    partitionCode: partitionCode
                );
            }

            // The URL is built per page from the prepared clone, so a next-link or page change
            // shows up here.
            string url = ConstructUrlForSwaggerRequest(globalState, executionOptions, swaggerRequestToUse, queryObjectDefinition, browserUrl);

            string publicQueryParameters = swaggerRequestToUse.PublicQueryParameters;

            // Exactly one body is filled: bytes on the binary path, text on the other. The unused
            // one is set to null.
            if (isBinaryFile)
            {
                resultBody = null;

                ExecuteRequestForBinaryFile(
                    globalState,
                    executionOptions,
                    executionStep,
                    functionSwaggerData,
                    swaggerRequestToUse,
                    partitionCode,
                    queryObjectDefinition,
                    queryObject,
                    realTableName,
                    url,
                    forceRefresh,
                    cacheSettings2,
                    argumentValues,
                    preferredMimeType,
                    publicQueryParameters,
                    out binaryFileBody,
                    out executionStatistics
                );
            }
            else
            {
                binaryFileBody = null;

                ExecuteSwaggerRequest(
                    globalState,
                    executionOptions,
                    functionSwaggerData,
                    swaggerRequestToUse,
                    partitionCode,
                    queryObjectDefinition,
                    queryObject,
                    realTableName,
                    url,
                    forceRefresh,
                    cacheSettings2,
                    argumentValues,
                    preferredMimeType,
                    publicQueryParameters,
                    executionStep,
                    out resultBody,
                    out executionStatistics
                );
            }

            // Two pages in a row with the same non-empty cache key are treated as a loop that
            // would never end. A null or empty key skips the check.
            if (!string.IsNullOrEmpty(executionStatistics?.CacheKey) && executionStatistics!.CacheKey == lastQueryUrlCacheKey)
            {
                throw new DraritixSystemException(
                    globalState,
                    executionOptions,
                    "itgensgr176",
                    "Detecting repeating cache key. This will result in endless loops.",
                    null,
                    null,
                    lastQueryUrlCacheKey,
                    partitionCode: partitionCode
                );
            }

            // Stored only after the comparison, so each page is checked against the one before it.
            lastQueryUrlCacheKey = executionStatistics?.CacheKey;

            // Counted before HasMoreResults is called, so the helper receives the number of pages
            // already fetched.
            pageNumber2++;

            var rows = new List<NamedArray>(pageSize);

            // When no acceptable content type list exists, the final branch produces a single row
            // holding only pseudo columns and paging ends.
            if (acceptableContentTypes != null)
            {
                if (isJson)
                {
                    JToken? parsedResult;

                    try
                    {
                        // On a parse failure the raw body is attached to the exception's Data
                        // under "draritix-swagger-get-json". The exception is then rethrown with
                        // "throw;" so its original stack trace is kept.
                        parsedResult = DeserializeJson<JToken>(globalState, executionOptions, executionStep, url, resultBody, url, queryObjectDefinition, queryObject, partitionCode, argumentValues);
                    }
                    catch (Exception e) // Error handling of rethrow.
                    {
                        e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-get-json", resultBody);
                        throw;
                    }

                    // A null parse result produces no rows and ends paging.
                    if (parsedResult != null)
                    {
                        // Appends this page's rows to the list and raises resultSetCount by ref.
                        ReadDataFromJsonToken(globalState, executionOptions, executionStep, parsedResult, executionStatistics,
                            descendPath, jsonWalkInfoList, rows, queryObjectDefinition, jsonColumnDefinitionList,
                            queryObject, argumentValues, ref resultSetCount, actualArgumentValuesFromURI, browserUrl, partitionCode, queryEndpointRoute,
                            realTableName);

                        #region Passes: Give discovered non-array JValue properties to resolve
                        // Scalar value paths are gathered from every page only when hints are
                        // enabled. They feed the unknown-path check after the loop.
                        if (giveHintsToReduceFieldCount)
                        {
                            foreach (var jvalueProperty in CollectPathsOfJValueProperties(globalState, executionOptions, parsedResult, null))
                            {
                                if (!jvalueProperties.ContainsKey(jvalueProperty.Item1))
                                {
                                    jvalueProperties.Add(jvalueProperty.Item1, jvalueProperty.Item2);
                                }
                            }
                        }
                        #endregion

                        #region Pass: Determine whether there are more results and produce a new request to it, if not this will contain null.

                        // Returns a flag and the next URL; the URL is handed to Clone on the next
                        // pass.
                        var hasMoreResultsInfo = HasMoreResults(globalState, executionOptions, executionStep, queryObjectDefinition, swaggerRequestToUse, functionSwaggerData, url, partitionCode, pageNumber2, resultSetCount, parsedResult, executionStatistics?.Headers, actualArgumentValuesFromURI
                        );

                        hasMoreResults = hasMoreResultsInfo.Item1;
                        nextLinkUrl = hasMoreResultsInfo.Item2;
                        #endregion Pass: Determine whether there are more results and produce a new request to it, if not this will contain null.
                    }
                    else
                    {
                        hasMoreResults = false;
                        nextLinkUrl = null;
                    }
                }
                else if (isBinaryFile || isOutputAsTextRequested || isOutputAsCsvRequested || isOutputAsXmlRequested || isOutputAsImageRequested)
                {
                    // Text, CSV, XML and image responses store the string body; the binary path
                    // stores the byte array.
                    var actualValue = isOutputAsTextRequested || isOutputAsCsvRequested || isOutputAsXmlRequested || isOutputAsImageRequested
                            ? (object?)resultBody
                            : (object?)binaryFileBody
                        ;

                    // If exactly one JSON column is defined, its name is used. Otherwise a fixed
                    // name follows the first matching category in the order text, CSV, XML, image.
                    // For example, text/plain and text/csv both acceptable with two columns gives
                    // "TEXT".
                    var nameOfField = isOutputAsTextRequested
                        ? jsonColumnDefinitionList.Count == 1
                            ? jsonColumnDefinitionList[0].Name
                            : "TEXT"
                        : isOutputAsCsvRequested
                            ? jsonColumnDefinitionList.Count == 1
                                ? jsonColumnDefinitionList[0].Name
                                : "CSV"
                            : isOutputAsXmlRequested
                                ? jsonColumnDefinitionList.Count == 1
                                    ? jsonColumnDefinitionList[0].Name
                                    : "XML"
                                : isOutputAsImageRequested
                                    ? jsonColumnDefinitionList.Count == 1
                                        ? jsonColumnDefinitionList[0].Name
                                        : "IMAGE"
                                    : jsonColumnDefinitionList.Count == 1
                                        ? jsonColumnDefinitionList[0].Name
                                        : "DOCUMENT";

                    var row = new NamedArray(1)
                    {
                        { nameOfField, actualValue }
                    };

                    // Adds the pseudo columns, such as partition and argument values, to the
                    // single row.
                    FillInPseudoColumnsDuringProcess(
                        globalState,
                        executionOptions,
                        executionStep,

                        queryObjectDefinition,
                        null,
                        row,
                        jsonColumnDefinitionList,
                        actualArgumentValuesFromURI,
                        queryEndpointRoute,
                        realTableName);

                    logicalRowNumber++;

                    executionStatistics?.IncreaseLogicalSessionIORows(globalState, executionOptions, 1);
                    rows.Add(row);
                    // A non-JSON response yields exactly one row and never asks for another page.
                    hasMoreResults = false;
                }
                else
                {
                    var joinedMimeTypeList = StringifyFormat.JoinNull(", ", acceptableContentTypes);

                    throw new DraritixSystemException(
                        globalState,
                        executionOptions,
                        "itgensgr177",
                        $"Unsupported response content type(s) '{joinedMimeTypeList}' on table '{realTableName}'.",
                        partitionCode: partitionCode
                    );
                }
            }
            else
            {
                // Reached only when acceptableContentTypes is null. The row then carries nothing
                // but the pseudo columns.
                var row = new NamedArray(4);

                FillInPseudoColumnsDuringProcess(
                    globalState,
                    executionOptions,
                    executionStep,

                    queryObjectDefinition,
                    null,
                    row,
                    jsonColumnDefinitionList,
                    actualArgumentValuesFromURI,
                    queryEndpointRoute,
                    realTableName);

                logicalRowNumber++;

                executionStatistics?.IncreaseLogicalSessionIORows(globalState, executionOptions, 1);
                rows.Add(row);
                hasMoreResults = false;
            }
            #endregion Execution and flow.

            // Looked up for each page and applied only to that page's rows.
            var duplicateRowHandlingMode
                = GetDuplicateRowHandlingModeUlt(globalState, executionOptions,
                    executionStep, queryObjectDefinition);

            // Handle rows.
            pageSize = rows.Count;

            // Adds this page's row count to the logical I/O rows of the request's statistics.
            if (executionStatistics != null)
            {
                executionStatistics.IncreaseLogicalSessionIORows(globalState, executionOptions, rows.Count);
            }

            // Duplicates are detected by the primary key field of the query object definition,
            // when one is given.
            IEnumerable<NamedArray>? filteredRowsToReturn
                = HandleDuplicatesAndLimitNumberOfRows(globalState, executionOptions,
                    rows, realTableName, queryObjectDefinition?.PrimaryKeyField, duplicateRowHandlingMode);

            // No client-side filter property list is passed, so filtering relies on the fields
            // alone.
            DatabaseColumnDefinitionCollection? clientsideFilterPropertyList = null;

            var filteredRowsToReturnAsArrays
                = ClientSideFilterNamedArrayRows(globalState, executionOptions,
                    filteredRowsToReturn!, fields, clientsideFilterPropertyList, null);

            // Rows are yielded before the next page is requested. A consumer that stops
            // enumerating therefore stops further requests and skips the unknown-path check.
            foreach (var par in filteredRowsToReturnAsArrays)
            {
                yield return par;
            }

            #region Limit total number of rows by number of rows.
            // The check runs only after a whole page has been read. For example, with NumberOfRows
            // 250 and pages of 100, paging stops after the third page, when resultSetCount is 300.
            if (queryObject?.NumberOfRows > 0 && resultSetCount >= queryObject.NumberOfRows)
            {
                DraritixTrace.WriteLine(globalState, executionOptions, $"Requested number of rows {queryObject.NumberOfRows:N0} has been fetched: {resultSetCount:N0} rows.", "itgensgr178", loggingLevel: LoggingLevel.Debug, partitionCode: partitionCode);

                hasMoreResults = false;
            }
            #endregion Limit total number of rows by number of rows.
        }
        while (hasMoreResults);

        #region Give hint to reduce number of columns when too many defined and lots of null pathed unread.
        // Runs only after every page has been enumerated.
        if (giveHintsToReduceFieldCount)
        {
            const int FACTOR_LIMIT_UNKNOWN_PATHS = 10;
            const int FACTOR_LIMIT_UNKNOWN_PATHS_WHEN_NOT_IN_DEVELOPMENT = 25;

            // The threshold factor is 10 on a development workstation and 25 elsewhere.
            int factorLimitUnknownPaths
                = DraritixLicenseManager.RunsOnDraritixDevelopmentWorkstation(globalState, executionOptions)
                    ? FACTOR_LIMIT_UNKNOWN_PATHS
                    : FACTOR_LIMIT_UNKNOWN_PATHS_WHEN_NOT_IN_DEVELOPMENT
                ;

            // Keeps only the paths under the descend prefix and strips it. With descendPath
            // "data", the prefix "data." is 5 characters, so "data.items.id" becomes "items.id"
            // and "meta.count" is dropped.
            if (!string.IsNullOrEmpty(descendPath))
            {
                string realPrefixDotted = descendPath + ".";

                /* Elide repeating array counter indication from unknown paths.
                 * The colum is only one as per arrays are flattened.
                 */
                int instanceOfArrayLength__plus_1 = realPrefixDotted.Length;

                jvalueProperties = jvalueProperties
                    .Where(v => v.Key.StartsWith(realPrefixDotted))
                    .ToDictionary(v => v.Key.Substring(instanceOfArrayLength__plus_1), v => v.Value);
            }

            // Nothing is reported when no scalar value paths were found.
            if (jvalueProperties.Any())
            {
                // Too many columns means more than MaximumDiscoveredColumnCount and more than the
                // factor times the number of distinct value paths. For example, 12 paths with
                // factor 25 require over 300 columns before this fails.
                if (jsonColumnDefinitionList.Count > MaximumDiscoveredColumnCount && jsonColumnDefinitionList.Count > jvalueProperties.Count * factorLimitUnknownPaths)
                {
                    DraritixTrace.WriteLine(
                        globalState,
                        executionOptions,
                        $"WARNING! You might want to reduce this number {jsonColumnDefinitionList.Count:N0} of available fields. It slows down calculation considerably and most of them are empty probably.",
                        "itgensgr179",
                        loggingLevel: LoggingLevel.Info,
                        partitionCode: partitionCode
                    );

                    // Every column is passed with a false flag. The resulting keys are listed as
                    // value lines that can be added to JsonPathsNotToBeDescended.
                    var listOfColumnCounts
                        = CollectNullPathsInformation(globalState, executionOptions, jsonColumnDefinitionList.Select(c => (c, false)).ToList());

                    string message
                        = $"Optimize current excessive number {jsonColumnDefinitionList.Count:N0} of columns of object {realTableName} by including these in JsonPathsNotToBeDescended:" + Environment.NewLine +
                            StringifyFormat.JoinNull(Environment.NewLine, listOfColumnCounts
                                .Select(kvp =>
                                     $"   <value>{kvp.Key}</value>"
                                )
                        );

                    DraritixTrace.WriteLine(
                        globalState,
                        executionOptions,
                        message,
                        "itgensgr180",
                        loggingLevel: LoggingLevel.Debug,
                        realTableName: realTableName,
                        partitionCode: partitionCode
                    );

                    // Thrown after both traces, so the full suggestion list is logged at debug
                    // level even though the exception carries it as well.
                    throw new DraritixSystemException(
                        globalState,
                        executionOptions,
                        "itgensgr181",
                        message,
                        partitionCode: partitionCode
                    );
                }

                // Null or empty column names are excluded, so they can never match a path.
                HashSet<string> existingColumnNames
                        = new(jsonColumnDefinitionList.Select(c => c.Name).WhereNotNullOrEmpty());

                var listOfPathsOnDataWithoutColumn
                    = new List<(string path, JTokenType jtokentype)>();

                foreach (var kvp in jvalueProperties)
                {
                    var path = kvp.Key;
                    var jtokenType = kvp.Value;

                    // A path is reported only if no column has exactly that name and it contains
                    // no array marker.
                    if (
                            !existingColumnNames.Contains(path)
                        &&  !path.Contains(JSON_PATH_ARRAY)
                    ) // SWAGGER-004
                    {
                        listOfPathsOnDataWithoutColumn.Add((path, jtokenType));
                    }
                }

                if (listOfPathsOnDataWithoutColumn.Count > 0)
                {
                    string messageId = "itgensgr182";

                    string message = $"The following {listOfPathsOnDataWithoutColumn.Count:N0} JSON paths contain values but are not included as columns of table '{realTableName}' on '{functionSwaggerData.Path}'.";

                    // Sorted by the (path, type) tuple, so mainly by path.
                    string listOfDiscoveredUnknownPaths
                        = StringifyFormat.JoinNull(Environment.NewLine, listOfPathsOnDataWithoutColumn.OrderBy(e => e)
                            .Select(kvp => $"   <value>{kvp.path}</value>"
                        )
                    );

                    string messageDetail =
                        $"Make sure the paths have not been listed as excluded in JsonPathsNotToBeDescended:" +
                        $"{Environment.NewLine}{listOfDiscoveredUnknownPaths}" +
                        $"{Environment.NewLine}Alternatively you can temporarily disable this check by setting the ignore-values-unknown-path setting to true.";

                    Exception exceptionIfNeeded = new DraritixSystemException(
                        globalState,
                        executionOptions,
                        messageId,
                        message,
                        messageDetail,
                        null,
                        realTableName,
                        partitionCode: partitionCode
                    );

                    // When IgnoreValuesUnknownPath is set, the exception is not thrown but handed
                    // to HandleUnexpectedException, and the method then ends normally.
                    if (!IgnoreValuesUnknownPath)
                    {
                        throw exceptionIfNeeded;
                    }

                    Manager.HandleUnexpectedException(globalState, executionOptions, null, exceptionIfNeeded);
                }
            }
        }
        #endregion
    }
}
