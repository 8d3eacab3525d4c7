/*
 * Streams the rows of one partition of a Swagger/OpenAPI-described HTTP table, requesting page
 * after page until the server reports no further pages or a row limit is reached. Object
 * definitions that are not Swagger ones are handed to the base implementation unchanged. Each page
 * clones one request template built up front, picks a response content type, and fetches the body
 * as text or bytes. JSON bodies are parsed, with cache eviction and backoff retries on parse
 * failures, turned into rows, passed through duplicate-row handling and yielded. Other content
 * types yield a single row. Once all pages are read, the JSON paths seen across every page can be
 * checked against the table's fields, and exceptions on the way get context entries added to their
 * Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using NJsonSchema;
using NJsonSchema.Visitors;

using NSwag;

using App.Discretion;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Provider acquiring data by calling HTTP endpoints based on API information available in the <a href="https://swagger.io/specification/">Swagger specification</a> and <a href="https://www.openapis.org/">OpenAPI format</a>.
/// </summary>
public abstract partial class SwaggerHttpProvider
{
    /// <summary>
    /// Fetches data from the HTTP server.
    /// </summary>
    /// <param name="owner">Connection owning this job.</param>
    /// <param name="executionOptions">Execution options for the call.</param>
    /// <param name="serviceUrl">Service URL to call.</param>
    /// <param name="partitionCode">Code of the partition used.</param>
    /// <param name="basePath">Base path  to obtain the rows from.</param>
    /// <param name="allFieldTypes">List off all fields with a detected type.</param>
    /// <param name="objectDefinition">Definition of the object.</param>
    /// <param name="fields">Fields to be included in the response. At least the query must be applied on these fields.</param>
    /// <param name="queryObject">Query to be applied on the fields.</param>
    /// <param name="parameters">Additional table-valued function parameters, like partition code, page size and result timeout.</param>
    /// <param name="sqlExecutionStep">SQL execution of the query.</param>
    /// <param name="callSafeNameOverrule">Name of the call to be overruled.</param>
    /// <param name="selectFields">Set of selected fields.</param>
    /// <param name="namedArrayPool">Pool for maintenance of named arrays.</param>
    /// <returns>Nullable-enabled enumerable for the rows.</returns>
   protected override IEnumerable<NamedArray> FetchDataOnePartition(
        GlobalState owner,
            ExecutionOptions executionOptions,
            string serviceUrl,
            string partitionCode,
            string basePath,
            List<JsonWalkInfo> allFieldTypes,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            SqlExecutionStep sqlExecutionStep,
            string? callSafeNameOverrule,
            HashSet<string> selectFields,
            NamedArrayPool namedArrayPool)
    {
        // A tracing activity is opened only for named partitions, not for "DEFAULT". Because this
        // is an iterator, the finally block at the end also runs when the consumer disposes the
        // enumerator early, so an opened span is always ended.
        var _span = partitionCode != "DEFAULT"
            ? executionOptions.StartActivityLocked(
                owner,
                $"Partition {partitionCode}",
                "request",
                "http",
                null,
                "itgenoda901")
            : null;

        try
        {
            // A definition that is not a SwaggerObjectDefinition is passed to the base
            // implementation and its rows are re-yielded one by one. The yield break then ends
            // this iterator, and the finally still closes the span.
            if (!(objectDefinition is SwaggerObjectDefinition swaggerObjectDefinition))
            {
                {
                    foreach (
                        var _candidate
                        in
                        base.FetchDataOnePartition(
                            owner,
                            executionOptions,
                            serviceUrl,
                            partitionCode,
                            basePath,
                            allFieldTypes,
                            objectDefinition,
                            fields,
                            queryObject,
                            parameters,
                            sqlExecutionStep,
                            callSafeNameOverrule,
                            selectFields,
                            namedArrayPool)
                    )
                        yield return _candidate;
                }

                yield break;
            }

            // The partition returned here can be null, which is why its code and name are read
            // conditionally below and passed on as partition?.Code.
            var partition = ValidatePartitionUse(
                owner,
                executionOptions,
                sqlExecutionStep,
                partitionCode,
                objectDefinition,
                queryObject,
                parameters,
                true);

            var selectOperation = swaggerObjectDefinition.SelectOperation;
            // This request is built once and serves only as a template: every loop pass clones it,
            // so per-page changes never build up on it.
            var swaggerRequest = BuildSwaggerRequest(owner, executionOptions, sqlExecutionStep, selectOperation, swaggerObjectDefinition, partition, queryObject, parameters);
            long rowsRetrieved = 0;
            long rowsYielded = 0;
            var pagesRetrieved = 0;
            // Only the starting capacity of the first page's row list, with a floor of 100. A
            // calculated page size of 20 gives 100 and one of 500 gives 500. After each JSON page
            // it is replaced by that page's actual row count.
            var typicalRowsPerPage = Math.Max(GetCalculatedPageSize(owner, executionOptions), 100);

            // Holds context values that travel with every page: request preparation, row reading,
            // pseudo-column filling and the next-page check all receive this same instance.
            var additionalResultInformation = new AdditionalResultInformation();

            // Partition code and name are only recorded when ValidatePartitionUse produced a
            // partition.
            if (partition != null)
            {
                additionalResultInformation["partition_code"] = partition.Code;
                additionalResultInformation["partition_name"] = partition.Name;
            }

            // Each table-valued function parameter is stored under its own name next to the
            // partition entries.
            if (parameters != null)
                foreach (var p in parameters)
                    additionalResultInformation[p.Name] = p.Value;

            var apiBaseUrl = GetApiBaseUrlTrimSlash(
                owner,
                executionOptions,
                objectDefinition);

            // The template's URL is resolved against the API base URL once. The result is used
            // both to build each page's URL and as the base handed to row reading.
            var swaggerRequestBaseUrl = HttpWorker.MakeUrlAbsolute(swaggerRequest.Url, apiBaseUrl);

            // Collects every JSON path and its kind found in any page's whole answer, but only
            // while hints are enabled. The first kind seen for a path is kept. It is checked after
            // the paging loop ends.
            var allJsonPathsInUse = new Dictionary<string, JsonRefKind>();

            var giveHintsToReduceFieldCount = GetGiveHintsToReduceFieldCount(owner, executionOptions, objectDefinition);

            // Null for the first page. Afterwards it takes whatever next-page URL HasMoreResults
            // returns, and it goes into each clone of the template.
            string? forcedNextPageUrl = null;

            var hasMoreResults = true;
            // Cache key of the previous page's response, used to catch a pager that keeps asking
            // for the same page.
            string? previousCacheKey = null;
            // The retry counter and backoff delay are set once per partition and never reset after
            // a good page, so all pages share one retry budget. With a maximum of N tries, at most
            // N-1 retries happen before a parse failure is raised.
            var invalidJsonTries = 1;
            var sleepInvalidJsonMs = HttpWorkerConfig.invalidJsonOnGetSleepInitialMs;

            while (hasMoreResults)
            {
                // These are declared outside the try so they are still visible after the catch
                // below. Every path through the try either assigns them or throws.
                string jsonString;
                byte[]? contentAsBytes;
                string? absoluteUrl;

                ExecutionStatistics? HttpStatistics;

                SwaggerRequest requestSwaggerRequest;

                List<string> mimeTypesAvailable;

                bool isBinary;
                bool isJson;
                bool isPlainText;
                bool isCsv;
                bool isXml;
                bool isImage;
            
                try
                {
                    // The clone gets the forced next-page URL, if any, so a server-provided link
                    // replaces the template's own address for this page.
                    requestSwaggerRequest = swaggerRequest.Clone(owner, executionOptions, forcedNextPageUrl);

                    // pagesRetrieved still holds the count before this page (0 for the first),
                    // because it is only increased after the response arrives.
                    PrepareSwaggerRequest(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        swaggerObjectDefinition,
                        requestSwaggerRequest,
                        selectOperation,
                        queryObject,
                        parameters,
                        partition?.Code,
                        pagesRetrieved,
                        additionalResultInformation);

                    var cacheSettings = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

                    // Passed to both execute calls below.
                    const bool throwOnNoHit = true;


                    mimeTypesAvailable =
                        (
                            !string.IsNullOrEmpty(requestSwaggerRequest.Accept)
                            && requestSwaggerRequest.Accept != "*/*"
                        )
                            ? new List<string> { requestSwaggerRequest.Accept }
                            : SwaggerSchemaImporter.GetResponseContentTypes(selectOperation);

                    // Uses the same Accept rule as the list above. Without an explicit type the
                    // preferred one for the operation is used, and a null result is treated as
                    // JSON below.
                    var mimeTypeSelected
                        =
                        (
                            !string.IsNullOrEmpty(requestSwaggerRequest.Accept)
                            && requestSwaggerRequest.Accept != "*/*"
                        )
                            ? requestSwaggerRequest.Accept
                            : GetPreferredMimeType(owner, executionOptions, selectOperation)
                        ;

                    if (mimeTypeSelected == null)
                    {
                        isBinary = false;
                        isJson = true;
                        isPlainText = false;
                        isCsv = false;
                        isXml = false;
                        isImage = false;
                    }
                    else
                    {
                        // Binary is matched exactly, while JSON is matched by prefix, so
                        // "application/json; charset=utf-8" counts as JSON. The text, CSV, XML and
                        // image flags test the available list, not the selected type. For example,
                        // with available ["application/json", "text/plain"] and JSON selected,
                        // both isJson and isPlainText are true, and the JSON branch below wins
                        // because it is tested first.
                        isBinary = mimeTypeSelected == "application/pdf"
                                   || mimeTypeSelected == "application/octet-stream"
                                   || mimeTypeSelected == "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

                        isJson = mimeTypeSelected.StartsWith("application/json")
                                 || mimeTypeSelected.StartsWith("application/hal+json");

                        isPlainText = mimeTypesAvailable.Contains("text/plain");
                        isCsv = mimeTypesAvailable.Contains("text/csv");
                        isXml = mimeTypesAvailable.Contains("text/xml")
                                || mimeTypesAvailable.Contains("application/xml");
                        isImage = mimeTypesAvailable.Contains("image/png")
                                  || mimeTypesAvailable.Contains("image/jpeg")
                                  || mimeTypesAvailable.Contains("image/jpg");
                    }

                    // Binary takes precedence: once it is set, no other flag can route the body
                    // elsewhere.
                    if (isBinary)
                    {
                        isPlainText = false;
                        isCsv = false;
                        isJson = false;
                        isXml = false;
                        isImage = false;
                    }

                    // Nothing readable was found. The hint wording depends on whether exactly one
                    // content type was offered or several, and the message lists the permitted
                    // types.
                    if (!(isJson || isBinary || isPlainText || isCsv || isXml || isImage))
                    {
                        var returnMimeTypes = StringifyFormat.JoinNull(", ", mimeTypesAvailable);
                        var permittedMimeTypes = StringifyFormat.JoinNull(", ", PermittedMimeTypes);

                        var hint =
                            mimeTypesAvailable.Count == 1
                                ? StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr045_hint1_par1"),
                                    returnMimeTypes)
                                : StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr045_hint2_par1"),
                                    returnMimeTypes)
                            ;
                        
                        throw new
                            ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgensgr045",
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_sgr045_msg_par2"),
                                        objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                        permittedMimeTypes),
                                    hint,
                                    partitionCode: partitionCode);
                    }

                    // The full address of this page, also used in parse-error messages and passed
                    // to the next-page check.
                    absoluteUrl =
                        ConstructUrlForSwaggerRequest(
                            owner,
                            executionOptions,
                            requestSwaggerRequest,
                            swaggerObjectDefinition,
                            swaggerRequestBaseUrl);

                    var publicQueryParameters = requestSwaggerRequest.PublicQueryParameters;

                    // Binary responses, and images that no other kind below reads as text, come
                    // back as bytes and leave jsonString null. All other types come back as a
                    // string and leave contentAsBytes null.
                    if (isBinary || (isImage && !isJson && !isPlainText && !isCsv && !isXml))
                    {
                        jsonString = null;
                        // The bytes variant takes the same mode, cache settings and selected type
                        // as the text variant, and also returns the statistics whose cache key is
                        // compared below.
                        ExecuteSwaggerRequestBytes(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "READ",
                            selectOperation,
                            requestSwaggerRequest,
                            partitionCode,
                            swaggerObjectDefinition,
                            queryObject,
                            callSafeNameOverrule,
                            absoluteUrl,
                            throwOnNoHit,
                            cacheSettings,
                            parameters,
                            mimeTypeSelected,
                            publicQueryParameters,
                            out contentAsBytes,
                            out HttpStatistics);
                    }
                    else
                    {
                        contentAsBytes = null;
                        ExecuteSwaggerRequest(
                            owner,
                            executionOptions,
                            "READ",
                            selectOperation,
                            requestSwaggerRequest,
                            partitionCode,
                            swaggerObjectDefinition,
                            queryObject,
                            callSafeNameOverrule,
                            absoluteUrl,
                            throwOnNoHit,
                            cacheSettings,
                            parameters,
                            mimeTypeSelected,
                            publicQueryParameters,
                            sqlExecutionStep,
                            out jsonString,
                            out HttpStatistics);
                    }

                    // Two consecutive pages with the same non-empty cache key mean the next
                    // request repeated the previous one, which would otherwise page forever. A
                    // null or empty key never matches. The statistics text is attached to the
                    // exception for diagnosis.
                    if (
                        HttpStatistics?.CacheKey is { Length: > 0 }
                        && HttpStatistics.CacheKey == previousCacheKey)
                    {
                        string diagnosticsInfo = HttpStatistics?.ToString();

                        var exception = new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensgr134",
                            "Detected identical cache key values between two consecutive API calls.",
                            "Analyze the origin of the duplicate cache key values and make unique across a sequence of retrievals.",
                            parameter1: previousCacheKey,
                            partitionCode: partitionCode);

                        exception.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-swagger-fetch-exec-statistics",
                            diagnosticsInfo,
                            false);

                        throw exception;
                    }

                    // The key is remembered for the next comparison. pagesRetrieved counts only
                    // requests that came back without an exception.
                    previousCacheKey = HttpStatistics?.CacheKey;
                    pagesRetrieved++;
                }
                catch (Exception e)
                {
                    // Context about the partition and query is added to the exception's Data, and
                    // throw; rethrows it with its original stack.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-service-url", serviceUrl, false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-partition-code", partitionCode, false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-base-path", basePath, false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-table-name", objectDefinition?.TableName, false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-query", queryObject?.ToString(), false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-call-safe-name", callSafeNameOverrule, false);

                    throw;
                };

                // A null list of available types skips reading the body altogether and goes to the
                // single pseudo-column row in the last else branch.
                if (mimeTypesAvailable != null)
                {
                    if (isJson)
                    {
                        JsonValueRef resultToken;

                        try
                        {
                            // Both parsing and validation sit in this try, so a parse failure from
                            // either one reaches the retry filter below.
                            resultToken = DeserializeJsonPlace(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                absoluteUrl,
                                jsonString,
                                absoluteUrl,
                                objectDefinition,
                                queryObject,
                                partitionCode,
                                parameters);

                            ValidateJsonPlace(
                                owner,
                                executionOptions,
                                absoluteUrl,
                                jsonString,
                                HttpStatistics);
                        }
                        catch(Exception e)
                            when(IsJsonParseFailure(e) && invalidJsonTries < HttpWorkerConfig.invalidJsonOnGetMaxTries) // Sometimes servers or site return nonsense with HTTP 2xx (like Twilio). Do retry.
                        {
                            // The cached copy of the bad answer is evicted first. Otherwise the
                            // retry could be served the same invalid body from cache instead of
                            // calling the server again.
                            HttpWorker.EvictAnswerFromCachesByCacheId(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                this,
                                HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource),
                                HttpStatistics?.CacheKey,
                                objectDefinition,
                                partitionCode, callSafeNameOverrule);

                            // The retry is reported as a non-fatal exception (the false argument)
                            // carrying the try number, and the loop then carries on.
                            var icex = new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenoda336",
                                $"Try again on receiving invalid JSON: try #{invalidJsonTries:N0}, maximum tries {HttpWorkerConfig.invalidJsonOnGetMaxTries:N0}.",
                                innerException: e,
                                parameter1: invalidJsonTries.ToString(),
                                partitionCode: partitionCode,
                                tableName: objectDefinition.TableName);

                            Manager.HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                icex,
                                false);

                            // The wait is the current delay times (1 + a variation factor). For
                            // example, if the delay were 500 ms and the factor 0.2, the sleep
                            // would be 600 ms.
                            ThreadUtility.Sleep(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                (int)(sleepInvalidJsonMs * (1.0 + HttpWorker.NextTimeVariationOnExceptionFactor())),
                                "itgenoda789",
                                "invalid json rate limit swagger http api",
                                partitionCode,
                                objectDefinition.TableName,
                                invalidJsonTries);

                            // The next delay is this one times the multiplier, capped at the
                            // maximum. With a multiplier of 2 the base delays double each retry
                            // (500, 1000, 2000 …) until the cap is reached.
                            sleepInvalidJsonMs =
                                Math.Min(
                                    (long)(sleepInvalidJsonMs * HttpWorkerConfig.invalidJsonOnGetSleepMultiplicator),
                                    HttpWorkerConfig.invalidJsonOnGetSleepMaxMs);

                            invalidJsonTries++;

                            // This cancels the increase made after the response, so a retried page
                            // is not counted twice by the next-page logic.
                            pagesRetrieved--; // Rather not iterate too much.

                            // The retry uses the same request and so produces the same cache key.
                            // Without clearing it, the duplicate-key check above would throw.
                            previousCacheKey = null;    // It was invalid, DO retry.

                            // The next pass clones the template with the unchanged forced URL, so
                            // the same page is fetched again.
                            continue;
                        }
                        catch (Exception e)
                        {
                            // This catch gets other exceptions, and parse failures once retries
                            // are used up. Bad JSON is still evicted from the caches, so a later
                            // run does not reuse it.
                            if (IsJsonParseFailure(e))
                            {
                                HttpWorker.EvictAnswerFromCachesByCacheId(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    this,
                                    HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource),
                                    HttpStatistics?.CacheKey,
                                    objectDefinition,
                                    partitionCode, callSafeNameOverrule);
                            }

                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-service-url", serviceUrl, false);
                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-partition-code", partitionCode, false);
                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-base-path", basePath, false);
                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-table-name", objectDefinition?.TableName, false);
                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-query", queryObject?.ToString(), false);
                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-call-safe-name", callSafeNameOverrule, false);
                            // Unlike the earlier catch, the raw response text is attached as well.
                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-json", jsonString, false);

                            // JSON exceptions from both Newtonsoft and System.Text.Json are
                            // wrapped with a user-facing message naming the URL and the parser's
                            // message. Anything else is rethrown as it is.
                            if (e is JsonException || e is System.Text.Json.JsonException)
                            {
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgenoda506",
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda506_user_message_par2"),
                                        absoluteUrl,
                                        e.Message),
                                    innerException: e
                                );
                            }
                            
                            throw;
                        }

                        // Pre-sized with the previous page's row count, or with the starting
                        // estimate for the first page.
                        var packingsRetrieved = new List<NamedArray>(typicalRowsPerPage);

                        // "X[*]": the rows are the elements of the array at X of the answer (such as {"items": [...], "pageDetails": ...}),
                        // read as an answer that is itself the array of rows; the fields' paths are within each element. No array at X:
                        // no rows.
                        bool rowsAreArrayElements = basePath != null && basePath.EndsWith("[*]", StringComparison.Ordinal);
                        // For basePath "items[*]" the rows token is the value at "items". For
                        // basePath exactly "[*]" (length 3) the whole answer is used. A path
                        // without "[*]" also uses the whole answer and passes basePath on to row
                        // reading.
                        JsonValueRef rowsToken = rowsAreArrayElements && basePath.Length > 3 ? resultToken?.Select(basePath.Substring(0, basePath.Length - 3)) : resultToken;

                        // With no rows token, no rows are read: the list stays empty and
                        // rowsRetrieved does not change, but the next-page check below still runs.
                        if (rowsToken != null)
                        ReadDataFromJsonToken(
                            owner, 
                            executionOptions, 
                            sqlExecutionStep,
                            rowsToken,
                            HttpStatistics,
                            rowsAreArrayElements ? null : basePath, // "[*]": the answer itself is the array of rows, as JsonProviderFromHttpBase reads it; the row walk takes the path within each element
                            allFieldTypes,
                            packingsRetrieved,
                            objectDefinition,
                            fields,
                            queryObject,
                            parameters,
                            ref rowsRetrieved, 
                            additionalResultInformation,
                            swaggerRequestBaseUrl,
                            partitionCode,
                            selectFields,
                            callSafeNameOverrule,
                            namedArrayPool);

                        // The duplicate handling mode is looked up for this table on every JSON
                        // page.
                        var duplicateRowHandlingMode = GetDuplicateRowHandlingModeUlt(
                            owner, 
                            executionOptions, 
                            sqlExecutionStep, 
                            swaggerObjectDefinition);

                        // An empty page sets this to 0, which only affects the starting capacity
                        // of the next list.
                        typicalRowsPerPage = packingsRetrieved.Count;

                        // Session IO is counted with the rows as read, before duplicate handling
                        // may drop any of them.
                        IncreaseLogicalSessionIORows(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            HttpStatistics,
                            packingsRetrieved.Count);

                        // Rows are compared on the table's primary key field using the mode above,
                        // and only the result is yielded. rowsYielded counts these rows, while
                        // rowsRetrieved (updated by reference in ReadDataFromJsonToken) counts
                        // rows before this step.
                        var namedArrays =
                            EnforceDuplicateRowHandling(
                                owner,
                                executionOptions,
                                packingsRetrieved,
                                swaggerObjectDefinition.GetFullQualifiedName(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep),
                                swaggerObjectDefinition.PrimaryKeyField,
                                duplicateRowHandlingMode);

                        foreach (var namedPacking in namedArrays)
                        {
                            rowsYielded++;

                            // The iterator pauses here. Path collection and the next-page request
                            // only happen once the consumer asks for more rows, so a consumer that
                            // stops within this page triggers no further HTTP call.
                            yield return namedPacking;
                        }

                        // The whole answer is flattened, not just the rows token, and a path
                        // already recorded keeps its first kind.
                        if (giveHintsToReduceFieldCount && resultToken != null)
                            foreach (var i in SwaggerSchemaImporter.Flatten(owner, executionOptions, resultToken, null))
                                if (!allJsonPathsInUse.ContainsKey(i.Item1))
                                    allJsonPathsInUse.AddSafe(owner, executionOptions, i.Item1, i.Item2);

                        // It receives the counts so far, the parsed answer and the response
                        // headers, and returns both whether to continue and an optional next-page
                        // URL for the following clone.
                        var hasMoreResultsTuple =
                            HasMoreResults(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                swaggerObjectDefinition,
                                requestSwaggerRequest,
                                selectOperation,
                                absoluteUrl,
                                partitionCode,
                                pagesRetrieved,
                                rowsRetrieved,
                                resultToken,
                                HttpStatistics?.Headers,
                                additionalResultInformation);

                        hasMoreResults = hasMoreResultsTuple.hasMoreResults;
                        forcedNextPageUrl = hasMoreResultsTuple.forcedNextPageUrl;
                    }
                    else if ((isBinary || isPlainText || isCsv || isXml || isImage))
                    {
                        // The whole body becomes one row with one value column. Its name is the
                        // only field's name when the table has exactly one field, otherwise a
                        // fixed name per type.
                        var sgo = swaggerObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                        object parsedContent;
                        string columnName;

                        // Plain text is tested before CSV, XML and image. The image branch is
                        // reached only when none of those text flags are set, which is exactly
                        // when the body was fetched as bytes.
                        if (isPlainText)
                        {
                            parsedContent = jsonString;

                            columnName = (sgo.Count == 1) ? sgo[0].Name : "TEXT";
                        }
                        else if (isCsv)
                        {
                            parsedContent = jsonString;

                            columnName = (sgo.Count == 1) ? sgo[0].Name : "CSV";
                        }
                        else if (isXml)
                        {
                            parsedContent = jsonString;

                            columnName = (sgo.Count == 1) ? sgo[0].Name : "XML";
                        }
                        else if (isImage)
                        {
                            parsedContent = contentAsBytes;

                            columnName = (sgo.Count == 1) ? sgo[0].Name : "IMAGE";
                        }
                        else
                        {
                            parsedContent = contentAsBytes;

                            columnName = (sgo.Count == 1) ? sgo[0].Name : "DOCUMENT";
                        }

                        // One pooled slot for the value column, after which the pseudo columns are
                        // filled in without a JSON token.
                        var filledArray = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 1);
                        filledArray[columnName] = parsedContent;

                        FillInPseudoColumnsDuringProcess(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            token: null,
                            filledArray,
                            fields,
                            additionalResultInformation,
                            selectFields,
                            callSafeNameOverrule);

                        rowsYielded++;

                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, HttpStatistics, 1);

                        yield return filledArray;

                        // Non-JSON bodies end the paging after their single row.
                        hasMoreResults = false;
                    }
                    else
                    {
                        var returnMimeTypes = StringifyFormat.JoinNull(", ", mimeTypesAvailable);

                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensgr017",
                            $"Unsupported response content type(s) '{returnMimeTypes}' on table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'."
                        );
                    }
                }
                else
                {
                    // No body was read. One row with only pseudo columns, such as the partition
                    // and parameter values, is yielded and paging stops.
                    var filledArray = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 4);

                    FillInPseudoColumnsDuringProcess(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        token: null,
                        filledArray,
                        fields,
                        additionalResultInformation,
                        selectFields,
                        callSafeNameOverrule);

                    rowsYielded++;

                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, HttpStatistics, 1);

                    yield return filledArray;

                    hasMoreResults = false;
                }

                // The limit applies to rows as read, not as yielded, and is checked only after a
                // page is fully handed out. For example, with a limit of 250 and pages of 100
                // rows, paging stops after the third page with 300 rows retrieved, and this loop
                // does not trim the extra 50.
                if (queryObject != null && queryObject.NumberOfRows > 0 && rowsRetrieved >= queryObject.NumberOfRows)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Requested number of rows {queryObject.NumberOfRows:N0} has been fetched: {rowsRetrieved:N0} rows.",
                        "itgensgr098",
                        partitionCode: partitionCode,
                        correlationIds: HttpStatistics?.RemoteCorrelationIds,
                        rows: rowsRetrieved);

                    hasMoreResults = false; // Stop: result count known.
                }

                // Cleared at the end of each pass, before the next page assigns fresh statistics.
                HttpStatistics = null;
            }

            // This part is reached only when the consumer enumerates past the last row, since it
            // follows the paging loop.
            try
            {
                if (giveHintsToReduceFieldCount)
                {
                    // The field count must exceed 25 times the number of distinct discovered
                    // paths: with 12 paths, more than 300 fields trigger the check, provided the
                    // count also exceeds MaximumDiscoveredColumnCount.
                    var calculatedColumnPercentage = 25;

                    // Only paths under the base path are kept, relative to it. With basePath
                    // "data", "data.id" becomes "id" and "meta.total" is dropped.
                    if (!string.IsNullOrEmpty(basePath))
                    {
                        var basePathWithPeriod = basePath + ".";
                        var basePathWithPeriodLength = basePathWithPeriod.Length;

                        allJsonPathsInUse =
                            allJsonPathsInUse
                                .Where(i => i.Key.StartsWith(basePathWithPeriod))
                                .ToDictionarySafe(
                                    owner,
                                    executionOptions,
                                    i => i.Key.Substring(basePathWithPeriodLength),
                                    i => i.Value);
                    }

                    // With hints off, or no values seen under the base path, the dictionary is
                    // empty and both checks are skipped.
                    if (allJsonPathsInUse.Any())
                    {
                        var fieldList =
                            swaggerObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                        if
                        (
                                fieldList.Count > MaximumDiscoveredColumnCount
                            &&  fieldList.Count > allJsonPathsInUse.Count * calculatedColumnPercentage
                        )
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"WARNING! You might want to reduce this number {fieldList.Count:N0} of available fields. It slows down calculation considerably and most of them are empty probably.",
                                "itgensgr099",
                                partitionCode: partitionCode,
                                rows: fieldList.Count);

                            var jsonPathsNotUsed =
                                fieldList
                                    .Select(
                                        i =>
                                        {
                                            var @field = i;

                                            // For a field with SourcePath "a.b", isNeeded is true
                                            // only when no discovered path starts with "a.b". A
                                            // field without a SourcePath gets false. The second
                                            // clause repeats the first with an extra null check.
                                            var isNeeded = !string.IsNullOrEmpty(field.SourcePath)
                                                           && !allJsonPathsInUse.Any(
                                                               j => j.Key.StartsWith(field.SourcePath))
                                                           &&
                                                           !allJsonPathsInUse.Any(l =>
                                                               !string.IsNullOrEmpty(field.SourcePath)
                                                               && l.Key.StartsWith(field.SourcePath));
                                
                                            // The tuple stores the negation of isNeeded under the
                                            // name needed.
                                            return (field, needed: !isNeeded);
                                        })
                                    .ToList();

                            // The condensed result pairs each key with a count that the warning
                            // below reports as columns saved.
                            var jsonPathsNotUsedCondensed = CondenseNonMatches(owner, executionOptions, jsonPathsNotUsed);

                            var fullQualifiedName = swaggerObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                            // Each line is an IgnoreRuleForType entry carrying the table's fully
                            // qualified name, one per condensed path.
                            var warning =
                                $"Optimize current excessive number {fieldList.Count:N0} of columns of object {swaggerObjectDefinition.TableName} by including these in JsonPathsNotToBeDescended:{System.Environment.NewLine}"
                                + 
                                StringifyFormat.JoinNull(
                                    System.Environment.NewLine,
                                    jsonPathsNotUsedCondensed.Select(
                                        i => $"                , new IgnoreRuleForType(\"{fullQualifiedName}\", \"{i.Key}\") // {i.Value} columns saved."))
                                ;

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                warning,
                                "itgensgr100",
                                objectName: fullQualifiedName,
                                partitionCode: partitionCode);

                            // The warning is traced first and then thrown, so the fetch fails even
                            // though every row has already been yielded.
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensgr038",
                                warning,
                                partitionCode: partitionCode);
                        }

                        // The table's non-empty source paths, used for exact matching below.
                        var schemaFieldJsonSourcePaths =
                             fieldList
                                .Select(i => i.SourcePath)
                                .WhereNotNullOrEmpty()
                                .ToHashSet();

                        // For example, a discovered "meta.total" with no field whose SourcePath
                        // equals it is reported, while paths containing "[*]" are left out.
                        var jsonPathsDiscoveredNotInSchema = 
                            allJsonPathsInUse
                                .Where( // Only add columns with values: Holding.BasicEarnings/IBConsensusDataItemDefinition.Measure.
                                    i =>
                                          schemaFieldJsonSourcePaths.All(j => j != i.Key)
                                       && !i.Key.Contains("[*]")) // We don't want individual elements ([*]).
                                .Select(i => (
                                   path: i.Key,
                                   kind : i.Value)
                                )
                                .ToList();

                        if (jsonPathsDiscoveredNotInSchema.Count > 0
                           )
                        {
                            const string issue = "itgensgr039";

                            var issueDescription =
                                $"The following {jsonPathsDiscoveredNotInSchema.Count:N0} JSON paths contain values but are not included as columns of table '{swaggerObjectDefinition.TableName}' on '{swaggerObjectDefinition.ServiceUrlForSelect}'.";

                            // Tuples sort by path first, then by kind.
                            jsonPathsDiscoveredNotInSchema.Sort();

                            var issueDetails = StringifyFormat.JoinNull(System.Environment.NewLine, jsonPathsDiscoveredNotInSchema.Select(x => $"{x.path} ({x.kind})"));

                            var messageNotIgnoreAndThrow =

                                $"Make sure the paths have not been listed as excluded in JsonPathsNotToBeDescended:{System.Environment.NewLine}{issueDetails}{System.Environment.NewLine}Alternatively you can temporarily disable this check by setting the ignore-values-unknown-path setting to true.";

                            var acx = new DraritixSystemException(
                                owner,
                                executionOptions,
                                issue,
                                issueDescription,
                                messageNotIgnoreAndThrow,
                                parameter1: swaggerObjectDefinition.TableName,
                                partitionCode: partitionCode);

                            // Unless IgnoreValuesUnknownPath is set, the exception is thrown.
                            // Otherwise it is only reported as non-fatal and the iterator ends
                            // normally.
                            if (!IgnoreValuesUnknownPath)
                                throw acx;

                            Manager.HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                acx,
                                false);

                            // Not a big deal, only an issue when there are 
                            // similar fields which are actually empty.
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The same context keys as in the paging loop are added for failures in the path
                // checks.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-service-url", serviceUrl, false);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-partition-code", partitionCode, false);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-base-path", basePath, false);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-table-name", objectDefinition?.TableName, false);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-query", queryObject?.ToString(), false);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-call-safe-name", callSafeNameOverrule, false);

                throw;
            }
        }
        finally
        {
            // Runs on normal completion, on exceptions and on early disposal of the enumerator.
            if (_span != null)
                executionOptions.EndActivitySpanLocked(owner, _span);
        }
    }
}
