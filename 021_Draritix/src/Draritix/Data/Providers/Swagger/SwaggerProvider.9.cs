/*
 * Turns one object definition and one partition into a lazily yielded sequence of rows by calling
 * an HTTP API described by an OpenAPI operation, following next-page links until the API or the
 * row limit says to stop. Each round trip clones the base request with the next URL, picks a
 * response format from the Accept header or the operation's declared content types, fetches either
 * text or bytes, and then parses JSON into rows or wraps a non-JSON body in a single-column row.
 * Pseudo columns, the last cache key, the row counters and the discovered JSON paths are carried
 * across iterations. After the last page, an optional check compares the JSON paths actually seen
 * against the defined columns and can fail the run with tuning hints. Definitions that are not
 * Swagger-based are passed on to the unstructured-URL reader.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;

using NSwag;

using System;
using System.Collections.Generic;
using System.Linq;
// ReSharper disable UseNegatedPatternMatching

namespace Draritix.Data.Providers.Swagger;

public abstract partial class SwaggerProvider
    : JsonProviderFromHttpWithOAuthBase
{
    #region Metode

    /// <summary>
    /// Iterator, so nothing runs until the caller enumerates, and the APM span is disposed only
    /// when enumeration finishes or the enumerator is disposed. The field-count check after the
    /// loop likewise runs only if the caller reads every row; stopping early skips it. Request work
    /// sits in try/catch blocks while the yield statements sit outside them, because C# forbids
    /// yield return inside a try that has a catch clause.
    /// </summary>
    private IEnumerable<NamedArray> BuildRowsFromDatabaseColumns(
        GlobalState                                globalState
    ,   ExecutionOptions?                          executionOptions
    ,   SqlExecutionStep?                          sqlExecutionStep
    ,   ObjectDefinition?                          od
    ,   string?                                    baseUrlSelect
    ,   string?                                    partitionCode
    ,   string?                                    basePath
    ,   string?                                    jsonPath
    ,   string?                                    requestedFull
    ,   QueryObject?                               query
    ,   ParameterList?                             queryParameterValueList
    ,   string?                                    callSafeName
    ,   AdditionalResultInformation?               partitionInformation
    )
    {
        using ElasticApmSpanStartInformation? elasticApmSpan =
            partitionCode != "DEFAULT"
                ? executionOptions?.StartElasticApmSpanLocked(
                    globalState
                ,   "Partition " + partitionCode
                ,   "request"
                ,   "http"
                ,   null
                ,   "itgenoda820")
                : null;

        // Any other definition type, or a null one, goes to the else branch at the end, which
        // forwards to BuildRowsFromUnstructuredUrl unchanged.
        if (od is SwaggerObjectDefinition swaggerObjectDefinition) {
            // Resolves the partition to use from the code, query and parameters; the result may be
            // null, and the null-conditional uses below depend on that.
            Partition? partition = ValidatePartitionUse(
                globalState
            ,   executionOptions
            ,   sqlExecutionStep
            ,   partitionCode
            ,   od
            ,   query
            ,   queryParameterValueList
            ,   true);

            // The select operation drives both content-type negotiation and the paging decision
            // made in HasMoreResults.
            OpenApiOperationDescription operation = swaggerObjectDefinition.SelectOperation;

            // Built once; each loop round clones it with the next URL, so changes made while
            // preparing one page do not leak into the next.
            SwaggerRequest parseUrl =
                BuildSwaggerRequest(
                    globalState
                ,   executionOptions
                ,   sqlExecutionStep
                ,   operation
                ,   swaggerObjectDefinition
                ,   partition
                ,   query
                ,   queryParameterValueList
                )
                ;

            // Passed by ref to ReadDataFromJsonToken, so only the JSON branch advances it; it is
            // what the row-limit check and HasMoreResults compare against.
            var rowsFetched = 0L;

            // Counts rows actually yielded to the caller, after duplicate filtering, whereas
            // rowsFetched counts rows read from the responses.
            var rowsReturned = 0L;

            // Counts completed requests, not rows; PrepareSwaggerRequest and HasMoreResults both
            // receive it, and it rises only after a request and its cache-key check succeed.
            var recordsProcessed = 0;

            // Initial list capacity for the first page, at least 100. For example, with
            // RequestedPageSize null and PageSize 50 it is Math.Max(50, 100) = 100; after each
            // JSON page it is reset to that page's row count.
            int outputBacklogCapacity = Math.Max(this.RequestedPageSize ?? this.PageSize, 100);

            // Values added as extra columns on every row: partition code and name when a partition
            // exists, plus each query parameter under its own name.
            var pseudoColumns = new AdditionalResultInformation();

            if (partition != null)
            {
                pseudoColumns[ADDITIONAL_INFORMATION_PARTITION_CODE] = partition.Code;
                pseudoColumns[ADDITIONAL_INFORMATION_PARTITION_NAME] = partition.Name;
            }

            if (queryParameterValueList is not null)
            {
                foreach (Parameter parameter in queryParameterValueList)
                {
                    pseudoColumns[parameter.Name] = parameter.Value;
                }
            }

            // -------------------------------------------------------------
            // Access data.
            // -------------------------------------------------------------

            string absoluteUrl = MakeUrlAbsolute(parseUrl.Url, this.GetApiBaseUrlTrimSlash(
                globalState
            ,   executionOptions
            ,   od));

            // Collects every JSON path seen across all pages with the type seen first, for the
            // field-count check after the loop.
            Dictionary<string, JTokenType> discoveredJsonPaths = new();
            
            // When false, no paths are collected and the whole post-loop check is skipped.
            bool giveHintsToReduceFieldCount =
                this.GetGiveHintsToReduceFieldCount(globalState, executionOptions, od);

            // Null on the first round, so Clone starts from the original URL; afterwards it holds
            // the URI returned by HasMoreResults.
            string? nextUrl = null;
            // Cache key of the previous request, used to detect two consecutive requests that
            // resolve to the same cached call.
            string? lastCacheKey = null;

            bool continueFetching;
            
            // Every branch below sets continueFetching, so the loop condition is always assigned
            // before it is read.
            do
            {
                // These locals are declared outside the try so that the code after the catch,
                // where the yield statements live, can still read them.
                SwaggerRequest parseUrlNew;

                List<string>? responseContentTypes;

                string? preferredMimeType;

                bool isBinary;
                bool prefersJson;
                bool supportsText;
                bool supportsCsv;
                bool supportsXml;
                bool supportsImage;

                string? requestUrl;

                string? resultShapedByAccept;

                byte[]? resultAsBinary;

                ExecutionStatistics? executionStatistics;

                // Any failure while preparing or executing the request gets the partition context
                // attached in the catch below.
                try
                {
                    // The clone takes nextUrl, so from the second round on the request targets the
                    // next page the previous response pointed to.
                    parseUrlNew = parseUrl.Clone(globalState, executionOptions, nextUrl);

                    this.PrepareSwaggerRequest(
                        globalState
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   swaggerObjectDefinition
                    ,   parseUrlNew
                    ,   operation
                    ,   query
                    ,   queryParameterValueList
                    ,   partition?.Code
                    ,   recordsProcessed
                    ,   pseudoColumns);
                    
                    // Read on each round, and handed to both the binary and the text fetch.
                    var cacheSettings = this.GetCacheSettingsFromExecutionOptions(globalState, executionOptions);
                    
                    bool useCache = true;

                    if (!string.IsNullOrEmpty(parseUrlNew.Accept) && parseUrlNew.Accept != "*/*")
                    {
                        responseContentTypes = new ()
                        {
                            parseUrlNew.Accept
                        };

                        preferredMimeType = parseUrlNew.Accept;
                    }
                    else
                    {
                        // Without a usable Accept, the operation's declared response types and the
                        // configured preferred type decide; either may be null.
                        responseContentTypes = this.GetPossibleResponseContentTypes(operation);

                        preferredMimeType = this.GetPreferredMimeType(globalState, executionOptions, operation);
                    }

                    // With no preferred type, JSON is assumed and every other format flag is
                    // cleared; if the type list is also null, the empty-structure branch below
                    // applies.
                    if (preferredMimeType == null)
                    {
                        isBinary = false;
                        prefersJson = true;
                        supportsText = false;
                        supportsCsv = false;
                        supportsXml = false;
                        supportsImage = false;
                    }
                    else
                    {
                        // An exact match on one of three MIME types, so a value carrying
                        // parameters such as a charset is not treated as binary.
                        isBinary = preferredMimeType
                                        is "application/pdf"
                                        or "application/octet-stream"
                                        or "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"
                                            ;

                        // StartsWith lets values such as "application/json; charset=utf-8" still
                        // count as JSON.
                        prefersJson = preferredMimeType.StartsWith("application/json") || preferredMimeType.StartsWith("application/hal+json");
                        // The text, CSV, XML and image flags look at all declared response types,
                        // not just the preferred one, so several can be true at once.
                        supportsText = responseContentTypes.Contains("text/plain");
                        supportsCsv = responseContentTypes.Contains("text/csv");
                        supportsXml = responseContentTypes.Contains("text/xml") || responseContentTypes.Contains("application/xml");
                        supportsImage = responseContentTypes.Contains("image/png") || responseContentTypes.Contains("image/jpeg") || responseContentTypes.Contains("image/jpg");
                    }

                    // Clearing every other flag makes a binary type take the final else in the
                    // output branch and return the raw bytes.
                    if (isBinary) {
                        // Allow hacks without content negotiation and expliciete support of certain types! Just pass the raw result.
                        supportsText = false;
                        // Clearing CSV ensures the bytes, not a text body, become the value.
                        supportsCsv = false;
                        // Clearing prefersJson keeps the JSON parser away from a binary body.
                        prefersJson = false;
                        // Clearing XML keeps the XML branch from taking the row.
                        supportsXml = false;
                        // Clearing image keeps the image branch from taking the row.
                        supportsImage = false;
                    }

                    // No format this method can turn into rows: fails before any HTTP call with a
                    // translated message listing the API's types and the types that can be
                    // enabled.
                    if (!prefersJson && !isBinary && !supportsText && !supportsCsv && !supportsXml && !supportsImage)
                    {
                        // Comma-separated list of the response types the API declares, used in the
                        // message.
                        string supportCommaList   = Draritix.Basics.StringifyFormat.JoinNull( ", ", responseContentTypes);
                        // Comma-separated list of the MIME types that can be enabled, used in the
                        // message.
                        string possibleEnumerated = Draritix.Basics.StringifyFormat.JoinNull(", ", MimeTypesToMakePossible);

                        // The hint text differs depending on whether the API declares one type or
                        // several.
                        string message =
                            responseContentTypes.Count == 1
                                ? Helpers.Translations.GetTranslationOfKey(globalState, executionOptions, "fenladex_sgr045_hint1_par1").FormatSafe(supportCommaList)
                                : Helpers.Translations.GetTranslationOfKey(globalState, executionOptions, "fenladex_sgr045_hint2_par1").FormatSafe(supportCommaList);

                        // The validation error names the fully qualified table and the enableable
                        // types, and reports the partition code as the actual outcome.
                        throw new ValidationException(
                            globalState
                        ,   executionOptions
                        ,   "itgensgr045"
                        ,   Helpers.Translations.GetTranslationOfKey(globalState, executionOptions, "fenladex_sgr045_msg_par2").FormatSafe(
                                od.GetFullQualifiedName(globalState, executionOptions, sqlExecutionStep),
                                possibleEnumerated)
                        ,   message
                        ,   indicationOutcomeActual: partitionCode
                        );
                    }

                    // Combines the cloned request with the absolute base URL computed once before
                    // the loop.
                    requestUrl = this.ConstructUrlForSwaggerRequest(
                        globalState
                    ,   executionOptions
                    ,   parseUrlNew
                    ,   swaggerObjectDefinition
                    ,   absoluteUrl);

                    // Passed to both fetch paths together with the request URL.
                    string? publicQueryParameters = parseUrlNew.PublicQueryParameters;

                    // Exactly one of resultShapedByAccept and resultAsBinary is filled on each
                    // round; the other is set to null.
                    if (isBinary) {
                        // A binary response produces no text.
                        resultShapedByAccept = null;

                        // Returns raw bytes plus statistics; the bytes become the value of the
                        // single DOCUMENT-style row below.
                        this.GetAsBinaryResponse(
                            globalState
                        ,   executionOptions
                        ,   sqlExecutionStep
                        ,   operation
                        ,   parseUrlNew
                        ,   partitionCode
                        ,   swaggerObjectDefinition
                        ,   query
                        ,   callSafeName
                        ,   requestUrl
                        ,   useCache
                        ,   cacheSettings
                        ,   queryParameterValueList
                        ,   preferredMimeType
                        ,   publicQueryParameters
                        ,   out resultAsBinary
                        ,   out executionStatistics
                        );
                    } else {
                        // A text response produces no bytes.
                        resultAsBinary = null;

                        // Returns the response body as text, shaped by the negotiated Accept, plus
                        // statistics whose cache key and headers are used below.
                        this.ExecuteSwaggerRequest(
                            globalState
                        ,   executionOptions
                        ,   operation
                        ,   parseUrlNew
                        ,   partitionCode
                        ,   swaggerObjectDefinition
                        ,   query
                        ,   callSafeName
                        ,   requestUrl
                        ,   useCache
                        ,   cacheSettings
                        ,   queryParameterValueList
                        ,   preferredMimeType
                        ,   publicQueryParameters
                        ,   sqlExecutionStep
                        ,   out resultShapedByAccept
                        ,   out executionStatistics
                        );
                    }

                    // Two consecutive requests with the same non-empty cache key would return the
                    // same page again, so paging would loop; this stops it with an error that
                    // carries the key and the statistics.
                    if (!string.IsNullOrEmpty(executionStatistics?.CacheKey)
                        && executionStatistics.CacheKey == lastCacheKey)
                    {
                        // The repeated key is stored as the exception's SQL statement, and the
                        // partition code as the actual outcome.
                        DraritixSystemException duplicateCacheKeyException = new DraritixSystemException(
                            globalState
                        ,   executionOptions
                        ,   "itgensgr134"
                        ,   "Detected identical cache key values between two consecutive API calls."
                        ,   "Analyze the origin of the duplicate cache key values and make unique across a sequence of retrievals."
                        ,   sqlStatement: lastCacheKey
                        ,   indicationOutcomeActual: partitionCode);

                        // Adds the statistics text so the two repeated calls can be told apart
                        // when analysing the error.
                        duplicateCacheKeyException.Data.AddOrKeepUntyped(
                            globalState, executionOptions
                        ,   "draritix-swagger-fetch-exec-statistics"
                        ,   executionStatistics?.ToString());

                        // Thrown inside the try, so the catch below also adds the partition
                        // context before it propagates.
                        throw duplicateCacheKeyException;
                    }
                    else
                    {
                        // An empty or missing key is stored too, and a null key never triggers the
                        // duplicate check on the next round.
                        lastCacheKey = executionStatistics?.CacheKey;
                    }

                    // Raised only after a request and its cache-key check succeed.
                    recordsProcessed++;
                }
                catch (Exception e)
                {
                    // Adds the service URL, partition, base path, table, query and call name to
                    // the exception, then rethrows with throw; so the original stack trace is
                    // kept.
                    e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-service-url", baseUrlSelect);
                    e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-partition-code", partitionCode);
                    e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-base-path", basePath);
                    e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-table-name", od?.TableName);
                    e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-query", query?.ToString());
                    e.Data.AddOrKeepUntyped(
                        globalState, executionOptions
                    ,   "draritix-swagger-fetch-partition-call-safe-name"
                    ,   callSafeName);

                    // Bare throw keeps the original exception type and stack trace.
                    throw;
                }

                // No declared response types: yields one row holding only pseudo columns and stops
                // paging.
                if (responseContentTypes is null)
                {
                    // Starts with room for 4 entries; it receives only the pseudo columns filled
                    // in below.
                    NamedArray emptyStructure = new(4);

                    this.FillInPseudoColumnsDuringProcess(
                        globalState
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   od
                    ,   null
                    ,   emptyStructure
                    ,   requestedFull
                    ,   pseudoColumns
                    ,   partitionInformation
                    ,   callSafeName);

                    // The returned-row and logical I/O counters both count this row.
                    rowsReturned++;
                    // Counts one logical row against the statistics.
                    executionStatistics?.IncreaseLogicalSessionIORows(globalState, executionOptions, 1);

                    // The caller receives this row before paging is marked as finished.
                    yield return emptyStructure;

                    // No declared types means there are no further pages to follow.
                    continueFetching = false;
                }
                else if (prefersJson)
                {
                    // Parsed outside the request try, in its own try, so a parse failure can also
                    // record the raw response text.
                    JToken? responseAsJToken;
                    
                    try
                    {
                        // The request URL is passed twice, and the partition and parameters go
                        // along for error context.
                        responseAsJToken = DeserializeJson<JToken>(
                            globalState
                        ,   executionOptions
                        ,   sqlExecutionStep
                        ,   requestUrl
                        ,   resultShapedByAccept
                        ,   requestUrl
                        ,   od
                        ,   query
                        ,   partitionCode
                        ,   queryParameterValueList
                        );
                    }
                    catch (Exception e)
                    {
                        // Same context as the request failure handler, plus the raw body under
                        // draritix-swagger-get-json.
                        e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-service-url", baseUrlSelect);
                        e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-partition-code", partitionCode);
                        e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-base-path", basePath);
                        e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-table-name", od?.TableName);
                        e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-query", query?.ToString());
                        e.Data.AddOrKeepUntyped(
                            globalState, executionOptions
                        ,   "draritix-swagger-fetch-partition-call-safe-name"
                        ,   callSafeName);
                        // Records the raw response that failed to parse.
                        e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-get-json", resultShapedByAccept);

                        // Rethrown unchanged after the context is added.
                        throw;
                    }

                    // Sized from the previous page's row count, so pages of similar size avoid
                    // regrowing the list.
                    List<NamedArray> outputBacklog = new List<NamedArray>(outputBacklogCapacity);

                    // Fills the backlog with rows found under basePath and jsonPath, adds pseudo
                    // columns, and advances rowsFetched by ref.
                    ReadDataFromJsonToken(
                        globalState
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   responseAsJToken
                    ,   executionStatistics
                    ,   basePath
                    ,   jsonPath
                    ,   outputBacklog
                    ,   od
                    ,   requestedFull
                    ,   query
                    ,   queryParameterValueList
                    ,   ref rowsFetched
                    ,   pseudoColumns
                    ,   absoluteUrl
                    ,   partitionCode
                    ,   partitionInformation
                    ,   callSafeName);

                    // Read on each page and used with the primary key field to drop duplicates.
                    DuplicateRowHandlingMode duplicateRowMode = 
                        this.GetDuplicateRowHandlingModeUlt(
                            globalState
                        ,   executionOptions
                        ,   sqlExecutionStep
                        ,   swaggerObjectDefinition);

                    // The next page's list is sized to this page's count; an empty page sets it to
                    // 0.
                    outputBacklogCapacity = outputBacklog.Count;

                    // Logical I/O counts rows before duplicate removal, while rowsReturned counts
                    // rows after it.
                    executionStatistics?.IncreaseLogicalSessionIORows(globalState, executionOptions, outputBacklog.Count);
                        
                    // Deduplication runs per page on the primary key field, so duplicates that
                    // span two pages are outside its view.
                    IEnumerable<NamedArray> dataRetrieved = KeepUnique(globalState, executionOptions, outputBacklog, swaggerObjectDefinition.GetFullQualifiedName(globalState, executionOptions, sqlExecutionStep), swaggerObjectDefinition.PrimaryKeyField, duplicateRowMode);

                    // Rows are yielded before the next page is requested, so the caller can start
                    // consuming early.
                    foreach (NamedArray namedArray in dataRetrieved)
                    {
                        rowsReturned++;

                        yield return namedArray;
                    }

                    // Collects every flattened path of the whole response, not only the rows, for
                    // the check after the loop; a path's first-seen type is kept.
                    if (giveHintsToReduceFieldCount && responseAsJToken is not null)
                    {
                        foreach ((string path, JTokenType type) item in FlattenObjectGetPaths(globalState, executionOptions, responseAsJToken, null))
                        {
                            if (!discoveredJsonPaths.ContainsKey(item.path))
                            {
                                discoveredJsonPaths.Add(item.path, item.type);
                            }
                        }
                    }
                    
                    (bool hasMoreRecords, string? uri) hasMoreResults =
                        HasMoreResults(
                            globalState
                        ,   executionOptions
                        ,   sqlExecutionStep
                        ,   swaggerObjectDefinition
                        ,   parseUrlNew
                        ,   operation
                        ,   requestUrl
                        ,   partitionCode
                        ,   recordsProcessed
                        ,   rowsFetched
                        ,   responseAsJToken
                        ,   executionStatistics?.Headers
                        ,   pseudoColumns);
                    
                    // HasMoreResults decides from the response body, headers, counters and request
                    // whether another page exists and where it is.
                    continueFetching = hasMoreResults.hasMoreRecords;
                    // The returned URI becomes the URL cloned into the next request.
                    nextUrl = hasMoreResults.uri;
                    // Drops the reference to the parsed response before the next page is fetched.
                    responseAsJToken = null;
                }
                else if (isBinary || supportsText || supportsCsv || supportsXml || supportsImage)
                {
                    // The defined fields decide the column name: with exactly one field its name
                    // is used, otherwise a fixed name per format.
                    DatabaseColumnDefinitionCollection fields = swaggerObjectDefinition.GetFields(globalState, executionOptions, sqlExecutionStep);

                    object? output;
                
                    string columnName;

                    // Order of precedence: text, then CSV, XML, image, and raw bytes last. For
                    // example, declared text/plain and text/csv with a non-binary preferred type
                    // produce a TEXT column holding the text body.
                    if (supportsText)
                    {
                        // The text body is stored as the value.
                        output = resultShapedByAccept;

                        if (fields.Count == 1)
                        {
                            // Exactly one defined field: its name becomes the column name.
                            columnName = fields[0].Name;
                        }
                        else
                        {
                            // Any other field count, zero included, uses the fixed name TEXT.
                            columnName = "TEXT";
                        }
                    }
                    else if (supportsCsv)
                    {
                        // The CSV text is stored as one value; it is not split into rows here.
                        output = resultShapedByAccept;

                        // Exactly one defined field: its name becomes the column name.
                        if (fields.Count == 1) {
                            columnName = fields[0].Name;
                        }
                        else
                        {
                            // Any other field count uses the fixed name CSV.
                            columnName = "CSV";
                        }
                    }
                    else if (supportsXml)
                    {
                        // The XML text is stored as one value; it is not parsed here.
                        output = resultShapedByAccept;

                        // Exactly one defined field: its name becomes the column name.
                        if (fields.Count == 1) {
                            columnName = fields[0].Name;
                        }
                        else
                        {
                            // Any other field count uses the fixed name XML.
                            columnName = "XML";
                        }
                    }
                    else if (supportsImage)
                    {
                        // Images come from the text fetch, so the value is the text body, not a
                        // byte array.
                        output = resultShapedByAccept;

                        // Exactly one defined field: its name becomes the column name.
                        if (fields.Count == 1) {
                            columnName = fields[0].Name;
                        }
                        else
                        {
                            // Any other field count uses the fixed name IMAGE.
                            columnName = "IMAGE";
                        }
                    }
                    else
                    {
                        // Reached when isBinary is true, because every other flag was cleared; the
                        // value is the byte array from GetAsBinaryResponse.
                        output = resultAsBinary;

                        // Exactly one defined field: its name becomes the column name.
                        if (fields.Count == 1) {
                            columnName = fields[0].Name;
                        }
                        else
                        {
                            // Any other field count uses the fixed name DOCUMENT.
                            columnName = "DOCUMENT";
                        }
                    }
                    
                    // Starts with room for the single value; FillInPseudoColumnsDuringProcess then
                    // appends the pseudo columns.
                    NamedArray structure = new(1);

                    // The value is stored under the chosen column name.
                    structure.Add(columnName, output);

                    NamedArray base64StringToStructure = structure;

                    this.FillInPseudoColumnsDuringProcess(
                        globalState
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   od
                    ,   null
                    ,   base64StringToStructure
                    ,   requestedFull
                    ,   pseudoColumns
                    ,   partitionInformation
                    ,   callSafeName);

                    // The returned-row and logical I/O counters both count this single row.
                    rowsReturned++;
                    // Counts one logical row against the statistics.
                    executionStatistics?.IncreaseLogicalSessionIORows(globalState, executionOptions, 1);

                    // The caller receives the row before paging is marked as finished.
                    yield return base64StringToStructure;

                    // A non-JSON body is read as one document, so no further pages are requested.
                    continueFetching = false;
                }
                else
                {
                    // Lists the response types for the system exception below.
                    string supportCommaList   = Draritix.Basics.StringifyFormat.JoinNull(", ", responseContentTypes);

                    // Any other combination is reported as an unsupported response type on the
                    // table.
                    throw new DraritixSystemException(
                        globalState
                    ,   executionOptions
                    ,   "itgensgr017"
                    ,   $"Unsupported response content type(s) '{supportCommaList}' on table '{od.GetFullQualifiedName(globalState, executionOptions, sqlExecutionStep)}'.");
                }

                // Stops paging once the requested row count is reached or passed; a limit of 0 or
                // less means no limit. For example, with a limit of 500 and pages of 200, it stops
                // after the third page with rowsFetched = 600, and all 600 rows of those pages
                // have already been yielded.
                if (query != null
                    && query.NumberOfRows > 0
                    && rowsFetched >= query.NumberOfRows)
                {
                    // Logged at debug level with the requested and fetched counts.
                    DraritixTrace.WriteLine(globalState,
                        executionOptions
                    ,   $"Requested number of rows {query.NumberOfRows:N0} " + $"has been fetched: {rowsFetched:N0} rows."
                    ,   "itgensgr098"
                    ,   LoggingLevel.Debug
                    ,   indicationOutcomeActual: partitionCode)
                    ;

                    // Overrides any next page that HasMoreResults reported.
                    continueFetching = false;
                }  // if end
            }
            while (continueFetching);

            // Failures in the field-count check, including the ones it throws itself, get the
            // partition context attached in the catch below.
            try
            {
                // Runs once, after the last page, using the paths gathered from every JSON page.
                if (giveHintsToReduceFieldCount)
                {
                    // Ratio of defined columns to discovered paths above which the column set
                    // counts as excessive; it is stricter on a development workstation (10) than
                    // elsewhere (25).
                    int collectionDivider =
                        DraritixLicenseManager.RunsOnDraritixDevelopmentWorkstation(globalState, executionOptions)
                            ? 10
                            : 25;

                    // Rebases paths to be relative to basePath and drops those outside it. For
                    // example, with basePath "data", "data.id" becomes "id" and "meta.count" is
                    // removed.
                    if (!string.IsNullOrEmpty(basePath))
                    {
                        string pattern = basePath + ".";
                        int    length = pattern.Length;

                        discoveredJsonPaths =
                            discoveredJsonPaths
                                .Where(
                                    item => item.Key.StartsWith(pattern))
                                .ToDictionary(
                                    item => item.Key.Substring(length)
                                ,   item => item.Value);
                    }

                    // With no path found, for example when basePath matched nothing, nothing is
                    // checked.
                    if (discoveredJsonPaths.Any())
                    {
                        // Each column's Description is compared with the discovered paths, so it
                        // is treated as the column's JSON path.
                        DatabaseColumnDefinitionCollection columns = swaggerObjectDefinition.GetFields(globalState, executionOptions, sqlExecutionStep);

                        // Both limits must be exceeded. For example, with 2,000 columns and 40
                        // discovered paths at divider 25, 2,000 > 40 × 25 = 1,000, so if 2,000 is
                        // also above MaximumDiscoveredColumnCount the run fails with boundary
                        // hints.
                        if (columns.Count > this.MaximumDiscoveredColumnCount
                            && columns.Count > discoveredJsonPaths.Count * collectionDivider)
                        {
                            DraritixTrace.WriteLine(globalState, executionOptions
                                ,   $"WARNING! You might want to reduce this number {columns.Count:N0} of available fields. It slows down calculation considerably and most of them are empty probably."
                                ,   "itgensgr099"
                                ,   LoggingLevel.Debug
                                ,   indicationOutcomeActual: partitionCode);

                            // Pairs each column with whether its JSON path turned up in any
                            // response; a null Description is looked up as the empty string.
                            List<(DatabaseColumn column, bool exists)> columnsWithExistence =
                                columns
                                    .Select(
                                        column =>
                                            (column
                                            ,   discoveredJsonPaths.ContainsKey(column.Description ?? "")))
                                    .ToList();

                            // Scores paths from the column/presence pairs; the scores are printed
                            // as "path": score lines.
                            Dictionary<string, int> boundaryScore = AnalyzeJsonStructureToFindBoundaries(
                                globalState
                            ,   executionOptions
                            ,   columnsWithExistence);
                            
                            // Each line is in the form "path": score, followed by a comma, listed
                            // after the header sentence.
                            String logMessage =
                                $"Optimize current excessive number {columns.Count:N0} of columns of object {swaggerObjectDefinition.TableName} by including these in JsonPathsNotToBeDescended:"
                                + Environment.NewLine
                                + Draritix.Basics.StringifyFormat.JoinNull(
                                    Environment.NewLine
                                ,   boundaryScore
                                        .Select(
                                            item => $"\"{item.Key}\": {item.Value},"));
                        
                            // The same text is logged before being thrown, with the qualified
                            // table name as the expected outcome.
                            DraritixTrace.WriteLine(globalState, executionOptions
                                ,   logMessage
                                ,   "itgensgr100"
                                ,   LoggingLevel.Debug
                                ,   indicationOutcomeExpected: swaggerObjectDefinition.GetFullQualifiedName(globalState, executionOptions, sqlExecutionStep)
                                ,   indicationOutcomeActual: partitionCode);
                            
                            // Fails the query even though every row has already been yielded; the
                            // outer catch adds context first.
                            throw new DraritixSystemException(
                                globalState
                            ,   executionOptions
                            ,   "itgensgr038"
                            ,   logMessage
                            ,   indicationOutcomeActual: partitionCode);
                        }
                        else
                        {
                            // Columns without a Description are dropped before the lookup set is
                            // built.
                            IEnumerable<string> columnNames =
                                columns.Select(column => column.Description)
                                    .WhereNotNullOrEmpty();

                            HashSet<string> columnNamesInHashSet = new (columnNames);

                            List<(string jsonPath, JTokenType type)> resultsNotCaught = new ();

                            foreach (KeyValuePair<string, JTokenType> pair in discoveredJsonPaths)
                            {
                                string jsonPath2 = pair.Key;
                                var    type      = pair.Value;

                                // Paths already covered by a column are skipped, as are paths
                                // containing the JSON_PATH_ARRAY marker.
                                if (columnNamesInHashSet.Contains(jsonPath2)
                                    || jsonPath2.Contains(JSON_PATH_ARRAY))
                                {
                                    continue;
                                }
                            
                                // Collects paths that carried values but have no column.
                                resultsNotCaught.Add((jsonPath2, type));
                            }

                            // Reports discovered paths that no column captures.
                            if (resultsNotCaught.Count > 0)
                            {
                                // Problem code for the exception below.
                                string problem = $"itgensgr039";
                                // States how many paths were found but not mapped, with the table
                                // and select URL.
                                string msg     = $"The following {resultsNotCaught.Count:N0} JSON paths contain values but are not included as columns of table '{swaggerObjectDefinition.TableName}' on '{swaggerObjectDefinition.ServiceUrlForSelect}'.";

                                // Sorts the tuples by path first and then by token type, and lists
                                // just the paths.
                                var ordering = resultsNotCaught
                                    .OrderBy(tuple => tuple)
                                    .Select(tuple => tuple.jsonPath);
                        
                                // One path per line, placed between the advice sentences.
                                string pls = Draritix.Basics.StringifyFormat.JoinNull(Environment.NewLine, ordering);

                                string mgs =
                                    $"Make sure the paths have not been listed as excluded in JsonPathsNotToBeDescended:" +
                                    $"{Environment.NewLine}{pls}{Environment.NewLine}" +
                                    $"Alternatively you can temporarily disable this check by setting the ignore-values-unknown-path setting to true.";

                                // Built before the setting is checked so that the same exception
                                // can be either thrown or passed to the manager.
                                DraritixSystemException e = new DraritixSystemException(
                                    globalState
                                ,   executionOptions
                                ,   problem
                                ,   msg
                                ,   mgs
                                ,   sqlStatement: swaggerObjectDefinition.TableName
                                ,   indicationOutcomeActual: partitionCode);

                                // When IgnoreValuesUnknownPath is true, the exception goes to the
                                // manager's handler instead of failing the query.
                                if (!this.IgnoreValuesUnknownPath)
                                {
                                    throw e;
                                } else {
                                    // No step is passed, only the exception.
                                    this.Manager.HandleUnexpectedException(
                                        globalState
                                    ,   executionOptions
                                    ,   null
                                    ,   e);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Adds the same partition context as the request handlers before rethrowing.
                e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-service-url", baseUrlSelect);
                e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-partition-code", partitionCode);
                e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-base-path", basePath);
                e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-table-name", od?.TableName);
                e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-swagger-fetch-partition-query", query?.ToString());
                e.Data.AddOrKeepUntyped(
                    globalState, executionOptions
                ,   "draritix-swagger-fetch-partition-call-safe-name"
                ,   callSafeName);

                // Bare throw keeps the original stack trace.
                throw;
            }
        } else {
            // Non-Swagger definitions are read as plain URLs; their rows are passed through as
            // they arrive, with no paging or field-count check here.
            foreach (NamedArray namedArray in
                    this.BuildRowsFromUnstructuredUrl(
                        globalState
                    ,   executionOptions
                    ,   baseUrlSelect
                    ,   partitionCode
                    ,   basePath
                    ,   jsonPath

                    ,   od
                    ,   requestedFull
                    ,   query
                    ,   queryParameterValueList
                    ,   sqlExecutionStep
                    ,   callSafeName
                    ,   partitionInformation
                    )
            )
            {
                // Each row is yielded unchanged.
                yield return namedArray;
            }
        }
    }

    #endregion Metode
}
