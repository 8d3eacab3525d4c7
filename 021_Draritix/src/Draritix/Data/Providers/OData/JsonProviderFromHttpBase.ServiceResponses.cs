/*
 * Fetches one page of a remote service response by HTTP GET or POST, parses it, and passes the
 * parsed tree to readers that append rows to a caller-supplied list. GET responses are parsed as
 * XML or JSON, and JSON goes through one of three parsers chosen by provider flags. POST responses
 * are always parsed as a Newtonsoft JToken. Page and row counters come in by ref and are advanced
 * across calls, and each page is traced with its timing. HTTP failures that translate to 403
 * Forbidden are rethrown as validation exceptions with a translated user message. The OData v4
 * reader takes rows from a "value" array, or from the whole object when that array is absent, and
 * returns "@odata.nextLink" as its continuation string.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Xml;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json.Linq;

#nullable enable

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider which consumes JSON.
/// </summary>
public abstract partial class JsonProviderFromHttpBase
: Providers.Http.HttpBasedProvider,
  IJsonConsumingProvider
{
    /// <summary>
    /// Gets the cache settings for <see cref="GetAndReadTextFromServiceResponse" />.
    /// Can be overridden by subclasses.
    /// </summary>
    protected virtual CacheSettings GetCacheSettingsForFetch(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        ObjectDefinition          objectDefinition,
        QueryObject               queryObject,
        ParameterList             parameters,
        Http.HttpWorkerConfig     config
    )
    {
        // Default cache policy comes from the HTTP worker configuration, combined with the
        // execution options and this provider's IsPublicDataSource flag. Subclasses can override
        // this hook to vary caching per object, query or parameter set, and both the GET and POST
        // readers below call it.
        return config.GetCacheSettingsFromExecutionOptions(owner, executionOptions, isPublicDataSource: IsPublicDataSource);
    }

    /// <summary>
    /// Gets and reads the <paramref name="url" />
    /// and makes sure all queries result in a valid data row in <paramref name="rows" />.
    /// </summary>
    /// <param name="owner">Draritix engine instance.</param>
    /// <param name="executionOptions">Optional execution data.</param>
    /// <param name="sqlExecutionStep">PowerDesk step in execution.</param>
    /// <param name="rows">Target list for rows.</param>
    /// <param name="basePath">Base path to read record field sets from.</param>
    /// <param name="allFieldTypes">Types of fields found during any served page.</param>
    /// <param name="url">Target to read.</param>
    /// <param name="partitionCode">Optional code to be recorded in log entries.</param>
    /// <param name="objectDefinition">Metadata of object to read.</param>
    /// <param name="fields">Metadata of fields to be read.</param>
    /// <param name="queryObject">Service endpoint info.</param>
    /// <param name="additionalInfo">Extra information about endpoint.</param>
    /// <param name="parameters">Input variables.</param>
    /// <param name="rowsRetrieved">Number of rows retrieved so far.</param>
    /// <param name="pagesRetrieved">Number of pages retrieved so far.</param>
    /// <param name="executionStatistics">Statistics of this call.</param>
    /// <param name="oDataErrorProcessingInstructions">Instructions found in the response.</param>
    /// <param name="callSafeNameOverrule">Overrule name of table to use in API calls.</param>
    /// <param name="allowRetry">Are retries allowed in case the original fails?</param>
    /// <param name="preventRetryOnAuthenticationFailure">Prevent retry in case of an authentication error (likely after data source returned an invalid token).</param>
    /// <param name="selectFields">Specific fields to be read from the remote table. Optional.</param>
    /// <param name="namedArrayPool">Optional memory pool to use.</param>
    /// <returns>Whether any data is available and complete response text.</returns>
    [SuppressMessage("Reliability", "MA0015:Specify the parameter name in ArgumentException", Justification = "<Pending>")]
    protected virtual (bool, string) GetAndReadTextFromServiceResponse(
        GlobalState                 owner,
        ExecutionOptions            executionOptions,
        SqlExecutionStep            sqlExecutionStep,
        List<NamedArray>            rows,
        string                      basePath,
        List<JsonWalkInfo>          allFieldTypes,
        string                      url,
        string?                     partitionCode,
        ObjectDefinition            objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject                 queryObject,
        ParameterList               parameters,
        ref int                     pagesRetrieved,
        ref long                    rowsRetrieved,
        AdditionalResultInformation additionalInfo,
        string?                     callSafeNameOverrule,
        bool                        allowRetry,
        bool                        preventRetryOnAuthenticationFailure,
        HashSet<string>?            selectFields,
        out ExecutionStatistics?    executionStatistics,
        out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
        NamedArrayPool?             namedArrayPool
    )
    {
        // Reads the provider's HTTP worker configuration into a local once, so the cache-settings
        // hook receives that value for this request.
        Http.HttpWorkerConfig httpWorkerConfig = HttpWorkerConfig;

        // Stays null when no document or token is obtained. A null or empty value makes the first
        // element of the returned tuple false, so the caller reads it as "no more data".
        string? responseProcessed = null;

        // The outer try wraps everything, including the validation exception thrown from the inner
        // catch. That lets one handler attach request context to any failure before rethrowing it.
        try
        {
            // Name used as the trace data source and stored in a 403 validation exception. A null
            // or empty overrule falls back to the object's fully qualified name. With a null
            // objectDefinition the conditional access yields null despite the null-forgiving
            // operator.
            string name =    string.IsNullOrEmpty(callSafeNameOverrule)
                           ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)!
                           : callSafeNameOverrule;

            try
            {
                // Taken before the fetch, so the logged request time covers download and
                // deserialization but not row extraction, which runs after the page trace.
                DateTime requestStart = DateTime.UtcNow;

                // Obtained through the virtual hook, so an override can change caching for this
                // fetch without touching the read logic.
                CacheSettings cacheSettings
                    = GetCacheSettingsForFetch(owner, executionOptions, objectDefinition, queryObject, parameters, httpWorkerConfig);

                // A per-object setting wins over the provider default, but only when the object is
                // an ODataObjectDefinition whose nullable ServiceReturnsXml has a value. Example:
                // object false and provider true gives JSON. Object unset and provider true gives
                // XML.
                bool serviceReturnsXml =    objectDefinition is ODataObjectDefinition oDataObjectDefinition
                                         && oDataObjectDefinition.ServiceReturnsXml is bool xmlUsedBool
                                            ? xmlUsedBool
                                            : ServiceReturnsXml;

                // In the XML branch, pagesRetrieved is not advanced and no per-page trace is
                // written. Only the total-rows trace after the branch runs.
                if (serviceReturnsXml)
                {
                    // Fills executionStatistics and oDataErrorProcessingInstructions through out
                    // parameters on every path, which keeps the out contract of this method
                    // satisfied. The XML MIME type is requested.
                    XmlDocument? doc
                        = GetAndDeserializeXml
                        (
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
                            mimeType: "application/xml",
                            callSafeNameOverrule: callSafeNameOverrule
                        );

                    // Only the string element of the reader's tuple is kept. The boolean is
                    // rebuilt from that string at the end of the method, so both branches report
                    // availability the same way.
                    responseProcessed = doc != null
                                          ? ReadDataFromXmlDocument(
                                                                    owner,
                                                                    executionOptions,
                                                                    sqlExecutionStep,
                                                                    doc,
                                                                    executionStatistics,
                                                                    basePath,
                                                                    allFieldTypes,
                                                                    rows,
                                                                    objectDefinition,
                                                                    fields,
                                                                    queryObject,
                                                                    parameters,
                                                                    ref rowsRetrieved,
                                                                    additionalInfo,
                                                                    url,
                                                                    partitionCode,
                                                                    selectFields,
                                                                    namedArrayPool
                                                                   ).Item2
                                          : null;
                }
                else
                {
                    // Wraps whichever parser's tree is produced, so ReadDataFromJsonToken works
                    // against one abstraction regardless of the JSON library in use.
                    JsonValueRef? entireToken;

                    // UseJsonDocument is checked first, so it wins when both it and
                    // UseSystemTextJson are set. When neither is set, Newtonsoft JToken parsing is
                    // used.
                    if (UseJsonDocument)
                    {
                        // Deserializes straight into a System.Text.Json document. Its RootElement
                        // is a struct, so the document itself must be null-checked before
                        // RootElement is read.
                        System.Text.Json.JsonDocument? entireDoc
                            = GetAndDeserializeJson<System.Text.Json.JsonDocument>
                            (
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
                                mimeType: "application/json",
                                callSafeNameOverrule: callSafeNameOverrule
                            );

                        // A missing document maps to a null token, which skips row reading below
                        // and yields (false, null).
                        entireToken = entireDoc == null ? null : JsonValueRef.Of(owner, executionOptions, entireDoc.RootElement);
                    }
                    else if (UseSystemTextJson)
                    {
                        // Parses into a mutable System.Text.Json node tree. The result is handed
                        // straight to JsonValueRef.Of, and the null check on entireToken further
                        // down decides whether rows are read.
                        entireToken = JsonValueRef.Of(owner, executionOptions, GetAndDeserializeJson<System.Text.Json.Nodes.JsonNode>
                        (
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
                         mimeType: "application/json",
                         callSafeNameOverrule: callSafeNameOverrule
                        ));
                    }
                    else
                    {
                        // Fallback path using Newtonsoft.Json. It takes the same out parameters
                        // and MIME type as the other two parsers, so everything after the branch
                        // does not depend on which parser ran.
                        entireToken = JsonValueRef.Of(owner, executionOptions, GetAndDeserializeJson<JToken>
                        (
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
                            mimeType: "application/json",
                            callSafeNameOverrule: callSafeNameOverrule
                        ));
                    }

                    // Incremented right after the fetch and before tracing, so the trace shows a
                    // 1-based page number. Example: a caller passing 0 logs "page 1" and sees 1
                    // afterwards. It is incremented even when the token is null.
                    pagesRetrieved += 1;

                    // Elapsed time since requestStart, converted to milliseconds for both the
                    // message text and the execTimeInMs field of the trace entry.
                    TimeSpan requestTime = DateTime.UtcNow - requestStart;
                    double   requestTimeMs = requestTime.TotalMilliseconds;
                    // The two trace calls differ only in whether the partition code appears in the
                    // message and in their message codes. Both pass the URL through anonymization
                    // before logging it.
                    if (string.IsNullOrEmpty(partitionCode))
                    {
                        DraritixTrace.WriteLine(
                                                 owner,
                                                 executionOptions,
                                                 $"Retrieved page {pagesRetrieved:N0} in {requestTimeMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition?.CallSafeName}'.",
                                                 "itgenoda892",
                                                 LoggingLevel.Debug,
                                                 execTimeInMs: requestTimeMs,
                                                 itemsRetrieved: (long)pagesRetrieved,
                                                 tags: null,
                                                 providerName: Name,
                                                 dataSource: name,
                                                 dataPartition: partitionCode,
                                                 remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
                                                );
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                                                 owner,
                                                 executionOptions,
                                                 $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {requestTimeMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition?.CallSafeName}'.",
                                                 "itgenoda893",
                                                 LoggingLevel.Debug,
                                                 execTimeInMs: requestTimeMs,
                                                 itemsRetrieved: (long)pagesRetrieved,
                                                 tags: null,
                                                 providerName: Name,
                                                 dataSource: name,
                                                 dataPartition: partitionCode,
                                                 remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
                                                );
                    }

                    // A null token leaves responseProcessed null, so the method returns (false,
                    // null) without touching rows or rowsRetrieved.
                    if (entireToken != null)
                    {
                        // Calls the overload without postData, since a GET has no body. Rows are
                        // appended to the shared list and rowsRetrieved is advanced by ref. The
                        // returned string becomes this method's continuation value.
                        responseProcessed = ReadDataFromJsonToken(
                                                                  owner,
                                                                  executionOptions,
                                                                  sqlExecutionStep,
                                                                  entireToken,
                                                                  executionStatistics,
                                                                  basePath,
                                                                  allFieldTypes,
                                                                  rows,
                                                                  objectDefinition,
                                                                  fields,
                                                                  queryObject,
                                                                  parameters,
                                                                  ref rowsRetrieved,
                                                                  additionalInfo,
                                                                  url,
                                                                  partitionCode,
                                                                  selectFields,
                                                                  callSafeNameOverrule,
                                                                  namedArrayPool
                                                                 ).Item2;
                    }
                }

                // rowsRetrieved is cumulative across calls because it is passed by ref, so this
                // trace shows the running total for the partition, not just this page's rows.
                DraritixTrace.WriteLine(owner, executionOptions, $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.", "itgenoda894", LoggingLevel.Debug, itemsRetrieved: rowsRetrieved, tags: null, providerName: Name, dataSource: name, dataPartition: partitionCode, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
            }
            catch (DraritixHttpException httpException)
            {
                // Completes the trace data for the handler recorded on the failed request before
                // any translation or rethrow happens.
                DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, httpException.GetNoExecutionOptionsHandlerId(), false);

                // A null result means the failure could not be translated. In that case, and for
                // any translated status other than 403, the original exception is rethrown
                // unchanged by the bare throw statements below.
                DraritixHttpException? transportException = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, httpException);
                if (transportException != null)
                {
                    // Only 403 Forbidden is turned into a user-facing validation error. HasValue
                    // is checked first because the status code is nullable.
                    if (   transportException.StatusCode.HasValue
                        && transportException.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        // Builds a validation exception with a fixed code and a translated user
                        // message, passing the original HTTP exception along together with the
                        // partition code and the resolved name.
                        ValidationException innerException = new
                        (
                            owner,
                            executionOptions,
                            "itgenoda275",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_oda275_user_message"),
                            null,
                            null,
                            null,
                            httpException,
                            false,
                            null,
                            null,
                            null,
                            null,
                            null,
                            partitionCode,
                            name
                        );
                        // Stores the raw URL in the exception data so handlers can see which
                        // request was refused.
                        innerException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-url", url);

                        // Thrown from inside the inner catch, so the outer catch still receives it
                        // and adds base path, URL and partition context before it leaves this
                        // method.
                        throw innerException;
                    }

                    // A bare throw rethrows the original HTTP exception with its stack intact. The
                    // translated exception is used only to inspect the status code.
                    throw;
                }

                throw;
            }
        }
        catch (Exception exception)
        {
            // Attaches the base path, URL and overrule to the exception's Data under keys specific
            // to this method, so callers can identify the failing request.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-and-read-data-from-service-response-base-path", basePath);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-and-read-data-from-service-response-url", url);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-and-read-data-from-service-response-call-safe-name-overrule", callSafeNameOverrule);

            // Adds the natural key of the queried object, derived from the object definition,
            // query and parameters, to the exception.
            AddNaturalKeyToException(owner, executionOptions, exception, partitionCode, objectDefinition, queryObject, parameters);

            // Adds partition-related properties for the same request to the exception data.
            AddPartitionPropertiesToException(              owner, executionOptions, sqlExecutionStep, exception, partitionCode, objectDefinition, queryObject, parameters
            );

            // Rethrows the enriched exception with its original stack trace.
            throw;
        }

        // Availability follows from the string. Null or empty means false, otherwise true.
        // Example: "" gives (false, ""). The null-forgiving operator covers the non-nullable
        // string in the declared return type.
        return (!string.IsNullOrEmpty(responseProcessed), responseProcessed)!;
    }

    /// <summary>
    /// Gets and reads the <paramref name="url" />
    /// and makes sure all queries result in a valid data row in <paramref name="rows" />.
    /// </summary>
    /// <param name="owner">Draritix engine instance.</param>
    /// <param name="executionOptions">Optional execution data.</param>
    /// <param name="sqlExecutionStep">PowerDesk step in execution.</param>
    /// <param name="rows">Target list for rows.</param>
    /// <param name="basePath">Base path to read record field sets from.</param>
    /// <param name="allFieldTypes">Types of fields found during any served page.</param>
    /// <param name="url">Target to read.</param>
    /// <param name="inHeaders">Additional headers to set to indicate public query properties.</param>
    /// <param name="postData">Optional data to post along.</param>
    /// <param name="anonymizedPostData">Optional data to post along, anonymized.</param>
    /// <param name="partitionCode">Optional code to be recorded in log entries.</param>
    /// <param name="objectDefinition">Metadata of object to read.</param>
    /// <param name="fields">Metadata of fields to be read.</param>
    /// <param name="queryObject">Service endpoint info.</param>
    /// <param name="additionalInfo">Extra information about endpoint.</param>
    /// <param name="parameters">Input variables.</param>
    /// <param name="rowsRetrieved">Number of rows retrieved so far.</param>
    /// <param name="pagesRetrieved">Number of pages retrieved so far.</param>
    /// <param name="callSafeNameOverrule">Overrule name of table to use in API calls.</param>
    /// <param name="allowRetry">Are retries allowed in case the original fails?</param>
    /// <param name="acceptMimeType">Content-Type to be supplied in the Accept header, including charset=utf-8.</param>
    /// <param name="preventRetryOnAuthenticationFailure">Prevent retry in case of an authentication error (likely after data source returned an invalid token).</param>
    /// <param name="selectFields">Specific fields to be read from the remote table. Optional.</param>
    /// <param name="publicQueryParameters">Optional public query parameters.</param>
    /// <param name="namedArrayPool">Optional memory pool to use.</param>
    /// <returns>Whether any data is available.</returns>
    [SuppressMessage("Reliability", "MA0015:Specify the parameter name in ArgumentException", Justification = "<Pending>")]
    protected virtual (bool, string?) PostAndReadDataFromServiceResponse(
        GlobalState                 owner,
        ExecutionOptions            executionOptions,
        SqlExecutionStep            sqlExecutionStep,
        List<NamedArray>            rows,
        string?                     basePath,
        List<JsonWalkInfo>          allFieldTypes,
        string                      url,
        Dictionary<string, string>? inHeaders,
        ref byte[]?                 postData,
        string?                     anonymizedPostData,
        string?                     partitionCode,
        ObjectDefinition            objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject                 queryObject,
        ParameterList               parameters,
        ref int                     pagesRetrieved,
        ref long                    rowsRetrieved,
        AdditionalResultInformation additionalInfo,
        string?                     callSafeNameOverrule,
        bool                        allowRetry,
        HashSet<string>?            selectFields,
        NamedArrayPool?             namedArrayPool,
        string                      acceptMimeType = "application/json",
        bool                        preventRetryOnAuthenticationFailure = false,
        string?                     publicQueryParameters = null
    )
    {
        // Same pattern as the GET path: the worker configuration is read into a local once and
        // passed to the cache hook.
        Http.HttpWorkerConfig httpWorkerConfig = HttpWorkerConfig;

        // Both locals are assigned on every normal path. The catch below always rethrows, so the
        // return is reached only after the try completes.
        bool any;
        string? providerResult;

        try
        {
            // Start time for the POST round trip, which covers sending, receiving and parsing into
            // a JToken.
            DateTime requestStart = DateTime.UtcNow;

            // Name for trace entries. Unlike the GET path, it is not added to the 403 validation
            // exception here.
            string name =    string.IsNullOrEmpty(callSafeNameOverrule)
                           ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)!
                           : callSafeNameOverrule;

            // POST requests consult the same virtual cache hook as GET requests.
            CacheSettings cacheSettings
                = GetCacheSettingsForFetch(owner, executionOptions, objectDefinition, queryObject, parameters, httpWorkerConfig);

            // Always parses into a Newtonsoft JToken, whatever the UseJsonDocument and
            // UseSystemTextJson flags say. The body is sent as UTF-8 JSON under the operation
            // label "READ". postData is passed here by value and below by ref.
            JToken? entireToken
                = PostTyped<JToken>(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    "READ",
                                    url,
                                    inHeaders,
                                    postData,
                                    anonymizedPostData,
                                    cacheSettings,
                                    objectDefinition,
                                    queryObject,
                                    allowRetry,
                                    parameters,
                                    out var executionStatistics,
                                    out var oDataErrorProcessingInstructions,
                                    partitionCode,
                                    null,
                                    acceptMimeType,
                                    contentType: "application/json; charset=utf-8",
                                    callSafeNameOverrule: callSafeNameOverrule,
                                    preventRetryOnAuthenticationFailure: preventRetryOnAuthenticationFailure,
                                    publicQueryParameters
                                   );

            // Measured before row extraction, so the logged time covers only the HTTP exchange and
            // parsing.
            TimeSpan requestTime   = DateTime.UtcNow - requestStart;
            double   requestTimeMs = requestTime.TotalMilliseconds;

            // Logs pagesRetrieved + 1 because the counter is incremented only after tracing. The
            // logged page number therefore matches the GET path. Example: counter 2 logs "page 3".
            if (string.IsNullOrEmpty(partitionCode))
            {
                DraritixTrace.WriteLine(
                                         owner,
                                         executionOptions,
                                         $"Retrieved page {pagesRetrieved + 1:N0} in {requestTimeMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition?.CallSafeName}'.",
                                         "itgenoda400",
                                         LoggingLevel.Debug,
                                         execTimeInMs: requestTimeMs,
                                         itemsRetrieved: (long)(pagesRetrieved + 1),
                                         tags: null,
                                         providerName: Name,
                                         dataSource: name,
                                         dataPartition: partitionCode,
                                         remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
                                        );
            }
            else
            {
                DraritixTrace.WriteLine(
                                         owner,
                                         executionOptions,
                                         $"Retrieved page {pagesRetrieved + 1:N0} of partition '{partitionCode}' in {requestTimeMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition?.CallSafeName}'.",
                                         "itgenoda401",
                                         LoggingLevel.Debug,
                                         execTimeInMs: requestTimeMs,
                                         itemsRetrieved: (long)(pagesRetrieved + 1),
                                         tags: null,
                                         providerName: Name,
                                         dataSource: name,
                                         dataPartition: partitionCode,
                                         remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds
                                        );
            }

            // Advanced after tracing and before reading, even when the response yields no token.
            pagesRetrieved += 1;

            // postData is passed by ref so an override of ReadDataFromJsonToken can replace the
            // body for the next page request. The base overload forwards without using it.
            if (entireToken != null)
            {
                (any, providerResult) = ReadDataFromJsonToken(
                                                              owner,
                                                              executionOptions,
                                                              sqlExecutionStep,
                                                              JsonValueRef.Of(owner, executionOptions, entireToken),
                                                              executionStatistics,
                                                              basePath,
                                                              allFieldTypes,
                                                              rows,
                                                              ref postData,
                                                              objectDefinition,
                                                              fields,
                                                              queryObject,
                                                              parameters,
                                                              ref rowsRetrieved,
                                                              additionalInfo,
                                                              url,
                                                              partitionCode,
                                                              selectFields,
                                                              callSafeNameOverrule,
                                                              namedArrayPool
                                                             );
            }
            else
            {
                // No parsed token means no rows and no continuation value, so the caller stops
                // paging.
                any            = false;
                providerResult = null;
            }

            // Running total of rows across all pages read so far, together with the bytes reported
            // in the execution statistics.
            DraritixTrace.WriteLine(owner, executionOptions, $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.", "itgenoda402", LoggingLevel.Debug, itemsRetrieved: rowsRetrieved, tags: null, providerName: Name, dataSource: name, dataPartition: partitionCode, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
        }
        catch (DraritixHttpException httpException)
        {
            // Same translation pattern as the GET path, with different message codes. This method
            // has no outer catch, so other exceptions propagate without extra Data entries.
            DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, httpException.GetNoExecutionOptionsHandlerId(), false);

            // A null translation result leads to the bare rethrow at the end of this handler.
            DraritixHttpException? transportException = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, httpException);
            if (transportException != null)
            {
                // Only a translated 403 status becomes a validation exception. Every other status
                // is rethrown as the original HTTP exception.
                if (   transportException.StatusCode.HasValue
                    && transportException.StatusCode == System.Net.HttpStatusCode.Forbidden)
                {
                    // Validation exception with a translated user message and the original HTTP
                    // exception passed along, but without partition code or name.
                    ValidationException innerException = new
                    (
                        owner,
                        executionOptions,
                        "itgenoda493",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_oda493_user_message"),
                        null,
                        null,
                        null,
                        httpException
                    );
                    // Records the URL under a key specific to the POST method.
                    innerException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-postandreaddatafromserviceresponse-url", url);

                    // Replaces the HTTP exception for the caller. No further context is added,
                    // since this method has no surrounding catch.
                    throw innerException;
                }

                // A translated status other than 403 rethrows the original exception with its
                // stack intact.
                throw;
            }

            // An untranslatable failure is rethrown unchanged.
            throw;
        }

        // Returns the reader's own boolean, not one rebuilt from the string as the GET path does.
        return (any, providerResult);
    }

    /// <summary>
    /// Reads the JSON token in <paramref name="token"/>
    /// and makes sure all queries result in a valid data row in <paramref name="rows"/>.
    /// </summary>
    /// <param name="owner">Draritix engine instance.</param>
    /// <param name="executionOptions">Optional execution data.</param>
    /// <param name="basePath">Base path to read record field sets from.</param>
    /// <param name="allFieldTypes">Types of fields found during any served page.</param>
    /// <param name="url">Target read.</param>
    /// <param name="partitionCode">Optional code to be recorded in log entries.</param>
    /// <param name="objectDefinition">Metadata of object to read.</param>
    /// <param name="fields">Metadata of fields to be read.</param>
    /// <param name="token">Contents of response.</param>
    /// <param name="additionalResultInformation">Extra information about endpoint.</param>
    /// <param name="queryObject">Service endpoint info.</param>
    /// <param name="parameters">Input variables.</param>
    /// <param name="rowsRetrieved">Number of rows retrieved so far.</param>
    /// <param name="sqlExecutionStep">PowerDesk step in execution.</param>
    /// <param name="executionStatistics">Statistics of the response.</param>
    /// <param name="rows">Target list for rows.</param>
    /// <param name="selectFields">Specific fields to be read from the remote table. Optional.</param>
    /// <param name="fullQualifiedNameOverrule">Overrule name of table to use in API calls.</param>
    /// <param name="namedArrayPool">Optional memory pool to use.</param>
    /// <returns>Whether any data is available.</returns>
    [SuppressMessage("Reliability", "MA0015:Specify the parameter name in ArgumentException", Justification = "<Pending>")]
    protected (bool, string?) ReadDataFromODataVersion4JsonToken(
        GlobalState                 owner,
        ExecutionOptions            executionOptions,
        SqlExecutionStep            sqlExecutionStep,
        JsonValueRef                token,
        ExecutionStatistics?        executionStatistics,
        string?                     basePath,
        List<JsonWalkInfo>          allFieldTypes,
        List<NamedArray>            rows,
        ObjectDefinition            objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject                 queryObject,
        ParameterList               parameters,
        ref long                    rowsRetrieved,
        AdditionalResultInformation additionalResultInformation,
        string?                     url,
        string?                     partitionCode,
        HashSet<string>?            selectFields,
        string?                     fullQualifiedNameOverrule,
        NamedArrayPool?             namedArrayPool
    )
    {
        // Wraps row extraction so any failure gets the row count, URL and partition code attached
        // before it is rethrown.
        try
        {
            // A null token yields (false, null) without changing rows or counters.
            if (token == null)
            {
                return (false, null);
            }

            // OData v4 collection responses carry their rows in a "value" array. The indexer
            // result is null-checked next to detect a response without it.
            JsonValueRef valueToken = token["value"];
            string?      nextLink;

            // With no "value" array, the whole token is handed to the single-row extractor, which
            // yields each row paired with the JSON node it came from.
            if (valueToken == null)
            {
                foreach ((NamedArray, JsonValueRef) item
                         in ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, token, partitionCode, url, fullQualifiedNameOverrule, namedArrayPool))
                {
                    // Pseudo columns are filled from the row's source JSON node before the row is
                    // added, so each row is complete when it lands in the list.
                    FillInPseudoColumnsDuringProcess(
                                                     owner,
                                                     executionOptions,
                                                     sqlExecutionStep,
                                                     objectDefinition,
                                                     item.Item2,
                                                     item.Item1,
                                                     fields,
                                                     additionalResultInformation,
                                                     selectFields,
                                                     fullQualifiedNameOverrule
                                                    );

                    // Appends the finished row to the caller's list, which may already hold rows
                    // from earlier pages.
                    rows.Add(item.Item1);
                    // Counted one row at a time, which keeps the I/O statistics current while the
                    // rows are enumerated.
                    base.IncreaseLogicalSessionIORows(
                                                 owner,
                                                 executionOptions,
                                                 sqlExecutionStep,
                                                 executionStatistics,
                                                 1L
                                                );
                    // Advances the caller's running total through the ref parameter.
                    rowsRetrieved++;
                }
            }
            else
            {
                // The collection extractor adds rows to the list itself and returns how many it
                // added. Fields, additional result information and select fields are passed so it
                // can do the per-row work that the single-row path does here.
                long extractedRows = ExtractRowsFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes, valueToken, fields, additionalResultInformation, partitionCode, selectFields, url, fullQualifiedNameOverrule, namedArrayPool);
                // Counted once with the extracted total, not once per row.
                base.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, extractedRows);
                rowsRetrieved += extractedRows;
            }

            // The token is already non-null here. A missing "@odata.nextLink" property yields
            // null, which makes the result (false, null) and ends paging.
            nextLink = token?["@odata.nextLink"]?.ToObject<string>();
            // Logs the cumulative row count held in rowsRetrieved, tagged with the logging tags
            // OAuthTags.
            DraritixTrace.WriteLine(
                                     owner,
                                     executionOptions,
                                     StringifyFormat.FormatSafe("Total number of retrieved rows is {0:N0}.", rowsRetrieved),
                                     "itgenodr030",
                                     LoggingLevel.Debug,
                                     tags: LoggingTags.OAuthTags,
                                     itemsRetrieved: rowsRetrieved
                                    );

            // Example: a response carrying "@odata.nextLink" returns (true, that link) so the
            // caller fetches another page. The last page, without the property, returns (false,
            // null).
            return (!string.IsNullOrEmpty(nextLink), nextLink);
        }
        catch (Exception exception)
        {
            // Records how many rows had been counted when the failure happened. Together with the
            // URL and partition code, this places the failure within the paging run.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-json-rows-retrieved", rowsRetrieved);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-json-url", url);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-json-partition-code", partitionCode);

            throw;
        }
    }

    /// <summary>
    /// Virtual reading of a JSON token, default OData version 4.
    /// </summary>
    /// <param name="owner">Draritix engine instance.</param>
    /// <param name="executionOptions">Optional execution data.</param>
    /// <param name="basePath">Base path to read record field sets from.</param>
    /// <param name="allFieldTypes">Types of fields found during any served page.</param>
    /// <param name="url">Target url.</param>
    /// <param name="partitionCode">Optional code to be recorded in log entries.</param>
    /// <param name="objectDefinition">Metadata of object to read.</param>
    /// <param name="fields">Metadata of fields to be read.</param>
    /// <param name="token">Contents of response.</param>
    /// <param name="queryObject">Service endpoint info.</param>
    /// <param name="additionalInfo">Extra information about endpoint.</param>
    /// <param name="parameters">Input variables.</param>
    /// <param name="rowsRetrieved">Number of rows retrieved so far.</param>
    /// <param name="sqlExecutionStep">PowerDesk step in execution.</param>
    /// <param name="executionStatistics">Statistics of the response.</param>
    /// <param name="rows">Target list for rows.</param>
    /// <param name="postData">Optional data to post along.</param>
    /// <param name="callSafeNameOverrule">Overrule name of table to use in API calls.</param>
    /// <param name="selectFields">Specific fields to be read from the remote table. Optional.</param>
    /// <param name="namedArrayPool">Optional memory pool to use.</param>
    /// <returns>Whether any data is available.</returns>
    [SuppressMessage("Usage", "MA0051:Method is too long")]
    protected virtual (bool, string?) ReadDataFromJsonToken(
        GlobalState                 owner,
        ExecutionOptions            executionOptions,
        SqlExecutionStep            sqlExecutionStep,
        JsonValueRef                token,
        ExecutionStatistics?        executionStatistics,
        string?                     basePath,
        List<JsonWalkInfo>          allFieldTypes,
        List<NamedArray>            rows,
        ref byte[]?                 postData,
        ObjectDefinition            objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject                 queryObject,
        ParameterList               parameters,
        ref long                    rowsRetrieved,
        AdditionalResultInformation additionalInfo,
        string?                     url,
        string?                     partitionCode,
        HashSet<string>?            selectFields,
        string?                     callSafeNameOverrule,
        NamedArrayPool?             namedArrayPool
    )
    {
        // Forwards to the overload without postData, dropping the body. Subclasses that page
        // through POST bodies can override this method and update postData through the ref
        // parameter.
        return ReadDataFromJsonToken(
                                     owner,
                                     executionOptions,
                                     sqlExecutionStep,
                                     token,
                                     executionStatistics,
                                     basePath,
                                     allFieldTypes,
                                     rows,
                                     objectDefinition,
                                     fields,
                                     queryObject,
                                     parameters,
                                     ref rowsRetrieved,
                                     additionalInfo,
                                     url,
                                     partitionCode,
                                     selectFields,
                                     callSafeNameOverrule,
                                     namedArrayPool
                                    );
    }
}
