/*
 * Runs one operation from a Swagger description over HTTP as a table-valued function and streams
 * its result as rows, one response page at a time. The arguments are checked against the
 * function's declared parameters and converted to typed parameters. The method then builds a base
 * request, decides from the MIME types whether the answer is JSON or a single document, and loops:
 * it clones and prepares the request per page, executes it, parses or wraps the answer, removes
 * duplicates, filters and yields the rows. Because the method uses yield return, none of this runs
 * until the caller enumerates, and validation errors also surface then. After the last page,
 * optional checks compare the JSON paths seen with the declared columns, and a finally block
 * closes any tracing span.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Web;
using System.Net.Http.Headers;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using System.Text.Json;

using static Draritix.Data.Providers.Http.HttpWorker;
using ThreadUtility=Draritix.Data.ThreadUtility;

namespace Draritix.Data.Providers.Swagger.Http;

public abstract partial class SwaggerHttpProvider : JsonProviderFromHttpWithOAuthBase, ISwaggerProvider
{
    /// <summary>
    /// Produces rows for a table function backed by a Swagger operation. Pages are fetched only as
    /// fast as the consumer reads: the next request starts after every row of the current page has
    /// been yielded. Stopping the enumeration early runs the finally block but skips the post-loop
    /// path checks.
    /// </summary>
    private IEnumerable<ISparseArray> CallSwaggerOperationPSql(
          GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , IQueryStatePerExecution queryStatePerExecution
        , Dictionary<string, object> arguments
        , IDataProvider callingProvider
        , SwaggerPSqlOperationTag swaggerPSqlOperationTag
    )
    {
        // The configuration is read once into a local, and the cache settings, retry limits and
        // back-off bounds below are taken from it.
        var httpWorkerConfig = HttpWorkerConfig;

        // The function carries the parameters, the output fields and the name used in every
        // message, so a tag without one cannot be executed.
        var fff = swaggerPSqlOperationTag.Function;
        if (fff == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensgr183", "Missing function.");
        }

        // A function with a procedure projection is logged as a write, and any other function as a
        // read; both request executors receive this action.
        string sessionIOAction = fff.ProcedureProjection != null
            ? IO_ACTION_WRITE
            : IO_ACTION_READ;

        // The fields become the output columns and drive JSON reading, so their absence is
        // rejected before any request is built.
        if (fff.Fields == null)
        {
            throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensgr184"
                    , "Missing function fields."
                );
        }

        string fullQualifiedName = fff.Name;
        string?    basePath            = null;
        // Every exception and helper below receives this label as the partition, and only a value
        // other than "DEFAULT" starts a tracing span.
        string     partitionCode       = "DEFAULT";
        QueryObject?      queryObject         = null;
        SwaggerObjectDefinition? swaggerObjectDefinition = null;
        HashSet<string>? selectFields       = null;

        // The list stays null when no arguments are given, and the partition check, the request
        // builders and the pseudo-column step all accept a null list.
        ParameterList? parameters = null;

        // When arguments are present, each one must match a declared parameter. When there are
        // none (null or empty), only the required-parameter check below applies.
        if (arguments is { Count: > 0 })
        {
            // Arguments passed to a function that declares no parameters have nowhere to go, so
            // they are reported with the function name.
            if (fff.Parameters == null)
            {
                throw new DraritixSqlException(
                          owner
                        , executionOptions
                        , "itgensgr185"
                        , StringifyFormat.FormatSafe(
                              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr185_msg_par1")
                            , fff.Name
                          )
                        , null
                        , null
                        , null
                        , null
                        , false
                        , null
                        , false
                        , null
                        , partitionCode
                    );
            }

            parameters = new ParameterList();

            foreach (var i in arguments)
            {
                // The lookup is by argument name. An unknown name aborts the call with both the
                // argument and the function name, which is why the non-null use of the parameter
                // afterwards is allowed.
                if (!fff.Parameters.TryGetTableFunctionParameterByName(i.Key, out TableFunctionParameter? tableFunctionParameter))
                {
                    throw new DraritixSqlException(
                                owner
                            , executionOptions
                            , "itgensgr187"
                            , StringifyFormat.FormatSafe(
                                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr187_msg_par2")
                                , i.Key
                                , fff.Name
                              )
                            , null
                            , null
                            , null
                            , null
                            , false
                            , null
                            , false
                            , null
                            , partitionCode
                        );

                }

                // The raw argument is converted to the parameter's declared .NET type, and to an
                // array form when the parameter is an array. The request builder therefore
                // receives typed values rather than whatever the caller supplied.
                var convertedValue = DataUtility.ConvertTo(owner
                        , executionOptions
                        , tableFunctionParameter.DotnetDataType
                        , i.Value
                        , null
                        , tableFunctionParameter.IsArray);



                // The value is stored under the parameter's SourceDefaulted name, not under the
                // argument key, so it is that name the request builders and the result information
                // see.
                parameters.Add(
                      owner
                    , executionOptions
                    , tableFunctionParameter.SourceDefaulted
                    , tableFunctionParameter.DotnetDataType
                    , convertedValue
                );
            }
        }
        else
        {
            if (fff.Parameters != null)
            {
                // Collects the parameters that are required and have no default. For example, with
                // a required "a" without default, a required "b" with default 5 and an optional
                // "c", only "a" is listed, and the error names it.
                var missingParameters = fff.Parameters
                                            .Where(
                                                  i => i.IsPresenceRequired
                                                       && i.DefaultValue is null
                                              )
                                            .Select(i => i.Name)
                                            .ToArray();

                if (missingParameters.Length > 0)
                {
                throw new DraritixSqlException(
                          owner
                        , executionOptions
                        , "itgensgr186"
                        , StringifyFormat.FormatSafe(
                              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr186_msg_par2")
                            , fff.Name
                            , StringifyFormat.JoinNull(", ", missingParameters)
                          )
                        , null
                        , null
                        , null
                        , null
                        , false
                        , null
                        , false
                        , null
                        , partitionCode
                    );
                }
            }
        }

        // One column definition per declared parameter, numbered from zero in declaration order
        // (parameters p and q become ordinals 0 and 1). It describes the request inputs to
        // BuildSwaggerRequest.
        JsonDatabaseColumnDefinitionCollection inputDefinitions = new JsonDatabaseColumnDefinitionCollection(
              owner
            , executionOptions
        );

        if (fff.Parameters != null)
        {
            int counter = 0;

            foreach (TableFunctionParameter tableFunctionParameter in fff.Parameters)
            {
                inputDefinitions.Fields.Add(
                    new JsonDatabaseColumnDefinition(
                          owner
                        , executionOptions
                        , counter
                        , tableFunctionParameter.SourceDefaulted
                        , tableFunctionParameter.DotnetDataType
                        , tableFunctionParameter.DatabaseDataType
                        , null
                        , null
                    )
                );

                counter++;
            }
        }

        // The full field collection is kept for the client-side filter, while the typed copy below
        // holds only its JSON column definitions.
        SqlColumnDefinitionCollection swaggerObjectDefinitionFields = fff.Fields;

        // OfType keeps just the JsonDatabaseColumnDefinition entries. This collection is what the
        // JSON reader, the document column naming, the pseudo columns and the field-count checks
        // use.
        var fields         = new JsonDatabaseColumnDefinitionCollection(
            owner
            , executionOptions
            , swaggerObjectDefinitionFields.OfType<JsonDatabaseColumnDefinition>()
        );

        // The walk information depends only on the fields, so it is computed once and reused for
        // every page.
        List<JsonWalkInfo> allFieldTypes = owner.GetJsonWalkInfoList(
              executionOptions
            , fields
        );

        SpanInformation? spanStartInformation;

        // A span is started only for a non-default partition, and the finally block ends it only
        // when one was started.
        if (partitionCode != "DEFAULT")
        {
            spanStartInformation = executionOptions.StartActivityLocked(
                  owner
                , $"Partition {partitionCode}"
                , "request"
                , "http"
                , null
                , "itgensgr174"
            );
        }
        else
        {
            spanStartInformation = null;
        }

        // The try/finally also covers the yield return statements, so the span is closed when the
        // consumer disposes the enumerator early as well as on errors or normal completion.
        try
        {
            // The result is treated as non-null here, yet it is still tested below before its code
            // and name are read.
            Partition partition = ValidatePartitionUse(
                  owner
                , executionOptions
                , sqlExecutionStep
                , partitionCode
                , swaggerObjectDefinition
                , queryObject
                , parameters
            )!;

            // The tag deconstructs into the operation to call and the full table URL used to build
            // the request.
            var (selectOperation, fullTableUrl) = swaggerPSqlOperationTag;

            // Default headers and query parameters for this partition and operation are computed
            // first and merged into the request by BuildSwaggerRequest.
            var (defaultHeaders, defaultQueryParameters)
                = GetDefaultParameters(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , swaggerObjectDefinition
                    , partition
                    , selectOperation
                    , queryObject
                    , parameters
                );

            // This request is the template for every page; each iteration works on a clone, so
            // per-page changes never leak into it.
            var swaggerRequest = BuildSwaggerRequest(
                  owner
                , executionOptions
                , sqlExecutionStep

                , selectOperation
                , fullQualifiedName
                , partition
                , queryObject
                , parameters
                , fullTableUrl

                , defaultHeaders
                , defaultQueryParameters

                , inputDefinitions
                , null
            );

            // rowsRetrieved is advanced by the JSON reader through a ref argument and drives the
            // row limit and the paging decision. rowsYielded is the count handed to the
            // cancellation check.
            long                rowsRetrieved    = 0;
            long                rowsYielded      = 0;
            int                 pagesRetrieved   = 0;
            // Initial list capacity: the calculated page size, but at least 100. A page size of 50
            // gives 100, a page size of 500 gives 500. After each page it becomes that page's
            // actual row count.
            int                 typicalRowsPerPage = Math.Max(GetCalculatedPageSize(owner, executionOptions), 100);
            AdditionalResultInformation additionalResultInformation = new AdditionalResultInformation();

            // Some standard source information
            //
            if (partition != null)
            {
                // Partition code and name go into the result information that the pseudo-column
                // step reads for every row.
                additionalResultInformation["partition_code"] = partition.Code;
                additionalResultInformation["partition_name"] = partition.Name;
            }

            if (parameters != null)
            {
                // Each converted parameter value is also exposed under the parameter's name, next
                // to the partition entries.
                foreach (Parameter parameter in parameters)
                {
                    additionalResultInformation[parameter.Name] = parameter.Value;
                }
            }

            // The request URL is resolved against the API base URL without its trailing slash. The
            // result is the base for each page's URL and is handed to the JSON reader.
            string swaggerRequestBaseUrl = MakeUrlAbsolute(
                  swaggerRequest.Url
                , GetApiBaseUrlTrimSlash(owner, executionOptions, swaggerObjectDefinition)
            );

            // Collects every JSON path seen across all pages together with its kind, for the
            // field-count and unknown-path checks after the loop.
            var allJsonPathsInUse = new Dictionary<string, JsonRefKind>();
            var giveHintsToReduceFieldCount = GetGiveHintsToReduceFieldCount(owner, executionOptions, swaggerObjectDefinition);

            // Paging state: a null forced URL means the next clone uses the template URL.
            // HasMoreResults may set it to a next-page link.
            String? forcedNextPageUrl = null;
            bool    fetchNextPage     = true;
            // Holds the cache key of the last page, so that a page answering with the same key can
            // be detected.
            string? previousCacheKey  = null;
            // The invalid-JSON retry counter starts at 1 and the back-off at the configured
            // initial delay. Both persist across pages and are never reset after a success.
            int     invalidJsonTries  = 1;
            long    sleepInvalidJsonMs = HttpWorkerConfig.invalidJsonOnGetSleepInitialMs;

            List<string> produces;
            string? preferredMimeType;

            if (!string.IsNullOrEmpty(swaggerRequest.Accept) && swaggerRequest.Accept != "*/*")
            {
                produces          = new List<string> { swaggerRequest.Accept };
                preferredMimeType = swaggerRequest.Accept;
            }
            else
            {
                produces          = SwaggerJsonUtility.GetProducedMimeTypes(selectOperation);
                preferredMimeType = GetPreferredMimeType(owner, executionOptions, selectOperation);
            }

            bool producesBinaryDocument;
            bool producesJson;
            bool producesTextDocument;
            bool producesCsvDocument;
            bool producesXmlDocument;
            bool producesImageDocument;

            // Without a preferred type, the answer is read as JSON.
            if (preferredMimeType == null)
            {
                // When swagger is wrong.
                //
                producesBinaryDocument = false;
                producesJson           = true;
                producesTextDocument   = false;
                producesCsvDocument    = false;
                producesXmlDocument    = false;
                producesImageDocument  = false;
            }
            else
            {
                // Binary covers PDF, octet-stream and the spreadsheet type. JSON uses StartsWith,
                // so "application/json; charset=utf-8" also counts. Text, CSV, XML and image are
                // tested against the whole produced list. For example, with produces
                // [application/json, text/plain] and application/json preferred, both JSON and
                // text are set, and the JSON branch below takes precedence.
                producesBinaryDocument = preferredMimeType == MIME_TYPE_PDF
                                         || preferredMimeType == MIME_TYPE_OCTET_STREAM
                                         || preferredMimeType == "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                producesJson           = preferredMimeType.StartsWith(MIME_TYPE_APPLICATION_JSON) || preferredMimeType.StartsWith(MIME_TYPE_APPLICATION_HAL_JSON);
                producesTextDocument   = produces.Contains(MIME_TYPE_PLAIN_TEXT);
                producesCsvDocument    = produces.Contains(MIME_TYPE_CSV_TEXT);
                producesXmlDocument    = produces.Contains(MIME_TYPE_XML_TEXT) || produces.Contains(MIME_TYPE_XML_APPLICATION);
                producesImageDocument  = produces.Contains(MIME_TYPE_PNG_IMAGE) || produces.Contains(MIME_TYPE_JPEG_IMAGE) || produces.Contains(MIME_TYPE_JPG_IMAGE);
            }

            // Clearing the other kinds sends a binary answer down the byte path and into the
            // DOCUMENT column, even when the operation lists text or JSON types too.
            if (producesBinaryDocument)
            {
                // Binary must always work.
                producesTextDocument = false;
                producesCsvDocument  = false;
                producesJson         = false;
                producesXmlDocument  = false;
                producesImageDocument = false;
            }

            // With no usable kind, the call is rejected before any request is sent. The hint
            // wording depends on whether the operation lists exactly one type or several.
            if (!producesJson && !producesBinaryDocument && !producesTextDocument && !producesCsvDocument && !producesXmlDocument && !producesImageDocument)
            {
                string prettyActual   = StringifyFormat.JoinNull(", ", produces);
                string prettyExpected = StringifyFormat.JoinNull(", ", SUPPORTED_RESPONSE_MIME_TYPES);

                string hint =
                    produces.Count == 1
                        ? StringifyFormat.FormatSafe(
                              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr045_hint1_par1")
                            , prettyActual
                        )
                        : StringifyFormat.FormatSafe(
                              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr045_hint2_par1")
                            , prettyActual
                        ) ;

                throw new ValidationException(
                              owner
                            , executionOptions
                            , "itgensgr175"
                            , StringifyFormat.FormatSafe(
                                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr045_msg_par2")
                                , fullQualifiedName
                                , prettyExpected
                              )
                            , hint
                            , null
                            , null
                            , null
                            , false
                            , null
                            , null
                            , null
                            , null
                            , null
                            , partitionCode
                        );
            }

            // Cache settings are derived once from the execution options and whether the source is
            // public, and are shared by execution and eviction on every page.
            CacheSettings cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(
                  owner
                , executionOptions
                , IsPublicDataSource
            );

            // Each pass fetches one page, or fetches the same page again after invalid JSON. The
            // loop ends when fetchNextPage is false at the bottom.
            do
            {
                // Cancellation is checked before every request, including retries, so a cancelled
                // query sends no further HTTP calls.
                var localCancellationToken = executionOptions.CancellationToken;

                // First chance to cancel is here.
                //
                localCancellationToken.ThrowIfCancellationRequested();

                // The clone takes the forced next-page URL when HasMoreResults supplied one; on
                // the first page it is null and the template URL applies.
                var swaggerRequestTry = swaggerRequest.Clone(
                      owner
                    , executionOptions
                    , forcedNextPageUrl
                );

                // Receives the number of pages already completed (0 for the first page), so
                // page-dependent values can be set on the clone. The result information is passed
                // along as well.
                PrepareSwaggerRequest(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , swaggerObjectDefinition
                    , swaggerRequestTry
                    , selectOperation
                    , queryObject
                    , parameters
                    , partition?.Code
                    , pagesRetrieved
                    , additionalResultInformation
                );

                // Both executors are always told this is a query.
                bool queryResult = true;

                // Builds the final URL of this page from the prepared clone and the absolute base
                // URL. It is also the URL named in parse errors and paging decisions.
                string constructedUrl = ConstructUrlForSwaggerRequest(
                      owner
                    , executionOptions
                    , swaggerRequestTry
                    , swaggerObjectDefinition
                    , swaggerRequestBaseUrl
                    );

                var publicQueryString = swaggerRequestTry.PublicQueryParameters;

                string? resultAnswer;

                ExecutionStatistics? executionStatistics;

                byte[]? resultAnswerByteArray;

                // Exactly one of resultAnswer and resultAnswerByteArray is set per page: the bytes
                // for a binary document, or an image that no other kind below reads as text.
                if (producesBinaryDocument || (producesImageDocument && !producesJson && !producesTextDocument && !producesCsvDocument && !producesXmlDocument))
                {
                    // The byte path leaves the text answer null, so only the image and document
                    // branches read from this page.
                    resultAnswer = null;

                    ExecuteSwaggerRequestBytes(
                          owner
                        , executionOptions
                        , sqlExecutionStep
                        , sessionIOAction
                        , selectOperation

                        , swaggerRequestTry

                        , partitionCode
                        , swaggerObjectDefinition
                        , queryObject
                        , fullQualifiedName
                        , constructedUrl
                        , queryResult
                        , cacheSettings
                        , parameters
                        , preferredMimeType
                        , publicQueryString
                        , out resultAnswerByteArray
                        , out executionStatistics
                    );
                }
                else
                {
                    // The text path leaves the byte answer null. JSON, text, CSV and XML read
                    // resultAnswer, and an image that also lists a text kind is read through one
                    // of those.
                    resultAnswerByteArray = null;

                    ExecuteSwaggerRequest(
                          owner
                        , executionOptions
                        , sessionIOAction
                        , selectOperation

                        , swaggerRequestTry

                        , partitionCode
                        , swaggerObjectDefinition
                        , queryObject
                        , fullQualifiedName
                        , constructedUrl
                        , queryResult
                        , cacheSettings
                        , parameters
                        , preferredMimeType
                        , publicQueryString
                        , sqlExecutionStep
                        , out resultAnswer
                        , out executionStatistics
                    );
                }

                // A null or empty cache key never matches. The retry path clears previousCacheKey,
                // so refetching the same page after eviction is not reported as a loop.
                if (!String.IsNullOrEmpty(executionStatistics?.CacheKey)
                    && executionStatistics.CacheKey == previousCacheKey
                   )
                {
                    // Prevent endless loop due to improper caching during execution.
                    //
                    throw new DraritixSystemException(
                          owner
                        , executionOptions
                        , "itgensgr176"
                        , "Detecting repeating cache key. This will result in endless loops."
                        , null
                        , null
                        , previousCacheKey
                        , null
                        , false
                        , null
                        , false
                        , null
                        , partitionCode
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                    );
                }

                // Remembered only after the comparison, so each page is compared with the page
                // right before it.
                previousCacheKey = executionStatistics?.CacheKey;

                // Counts pages requested. A JSON retry decrements it again, so a retried page is
                // counted once.
                pagesRetrieved++;

                // Both allocators are fresh for each page and are shared by the JSON reader, the
                // document rows and the client-side filter of that page.
                NamedArrayPool allocatorNamedArray  = new NamedArrayPool(100000);
                SparseArrayPool allocatorSparseArray = executionOptions.GetSparseArrayObjectPool();

                List<NamedArray> rowsCacheableSameType
                    = new List<NamedArray>(typicalRowsPerPage);

                // A null produced list means no content is expected: the page yields a single row
                // holding only pseudo columns.
                if (produces != null)
                {
                    if (producesJson)
                    {
                        JsonValueRef? jsonRoot;

                        try
                        {
                            // Parsing and schema validation sit in one try, so invalid JSON raised
                            // by either of them leads to the same retry or failure handling.
                            jsonRoot = DeserializeJsonPlace(
                                  owner
                                , executionOptions
                                , sqlExecutionStep
                                , constructedUrl
                                , resultAnswer!
                                , constructedUrl
                                , swaggerObjectDefinition
                                , queryObject
                                , partitionCode
                                , parameters
                            );

                            ValidateJsonSchemaOrRaiseException(owner, executionOptions, constructedUrl, resultAnswer!, executionStatistics!);
                        }
                        catch (Exception ex) when (IsInvalidJsonException(ex) 
                                                   && invalidJsonTries < httpWorkerConfig.invalidJsonOnGetMaxTries
                                                   )
                        {
                            // The bad answer is evicted from the caches by its key, so the retry
                            // sends a real request instead of reading the same cached body.
                            EvictAnswerFromCachesByCacheId(
                                  owner
                                , executionOptions
                                , sqlExecutionStep
                                , this
                                , cacheSettings
                                , executionStatistics?.CacheKey
                                , swaggerObjectDefinition
                                , partitionCode
                                , null
                            );

                            // The retry is reported as a warning carrying the try number and the
                            // original exception, and enumeration goes on.
                            Exception retryException = new DraritixSystemException(
                                  owner
                                , executionOptions
                                , "itgenoda336"
                                , $"Try again on receiving invalid JSON: try #{invalidJsonTries:N0}, maximum tries {HttpWorkerConfig.invalidJsonOnGetMaxTries:N0}."
                                , null
                                , null
                                , invalidJsonTries.ToString()
                                , ex
                                , false
                                , null
                                , false
                                , null
                                , partitionCode
                                , swaggerObjectDefinition?.TableName
                            );

                            Manager.HandleUnexpectedException(
                                  owner
                                , executionOptions
                                , null
                                , retryException
                                , false
                                , null
                                , false
                                , null
                                , LoggingLevel.Warning
                                , null
                                , null
                                , null
                                , this
                            );

                            // Waits the current delay plus a random variation, since the factor is
                            // added to 1.0. With a 1000 ms delay and a factor of 0.2 the wait is
                            // 1200 ms.
                            ThreadUtility.Sleep(
                                owner
                                , executionOptions
                                , sqlExecutionStep
                                , (int)(sleepInvalidJsonMs * (1.0 + NextTimeVariationOnExceptionFactor()))
                                , "itgenoda789"
                                , "invalid json rate limit swagger http api"
                                , partitionCode
                                , swaggerObjectDefinition?.TableName
                                , invalidJsonTries
                            );

                            // Grows the delay geometrically up to the maximum. For example, with
                            // an initial 1000 ms, a multiplicator of 2 and a maximum of 5000 ms,
                            // the delays are 1000, 2000, 4000, 5000 and then 5000 again.
                            sleepInvalidJsonMs = Math.Min(
                                (long)(sleepInvalidJsonMs * httpWorkerConfig.invalidJsonOnGetSleepMultiplicator),
                                httpWorkerConfig.invalidJsonOnGetSleepMaxMs
                            );

                            invalidJsonTries++;

                            // Just read data entirely once again.
                            //
                            pagesRetrieved--;
                            // Clearing the key lets the refetched answer carry the same cache key
                            // without triggering the loop detection.
                            previousCacheKey = null;

                            // continue jumps to the while condition. fetchNextPage is still true
                            // there, because an iteration only starts when it was true, so the
                            // same page is requested again with the unchanged forced URL.
                            continue;
                        }
                        catch (Exception ex)
                        {
                            // Reached when retries are exhausted or for any other error. An
                            // invalid answer is still evicted, so later queries do not get it from
                            // the cache.
                            if (IsInvalidJsonException(ex))
                            {
                                EvictAnswerFromCachesByCacheId(
                                    owner
                                    , executionOptions
                                    , sqlExecutionStep
                                    , this
                                    , cacheSettings
                                    , executionStatistics?.CacheKey
                                    , swaggerObjectDefinition
                                    , partitionCode
                                    , null
                                );
                            }

                            // The raw response text is attached to the exception data so the
                            // failing body can be inspected.
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-json", resultAnswer);

                            // Parser exceptions from either JSON library are wrapped into a
                            // user-facing SQL error with the URL and the parser message. Any other
                            // exception is rethrown with `throw;`, which keeps its stack trace.
                            if (ex is Newtonsoft.Json.JsonException ||
                                ex is System.Text.Json.JsonException)
                            {
                                throw new DraritixSqlException(
                                                                owner
                                                                , executionOptions
                                                                , "itgenoda506"
                                                                , StringifyFormat.FormatSafe(
                                                                      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda506_user_message_par2")
                                                                    , constructedUrl
                                                                    , ex.Message
                                                                  )
                                                                , null
                                                                , null
                                                                , null
                                                                , ex
                                );
                            }

                            throw;
                        }

                        // A null root ends paging, since there is nothing to take a next link or
                        // row count from.
                        if (jsonRoot != null)
                        {
                            // Reads the rows of this page into rowsCacheableSameType and advances
                            // rowsRetrieved through the ref argument. The result information and
                            // the absolute base URL are available for pseudo columns and relative
                            // links.
                            ReadDataFromJsonToken(
                                owner
                                , executionOptions
                                , sqlExecutionStep
                                , jsonRoot!
                                , executionStatistics

                                , basePath
                                , allFieldTypes

                                , rowsCacheableSameType

                                , swaggerObjectDefinition
                                , fields
                                , queryObject

                                , parameters
                                , ref rowsRetrieved

                                , additionalResultInformation
                                , swaggerRequestBaseUrl
                                , partitionCode
                                , selectFields
                                , fullQualifiedName
                                , allocatorNamedArray
                            );

                            // Paths are only gathered when hints are enabled. For a path seen
                            // again on a later page, the kind recorded first is kept.
                            if (giveHintsToReduceFieldCount)
                            {
                                foreach (var jsonPathInUse in SwaggerJsonUtility.GetAllJsonPathsAndRefKindInUse(owner, executionOptions, jsonRoot, null))
                                {
                                    // Could be on multiple roots from base path.
                                    //
                                    if (!allJsonPathsInUse.ContainsKey(jsonPathInUse.Item1))
                                    {
                                        allJsonPathsInUse.AddSafe(owner, executionOptions, jsonPathInUse.Item1, jsonPathInUse.Item2, null);
                                    }
                                }
                            }

                            (bool  fetchNextPageLocal,
                             string? forcedNextPageUrlLocal) = HasMoreResults(
                                                          owner
                                                        , executionOptions
                                                        , sqlExecutionStep

                                                        , swaggerObjectDefinition
                                                        , swaggerRequestTry
                                                        , selectOperation
                                                        , constructedUrl
                                                        , partitionCode
                                                        , pagesRetrieved
                                                        , rowsRetrieved

                                                        , jsonRoot!
                                                        , executionStatistics?.Headers
                                                        , additionalResultInformation
                                                    );

                            // HasMoreResults looks at the page count, the rows retrieved so far,
                            // the JSON root and the response headers. Its forced URL, when set,
                            // becomes the next clone's URL.
                            fetchNextPage     = fetchNextPageLocal;
                            forcedNextPageUrl = forcedNextPageUrlLocal;
                        }
                        else
                        {
                            fetchNextPage     = false;
                            forcedNextPageUrl = null;
                        }
                    }
                    else if (producesBinaryDocument
                             || producesTextDocument
                             || producesCsvDocument
                             || producesXmlDocument
                             || producesImageDocument
                        )
                    {
                        // Text, CSV and XML store the string answer, while image and binary store
                        // the bytes. The checks run in that order, so an operation listing both
                        // text and an image is stored as text, matching the text path taken above.
                        object? answerData;
                        string  columnName;

                        if (producesTextDocument)
                        {
                            answerData = resultAnswer;
                            // With exactly one declared field its name is used; otherwise a fixed
                            // label. One field named CONTENT gives CONTENT, and three fields with
                            // a CSV answer give CSV.
                            columnName = fields.Count == 1
                                ? fields[0].Name
                                : "TEXT";
                        }
                        else if (producesCsvDocument)
                        {
                            answerData = resultAnswer;
                            columnName = fields.Count == 1
                                ? fields[0].Name
                                : "CSV";
                        }
                        else if (producesXmlDocument)
                        {
                            answerData = resultAnswer;
                            columnName = fields.Count == 1
                                ? fields[0].Name
                                : "XML";
                        }
                        else if (producesImageDocument)
                        {
                            answerData = resultAnswerByteArray;
                            columnName = fields.Count == 1
                                ? fields[0].Name
                                : "IMAGE";
                        }
                        else
                        {
                            answerData = resultAnswerByteArray;
                            columnName = fields.Count == 1
                                ? fields[0].Name
                                : "DOCUMENT";
                        }

                        // The whole document becomes a single row with one named slot. Pseudo
                        // columns such as the partition and parameter values are added to it.
                        NamedArray document = NamedArray.CreateWithPooling(owner, executionOptions, allocatorNamedArray, 1);
                        document[columnName] = answerData;

                        FillInPseudoColumnsDuringProcess(
                              owner
                            , executionOptions
                            , sqlExecutionStep
                            , swaggerObjectDefinition
                            , null
                            , document
                            , fields
                            , additionalResultInformation
                            , selectFields
                            , fullQualifiedName
                        );

                        // A document row is counted as yielded and as one logical IO row, and
                        // paging stops because a document answer has no next page.
                        rowsYielded++;

                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

                        rowsCacheableSameType.Add(document);

                        fetchNextPage = false;
                    }
                    else
                    {
                        var prettyMimeTypes = StringifyFormat.JoinNull(", ", produces);

                        throw new DraritixSystemException(
                              owner
                            , executionOptions
                            , "itgensgr177"
                            , $"Unsupported response content type(s) '{prettyMimeTypes}' on table '{fullQualifiedName}'."
                            , null
                            , null
                            , null
                            , null
                            , false
                            , null
                            , false
                            , null
                            , partitionCode
                        );
                    }
                }
                else
                {
                    // No content.
                    //
                    NamedArray document = NamedArray.CreateWithPooling(owner, executionOptions, allocatorNamedArray, 4);

                    // The row is allocated with room for 4 entries and receives only the pseudo
                    // columns from the result information.
                    FillInPseudoColumnsDuringProcess(
                          owner
                        , executionOptions
                        , sqlExecutionStep
                        , swaggerObjectDefinition
                        , null
                        , document
                        , fields
                        , additionalResultInformation
                        , selectFields
                        , fullQualifiedName
                    );

                    rowsYielded++;

                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

                    rowsCacheableSameType.Add(document);

                    fetchNextPage = false;
                }

                // The duplicate-row mode is looked up per page and applied to this page's rows
                // only.
                DuplicateRowHandlingMode duplicateRowHandlingMode = GetDuplicateRowHandlingModeUlt(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , swaggerObjectDefinition
                );

                // The next page's list starts with this page's size. A page of 37 rows makes the
                // next list start with capacity 37.
                typicalRowsPerPage = rowsCacheableSameType.Count;

                // Rows received over the wire.
                //
                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rowsCacheableSameType.Count);

                // Duplicates are resolved within this page using the primary key field of the
                // object definition, which is null here when no definition is known.
                IEnumerable<NamedArray> namedArraysForRows = EnforceDuplicateRowHandling(
                      owner
                    , executionOptions
                    , rowsCacheableSameType
                    , fullQualifiedName
                    , swaggerObjectDefinition?.PrimaryKeyField
                    , duplicateRowHandlingMode
                );

                // No projection is applied, so the filter works with all declared fields.
                DatabaseColumnDefinitionCollection? projectedFieldDefinitions
                    = null;

                // Turns the page's NamedArray rows into sparse arrays against the full field
                // collection, using both per-page allocators.
                IEnumerable<ISparseArray> sparseArraysFiltered = ClientSideFilterNamedArrayRows(
                      owner
                    , executionOptions
                    , namedArraysForRows
                    , swaggerObjectDefinitionFields
                    , projectedFieldDefinitions
                    , null
                    , allocatorNamedArray
                    , allocatorSparseArray
                );

                // Each row passes the cancellation check with the running yielded count before it
                // is handed to the consumer.
                foreach (var row in sparseArraysFiltered)
                {
                    CheckCancellationOnRowsRead(owner, executionOptions, rowsYielded);
                    yield return row;
                }

                // The limit is checked after the page's rows were yielded, so it ends paging
                // rather than trimming the page. With a limit of 100 and pages of 60 rows, two
                // pages and 120 rows are yielded.
                if (queryObject != null
                    && queryObject.NumberOfRows > 0
                    && rowsRetrieved >= queryObject.NumberOfRows
                )
                {
                    DraritixTrace.WriteLine(
                          owner
                        , executionOptions
                        , $"Requested number of rows {queryObject.NumberOfRows:N0} has been fetched: {rowsRetrieved:N0} rows.", "itgensgr178"
                        , LoggingLevel.Debug
                        , null
                        , null
                        , null
                        , rowsRetrieved
                        , null
                        , null
                        , null
                        , partitionCode
                        , null
                        , executionStatistics?.RemoteCorrelationIds
                    );

                    fetchNextPage = false;
                }

                // Cleared so that the next page's results are never mixed with this page's
                // statistics.
                executionStatistics = null;

            } while (fetchNextPage);


            // The path checks run only after the last page, once the consumer has enumerated to
            // the end.
            if (giveHintsToReduceFieldCount)
            {
                // Columns count as excessive when there are more than 25 per JSON path seen.
                var maxFactor = 25;

                // Paths outside the base path are dropped, and the prefix is removed from the
                // rest. With basePath "data", "data.items.id" becomes "items.id" and "meta.total"
                // is dropped.
                if (!string.IsNullOrEmpty(basePath))
                {
                    var basePathWithPeriod = $"{basePath}.";
                    var basePathWithPeriodLength = basePathWithPeriod.Length;

                    allJsonPathsInUse = allJsonPathsInUse
                                        .Where(i => i.Key.StartsWith(basePathWithPeriod))
                                        .ToDictionarySafe(
                                              owner
                                            , executionOptions
                                            , i => i.Key.Substring(basePathWithPeriodLength)
                                            , i => i.Value
                                        );
                }

                if (allJsonPathsInUse.Any())
                {
                    // Both limits must be exceeded. For example, with 10 paths seen, 300 fields
                    // and a maximum discovered column count of 200, 300 is above both 200 and 250,
                    // so the query fails with a recommendation.
                    if (fields.Count > MaximumDiscoveredColumnCount && fields.Count > allJsonPathsInUse.Count * maxFactor)
                    {
                        DraritixTrace.WriteLine(
                              owner
                            , executionOptions
                            , $"WARNING! You might want to reduce this number {fields.Count:N0} of available fields. It slows down calculation considerably and most of them are empty probably.", "itgensgr179"
                            , LoggingLevel.Warning
                            , null
                            , null
                            , null
                            , fields.Count
                            , null
                            , null
                            , null
                            , partitionCode
                        );

                        // Marks each field as used when some seen path starts with its SourcePath.
                        // Fields without a SourcePath always count as used. SourcePath "a.b" with
                        // the path "a.b.c" is used, and "x" is not.
                        List<(JsonDatabaseColumnDefinition, bool)> results =
                            fields
                                .Select(
                                    i =>
                                    {
                                        bool isUnused = !String.IsNullOrEmpty(i.SourcePath) && !allJsonPathsInUse.Any(j => j.Key.StartsWith(i.SourcePath));
                                        isUnused &= !allJsonPathsInUse.Any(j => !String.IsNullOrEmpty(i.SourcePath) && j.Key.StartsWith(i.SourcePath));
                                        return (i, !isUnused);
                                    })
                                .ToList();

                        // The unused fields are grouped into path prefixes with the number of
                        // columns each covers, which become the suggested ignore rules.
                        Dictionary<string, int> groupedByPath
                            = CondenseNonMatches(owner, executionOptions, results);

                        // Builds one IgnoreRuleForType line per grouped path with its column
                        // count, written to the trace at debug level and then thrown as the error
                        // message.
                        string recommendedAlteration
                            = $"Optimize current excessive number {fields.Count:N0} of columns of object {fullQualifiedName} by including these in JsonPathsNotToBeDescended:{Environment.NewLine}"
                              + StringifyFormat.JoinNull(Environment.NewLine, groupedByPath.Select(i => $"                , new IgnoreRuleForType(\"{fullQualifiedName}\", \"{i.Key}\") // {i.Value} columns saved."));

                        DraritixTrace.WriteLine(
                            owner
                            , executionOptions
                            , recommendedAlteration, "itgensgr180"
                            , LoggingLevel.Debug
                            , null
                            , null
                            , null
                            , null
                            , null
                            , null
                            , fullQualifiedName
                            , partitionCode
                        );

                        // The error is raised after every row was yielded, so a consumer sees all
                        // the data and then the exception.
                        throw new DraritixSystemException(
                              owner
                            , executionOptions
                            , "itgensgr181"
                            , recommendedAlteration
                            , null
                            , null
                            , null
                            , null
                            , false
                            , null
                            , false
                            , null
                            , partitionCode
                        );
                    }

                    // Only non-empty source paths count as known columns.
                    var knownColumnPaths
                        = new HashSet<string>(
                            fields
                                .Select(i => i.SourcePath)
                                .WhereNotNullOrEmpty()
                        );

                    List<(string, JsonRefKind)>      unknownButPresentJsonPaths = new List<(string, JsonRefKind)>();

                    foreach (var path in allJsonPathsInUse)
                    {
                        string   jsonPath = path.Key;
                        JsonRefKind jsonPathInUse = path.Value;

                        // Skip arrays since can only handle on schema.
                        //
                        if (!knownColumnPaths.Contains(jsonPath) && !jsonPath.Contains("[*]"))
                        {
                            // A path is reported when it holds values in the response but matches
                            // no column exactly. For example, "meta.total" without a column is
                            // reported, while "items[*].id" is skipped.
                            unknownButPresentJsonPaths.Add((jsonPath, jsonPathInUse));
                        }
                    }

                    if (unknownButPresentJsonPaths.Count > 0)
                    {
                        string message           = $"The following {unknownButPresentJsonPaths.Count:N0} JSON paths contain values but are not included as columns of table '{fullQualifiedName}' on '{selectOperation.Path}'.";

                        // Sorting the tuples orders the report by path, then by kind, so the
                        // message is stable across runs.
                        unknownButPresentJsonPaths.Sort();

                        string enumerationUnknownButPresentJsonPaths
                                                 = StringifyFormat.JoinNull(Environment.NewLine, unknownButPresentJsonPaths.Select(x => $"{x.Item1} ({x.Item2})"));

                        string hint              = $"Make sure the paths have not been listed as excluded in JsonPathsNotToBeDescended:{Environment.NewLine}{enumerationUnknownButPresentJsonPaths}{Environment.NewLine}Alternatively you can temporarily disable this check by setting the ignore-values-unknown-path setting to true.";

                        Exception ex
                            = new DraritixSystemException(
                                owner
                                , executionOptions
                                , "itgensgr182"
                                , message
                                , hint
                                , null
                                , fullQualifiedName
                                , null
                                , false
                                , null
                                , false
                                , null
                                , partitionCode
                            );

                        // By default an unknown path fails the query after all rows were yielded.
                        // With IgnoreValuesUnknownPath set, the same exception is only logged as a
                        // warning and enumeration ends normally.
                        if (!IgnoreValuesUnknownPath)
                        {
                            throw ex;
                        }

                        Manager.HandleUnexpectedException(
                            owner
                            , executionOptions
                            , null
                            , ex
                            , false
                            , null
                            , false
                            , null
                            , LoggingLevel.Warning
                            , null
                            , null
                            , null
                            , null
                            );
                    }
                }
            }
        }
        finally
        {
            // Only a span started for a non-default partition is ended, whether enumeration
            // completed, failed or was disposed early.
            if (spanStartInformation != null)
            {
                executionOptions.EndActivitySpanLocked(owner, spanStartInformation);
            }
        }
    }
}
