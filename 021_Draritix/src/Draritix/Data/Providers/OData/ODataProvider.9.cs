/*
 * Reads tabular rows from an OData web service for one partition, one page at a time.
 * FetchDataOnePartition loops over pages: each pass calls GetAndReadTextFromServiceResponse, which
 * does an HTTP GET, parses the XML or JSON reply into the caller's row list and returns the
 * next-page link that drives the next pass. PostAndReadDataFromServiceResponse is the POST
 * counterpart; it sends a request body and reads a JSON reply the same way. Page and row counters
 * are passed by reference across these calls, and one AdditionalResultInformation collects extra
 * results for all pages of a partition. A 403 Forbidden reply becomes a ValidationException with a
 * translated message, and other failures are rethrown with URL, path and partition context
 * attached.
 */
using System.Net;
using Draritix.Basics;
using Draritix.Data.Communication;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Parameters;
using Draritix.Data.Providers.QueryObjectElements;
using Draritix.Data.Providers.Sql;
using Draritix.Data.Providers.Tokens;
using Draritix.Data.Query.Execute.QueryRewriter;
using Draritix.Data.Query.TableValueFunctions;
using Draritix.Runtime;
using Draritix.Basics.Text;
using Newtonsoft.Json.Linq;
using static Draritix.Basics.HttpHelper;
using static Draritix.Data.Query.Execute.QueryRewriter.SqlEquivalences;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Core OData provider.
/// </summary>
public abstract partial class ODataProvider: HttpBasedProvider, IJsonConsumingProvider
{
    /// <summary>
    /// Fetches tabular data using HTTP OData on one partition.
    /// </summary>
    protected virtual System.Collections.Generic.IEnumerable<NamedArray>
        FetchDataOnePartition(
            GlobalState owner, ExecutionOptions executionOptions,
            string serviceUrl,
            string? partitionCode,
            string? basePath,
            List<JsonWalkInfo>? allFieldTypes,
            ObjectDefinition? objectDefinition,
            JsonDatabaseColumnDefinitionCollection? fields,
            QueryObject? queryObject,
            ParameterList? parameters,
            SqlExecutionStep? sqlExecutionStep,
            string? callSafeNameOverrule,
            HashSet<string>? selectFields,
            NamedArrayPool namedArrayPool
        )
    {
        // Validation runs before any URL is built or request sent, so an invalid partition use
        // fails without network traffic.
        ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, true);

        // When the provider defines a placeholder, every occurrence in the service URL is replaced
        // by the partition code; with a null code, string.Replace removes the placeholder. For
        // example, placeholder "{p}" and code "NL" turn "…/{p}/Orders" into "…/NL/Orders". Without
        // a placeholder the URL is used as given.
        var nextUrl
            = !string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
                ? serviceUrl
                  .Replace(ServiceUrlPartitionPlaceHolder, partitionCode)
                : serviceUrl;

        // A single collector is shared by all pages of this partition, so the reader can add to it
        // page after page.
        var additionalInfo = new AdditionalResultInformation();
        // Both counters live across the whole loop and are passed by ref, so they hold running
        // totals; rowsRetrieved is what the row-limit check below compares against.
        var rowsRetrieved = 0L;
        var pagesRetrieved = 0;

        // A tracing span is opened for every partition code except "DEFAULT", including a null
        // code. Such a span is closed in the finally block.
        var spanStartInformation =
            !((partitionCode == "DEFAULT"))
                    ? executionOptions.StartElasticApmSpanLocked(
                        owner, $"Partition {partitionCode}",
                        "request", "http",
                        null,
                        ResourceCheckUp.itgenoda820
                    )
                    : null;

        // Because this is an iterator, the finally block also runs when the consumer stops
        // enumerating early and disposes the enumerator. That keeps the span from being left open.
        try
        {
            // Each pass fetches and yields exactly one page; the loop ends only through the break
            // below or through an exception.
            while (true)
            {
                // A new list is used per page so rows already yielded are not yielded again on the
                // next pass.
                var rows = new List<NamedArray>();

                // The current URL is taken into a local first, because the call below overwrites
                // nextUrl with the link for the following page.
                var url = nextUrl;

                (var shouldContinue, nextUrl)
                    =
                    GetAndReadTextFromServiceResponse(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        rows,
                        basePath,
                        allFieldTypes,
                        url,
                        partitionCode,
                        objectDefinition,
                        fields,
                        queryObject,
                        parameters,
                        ref pagesRetrieved,
                        ref rowsRetrieved,
                        additionalInfo,
                        callSafeNameOverrule: callSafeNameOverrule,
                        allowRetry: true,
                        preventRetryOnAuthenticationFailure: false,
                        selectFields: selectFields,
                        out var executionStatistics,
                        out var oDataErrorProcessingInstructions,
                        namedArrayPool
                    );

                // Rows are handed out only after the whole page has been read and parsed.
                // Execution pauses at each yield until the consumer asks for the next row.
                foreach (var row in rows)
                {
                    yield return row;
                }

                // A NumberOfRows of zero or less means no limit. With a limit of 100 and pages of
                // 60 rows, the first page gives 60 and paging goes on; the second brings the total
                // to 120, which is at least 100, so paging stops. Both pages have already been
                // yielded in full at that point.
                if (
                    queryObject is not null
                    && queryObject.NumberOfRows > 0 && rowsRetrieved >= queryObject.NumberOfRows)
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Requested number of rows {queryObject.NumberOfRows:N0} has been fetched: {rowsRetrieved:N0} rows.",
                        ResourceCheckUp.itgenoda396,
                        callSafeName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                        partitionName: partitionCode,
                        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
                    );
                    // Clearing both the link and the flag makes the check below leave the loop,
                    // even when the service still offered another page.
                    nextUrl = null;
                    shouldContinue = false;
                }

                // shouldContinue is false when the reader found no non-empty next link, or when
                // the row limit was reached above.
                if (!shouldContinue)
                {
                    break;
                }
            }
        }
        finally
        {
            // The span is null for the "DEFAULT" partition, so there is nothing to end in that
            // case.
            if (spanStartInformation is not null)
            {
                executionOptions.EndElasticApmSpanLocked(owner, spanStartInformation);
            }
        }
    }

    /// <summary>
    /// Obtains the text from the web service then deserializes it to types.
    /// </summary>
    /// <param name="owner">Owning global state for session reference..</param>
    /// <param name="executionOptions">Execution options</param>
    /// <param name="rows">Rows to add to.</param>
    /// <param name="basePath">How to compare with <paramref name="allFieldTypes"/> for current element.</param>
    /// <param name="allFieldTypes">List of all field names for the current path.</param>
    /// <param name="url">Url to use.</param>
    /// <param name="fields">Mapping from element names to columns.</param>
    /// <param name="pagesRetrieved">Parameter for reporting.</param>
    /// <param name="rowsRetrieved">Parameter for reporting.</param>
    /// <param name="additionalInfo">Collector for results while reading.</param>
    /// <param name="allowRetry">Allow retry on incorrect data format.</param>
    /// <returns>Whether a next link was supplied and the next page should be read, together with that link.</returns>
    protected virtual (bool shouldContinue, string? nextLink)
        GetAndReadTextFromServiceResponse(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            List<NamedArray> rows,
            string? basePath,
            List<JsonWalkInfo>? allFieldTypes,
            string url,
            string? partitionCode,
            ObjectDefinition? objectDefinition,
            JsonDatabaseColumnDefinitionCollection? fields,
            QueryObject? queryObject,
            ParameterList? parameters,
            ref int pagesRetrieved,
            ref long rowsRetrieved,
            AdditionalResultInformation additionalInfo,
            string? callSafeNameOverrule,
            bool allowRetry,
            bool preventRetryOnAuthenticationFailure,
            HashSet<string>? selectFields,
            out ExecutionStatistics? executionStatistics,
            out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
            NamedArrayPool namedArrayPool
        )

    {
        // The worker configuration is read once into a local and then used for the cache settings.
        var httpWorkerConfig = HttpWorkerConfig;

        // Both the XML and the JSON branch assign this before the return below reads it.
        string? nextUrl;

        // This outer try also sees the ValidationException built by the inner catch, so that
        // exception gets the same context data as any other failure.
        try
        {
            // A non-empty overrule takes precedence; otherwise the definition's fully qualified
            // name is used, which is null when no definition was given. The name is used only for
            // tracing and exception details.
            var callSafeName
                =
                !string.IsNullOrEmpty(callSafeNameOverrule)
                    ? callSafeNameOverrule
                    : objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            try
            {
                // The start time is taken before the request so the traced per-page time covers
                // both download and parsing.
                var startTime = DateTime.UtcNow;

                // Cache settings come from the execution options and depend on whether the
                // provider is a public data source.
                var cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

                // An ODataObjectDefinition's own setting wins; any other definition, or none,
                // falls back to the provider-wide setting.
                var serviceReturnsXml = (objectDefinition as ODataObjectDefinition)?.ServiceReturnsXml ?? ServiceReturnsXml;

                if (serviceReturnsXml)
                {
                    // The XML variant asks for "application/xml" and fills the same statistics and
                    // error-instruction out values as the JSON variant.
                    var xmlDocument = GetAndDeserializeXml(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        url,
                        parameters,
                        out executionStatistics,
                        out oDataErrorProcessingInstructions,
                        objectDefinition,
                        queryObject,
                        partitionCode,
                        cacheSettings,
                        allowRetry,
                        preventRetryOnAuthenticationFailure,
                        "application/xml",
                        callSafeNameOverrule);

                    // Only the second element of the reader's result, the next link, is kept. A
                    // null document yields a null link, which ends paging in the caller.
                    nextUrl
                        =
                        xmlDocument
                            is not null
                            ? ReadDataFromXmlDocument(owner, executionOptions, sqlExecutionStep, xmlDocument,
                                executionStatistics, basePath, allFieldTypes, rows,
                                objectDefinition, fields, queryObject, parameters,
                                ref rowsRetrieved, additionalInfo, url, partitionCode,
                                selectFields, namedArrayPool).Item2
                            : null;
                }
                else
                {
                    // JSON replies are parsed into a generic JToken, so the reader can handle both
                    // object and array shapes.
                    var responseToken
                        =
                        GetAndDeserializeJson<JToken>(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            url,
                            parameters,
                            out executionStatistics,
                            out oDataErrorProcessingInstructions,
                            objectDefinition,
                            queryObject,
                            partitionCode,
                            cacheSettings,
                            allowRetry,
                            preventRetryOnAuthenticationFailure,
                            "application/json",
                            callSafeNameOverrule
                        );

                    // The page counter is raised before tracing, so the messages show a one-based
                    // page number.
                    pagesRetrieved++;

                    // The two messages differ only in whether a partition is named; an empty
                    // partition code counts as not partition specific.
                    if (string.IsNullOrEmpty(partitionCode))
                    {
                        // Not partition specific.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                        $"Retrieved page {pagesRetrieved:N0} in {(DateTime.UtcNow - startTime).TotalMilliseconds:N0} ms using '{AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition?.CallSafeName}'.",
                            ResourceCheckUp.itgenoda397,
                            callSafeName: callSafeName, partitionName: partitionCode, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
                        );
                    }
                    else
                    {
                        // Partition specific.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {(DateTime.UtcNow - startTime).TotalMilliseconds:N0} ms using '{AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition?.CallSafeName}'.",
                            ResourceCheckUp.itgenoda398,
                            callSafeName: callSafeName, partitionName: partitionCode, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
                        );
                    }
                    // A null token yields a null link, so the caller stops paging. Otherwise the
                    // reader adds rows to the list and advances rowsRetrieved.
                    nextUrl
                        =
                        responseToken
                            is not null
                            ? ReadDataFromJsonToken(owner, executionOptions, sqlExecutionStep, responseToken, executionStatistics,
                                basePath, allFieldTypes, rows,
                                objectDefinition, fields, queryObject, parameters,
                                ref rowsRetrieved, additionalInfo, url, partitionCode,
                                selectFields, callSafeNameOverrule, namedArrayPool).Item2
                            : null;
                }

                // The reported row count is the running total for the partition, not this page's
                // count, because rowsRetrieved is shared by ref across calls.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
                    ResourceCheckUp.itgenoda399,
                    callSafeName: callSafeName, partitionName: partitionCode, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
                );
            }
            catch (WebException wex)
            {
                // Trace data for the execution options is completed with false before the
                // exception is examined or rethrown.
                DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, wex.GetNoExecutionOptionsHandlerId(), false);

                // WebException.Response is null when no HTTP response arrived, for example on a
                // connection failure; such errors fall through to the plain rethrow.
                if (wex.Response != null)
                {
                    // Only a 403 Forbidden reply is turned into a ValidationException. It carries
                    // a translated user message, the partition and call name, and the original
                    // error as inner exception.
                    if (wex.Response is HttpWebResponse { StatusCode: HttpStatusCode.Forbidden })
                    {
                        var exception =
                            new ValidationException(owner, executionOptions, ResourceCheckUp.itgenoda275,
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda275_user_message"), innerException: wex,
                                partitionCode: partitionCode, callSafeName: callSafeName);

                        // The requested URL is attached so the failing call can be identified from
                        // the exception data.
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-url", url);

                        throw exception;
                    }
                }
                // All other web errors are rethrown unchanged, keeping their stack trace, and then
                // pass through the outer catch.
                throw;
            }
        }
        catch (Exception ex)
        {
            // Base path, URL and overrule are attached under distinct keys so a failure while
            // reading a page can be traced back to its request.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-and-read-data-from-service-response-base-path", basePath);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-and-read-data-from-service-response-url", url);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-and-read-data-from-service-response-call-safe-name-overrule", callSafeNameOverrule);

            // Natural-key and partition details are added on top, letting one exception identify
            // the object and partition that failed.
            AddNaturalKeyToException(owner, executionOptions, ex, partitionCode, objectDefinition, queryObject, parameters);
            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, partitionCode, objectDefinition, queryObject, parameters);

            // The exception is rethrown after enrichment; this method never swallows a failure.
            throw;
        }

        // Continuation depends only on the link: a null or empty link gives (false, link), so the
        // fetch loop stops.
        return (!string.IsNullOrEmpty(nextUrl), nextUrl);
    }

    /// <summary>
    /// Posts <paramref name="postData"/> in the request body to the service URL.
    /// Receives both data and additional information in results.
    /// </summary>
    /// <param name="owner">Owning global state for session.</param>
    /// <param name="executionOptions">Execution options</param>
    /// <param name="rows">Rows to add new data to.</param>
    /// <param name="basePath">Importance described under other method.</param>
    /// <param name="allFieldTypes">Importance described under other method.</param>
    /// <param name="url">Url to use.</param>
    /// <param name="inHeaders">Headers to add to the HTTP Request call.</param>
    /// <param name="postData">Data to send to the service endpoint.</param>
    /// <param name="anonymizedPostData">Anonymized representation of <paramref name="postData"/>.</param>
    /// <param name="fields">Importance described under other method.</param>
    /// <param name="queryObject">Fetch techiniques and filters.</param>
    /// <param name="pagesRetrieved">For statistics.</param>
    /// <param name="rowsRetrieved">For statistics.</param>
    /// <param name="additionalInfo">Result of any queries with the service.</param>
    /// <param name="acceptMimeType">MIME type to accept in responses.</param>
    /// <param name="allowRetry">Allow retry when service fails</param>
    protected virtual (bool shouldContinue, string? nextLink)
        PostAndReadDataFromServiceResponse(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            List<NamedArray> rows,
            string? basePath,
            List<JsonWalkInfo>? allFieldTypes,
            string url,
            Dictionary<string, string>? inHeaders,
            ref byte[] postData,
            string anonymizedPostData,
            string? partitionCode,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection? fields,
            QueryObject? queryObject,
            ParameterList? parameters,
            ref int pagesRetrieved,
            ref long rowsRetrieved,
            AdditionalResultInformation additionalInfo,
            string? callSafeNameOverrule,
            bool allowRetry,
            HashSet<string>? selectFields,
            NamedArrayPool namedArrayPool,
            string? acceptMimeType = "application/json",
            bool preventRetryOnAuthenticationFailure = false,
            string? publicQueryParameters = null
        )
    {
        // The same configuration snapshot is used as in the GET path, so cache behaviour matches
        // between the two.
        var httpWorkerConfig = HttpWorkerConfig;

        try
        {
            // The start time is taken before posting, so the traced time includes both the request
            // and the response.
            var startTime = DateTime.UtcNow;

            var callSafeName
                = !string.IsNullOrEmpty(callSafeNameOverrule)
                    ? callSafeNameOverrule
                    : objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // Cache settings are derived exactly as for GET requests.
            var cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

            // The body is sent as "application/json; charset=utf-8", while the accepted reply type
            // defaults to "application/json". The anonymized body is a separate argument, distinct
            // from the bytes actually sent.
            var responseToken
                = PostTyped<JToken>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    url, inHeaders, postData,
                    anonymizedPostData,
                    cacheSettings, objectDefinition, queryObject,
                    allowRetry,
                    parameters,
                    out var executionStatistics,
                    out var oDataErrorProcessingInstructions,
                    partitionCode,
                    null,
                    acceptMimeType,
                    "application/json; charset=utf-8",
                    callSafeNameOverrule,
                    preventRetryOnAuthenticationFailure,
                    publicQueryParameters
                );

            // Here the counter is raised only after tracing, so pagesRetrieved + 1 is shown to
            // keep the page number one-based, as in the GET path.
            if (string.IsNullOrEmpty(partitionCode))
            {
                // Not partition specific.
                DraritixTrace.WriteLine(owner, executionOptions,
                $"Retrieved page {pagesRetrieved + 1:N0} in {(DateTime.UtcNow - startTime).TotalMilliseconds:N0} ms using '{AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition.CallSafeName}'.",
                    ResourceCheckUp.itgenoda400,
                    callSafeName: callSafeName, partitionName: partitionCode, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
                );
            }
            else
            {
                // Partition specific.
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Retrieved page {pagesRetrieved + 1:N0} of partition '{partitionCode}' in {(DateTime.UtcNow - startTime).TotalMilliseconds:N0} ms using '{AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition.CallSafeName}'.",
                    ResourceCheckUp.itgenoda401,
                    callSafeName: callSafeName, partitionName: partitionCode, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
                );
            }
            // Unlike the GET path, shouldContinue comes straight from the reader rather than from
            // checking the link. The body is passed by ref, so the reader can change what is
            // posted for the next page. A null token gives (false, null).
            pagesRetrieved++;

            (var shouldContinue, var nextLink)
                = responseToken
                        is not null
                    ? ReadDataFromJsonToken(owner, executionOptions, sqlExecutionStep, responseToken, executionStatistics,
                        basePath, allFieldTypes, rows, ref postData,
                        objectDefinition,
                        fields, queryObject, parameters,
                        ref rowsRetrieved, additionalInfo, url, partitionCode, selectFields, callSafeNameOverrule, namedArrayPool)
                    : (false, null);

            // As in the GET path, the row count is the running total across all pages of the
            // partition.
            DraritixTrace.WriteLine(owner, executionOptions,
                $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
                ResourceCheckUp.itgenoda402,
                callSafeName: callSafeName, partitionName: partitionCode, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
            );

            // The reader's own continuation flag and link are returned unchanged.
            return (shouldContinue, nextLink);
        }
        catch (WebException wex)
        {
            // Trace data is completed with false before the web error is classified, as in the GET
            // path.
            DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, wex.GetNoExecutionOptionsHandlerId(), false);

            if (wex.Response is not null)
            {
                // A 403 reply gets its own resource code and translation key. The exception
                // carries only the URL as extra data, without partition or call name.
                if (wex.Response is HttpWebResponse { StatusCode: HttpStatusCode.Forbidden })
                {
                    var exception =
                        new ValidationException(owner, executionOptions, ResourceCheckUp.itgenoda493,
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda493_user_message"), innerException: wex);

                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-postandreaddatafromserviceresponse-url", url);

                    throw exception;
                }
            }
            // Any other web error is rethrown as is; this method has no outer catch that adds more
            // context.
            throw;
        }
    }
}
